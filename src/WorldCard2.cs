/*
 * Runs one world card in the world-selection strip, where all cards share a single LevelGrid. Each
 * frame it compares the world's star requirement with WorldGrid.totalStars to set the lock state,
 * dims unlocked cards that aren't selected, and, if its world is selected, fills the shared grid
 * again. Clicking the card, or matching the saved lastWorldIndex at Start, selects it. Selecting
 * tells WorldGrid, springs the panel to the card, sets the name label, fills the grid, and
 * restores the saved level.
 */
using UnityEngine;

public class WorldCard2 : MonoBehaviour {

    public UIDraggablePanel draggablePanel;
    public UIGrid levelGrid;
    public UILabel worldName;
    public UILabel totalStarsLabel;
    public WorldGrid worldGrid;

    public DungeonManager dungeonMgr;
    public GameObject dungeon;

    public int worldCount;
    public int dungeonCount;
    public int totalStars;
    public int worldIndex;

    public GameObject border;
    public GameObject background;

    public UISprite lockedSprite;
    public UILabel lockedText;
    public UISprite starSprite;
    public UISprite lockedBar;

    /// <summary>
    /// Set only by SetWorldUnlocked. OnClick and SelectedCard do nothing while it is false.
    /// </summary>
    public bool worldUnlocked = false;
    public int starsNeeded;
    public int totalStarsOwned;
    private bool worldSelected = false;
    /// <summary>
    /// How many levels PopulateGrid found playable. It is saved as "world{index}_levelsUnlocked".
    /// </summary>
    public int levelsUnlocked;
    // Use this for initialization
    void Start()
    {
        draggablePanel = transform.parent.parent.GetComponent<UIDraggablePanel>();
        dungeon = GameObject.Find("Dungeon");
        dungeonMgr = dungeon.GetComponent<DungeonManager>();
        // The same world count WorldGrid uses: one less than the number of text assets.
        worldCount = dungeon.GetComponent<DungeonManager>().worldsTextAsset.Length - 1;
        worldIndex = int.Parse(this.name.Substring(1, 1)) - 1;
        // The parent grid holds the star total and the current selection that this card compares
        // itself against.
        worldGrid = transform.parent.GetComponent<WorldGrid>();

        // Shared by every card and found by name, so whichever card is selected overwrites its
        // buttons.
        levelGrid = GameObject.Find("LevelGrid").GetComponent<UIGrid>();

        // WorldGrid creates this card in its own Start and computes totalStars right after. A new
        // object's Start runs later, so the total is already set here.
        if (dungeon.GetComponent<DungeonManager>().GetStarsNeeded(worldIndex) <= worldGrid.totalStars)
        {
            SetWorldUnlocked(true);
        }
        else
        {
            SetWorldUnlocked(false);
        }

        // The background sprite name uses the one-based world number; index 2 uses "world3".
        background.GetComponent<UISprite>().spriteName = "world" + (worldIndex + 1);
        
        UpdateWorldInfo();

        if (worldIndex == PlayerPrefs.GetInt("lastWorldIndex", 0))
        {
            SelectedCard();
        }
        
        

    }

    void SetWorldUnlocked(bool unlocked)
    {
        if (unlocked)
        {
            worldUnlocked = true;
            // In the depth swaps below, a higher depth draws in front. Unlocked cards put the star
            // in front; locked cards put the lock and the bar in front.
            lockedSprite.depth = 0;
            lockedText.text = string.Empty;
            totalStarsLabel.text = GetTotalWorldStars().ToString("00/24");

            starSprite.depth = 7;
            lockedBar.depth = 0;
        }
        else
        {
            lockedBar.depth = 6;

            worldUnlocked = false;
            lockedSprite.depth = 7;

            // For example, a requirement of 30 with 28 stars owned gives 2 and uses the plural
            // key. A result of 1 uses the singular key.
            int starsRemaining = dungeon.GetComponent<DungeonManager>().GetStarsNeeded(worldIndex) - worldGrid.totalStars;
            string remainingStarsText = Localization.instance.Get(starsRemaining > 1 ? "STR_LOCKED_STARS" : "STR_LOCKED_STAR");
            lockedText.text = string.Format(remainingStarsText, starsRemaining);
                
            totalStarsLabel.text = string.Empty;
            starSprite.depth = 0;
        }

    }

    /// <summary>
    /// Rechecked every frame, so a card opens as soon as the grid's star total reaches its
    /// requirement.
    /// </summary>
    void Update()
    {
        if (dungeon.GetComponent<DungeonManager>().GetStarsNeeded(worldIndex) <= worldGrid.totalStars)
        {
            SetWorldUnlocked(true);
        }
        else
        {
            SetWorldUnlocked(false);
        }

        if (worldGrid.selectedWorldIndex != worldIndex)
        {
            if (worldUnlocked)
            {
                // Only dims. The white color comes back in SelectedCard.
                background.GetComponent<UISprite>().color = new Color(0.6f, 0.6f, 0.6f, 1);
            }
        }
        else
        {
            // Only the selected card fills the shared grid each frame.
            PopulateGrid();
            
            
        }
    }

    /// <summary>
    /// Clicking an unlocked world stores it as the last world, resets the last level to the
    /// first and selects it.
    /// </summary>
    void OnClick()
    {
        if (worldUnlocked) {
            PlayerPrefs.SetInt("lastWorldIndex", worldIndex);
            PlayerPrefs.SetInt("lastLevelIndex", 0);
            PlayerPrefs.Save();    
            SelectedCard();
        }
    }

    void OnEnable()
    {
    }

    public int GetTotalWorldStars()
    {
        totalStars = 0;
        for (int levelIndex = 0; levelIndex < Constants.MAX_LEVELS; levelIndex++)
        {
            totalStars += dungeon.GetComponent<DungeonManager>().GetLevelSave(levelIndex, worldIndex);
        }
        return totalStars;
    }

    /// <summary>
    /// Uses the same chain rule as WorldCard, but each LevelButton2 sits under a "Button" child,
    /// and unlocked levels are counted. For example, with saves of 3, 2, 0, 0 … levels 1–3 are
    /// active and levelsUnlocked is 3.
    /// </summary>
    public void PopulateGrid()
    {
        levelsUnlocked = 0;
        for (int i = 0; i < Constants.MAX_LEVELS; i++)
        {
            if (i == 0)
            {
                levelGrid.transform.FindChild("0" + (i + 1) + ".levelButton_0" + (i + 1)).FindChild("Button").GetComponent<LevelButton2>().SetButtonActive();
                levelGrid.transform.FindChild("0" + (i + 1) + ".levelButton_0" + (i + 1)).FindChild("Button").GetComponent<LevelButton2>().AddStars(dungeon.GetComponent<DungeonManager>().GetLevelSave(i, worldIndex));
                levelsUnlocked++;
            }

            if (i > 0)
            {
                if (dungeon.GetComponent<DungeonManager>().GetLevelSave(i - 1, worldIndex) > 0)
                {
                    levelGrid.transform.FindChild("0" + (i + 1) + ".levelButton_0" + (i + 1)).FindChild("Button").GetComponent<LevelButton2>().SetButtonActive();
                    levelGrid.transform.FindChild("0" + (i + 1) + ".levelButton_0" + (i + 1)).FindChild("Button").GetComponent<LevelButton2>().AddStars(dungeon.GetComponent<DungeonManager>().GetLevelSave(i, worldIndex));
                    levelsUnlocked++;
                }
                else
                {
                    levelGrid.transform.FindChild("0" + (i + 1) + ".levelButton_0" + (i + 1)).FindChild("Button").GetComponent<LevelButton2>().SetButtonInactive();
                }
            }
        }

        PlayerPrefs.SetInt("world" + worldIndex + "_levelsUnlocked", levelsUnlocked);
        PlayerPrefs.SetInt("world" + worldIndex + "_stars", GetTotalWorldStars());
        PlayerPrefs.Save();

    }

    /// <summary>
    /// Clears the card's own name label; the selected world's name is shown through
    /// worldGrid.selectedWorldName.
    /// </summary>
    void UpdateWorldInfo()
    {
        worldName = transform.FindChild("Card").FindChild("label_world_name").GetComponent<UILabel>();
        if (worldUnlocked)
        {
            totalStarsLabel.text = GetTotalWorldStars().ToString("00/24");
        }
        worldName.text = string.Empty;
    }

    /// <summary>
    /// Does nothing for a locked world.
    /// </summary>
    void SelectedCard()
    {
        if (worldUnlocked)
        {
            worldSelected = true;
            background.GetComponent<UISprite>().color = Color.white;
            worldGrid.SelectWorld(worldIndex);
            // Springs the panel so the card sits a quarter screen width from the panel origin, at
            // y -112, with strength 5. For example, a card at x 400 on a 1024-wide screen gives a
            // target x of -144.
            SpringPanel.Begin(draggablePanel.gameObject, new Vector3(-this.transform.localPosition.x + Screen.width/4f, -112, draggablePanel.transform.localPosition.z), 5);
            
            // The key uses the zero-based index, so world index 2 reads "STR_WORLD_NAME_02".
            string worldName = Localization.instance.Get("STR_WORLD_NAME_0" + worldIndex);
            worldGrid.selectedWorldName.text = worldName;
            PopulateGrid();

            // This runs after SelectWorld, which resets the level to 0, so the saved last level
            // wins, and its label with it.
            worldGrid.SelectLevel(PlayerPrefs.GetInt("lastLevelIndex", 0));
        }
    }

}
