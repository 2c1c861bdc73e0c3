/*
 * Builds the world-selection strip and owns the selection state. It creates one card per world,
 * sums the per-world star totals from PlayerPrefs every frame, tracks the selected world and
 * level, and shows the 3-star time requirement. On its first Update it checks challenge progress
 * and announces a newly unlocked world. LoadLevel and LoadLevelButton pass the selection to
 * DungeonManager, generate the dungeon, notify the camera, and open the store.
 */
using UnityEngine;
using System;

public class WorldGrid : MonoBehaviour {

    GameObject dungeon;
    int worldCount;
    GameObject newCard;
    public GameObject card;
    public GameObject grid;

    public int selectedWorldIndex;
    public int selectedLevelIndex;

    /// <summary>
    /// The highest unlocked world saved before this session. A popup appears only when
    /// highestUnlockedWorld rises above it.
    /// </summary>
    int lastHighestUnlockedWorld;
    public int highestUnlockedWorld;
    public int totalStars;
    public UILabel selectedWorldName;
    public UILabel selectedWorld3StarsReq;

    public GameObject target;

    /// <summary>
    /// Makes the challenge check and the unlock popup run only on the first Update.
    /// </summary>
    bool checkHighestUnlockedWorld;
	// Use this for initialization
	void Start () {
        dungeon = GameObject.Find("Dungeon");
        worldCount = dungeon.GetComponent<DungeonManager>().worldsTextAsset.Length - 1;
        // Receives the SendMessage calls in the load methods. RequireReceiver logs an error if no
        // component handles the message.
        target = GameObject.FindGameObjectWithTag("MainCamera");
        PopulateWorlds();
        checkHighestUnlockedWorld = false;
        CalculateTotalStars();

        // For example, with 2 stars and a totalMatches of 0, totalMatches is raised to 2.
        if (totalStars > 1 && PlayerPrefs.GetInt("totalMatches", 0) < 2)
        {
            PlayerPrefs.SetInt("totalMatches", 2);
            PlayerPrefs.Save();
        }

       AdsManager.ShowAds(Constants.PLAYHAVEN_END_GAME_WIN);
	}

    void OnEnable()
    {
    }

	// Update is called once per frame
	void Update () {
        CalculateTotalStars();
        // Done in Update rather than Start, so it runs after Start has computed totalStars.
        if (!checkHighestUnlockedWorld)
        {
            ChallengeManager.instance.CheckProgress();

            SetHighestUnlockedWorld();
            checkHighestUnlockedWorld = true;
        }
	}

    /// <summary>
    /// A world with no saved "world{i}_stars" key counts as 0, because GetInt returns its default.
    /// </summary>
    public void CalculateTotalStars()
    {
        totalStars = 0;
        for (int i = 0; i < worldCount; i++)
        {
            totalStars += PlayerPrefs.GetInt("world" + i + "_stars");
        }

        PlayerPrefs.SetInt("totalStars", totalStars);
        PlayerPrefs.Save();
    }

    void PopulateWorlds()
    {
        for (int i = 0; i < worldCount; i++)
        {
            newCard = NGUITools.AddChild(grid, card);
            // The name, for example "01.WorldCard", is what WorldCard2 parses its world index
            // from.
            newCard.name = "0" + (i+1) + ".WorldCard";

        }
        grid.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// The popup shows once, on the last iteration, when the highest open world rose above the saved
    /// value.
    /// </summary>
    void SetHighestUnlockedWorld()
    {
        lastHighestUnlockedWorld = PlayerPrefs.GetInt("highestUnlockedWorld", 0);

        for (int i = 0; i < worldCount; i++)
        {
            // A world counts as open once its requirement is no greater than totalStars, and
            // highestUnlockedWorld only ever rises. For example, with requirements 0, 10 and 25
            // and 12 stars owned, it becomes 1.
            if (dungeon.GetComponent<DungeonManager>().GetStarsNeeded(i) <= totalStars)
            {
                if (i > highestUnlockedWorld )
                    highestUnlockedWorld = i;
            }

            if (lastHighestUnlockedWorld < highestUnlockedWorld && i == worldCount - 1)
            {
                Localization localized = Localization.instance;

                PopUpManager popupManager = PopUpManager.GetInstance();
                // Fills the tooltip format with the newly reached world's localized name.
                string message = String.Format(localized.Get("STR_UNLOCKED_WORLD_TOOLTIP"), localized.Get("STR_WORLD_NAME_0" + highestUnlockedWorld));
                popupManager.Show(localized.Get("STR_UNLOCKED_WORLD_TITLE"), message, PopUpManager.PopUpButtons.OK, null, null, 0f);
            }
            PlayerPrefs.SetInt("highestUnlockedWorld", highestUnlockedWorld);
        }

    }

    void SetWorldCount()
    {
        // Saves the world count under the "worlds" key.
        PlayerPrefs.SetInt("worlds", worldCount);
        PlayerPrefs.Save();
    }

    public void SelectWorld(int index)
    {
        selectedWorldIndex = index;
        // Resetting the level also refreshes the requirement label for the new world.
        SelectLevel(0); // manually call it
    }

    public void SelectLevel(int index)
    {
        selectedLevelIndex = index;
        UpdateReqLabel(selectedWorldIndex, index);
    }

    /// <summary>
    /// Formats the level's maximum completion time with Constants.TimeToString and inserts it into
    /// the localized 3-star text.
    /// </summary>
    void UpdateReqLabel(int worldIndex, int levelIndex)
    {
        int maxCompletionTime = dungeon.GetComponent<DungeonManager>().GetCompletionTime(worldIndex, levelIndex);
        string requirementLabelFormat = Localization.instance.Get("STR_3_STARS_REQ");
        selectedWorld3StarsReq.text = string.Format(requirementLabelFormat, Constants.TimeToString(maxCompletionTime));
    }

    public void LoadLevel()
    {
        GameObject dungeon = GameObject.Find("Dungeon");
        // Both indices must be set before GenerateRuntimeDungeon, which builds the dungeon from
        // them.
        dungeon.GetComponent<DungeonManager>().setIndexOfDungeon(selectedLevelIndex);
        dungeon.GetComponent<DungeonManager>().setIndexOfWorld(selectedWorldIndex);
        dungeon.GetComponent<csRuntimeGenerator>().GenerateRuntimeDungeon();

        target.SendMessage("DungeonSetEnemiesPrefabs", SendMessageOptions.RequireReceiver);
        target.SendMessage("ResetLevelMetrics", SendMessageOptions.RequireReceiver);

        GameObject.Find("ItemSlots").GetComponent<ItemSlots>().NewGameStarted();

        EasyAnalytics.Instance.sendEventWith(Constants.ANALYTICS_CAT_LEVEL, Constants.ANALYTICS_ACT_LEVEL_CHOSEN, "world " + selectedWorldIndex + " level " + selectedLevelIndex, 1);

        // For example, "world 1 level 4", saved as the last loaded level.
        string levelPlaying = "world " + selectedWorldIndex + " level " + selectedLevelIndex;

        PlayerPrefs.SetString("lastloadedlevel", levelPlaying);
        Debug.Log("level string" + levelPlaying);

        // BroadcastMessage reaches the camera object and all of its children.
        target.BroadcastMessage("ShowStore");



    }

    /// <summary>
    /// Does the same steps as LoadLevel, but first clears Profile.levelHasStarted, which the
    /// store's skill page sets to true on continue. It also skips the debug log.
    /// </summary>
    public void LoadLevelButton()
    {
        Profile.levelHasStarted = false;
        GameObject dungeon = GameObject.Find("Dungeon");
        dungeon.GetComponent<DungeonManager>().setIndexOfDungeon(selectedLevelIndex);
        dungeon.GetComponent<DungeonManager>().setIndexOfWorld(selectedWorldIndex);
        dungeon.GetComponent<csRuntimeGenerator>().GenerateRuntimeDungeon();

        target.SendMessage("DungeonSetEnemiesPrefabs", SendMessageOptions.RequireReceiver);
        target.SendMessage("ResetLevelMetrics", SendMessageOptions.RequireReceiver);



        GameObject.Find("ItemSlots").GetComponent<ItemSlots>().NewGameStarted();

        EasyAnalytics.Instance.sendEventWith(Constants.ANALYTICS_CAT_LEVEL, Constants.ANALYTICS_ACT_LEVEL_CHOSEN, "world " + selectedWorldIndex + " level " + selectedLevelIndex, 1);

        string levelPlaying = "world " + selectedWorldIndex + " level " + selectedLevelIndex;

        PlayerPrefs.SetString("lastloadedlevel", levelPlaying);
        target.BroadcastMessage("ShowStore");

    }


}
