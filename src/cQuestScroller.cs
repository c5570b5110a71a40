/*
 * Moves the view to the world tab that matches the player's progress. At Start it maps
 * CurrentQuestCard to one of seven worlds, ten cards each, and stores the result in currentSnap.
 * SnapCameraToTab then springs the drag object's y to that tab title's y plus an offset. It reads
 * currentSnap and resets it to none, so currentSnap must be set before each snap.
 * SelectNearestPage waits one second and then snaps. Awake publishes the component through the
 * static Instance.
 */
using System.Collections;
using UnityEngine;

public class cQuestScroller : MonoBehaviour
{
    /// <summary>
    /// Values 0–6 index tabTitles, and none (−1) means no snap is pending.
    /// </summary>
    public enum QuestCameraSnapTabs
	{
        none = -1,
        firstWorld,
        secondWorld,
        thirdWorld,
        forthWorld,
        fifthWorld,
        sixthWorld,
        seventhWorld
	}
    
	private static cQuestScroller instance = null;
	public static cQuestScroller Instance{
		get{
			return instance;
		}
		set{
			instance = value;
		}
	}
	
	


	public UICamera dragComp;
	
	public GameObject[] tabTitles;
	public QuestCameraSnapTabs currentSnap = QuestCameraSnapTabs.none;
	
	private bool isDragEnd = false;
	private int worldIndex = 0;
	private Vector2 delta = Vector2.zero;
	private float deltaLimit = 2f;
	bool isMoving = false;


	void Awake() 
	{
		instance = this;
		
	}
	
	void Start()
	{
		// Multiples of 10 belong to the lower world. Card 20 gives 2, then 1, which is the second
		// world; card 21 gives 2, the third world. Cards above MAX_QUEST map to 6, the seventh
		// world.
		int world = cMasterPrefs.Instance.CurrentQuestCard;
		
		if(world > cQuestData.MAX_QUEST)
        {
		    world = 6;  
		}
		else
		{
			bool changeWorld = false;
			if(world%10 == 0)
			{
				changeWorld = true;
			}
			world /= 10;
			if(changeWorld)
			{
				world--;	
			}
		}

		if (world >= 0 && world <= 6)
		{
			currentSnap = (QuestCameraSnapTabs)(world);

            SnapCameraToTab();
		}
	}
	
    
	public void SnapCameraToTab()	
	{
		if (tabTitles == null || dragComp == null)
			return;
		
		int tabIndex = (int)currentSnap;
		if(tabIndex < 0 || tabIndex >= tabTitles.Length)
			return;
		Vector3 finalPos = dragComp.gameObject.transform.position; 
        
        float yPos = 0;
        // The first world uses a smaller offset of −0.15; every other world sits 1.5 world units
        // below its tab title.
        switch(currentSnap)
        {
            case QuestCameraSnapTabs.firstWorld:
            yPos = -0.15F;
            break;

            case QuestCameraSnapTabs.secondWorld:
            yPos = -1.5F;
            break;

            case QuestCameraSnapTabs.thirdWorld:
            yPos = -1.5F;
            break;

            case QuestCameraSnapTabs.forthWorld:
            yPos = -1.5F;
            break;

            case QuestCameraSnapTabs.fifthWorld:
            yPos = -1.5F;
            break;

            case QuestCameraSnapTabs.sixthWorld:
            yPos = -1.5F;
            break;
            
            case QuestCameraSnapTabs.seventhWorld:
            yPos = -1.5F;
            break;
        }

        var yValue = tabTitles[tabIndex].transform.position.y + yPos;
        var position = new Vector3(finalPos.x, yValue, finalPos.z);
		// Springs in world space with strength 10 and ignores the time scale, so it still moves
		// when the time scale is zero.
		var spring = SpringPosition.Begin(dragComp.gameObject, position, 10.0f);
		spring.ignoreTimeScale = true;
		spring.worldSpace = true;
		// After the reset, a later call returns at the index check unless currentSnap is set
		// again.
		currentSnap = QuestCameraSnapTabs.none;
	}

	public void cancelMovement()
	{
	}

	/// <summary>
	/// Must be run with StartCoroutine, and it snaps using whatever currentSnap holds after the
	/// one-second wait.
	/// </summary>
	public IEnumerator SelectNearestPage()
	{
	  yield return new WaitForSeconds(1.0f);
	  SnapCameraToTab();
	}
}
