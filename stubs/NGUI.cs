// Stand-in for NGUI, the UI library the game's scripts use: a small working replacement in memory
// (labels, sprites, button messages, grid layout, tweens, panel springs, child creation,
// localization). No drawing.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISprite : MonoBehaviour
{
	public string spriteName;
	public Color color = Color.white;
	public int depth;
	public float alpha { get { return color.a; } set { color.a = value; } }
}

/// <summary>A button's click forwarder: Send calls functionName on target, its own object when none is set.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void Send()
	{
		(target != null ? target : gameObject).SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
}

public class UIAnchor : MonoBehaviour
{
	public Vector2 relativeOffset;
}

public class UIDraggablePanel : MonoBehaviour { }

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200;

	/// <summary>Lays the active children out in name order, cellWidth apart.</summary>
	public void Reposition()
	{
		List<Transform> cells = transform.children.Where(t => t.gameObject.activeSelf).OrderBy(t => t.name, StringComparer.Ordinal).ToList();
		for (int i = 0; i < cells.Count; i++)
			cells[i].localPosition = new Vector3(i * cellWidth, 0, cells[i].localPosition.z);
	}
}

/// <summary>Runs from 0 to 1 (forward) or back over duration seconds of real time, then stops.</summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1;
	internal float factor;
	bool forward = true;

	public void Play(bool forward)
	{
		this.forward = forward;
		enabled = true;
	}

	void Update()
	{
		factor = Math.Min(1, Math.Max(0, factor + (forward ? 1 : -1) * (duration > 0 ? Time.unscaledDeltaTime / duration : 1)));
		Sample(factor);
		if (factor == (forward ? 1 : 0))
			enabled = false;
	}

	protected abstract void Sample(float f);
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void Sample(float f)
	{
		transform.localPosition = from * (1 - f) + to * f;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;

	protected override void Sample(float f)
	{
		GetComponent<UISprite>().color = new Color(from.r + (to.r - from.r) * f, from.g + (to.g - from.g) * f, from.b + (to.b - from.b) * f, from.a + (to.a - from.a) * f);
	}
}

public static class SpringPanel
{
	public static void Begin(GameObject go, Vector3 pos, float strength)
	{
		go.transform.localPosition = pos;
	}
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		return go;
	}
}

/// <summary>Lines of the language named by PlayerPrefs "Language", from Resources "KEY = value" files.</summary>
public class Localization : MonoBehaviour
{
	static Localization current;
	string language;
	Dictionary<string, string> lines;

	public static Localization instance
	{
		get
		{
			if (!current)
				current = new GameObject("Localization").AddComponent<Localization>();
			return current;
		}
	}

	void Awake()
	{
		current = this;
	}

	public string Get(string key)
	{
		string wanted = PlayerPrefs.GetString("Language", "English");
		if (wanted != language)
		{
			language = wanted;
			TextAsset file = (TextAsset)Resources.Load(wanted, typeof(TextAsset));
			lines = new Dictionary<string, string>();
			foreach (string line in file == null ? new string[0] : file.text.Split('\n'))
			{
				int eq = line.IndexOf('=');
				if (eq > 0)
					lines[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
			}
		}
		string value;
		return lines.TryGetValue(key, out value) ? value : key;
	}
}
