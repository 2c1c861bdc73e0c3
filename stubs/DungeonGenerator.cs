// Stand-in for the dungeon generator package, a whole generator that is not rebuilt: no layout is
// generated; the implementor's exit and boss rooms are placed into the scene as they are.
using UnityEngine;

public class coDungeonGenerator
{
	public enum enDungeonSize { Tiny, Small, Medium, Large, Huge }
}

public class coDungeonImplementorDinky : MonoBehaviour
{
	public GameObject Exit;
	public GameObject BossRoom;
}

public class csRuntimeGenerator : MonoBehaviour
{
	public void GenerateRuntimeDungeon()
	{
		coDungeonImplementorDinky implementor = GetComponent<coDungeonImplementorDinky>();
		implementor.Exit.SetActive(true);
		implementor.BossRoom.SetActive(true);
	}
}
