/*
 * Loads world and dungeon definitions from XML text assets into a static list, then serves the
 * selected world and dungeon to level setup, the level menu, the portal and save code.
 * LoadWorldsXML must run before the other accessors, and its work is skipped whenever the static
 * list already holds worlds. The static indexOfWorld and indexOfDungeon pick the current dungeon,
 * and SetEnemiesPrefabs, the portal methods and SaveLevelStars all read through them. Star
 * progress is kept in PlayerPrefs under a key built from the level index and the world id.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Collections.Generic;

using UnityEngine;


public class DungeonManager : MonoBehaviour {
	/// <summary>
	/// Set in Awake to the most recently awakened instance; being static, other scripts reach the
	/// loader without holding a reference.
	/// </summary>
	public static DungeonManager instance;
	
	//Temporária (talvez para sempre)
	public TextAsset[] worldsTextAsset;

	public struct World {
		public string id;
		public string name;
		public int starsNeeded;

		public struct Dungeon {
			public string bossPrefabName;
			public coDungeonGenerator.enDungeonSize size;
			public int rooms;
			public int lightmap;
			public int chests;
			/// <summary>
			/// Outer list has one entry per child of the enemies element, which SetEnemiesPrefabs
			/// treats as a wave; inner list has one entry per enemy inside that child.
			/// </summary>
			public List<List<Enemy>> enemiesType;
			
			//Todos os outros dados que precisa no StarsSetManager vo ser passado pra uma terceira list
			public List<int> starDeaths;
			/// <summary>
			/// Parallel to starDeaths: index i of both lists comes from the same star element.
			/// </summary>
			public List<int> starRewards;

			//Recompensa para o modo sobrevivência
			public int[] survivalRewards;
			//O Tempo de conclusão da fase é registrado no arquivo XML para futuras atualizações
			public int completionTime;
			//Quantidade de inimigos que precisa ser derrotado para concluir a fase
			public int enemiesToKill;

			public struct Enemy {
				public string prefab;
				public float percentage;
				public int qt;
			}
		}

		public List<Dungeon> dungeons;
	}
	public bool setExitRoom = false;
	public GameObject[] exitRooms;
	public GameObject[] bossRooms;
	
	[HideInInspector] public GameObject exitRoom;
	[HideInInspector] public GameObject bossRoom;
	
	//Texture2D for lightmap variations
	public Texture2D[] lightMaps;

	/// <summary>
	/// Static, so parsed worlds outlive this component and scene loads, and every later
	/// LoadWorldsXML call reuses them once the list is filled.
	/// </summary>
	public static List<World> worlds = new List<World>();
	public static int indexOfWorld = 0;
	public static int indexOfDungeon = 0;
	//Mult World - a posição do mundo na UI atual
	public int worldCount;
	
	public int[] dungeonsStars = new int[Constants.MAX_LEVELS];
	
	#region Metódos que serão usados na nova UI
	public string worldName;
	public int starsNeeded;
	public int completionTime;
	#endregion

	void Awake () {
		instance = this;
		
	}

    public void LoadWorldsXML()
    {
        // Skips reparsing when any world is already loaded, so repeated calls from the menu
        // getters cost nothing.
        if (worlds.Count > 0)
            return;

        worlds = new List<World>();

        for (int i = 0; i < worldsTextAsset.Length; i++)
        {
            World tempWorld = new World();

            MemoryStream ms = new MemoryStream(worldsTextAsset[i].bytes);
            XmlTextReader r = new XmlTextReader(ms);
            // A null resolver means external entities or DTDs referenced by the XML are not
            // fetched while loading.
            r.XmlResolver = null;
            XDocument doc = XDocument.Load(r);

            XElement world = doc.Element("world");
            tempWorld.name = world.Attribute("name").Value;
            tempWorld.id = world.Attribute("world_id").Value;
            // A missing attribute throws on .Value and a non-numeric value throws in int.Parse,
            // aborting the load; worlds already added stay in the list, so later calls skip
            // loading.
            tempWorld.starsNeeded = int.Parse(world.Attribute("stars_needed").Value);

            XElement dungeons = world.Element("dungeons");
            tempWorld.dungeons = new List<World.Dungeon>();
            foreach (XElement d in dungeons.Elements())
            {
                World.Dungeon tempDungeon = new World.Dungeon();

                // An unmatched size string assigns nothing, leaving the enum's zero value.
                switch (d.Attribute("size").Value)
                {
                    case "tiny":
                        tempDungeon.size = coDungeonGenerator.enDungeonSize.Tiny;
                        break;
                    case "small":
                        tempDungeon.size = coDungeonGenerator.enDungeonSize.Small;
                        break;
                    case "medium":
                        tempDungeon.size = coDungeonGenerator.enDungeonSize.Medium;
                        break;
                    case "large":
                        tempDungeon.size = coDungeonGenerator.enDungeonSize.Large;
                        break;
                    case "huge":
                        tempDungeon.size = coDungeonGenerator.enDungeonSize.Huge;
                        break;
                }

                tempDungeon.rooms = int.Parse(d.Attribute("rooms").Value);
                tempDungeon.lightmap = int.Parse(d.Attribute("lightmap").Value);
                tempDungeon.chests = int.Parse(d.Attribute("chests").Value);

                

                // Runs for every dungeon element, so a later dungeon's match replaces an earlier
                // one and the component ends up with the rooms of the last dungeon matched; no
                // match keeps the previous value.
                for (int z = 0; z < exitRooms.Length; z++)
                {
                    if (exitRooms[z].name == d.Attribute("exitPrefab").Value)
                    {
                        exitRoom = exitRooms[z];
                    }
                }
                GetComponent<coDungeonImplementorDinky>().Exit = exitRoom;

                for(int z = 0; z < bossRooms.Length; z++)
                {
                    if(bossRooms[z].name == d.Attribute("bossRoom").Value)
                    {
                        bossRoom = bossRooms[z];
                    }
                }

                // bossRoom keeps its value across dungeons, so this only logs when no dungeon
                // parsed so far has matched a boss room.
                if (bossRoom == null)
                    Debug.LogError("(DungeonManager:LoadWorldsXML) bossRoom is null");

                GetComponent<coDungeonImplementorDinky>().BossRoom = bossRoom;

                if (d.Element("boss") != null)
                {
                    tempDungeon.bossPrefabName = d.Element("boss").Value;
                }
                else
                {
                    tempDungeon.bossPrefabName = String.Empty;
                }

                tempDungeon.enemiesType = new List<List<World.Dungeon.Enemy>>();
                foreach (XElement en in d.Element("enemies").Elements())
                {

                    List<World.Dungeon.Enemy> et = new List<World.Dungeon.Enemy>();

                    foreach (XElement e in en.Elements())
                    {

                        World.Dungeon.Enemy tmpEnemy = new World.Dungeon.Enemy();
                        tmpEnemy.prefab = e.Attribute("prefab_name").Value;

                        // qt defaults to 1 when the attribute is absent.
                        if (e.Attribute("qt") != null)
                        {
                            tmpEnemy.qt = int.Parse(e.Attribute("qt").Value);
                        }
                        else
                        {
                            tmpEnemy.qt = 1;
                        }

                        et.Add(tmpEnemy);
                    }

                    tempDungeon.enemiesType.Add(et);
                }




                //Parsing Stars
                tempDungeon.starDeaths = new List<int>();
                tempDungeon.starRewards = new List<int>();
                foreach (XElement s in d.Element("stars").Elements())
                {
                    tempDungeon.starDeaths.Add(int.Parse(s.Attribute("deaths").Value));
                    tempDungeon.starRewards.Add(int.Parse(s.Attribute("reward").Value));
                }


                //Parsing Survival
                tempDungeon.survivalRewards = new int[2];
                // survivalRewards[0] holds gold and [1] holds gems; each stays 0 when the survival
                // element or that attribute is missing.
                if (d.Element("survival") != null)
                {
                    XElement s = d.Element("survival");

                    if (s.Attribute("gold") != null)
                    {
                        tempDungeon.survivalRewards[0] = int.Parse(s.Attribute("gold").Value);
                    }

                    if (s.Attribute("gem") != null)
                    {
                        tempDungeon.survivalRewards[1] = int.Parse(s.Attribute("gem").Value);
                    }

                }


                tempDungeon.completionTime = int.Parse(d.Attribute("time").Value);
                tempDungeon.enemiesToKill = int.Parse(d.Attribute("enemies").Value);

                tempWorld.dungeons.Add(tempDungeon);
            }

            worlds.Add(tempWorld);
        }
    }

	//Método que chama os inimigos para skirmish 
	public void SetEnemiesPrefabs(List<GameObject[]> enemiesPrefab) {
		Debug.Log("(SetEnemiesPrefabs) From world: "+indexOfWorld+" | dungeon: "+indexOfDungeon);

		// Appends one GameObject array per wave to the caller's list without clearing it; a prefab
		// name not found under Resources/Prefabs leaves a null slot in the wave.
		foreach(var enemyWav in worlds[indexOfWorld].dungeons[indexOfDungeon].enemiesType){
			
			GameObject[] wave = new GameObject[enemyWav.Count];
			for(int i = 0; i < enemyWav.Count; i++){
				wave[i] = Resources.Load("Prefabs/"+enemyWav[i].prefab, typeof(GameObject)) as GameObject;	
			}

			enemiesPrefab.Add(wave);
		}

		// RequireReceiver makes Unity log an error when no script on the main camera has the named
		// method.
		Camera.main.SendMessage("PreloadBoss", worlds[indexOfWorld].dungeons[indexOfDungeon].bossPrefabName, SendMessageOptions.RequireReceiver);
		
		// Sends the boss room chosen during loading, which belongs to the last dungeon matched
		// rather than necessarily the selected one.
		Camera.main.SendMessage("SetBossAvailable", bossRoom, SendMessageOptions.RequireReceiver);
		Camera.main.SendMessage("PreloadEnemies", SendMessageOptions.RequireReceiver);
	}

    /// <summary>
    /// TEMP METHOD
    /// </summary>
    public void SetChests()
    {
    }

	/// <summary>
	/// [DungeonGenerator Listener] 
	/// Desbloqueia a room de saída após matar todos inimigos.
	/// </summary>
	private void UnlockPortalExitRoom() {
		// Uses the bossRoom chosen in LoadWorldsXML; BroadcastMessage reaches that object and all
		// its children.
		bossRoom.BroadcastMessage("SetPortalOpen");
	}

	#region Metodos para a LevelsPanel
	public string GetWorldName(int worldIndex)
	{
		// Parses the XML on first use so the levels panel can call this before anything else has
		// loaded the worlds.
		LoadWorldsXML ();
		worldName = worlds [worldIndex].name;
		
		return worldName;
	}
	
	public int GetStarsNeeded(int worldIndex)
	{
		LoadWorldsXML ();
		starsNeeded = worlds [worldIndex].starsNeeded;
		return starsNeeded;
	}
	
	public int GetCompletionTime (int worldIndex, int levelIndex)
	{
		// Unlike the two getters above, this does not load the XML, so worlds must already be
		// filled or the index throws.
		completionTime = worlds [worldIndex].dungeons [levelIndex].completionTime;
		
		return completionTime;
	}

	public void setIndexOfDungeon(int dungeonIndex){
		indexOfDungeon = dungeonIndex;
	}

	public void setIndexOfWorld(int worldIndex){
		indexOfWorld = worldIndex;
	}

	public World findWorld(string worldId){
		for(int i=0;i<worlds.Count;i++){
			if(worlds[i].id.Equals(worldId)){
				return worlds[i];
			}
		}

		// When no id matches, returns a default World: null id, name and dungeons, and zero
		// starsNeeded.
		return new World ();
	}

	public int getWorldIndex()
	{
		return indexOfWorld;
	}

	public int getDungeonIndex()
	{
		return indexOfDungeon;
	}
	public string getWorldId()
	{
		// Requires indexOfWorld to be within worlds; an out-of-range index throws.
		return worlds [getWorldIndex ()].id;
	}
	#endregion

	#region Mult World
	public int GetLevelSave (int level, int worldNumber)
	{
		// PlayerPrefs.GetInt returns 0 for an unsaved key. Key example: level 3 in world id w2
		// gives level_03_world_w2, and level 12 gives level_012_world_w2.
		return PlayerPrefs.GetInt("level_0"+level+"_world_"+worlds[worldNumber].id);
		
	}

	public int GetLevelSave (int level, string worldID)
	{		
		return PlayerPrefs.GetInt("level_0" + level + "_world_" + worldID);		
	}
	#endregion

	#region Metodos para o Portal
	public void GetLevelCompletionTime ()
	{	
		// Nothing is sent when no object named _portal exists in the scene.
		GameObject temp = GameObject.Find ("_portal");

		if (temp != null) {
			temp.SendMessage ("LevelCompletionTimeReceiver",worlds [indexOfWorld].dungeons[indexOfDungeon].completionTime);
		}

	}

	public void GetLevelEnemiesToKill ()
	{	
		GameObject temp = GameObject.Find ("_portal");
		
		if(temp != null){
			temp.SendMessage("LevelEnemiesToKillReceiver", worlds[indexOfWorld].dungeons[indexOfDungeon].enemiesToKill);
		}
	}
	#endregion

	public void SaveLevelStars (int stars)
	{
		
		//Se já conseguiu essa estrela
		int currentStarsInLevel = GetLevelSave (indexOfDungeon, getWorldId());

		// Stars only go up: saving 2 over a stored 3 returns here and changes nothing, including
		// the profile and gem rewards.
		if (currentStarsInLevel >= stars) {
			return;
		}

		Profile.AddLevelStatPoints(indexOfDungeon, getWorldId(), stars);

		if (Constants.PAID_VERSION) {
			// Pays one gem reward per newly earned star, indexed by star position: going from 1 to
			// 3 stars adds PAID_VERSION_STAR_GEM_VALUE[1] and [2].
			for(int i = currentStarsInLevel; i < stars; i++){
				Profile.AddGem(Constants.PAID_VERSION_STAR_GEM_VALUE[i]);
			}
		}

		// Uses the same key format as GetLevelSave, so the next read sees the new count; Save
		// writes the preferences out immediately.
		PlayerPrefs.SetInt("level_0"+indexOfDungeon+"_world_"+ getWorldId(), stars);
		PlayerPrefs.Save ();
	}
}
