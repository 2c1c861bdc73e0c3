using System.Collections;
using UnityEngine;

/// <summary>
/// Trigger that fades the screen, moves the player to the boss room spawn point, and shows tutorial
/// step 4.
/// </summary>
public class BossTeleport : MonoBehaviour
{
    private GameObject globalsTarget = null;
    private GameObject mapCamera = null;
    private GameObject thePlayer = null;
    private TutorialController tutorialCtrl = null;

    public GameObject screenFade;
    private UITweener fadeTweener;

    private Collider myCollider = null;

    private GameObject bossRoom = null;

    void Start()
    {
        // Finding "global" script
        globalsTarget = GameObject.Find("_Main Camera");
        // The minimap camera. We will need to update the camera position
        // to avoid jitter or lost on the dungeon overview
        mapCamera = GameObject.Find("_MapCamera");
        // Finding the player!
        thePlayer = GameObject.FindWithTag("Player");
        // Tutorial manager reference
        tutorialCtrl = GameObject.Find("Tutorial").GetComponent<TutorialController>();
        // reference to screen fade sprite
        fadeTweener = screenFade.GetComponent<UITweener>();

        // Initializing the myCollider!
        if (myCollider == null)
        {
            myCollider = GetComponent<Collider>();
        }

        // Getting boss room
        bossRoom = DungeonManager.instance.bossRoom;
    }

    void OnTriggerEnter(Collider other)
    {
        // Checking to see if the Player Gameobject is the one from the other collision.
        if (other.gameObject == thePlayer)
        {
            // Only the tagged player starts the teleport; every entry starts a new coroutine.
            StartCoroutine(TeleportToBossRoom());
        }
    }

    public IEnumerator TeleportToBossRoom()
    {
        screenFade.active = true;
        fadeTweener.Play(true);
        // Waits for the fade-out so the move happens behind a dark screen.
        yield return new WaitForSeconds(fadeTweener.duration);

        // The boss room needs a child named "PlayerSpawnPoint", or this throws.
        thePlayer.transform.position = bossRoom.transform.Find("PlayerSpawnPoint").position;

        // Setting the new position, but now it is just to the mini map camera:
        mapCamera.transform.position = new Vector3(mapCamera.transform.position.x, 0.0f, mapCamera.transform.position.z);
        globalsTarget.SendMessage("BossRoomEnter");
        
        fadeTweener.Play(false);
        yield return new WaitForSeconds(fadeTweener.duration);
        // The tutorial shows only after the fade back in has finished.
        tutorialCtrl.ShowTutorial(4);
    }

}
//end of class
