/*
 * Keeps each table's selected karma type and karma fill in arrays on cMasterPrefs indexed by
 * tableId, with Current variants passing the active TableId. Setters read the array, change one
 * slot and assign it back through the property.
 */
using UnityEngine;

public static class cTableCurrentKarmas
{
    public static int GetKarmaTypeForTable(int tableId)
    {
        int karmaType = cMasterPrefs.Instance.TablesSelectedkarmaTypes[tableId];
        return GetValidatedKarmaTypeForTable(tableId, karmaType);;
    }

    public static int GetKarmaTypeForCurrentTable()
    {
        return GetKarmaTypeForTable(cMasterPrefs.Instance.TableId);
    }

    // only sets if a card is unlocked in that particular table (like 10)
    // this can be invalid, so before checking it should be checked for store purchase etc.
    private static int GetValidatedKarmaTypeForTable(int tableId, int karmaType)
    {
        // Ocean accepts types 1 to 5 and falls back to 4; jungle accepts 6 to 10 and falls back to
        // 6. Any other table id gets the type back unchanged.
        if( tableId == gConstants.oceanTableId)
        {
            if( karmaType < 1 || karmaType > 5)
            {
                karmaType = 4;
            }
        }

        if(tableId == gConstants.jungleTableId)
        {
            if( karmaType < 6 || karmaType  > 10)
            {
                karmaType = 6;
            }
        }
        return karmaType;
    }

    public static void SetKarmaTypeForTable(int tableId, int karmaType)
    {
        int[] karmaTypes = cMasterPrefs.Instance.TablesSelectedkarmaTypes;
        karmaTypes[tableId] = GetValidatedKarmaTypeForTable(tableId, karmaType);
        cMasterPrefs.Instance.TablesSelectedkarmaTypes = karmaTypes;
    }

    public static void SetKarmaTypeForCurrentTable(int karmaType)
    {
        SetKarmaTypeForTable(cMasterPrefs.Instance.TableId, karmaType);
    }
    
    public static float GetKarmaFillForTable(int tableId)
    {
        float karmaFill = cMasterPrefs.Instance.TablesSelectedkarmaFills[tableId];

        // Clamping happens only on read; the setter stores any value. Example: stored 95 plus a
        // delta of 10 is saved as 105 and read back as 100.
        if (karmaFill < 0f)
        {
            karmaFill = 0f;
        }
        else if (karmaFill > 100f)
        {
            karmaFill = 100f;
        }

        return karmaFill;     
    }

    public static float GetKarmaFillForCurrentTable()
    {
        return GetKarmaFillForTable(cMasterPrefs.Instance.TableId);
    }

    public static void SetKarmaFillForTable(int tableId, float karma)
    {
        float[] karmaFill = cMasterPrefs.Instance.TablesSelectedkarmaFills;
        karmaFill[tableId] = karma;
        cMasterPrefs.Instance.TablesSelectedkarmaFills = karmaFill;
    }

    public static void SetKarmaFillForCurrentTable(float karma)
    {
        SetKarmaFillForTable(cMasterPrefs.Instance.TableId, karma);
    }

    public static void UpdateKarmaFillForTable(int tableId, float delta)
    {
        // The delta applies to the clamped value: a stored 105 reads as 100, so a delta of -20
        // stores 80.
        float karmaFill = GetKarmaFillForTable(tableId);
        SetKarmaFillForTable(tableId, karmaFill + delta);
    }

    public static void UpdateKarmaFillForCurrentTable(float delta)
    {
        UpdateKarmaFillForTable(cMasterPrefs.Instance.TableId, delta);
    }

}
