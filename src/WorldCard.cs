/*
 * Shows one world card with its own level grid. Start reads the world index from the object's name
 * and shows the world name. Update then calls PopulateGrid every frame. PopulateGrid activates
 * level buttons in a chain, fills in their stars, and writes the world's star total to PlayerPrefs
 * and to the card's label.
 */
using UnityEngine;

public class WorldCard : MonoBehaviour {

    public GameObject buttonUnlocked;
    public GameObject buttonLocked;
    public UIDraggablePanel draggablePanel;
    public UIGrid levelGrid;
    public UILabel worldName;
	public UISprite lockedSprite;
    public DungeonManager dungeonMgr;
    public GameObject dungeon;
    

    public int worldCount;
    public int dungeonCount;
    public int totalStars;
    public int worldIndex;
    // Use this for initialization
    void Start()
    {
        // The card is expected to sit two levels below the draggable panel.
        draggablePanel = transform.parent.parent.GetComponent<UIDraggablePanel>();
        dungeon = GameObject.Find("Dungeon");
        dungeonMgr = dungeon.GetComponent<DungeonManager>();
        worldCount = dungeon.GetComponent<DungeonManager>().worldsTextAsset.Length;
        // Reads the second character of the name as a one-based digit. For example, "03.WorldCard"
        // gives "3" and index 2, matching the names WorldGrid gives its cards.
        worldIndex = int.Parse(this.name.Substring(1, 1)) - 1;

        levelGrid = transform.FindChild("Card").FindChild("Grid_level").GetComponent<UIGrid>();

        UpdateWorldInfo();
        PopulateGrid();
    }

    /// <summary>
    /// Rebuilds the grid and saves PlayerPrefs every frame, so stars earned elsewhere show up
    /// without a manual refresh.
    /// </summary>
    void Update()
    {
        PopulateGrid();
    }

    void OnEnable()
    {
    }

    /// <summary>
    /// Sums the saved stars of every level of this world. The result is also stored in the
    /// totalStars field.
    /// </summary>
    public int GetTotalWorldStars()
    {
        totalStars = 0;
        for (int levelIndex = 0; levelIndex < Constants.MAX_LEVELS; levelIndex++)
        {
            totalStars += dungeon.GetComponent<DungeonManager>().GetLevelSave(levelIndex, worldIndex);
        }
        return totalStars;
    }

    public void PopulateGrid() {
        for (int i = 0; i < Constants.MAX_LEVELS; i++)
        {
            if (i == 0)
            {                
                // The child name is built from the level number. i = 0 looks up
                // "01.levelButton_01" and labels it "01".
                levelGrid.transform.FindChild("0" + (i + 1) + ".levelButton_0" + (i + 1)).FindChild("Label").GetComponent<UILabel>().text = "0" + (i + 1);
                levelGrid.transform.FindChild("0" + (i + 1) + ".levelButton_0" + (i + 1)).GetComponent<LevelButton>().SetButtonActive();
                levelGrid.transform.FindChild("0" + (i + 1) + ".levelButton_0" + (i + 1)).GetComponent<LevelButton>().AddStars(dungeon.GetComponent<DungeonManager>().GetLevelSave(i, worldIndex));
            }

            if (i > 0)
            {
                // A level opens only when the previous level has at least one saved star. For
                // example, level 3 (i = 2) is active once level 2's save is above 0.
                if (dungeon.GetComponent<DungeonManager>().GetLevelSave(i - 1, worldIndex) > 0)
                {
                    levelGrid.transform.FindChild("0" + (i + 1) + ".levelButton_0" + (i + 1)).FindChild("Label").GetComponent<UILabel>().text = "0" + (i + 1);
                    levelGrid.transform.FindChild("0" + (i + 1) + ".levelButton_0" + (i + 1)).GetComponent<LevelButton>().SetButtonActive();
                    levelGrid.transform.FindChild("0" + (i + 1) + ".levelButton_0" + (i + 1)).GetComponent<LevelButton>().AddStars(dungeon.GetComponent<DungeonManager>().GetLevelSave(i, worldIndex));
                }
                else
                {
                    levelGrid.transform.FindChild("0" + (i + 1) + ".levelButton_0" + (i + 1)).GetComponent<LevelButton>().SetButtonInactive();
                }

            }
        }

        // WorldGrid.CalculateTotalStars sums these per-world keys.
        PlayerPrefs.SetInt("world" + worldIndex  + "_stars", GetTotalWorldStars());
		PlayerPrefs.Save();
		
		// The custom format pads to two digits and keeps "/24" as literal text, so 7 stars shows
		// as "07/24".
		transform.FindChild ("Card").FindChild ("label_level_stars").GetComponent<UILabel> ().text = GetTotalWorldStars ().ToString ("00/24");
		
		
	}

    void UpdateWorldInfo()
    {
        worldName = transform.FindChild("Card").FindChild("label_world_name").GetComponent<UILabel>();
        worldName.text = dungeon.GetComponent<DungeonManager>().GetWorldName(worldIndex);
        
    }
    

}
