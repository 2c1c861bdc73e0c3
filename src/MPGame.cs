/*
 * Restores normal time scale as soon as a room is joined.
 */
using UnityEngine;

public class MPGame : MonoBehaviour {

	void OnJoinedRoom() {
		Debug.Log("JoinedRoom at scene :" + Application.loadedLevelName);
		
		StartGame();
	}

	private void StartGame(){
		Time.timeScale = 1;
	}
}
