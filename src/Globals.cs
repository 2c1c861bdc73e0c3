using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On "_Main Camera": receives the messages the scripts send to the camera, holds the level's enemy
/// waves and boss, counts the level's play time and opens and closes the store.
/// </summary>
public class Globals : MonoBehaviour {
	public GameObject store;

	List<GameObject[]> enemiesPrefabs = new List<GameObject[]>();
	List<GameObject> preloadedEnemies = new List<GameObject>();
	GameObject bossPrefab;
	GameObject bossRoom;
	GameObject boss;
	public float levelTime;

	void Update() {
		levelTime += Time.deltaTime;
	}

	void ShowItemSlots(bool show) {
		GameObject.Find("ItemSlots").GetComponent<ItemSlots>().ShowSlots(show);
	}

	void DungeonSetEnemiesPrefabs() {
		enemiesPrefabs.Clear();
		DungeonManager.instance.SetEnemiesPrefabs(enemiesPrefabs);
	}

	void PreloadBoss(string bossName) {
		Destroy(boss);
		boss = null;
		bossPrefab = Resources.Load("Prefabs/" + bossName, typeof(GameObject)) as GameObject;
	}

	void SetBossAvailable(GameObject room) {
		bossRoom = room;
	}

	/// <summary>
	/// One inactive enemy for each prefab of each wave, replacing the last level's.
	/// </summary>
	void PreloadEnemies() {
		foreach (GameObject enemy in preloadedEnemies)
			Destroy(enemy);
		preloadedEnemies.Clear();
		foreach (GameObject[] wave in enemiesPrefabs) {
			foreach (GameObject prefab in wave) {
				if (prefab == null)
					continue;
				GameObject enemy = (GameObject)Instantiate(prefab);
				enemy.SetActive(false);
				preloadedEnemies.Add(enemy);
			}
		}
	}

	void ResetLevelMetrics() {
		levelTime = 0;
	}

	void ShowStore() {
		Time.timeScale = 0;
		store.SetActive(true);
		store.GetComponent<Store>().ShowItemStore(false);
	}

	void ResumeGame() {
		store.SetActive(false);
		Time.timeScale = 1;
	}

	void BossRoomEnter() {
		if (bossPrefab == null || boss != null)
			return;
		boss = (GameObject)Instantiate(bossPrefab);
		boss.transform.parent = bossRoom.transform;
		boss.transform.localPosition = Vector3.zero;
	}
}
