// The console host: plays Unity's part for the game's scripts (scene loading, frames, the player's taps).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using dorveno;

public static class Program
{
	/// <summary>
	/// Starts the first scene, then runs one console line at a time; Finished is checked before
	/// each read, so after quit no further line is read, and end of input also stops the loop.
	/// </summary>
	public static void Main(string[] args)
	{
		Commands.Start();
		string line;
		while (!Commands.Finished && (line = Console.ReadLine()) != null)
		{
			// Write, not WriteLine: Run's output already ends each line with a newline, and empty
			// output prints nothing.
			Console.Write(Commands.Run(line));
		}
	}
}

// The host's commands; tests drive the same ones through Run.
public static class Commands
{
	// true once `quit` ran
	public static bool Finished { get; private set; }

	// the pointers held by touch (name -> touch)
	static readonly List<KeyValuePair<string, Touch>> s_touches = new List<KeyValuePair<string, Touch>>();

	// registers the scene loader and loads "selectcharacter"
	public static void Start()
	{
		// Resets Finished and the held touches so Start can run again without carrying state from
		// an earlier run.
		Finished = false;
		s_touches.Clear();
		// Set before the scene request below, so the loader is in place when the first scene is
		// requested.
		Host.SceneLoader = LoadScene;
		UnityEngine.SceneManagement.SceneManager.LoadScene("selectcharacter");
	}

	// builds scene `name` (Host.SceneLoader)
	public static void LoadScene(string name)
	{
		if (name == "selectcharacter")
		{
			MenuScenes.BuildSelectCharacter();
		}
		else if (name == "selectdungeon")
		{
			MenuScenes.BuildSelectDungeon();
		}
		else if (name.StartsWith("dungeon"))
		{
			// Any other name with the "dungeon" prefix, e.g. "dungeon3", goes to BattleScene.Build
			// with the full name; "selectdungeon" is caught earlier.
			BattleScene.Build(name);
		}
		else
		{
			// An unknown name only logs; nothing is built.
			Debug.Log("host: no scene " + name);
		}
	}

	// runs one command line; returns what it prints (each line ends with a newline)
	public static string Run(string line)
	{
		// Splits on spaces and tabs with empty parts dropped, so "click   Start" gives two words;
		// a null line counts as empty.
		string[] a = (line ?? "").Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines whose first word starts with "#" print nothing.
		if (a.Length == 0 || a[0].StartsWith("#"))
		{
			return "";
		}
		try
		{
			switch (a[0])
			{
			case "frames":
				// Each case checks its exact word count first; a wrong count throws and comes back
				// as an error line.
				Need(a, 2);
				Host.Frames(Int(a[1]));
				return "";
			case "click":
				Need(a, 2);
				return Click(a[1]);
			case "pick":
				Need(a, 3);
				// Sets the dropdown's value directly; the index is not range-checked here.
				Find<Dropdown>(a[1]).value = Int(a[2]);
				return "";
			case "toggle":
				Need(a, 2);
				Toggle t = Find<Toggle>(a[1]);
				// Flips the current state; there is no way to set a given value.
				t.isOn = !t.isOn;
				return "";
			case "scroll":
				Need(a, 3);
				return Scroll(a[1], Float(a[2]));
			case "touch":
				Need(a, 4);
				return Touch(a[1], new Vector2(Float(a[2]), Float(a[3])));
			case "release":
				Need(a, 2);
				return Release(a[1]);
			case "screen":
				return Screen();
			case "quit":
				// Main sees this before reading the next line.
				Finished = true;
				return "";
			default:
				return "error: unknown command '" + a[0] + "'\n";
			}
		}
		catch (Exception e)
		{
			// Any failure, from parsing, lookup or a handler, becomes one error line holding only
			// the first line of the message.
			return "error: " + e.Message.Split('\n')[0] + "\n";
		}
	}

	static void Need(string[] a, int n)
	{
		// n counts the command word too, so Need(a, 3) for pick demands two arguments and reports
		// "pick needs 2 arguments"; with n = 2 the word stays singular.
		if (a.Length != n)
		{
			throw new ArgumentException(a[0] + " needs " + (n - 1) + " argument" + (n > 2 ? "s" : ""));
		}
	}

	static int Int(string s)
	{
		// Invariant culture, so numbers parse the same whatever the machine's locale.
		return int.Parse(s, CultureInfo.InvariantCulture);
	}

	static float Float(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	// ---- finding objects ----

	static bool Matches(GameObject go, string name)
	{
		// An exact object name matches first.
		if (go.name == name)
		{
			return true;
		}
		// A path matches from the object upward: "OptionsPage/Title" matches a "Title" whose
		// parent is "OptionsPage". Parents above the first part are not checked, so a path need
		// only be the tail of the full one.
		if (name.Contains("/"))
		{
			string[] parts = name.Split('/');
			Transform t = go.transform;
			for (int i = parts.Length - 1; i >= 0; i--)
			{
				if (t == null || t.name != parts[i])
				{
					return false;
				}
				t = t.parent;
			}
			return true;
		}
		// Otherwise a button also matches by the text of the first Text found on it or its
		// children, its visible label.
		Button b = go.GetComponent<Button>();
		if (b != null)
		{
			Text label = go.GetComponentInChildren<Text>();
			return label != null && label.text == name;
		}
		return false;
	}

	// the active objects that match NAME (NAME#N: the N-th) and have a T
	static List<T> FindAll<T>(string name) where T : Component
	{
		// A trailing "#N" picks the N-th match: "Start#2" gives name "Start" and nth 2. A "#" at
		// position 0 or a non-numeric suffix leaves the name whole.
		int nth = 0;
		int hash = name.LastIndexOf('#');
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out nth))
		{
			name = name.Substring(0, hash);
		}
		List<T> found = new List<T>();
		// Walks a copy, so changes to Host.SceneObjects during the loop can't break the
		// enumeration.
		foreach (GameObject go in new List<GameObject>(Host.SceneObjects))
		{
			// Objects inactive in the hierarchy are skipped, so nothing inside a hidden dialog can
			// be found.
			if (go == null || !go.activeInHierarchy || !Matches(go, name))
			{
				continue;
			}
			T c = go.GetComponent<T>();
			if (c != null)
			{
				found.Add(c);
			}
		}
		// With N past the match count the list is empty, so Find then throws; "#0" returns all
		// matches.
		if (nth > 0)
		{
			List<T> one = new List<T>();
			if (nth <= found.Count)
			{
				one.Add(found[nth - 1]);
			}
			return one;
		}
		return found;
	}

	static T Find<T>(string name) where T : Component
	{
		List<T> found = FindAll<T>(name);
		if (found.Count == 0)
		{
			throw new ArgumentException("no active " + typeof(T).Name + " named " + name);
		}
		// The first match, in Host.SceneObjects order.
		return found[0];
	}

	// ---- commands ----

	static string Click(string name)
	{
		// Buttons take precedence, and only the first match is clicked.
		List<Button> buttons = FindAll<Button>(name);
		if (buttons.Count > 0)
		{
			Button b = buttons[0];
			// A button that is not interactable returns an error line without running its
			// handlers.
			if (!b.interactable)
			{
				return "error: button " + name + " is not interactable\n";
			}
			b.onClick.Invoke();
			return "";
		}
		// Fallback for the random box's thimbles, which have no Button.
		List<UI.Thimble> thimbles = FindAll<UI.Thimble>(name);
		if (thimbles.Count > 0)
		{
			thimbles[0].OnMouseDown();
			return "";
		}
		return "error: no active button named " + name + "\n";
	}

	static string Scroll(string name, float x)
	{
		RectTransform content = null;
		// Accepts a ScrollRect, whose content moves, or any RectTransform by name.
		List<ScrollRect> views = FindAll<ScrollRect>(name);
		if (views.Count > 0)
		{
			content = views[0].content;
		}
		else
		{
			content = Find<RectTransform>(name);
		}
		Vector3 p = content.localPosition;
		// Only x changes; e.g. "scroll tanklist -600" sets the tank list's content to show the
		// third tank.
		content.localPosition = new Vector3(x, p.y, p.z);
		return "";
	}

	static PointerEventData Pointer(int id, Vector2 pos)
	{
		// The finger id becomes pointerId, so each held touch is a separate pointer.
		PointerEventData e = new PointerEventData(EventSystem.current);
		e.pointerId = id;
		e.position = pos;
		return e;
	}

	// the touches that the scripts read: Input.touches (in finger id order)
	static void PublishTouches()
	{
		// s_touches is kept sorted by finger id, so Input.touches comes out in that order.
		Touch[] touches = new Touch[s_touches.Count];
		for (int i = 0; i < touches.Length; i++)
		{
			touches[i] = s_touches[i].Value;
		}
		Input.SetTouches(touches);
	}

	static string Touch(string name, Vector2 pos)
	{
		// Looked up first: a missing button throws before any touch state changes.
		Button target = Find<Button>(name);
		int index = s_touches.FindIndex(kv => kv.Key == name);
		if (index >= 0)
		{
			// Touch is a struct, so the copy is changed and written back into the list.
			Touch moved = s_touches[index].Value;
			moved.position = pos;
			moved.phase = TouchPhase.Moved;
			s_touches[index] = new KeyValuePair<string, Touch>(name, moved);
			PublishTouches();
			Input.mousePosition = pos;
			// Drag only reaches targets whose type has a public OnDrag(PointerEventData); a plain
			// Button has none, so only the touch moves.
			System.Reflection.MethodInfo drag = target.GetType().GetMethod("OnDrag", new[] { typeof(PointerEventData) });
			if (drag != null)
			{
				drag.Invoke(target, new object[] { Pointer(moved.fingerId, pos) });
			}
			return "";
		}
		// the lowest free finger id; touches stay in finger id order
		int id = 0;
		// E.g. with ids 0 and 2 held, the new touch gets 1, and the sort below places it between
		// them.
		while (s_touches.Exists(kv => kv.Value.fingerId == id))
		{
			id++;
		}
		Touch touch = new Touch();
		touch.fingerId = id;
		touch.position = pos;
		touch.phase = TouchPhase.Began;
		s_touches.Add(new KeyValuePair<string, Touch>(name, touch));
		s_touches.Sort((a, b) => a.Value.fingerId.CompareTo(b.Value.fingerId));
		PublishTouches();
		Input.mousePosition = pos;
		// A new touch presses the button; a repeated touch on the same name moves instead.
		target.OnPointerDown(Pointer(touch.fingerId, pos));
		return "";
	}

	static string Release(string name)
	{
		int index = s_touches.FindIndex(kv => kv.Key == name);
		if (index < 0)
		{
			return "error: no pointer on " + name + "\n";
		}
		Touch touch = s_touches[index].Value;
		// Removed and published before OnPointerUp runs, so Input.touches no longer holds this
		// touch then.
		s_touches.RemoveAt(index);
		PublishTouches();
		// FindAll first, so a button that has gone inactive skips the pointer-up instead of
		// throwing; the touch is released either way.
		Button target = FindAll<Button>(name).Count > 0 ? Find<Button>(name) : null;
		if (target != null)
		{
			// Uses the touch's last position.
			target.OnPointerUp(Pointer(touch.fingerId, touch.position));
		}
		return "";
	}

	// ---- screen ----

	static string Screen()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append("scene ").Append(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name).Append('\n');
		// Only root objects start a dump; Dump walks their children.
		foreach (GameObject go in new List<GameObject>(Host.SceneObjects))
		{
			if (go != null && go.transform.parent == null)
			{
				Dump(sb, go.transform, 1);
			}
		}
		return sb.ToString();
	}

	static string F(float f)
	{
		// At most two decimals, invariant: 1.256 prints "1.26", 0.5 prints "0.5", 3 prints "3".
		return f.ToString("0.##", CultureInfo.InvariantCulture);
	}

	static void Dump(StringBuilder sb, Transform t, int depth)
	{
		// An object switched off itself is left out with its whole subtree.
		if (!t.gameObject.activeSelf)
		{
			return;
		}
		// Two spaces per level; roots start at depth 1.
		sb.Append(' ', depth * 2).Append(t.name);
		Text text = t.GetComponent<Text>();
		if (text != null)
		{
			sb.Append(" \"").Append(text.text).Append('"');
		}
		Image img = t.GetComponent<Image>();
		// Fill shows for every Kit.Bar image, even at 1, and for any other image below 1.
		if (img != null && (Kit.Bars.Contains(img) || img.fillAmount < 1f))
		{
			sb.Append(" fill=").Append(F(img.fillAmount));
		}
		Button b = t.GetComponent<Button>();
		Transform label = b != null ? t.Find("Text") : null;
		// A child "Text" is folded into the button's line only when it is active, has a Text and
		// has no children; otherwise it prints as an ordinary child.
		if (label == null || label.childCount > 0 || label.GetComponent<Text>() == null || !label.gameObject.activeSelf)
		{
			label = null;
		}
		if (b != null)
		{
			// Buttons that are not interactable print as "[button, off".
			sb.Append(b.interactable ? " [button" : " [button, off");
			if (label != null)
			{
				sb.Append(" \"").Append(label.GetComponent<Text>().text).Append('"');
			}
			sb.Append(']');
		}
		Dropdown dd = t.GetComponent<Dropdown>();
		if (dd != null)
		{
			sb.Append(" [dropdown ").Append(dd.value);
			// The option text shows only when value indexes an existing option.
			if (dd.value >= 0 && dd.value < dd.options.Count)
			{
				sb.Append(" \"").Append(dd.options[dd.value].text).Append('"');
			}
			sb.Append(']');
		}
		Toggle tg = t.GetComponent<Toggle>();
		if (tg != null)
		{
			sb.Append(tg.isOn ? " [toggle on]" : " [toggle off]");
		}
		ScrollRect sr = t.GetComponent<ScrollRect>();
		if (sr != null && sr.content != null)
		{
			sb.Append(" [scroll x=").Append(F(sr.content.localPosition.x)).Append(']');
		}
		if (t.GetComponent<UI.Thimble>() != null)
		{
			sb.Append(" [thimble]");
		}
		UI.ControlSelector cs = t.GetComponent<UI.ControlSelector>();
		if (cs != null && cs.m_selector != null && cs.m_arButtons != null)
		{
			foreach (Button mode in cs.m_arButtons)
			{
				// A mode counts as selected when its button's world position equals the marker's.
				if (mode != null && mode.transform.position == cs.m_selector.position)
				{
					sb.Append(" selected=").Append(mode.name);
				}
			}
		}
		sceneobject so = t.GetComponent<sceneobject>();
		if (so != null)
		{
			Vector3 p = t.position;
			sb.Append(" pos=(").Append(F(p.x)).Append(", ").Append(F(p.y)).Append(", ").Append(F(p.z)).Append(')');
			// Bonus and environment objects print no hp; for others the HP param is read from
			// RoleParams.
			Param hp = so.objTag == SO_TYPE.BONUS || so.objTag == SO_TYPE.ENV ? null : so.RoleParams.GetParam(EParamType.HP);
			if (hp != null)
			{
				sb.Append(" hp=").Append(hp.m_iVal).Append('/').Append(hp.m_iMaxVal);
			}
		}
		if (t.GetComponent<LevelObjects.TankView>() != null)
		{
			// A tank view ends its line here and its children are not dumped.
			sb.Append(" [tank view]\n");
			return;
		}
		sb.Append('\n');
		for (int i = 0; i < t.childCount; i++)
		{
			// The label folded into the button line above is not printed again.
			if (t.GetChild(i) != label)
			{
				Dump(sb, t.GetChild(i), depth + 1);
			}
		}
	}

}
