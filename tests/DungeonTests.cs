/*
 * Drives the menu scene frame by frame to check four things: the boss teleport's fade and move
 * into the boss room, which back button Escape and Space reach, how CombineChildren merges child
 * meshes per material, and that MPGame restores the time scale on joining a room. Each class
 * derives from GameTest, so every test starts from a reset host and default flags. SendMessage
 * invokes the handlers Unity would call on triggers, clicks and key presses, and Frames advances
 * time at 0.02 s a frame unless told otherwise.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTeleportTests : GameTest
{
	[Fact]
	public void ThePlayerIsFadedIntoTheBossRoom()
	{
		// Marking today as the last day played keeps the daily bonus popup from opening over the
		// level; the daily bonus tests show it opens when the stored day is earlier.
		PlayerPrefs.SetString("lastDay", System.DateTime.Today.ToString("yyyyMMdd"));
		MenuScene menu = Menu();
		WorldGrid grid = menu.worldGrid.GetComponent<WorldGrid>();
		grid.selectedLevelIndex = 7;
		grid.LoadLevelButton();
		Frames(1);
		// Two Next presses leave the item page, then the skill page, which closes the store and
		// starts the game at time scale 1.
		menu.store.SendMessage("NextButton");
		menu.store.SendMessage("NextButton");
		Frames(1);
		GameObject teleport = menu.exitRoom.transform.Find("BossTeleport").gameObject;
		GameObject fade = teleport.GetComponent<BossTeleport>().screenFade;

		// The teleport's own collider is not the player's, so nothing may move: after 40 frames
		// the player must still be at the origin.
		teleport.SendMessage("OnTriggerEnter", teleport.GetComponent<Collider>());
		Frames(40);
		Assert.Equal(Vector3.zero, menu.player.transform.position);

		// With the player's collider the fade is up after 10 frames (0.2 s) but the player has not
		// moved yet; only after 20 more frames (0.6 s in all) is it at (100, 1, 5).
		teleport.SendMessage("OnTriggerEnter", menu.player.GetComponent<Collider>());
		Frames(10);
		Assert.True(fade.activeSelf);
		Assert.Equal(Vector3.zero, menu.player.transform.position);
		Frames(20);
		Assert.Equal(new Vector3(100, 1, 5), menu.player.transform.position);
		// The map camera must end at height 0 and the boss must have been spawned under the boss
		// room by the time the player arrives.
		Assert.Equal(0, GameObject.Find("_MapCamera").transform.position.y);
		Assert.NotNull(menu.bossRoom.transform.Find("BossSkeleton(Clone)"));
		// The tutorial panel stays hidden right after the move; its boss message is only expected
		// 30 frames later, once the fade has run back to factor 0.
		Assert.False(menu.tutorial.GetComponent<TutorialController>().panel.activeSelf);
		Frames(30);
		Assert.Equal("The boss is here. Defeat it to open the portal!", menu.tutorial.GetComponent<TutorialController>().label.text);
		Assert.Equal(0, fade.GetComponent<TweenColor>().factor);
	}
}

public class BackButtonTests : GameTest
{
	/// <summary>
	/// Counts the Click messages that a UIButtonMessage on the same object sends, so each test can
	/// see which button a key press reached.
	/// </summary>
	class Clicks : MonoBehaviour
	{
		public int count;
		void Click() { count++; }
	}

	/// <summary>
	/// Builds a tagged object whose UIButtonMessage calls Click; the tag decides whether the back
	/// key handling treats it as a back button.
	/// </summary>
	static Clicks Button(string name, GameObject parent, string tag)
	{
		GameObject go = Scenes.Make(name, parent);
		go.tag = tag;
		go.AddComponent<UIButtonMessage>().functionName = "Click";
		return go.AddComponent<Clicks>();
	}

	/// <summary>
	/// The key is read during a frame, so one frame must pass before its effect can be checked.
	/// </summary>
	static void Press(KeyCode key)
	{
		Host.Press(key);
		Frames(1);
	}

	[Fact]
	public void EscapeAndSpaceGoToTheFrontmostBackButton()
	{
		MenuScene menu = Menu();
		PopUpManager manager = PopUpManager.GetInstance();
		GameObject forge = Scenes.Make("ItemForge");
		// The fixture covers each case the key handling must tell apart: an inactive back button,
		// an untagged button, the forge's and the about panel's close buttons, and an untagged
		// btnPause that is only pressed as a last resort.
		Clicks hidden = Button("Hidden", forge, "BackButton");
		hidden.gameObject.SetActive(false);
		Clicks plain = Button("Plain", forge, "Untagged");
		Clicks forgeBack = Button("Close", forge, "BackButton");
		GameObject about = Scenes.Make("Panel_about");
		Clicks aboutBack = Button("Close", about, "BackButton");
		Clicks pause = Button("btnPause", null, "Untagged");
		// Ten frames let the daily bonus popup open over everything else.
		Frames(10);

		// A popup's back button that leaves it open gets one click a press.
		Assert.Equal("Daily bonus", PopUpOf(menu).titleLabel.text);
		// Hiding OK leaves the added Back button as the popup's only back button, so Escape must
		// click it once and leave the popup open.
		PopUpOf(menu).okButton.SetActive(false);
		Clicks popUpBack = Button("Back", menu.popUp, "BackButton");
		Press(KeyCode.Escape);
		Assert.Equal(1, popUpBack.count);
		popUpBack.gameObject.SetActive(false);
		PopUpOf(menu).okButton.SetActive(true);
		// The daily bonus closes through its OK button, before the forge behind it.
		Press(KeyCode.Escape);
		Assert.False(manager.inScreen);
		// Space on the free-gold question picks No, so no video is asked for.
		menu.freeGold.GetComponent<FreeGoldButton>().FreeGoldVungle();
		Press(KeyCode.Space);
		Assert.False(manager.inScreen);
		Assert.Equal(0, forgeBack.count);

		Press(KeyCode.Space);
		// With the popup gone, Space reaches only the forge's active tagged button: the inactive
		// one, the untagged one and the about panel behind are all skipped.
		Assert.Equal(new[] { 0, 0, 1, 0 }, new[] { hidden, plain, forgeBack, aboutBack }.Select(c => c.count));
		forgeBack.gameObject.SetActive(false);
		// While the forge itself is active, the about panel is not reached even though the forge
		// has no active back button left.
		Press(KeyCode.Escape);
		Assert.Equal(0, aboutBack.count);
		forge.SetActive(false);
		Press(KeyCode.Escape);
		Assert.Equal(1, aboutBack.count);
		about.SetActive(false);
		// A tagged back button with no panel parent is reached once no panel is open.
		Clicks tagged = Button("Back", null, "BackButton");
		Press(KeyCode.Escape);
		Assert.Equal(1, tagged.count);
		tagged.gameObject.SetActive(false);
		// At time scale 0 Escape must not press btnPause; at time scale 1 the same press does.
		Time.timeScale = 0;
		Press(KeyCode.Escape);
		Assert.Equal(0, pause.count);
		Time.timeScale = 1;
		Press(KeyCode.Escape);
		Assert.Equal(1, pause.count);
	}
}

public class CombineChildrenTests : GameTest
{
	/// <summary>
	/// Builds a one-triangle child at a local position with the given number of submeshes; the
	/// first submesh winds 0,1,2 and the rest 2,1,0, so the tests can tell which submesh ended up
	/// where.
	/// </summary>
	static GameObject Part(string name, GameObject parent, Vector3 at, int submeshes, params Material[] materials)
	{
		GameObject go = Scenes.Make(name, parent);
		go.transform.localPosition = at;
		Mesh mesh = new Mesh();
		mesh.vertices = new[] { Vector3.zero, new Vector3(1, 0, 0), new Vector3(0, 1, 0) };
		for (int i = 0; i < submeshes; i++)
			mesh.SetTriangles(i == 0 ? new[] { 0, 1, 2 } : new[] { 2, 1, 0 }, i);
		go.AddComponent<MeshFilter>().sharedMesh = mesh;
		go.AddComponent<MeshRenderer>().sharedMaterials = materials;
		return go;
	}

	[Fact]
	public void OneMaterialIsCombinedIntoThisObjectInItsSpace()
	{
		Material stone = new Material();
		GameObject wall = Scenes.Make("Wall");
		// The wall's world position and scale must not show up in the result: the combined mesh is
		// in the wall's own space. A's vertices shift by (1,0,0) to (1,0,0),(2,0,0),(1,1,0), B's
		// by (0,2,0) to (0,2,0),(1,2,0),(0,3,0), and B's triangle indices move up by A's 3
		// vertices to 3,4,5.
		wall.transform.position = new Vector3(10, 0, 0);
		wall.transform.localScale = new Vector3(2, 2, 2);
		GameObject a = Part("A", wall, new Vector3(1, 0, 0), 1, stone);
		GameObject b = Part("B", wall, new Vector3(0, 2, 0), 1, stone);
		wall.AddComponent<CombineChildren>();
		Frames(1);

		Mesh combined = wall.GetComponent<MeshFilter>().mesh;
		Assert.Equal(new[] { new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(1, 1, 0), new Vector3(0, 2, 0), new Vector3(1, 2, 0), new Vector3(0, 3, 0) }, combined.vertices);
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, combined.GetTriangles(0));
		Assert.Same(stone, wall.renderer.material);
		Assert.True(wall.renderer.enabled);
		// The children's renderers are switched off so only the combined mesh on the wall is
		// drawn.
		Assert.False(a.renderer.enabled || b.renderer.enabled);
	}

	[Fact]
	public void SeveralMaterialsGetOneChildEachAndExtraMaterialsReuseTheLastSubmesh()
	{
		Material stone = new Material(), moss = new Material(), gold = new Material();
		GameObject wall = Scenes.Make("Wall");
		Part("A", wall, Vector3.zero, 1, stone);
		// B has two submeshes but three materials, so gold has no submesh of its own and must
		// reuse B's last one, the 2,1,0 triangle.
		Part("B", wall, Vector3.zero, 2, stone, moss, gold);
		wall.AddComponent<CombineChildren>();
		Frames(1);

		// With more than one material each gets a "Combined mesh" child, and the wall itself gets
		// no MeshFilter.
		Transform[] children = wall.transform.children.Where(t => t.name == "Combined mesh").ToArray();
		Assert.Equal(3, children.Length);
		Mesh Of(Material m) => children.Single(c => c.renderer.material == m).GetComponent<MeshFilter>().mesh;
		// Stone gathers A's triangle and B's first submesh, indices 0..5.
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, Of(stone).GetTriangles(0));
		Assert.Equal(new[] { 2, 1, 0 }, Of(moss).GetTriangles(0));
		Assert.Equal(new[] { 2, 1, 0 }, Of(gold).GetTriangles(0));
		Assert.Null(wall.GetComponent<MeshFilter>());
	}
}

public class MPGameTests : GameTest
{
	[Fact]
	public void JoiningARoomRestoresTheTimeScale()
	{
		GameObject game = Scenes.Make("MPGame");
		game.AddComponent<MPGame>();
		// MPGame must set the time scale back to 1 when a room is joined, even after it was 0.
		Time.timeScale = 0;
		game.SendMessage("OnJoinedRoom");
		Assert.Equal(1, Time.timeScale);
	}
}
