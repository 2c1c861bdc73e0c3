/*
 * On Start, finds the Dungeon object and records its world count as the full text-asset length,
 * without the one that WorldGrid subtracts.
 */
using UnityEngine;


public class WorldScreen : MonoBehaviour
{

    public int worldCount;
    public int[] worlds;
    public int[] newDungeonStars;
    public int[] currentDungeonStars;
    public int[] updatedDungeonStars;
	public GameObject dungeon;
    // Use this for initialization
	void Start () {
		dungeon = GameObject.Find("Dungeon");
		worldCount = dungeon.GetComponent<DungeonManager>().worldsTextAsset.Length;
	}

}
