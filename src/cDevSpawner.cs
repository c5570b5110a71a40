/*
 * Developer tools for spawning a chosen prefab onto the play table and for rebuilding the table.
 * OnOpen looks up the coin reference component and OnClose clears it. Each spawn method does
 * nothing until nextSpawn has been assigned.
 */
using UnityEngine;
using System.Collections.Generic;

public static class cDevSpawner
{
    static public pInactiveReferences coinRefData;
    static public GameObject nextSpawn;

    public static void OnOpen()
    {
        // The scene must contain an object named "InactiveReferences" that carries this component.
        // Otherwise the lookup fails before the loading view is hidden.
        coinRefData = GameObject.Find("InactiveReferences").GetComponent<pInactiveReferences>();
        Resources.UnloadUnusedAssets();
        cLoadingView.Hide();
    }
    public static void OnClose()
    {
        coinRefData = null;
    }

    public static void RandomSpawn()
    {
        if (nextSpawn == null)
            return;

        cSpawner.TableSpawn(nextSpawn);
    }

    public static void EdgeSpawn()
    {
        if(nextSpawn == null)
            return;

        Vector3 position = new Vector3();
        position.y = 2f;
        position.z = 4.8f;

        //0 is left, 1 is right
        float rand = Random.value;
        // Random.value lies in [0,1], so x lies between -4.4 and -1.3. For example, rand 0.5 gives
        // -4.4 + 0.5 * 3.1 = -2.85.
        position.x = -4.4f + (rand) * (7.5f - 4.4f);

        GameObject newItem = cSpawner.DoSpawn(nextSpawn, position, nextSpawn.transform.rotation, false);
    }

    public static void PrizeSpawn()
    {
        if (nextSpawn == null)
            return;

        cSpawner.DoPrizeSpawn(nextSpawn, false);
    }

    /// <summary>
    /// Only the ocean list is cleared. Each stored GameObject is destroyed before the list is
    /// replaced, so no old item stays in the scene when the default table is spawned again.
    /// </summary>
    public static void ResetTable()
    {
        foreach (mTableInstance instance in gSimulation.tableItems_Ocean)
        {
            GameObject.Destroy(instance.instance);
        }

        gSimulation.tableItems_Ocean = new List<mTableInstance>();

        cSpawner.SpawnDefaultTable();
    }

}
