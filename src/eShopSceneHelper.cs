using UnityEngine;

public class eShopSceneHelper : MonoBehaviour
{
    void Awake()
    {
        // Registers this object with cShop on Awake, as eShopSceneLoad also does.
        cShop.OnOpen(this.gameObject);   
    }

    // sits on the shop camera (refs.dragComp's object): its snap tween reports the end here
    void TweenFinish()
    {
        cShop.TweenFinished();
    }
}
