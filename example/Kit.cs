// Small builders for the host's scenes: what a Unity scene file would hold, made in code.
// Every helper parents the new object without moving it and leaves it active; Off() hides one.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Kit
{
	// a plain GameObject under parent (null: a scene root)
	public static GameObject Go(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.SetParent(parent, false);
		}
		return go;
	}

	// a UI object: RectTransform at (x, y) inside its parent, w x h in size
	public static RectTransform Ui(string name, Transform parent, float x = 0, float y = 0, float w = 160, float h = 40)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		RectTransform rt = go.GetComponent<RectTransform>();
		if (parent != null)
		{
			rt.SetParent(parent, false);
		}
		rt.sizeDelta = new Vector2(w, h);
		rt.anchoredPosition = new Vector2(x, y);
		return rt;
	}

	public static T Add<T>(Component on) where T : Component
	{
		return on.gameObject.AddComponent<T>();
	}

	public static T Off<T>(T c) where T : Component
	{
		c.gameObject.SetActive(false);
		return c;
	}

	// a handler wired the way the scene file wires it
	public static void Wire(UnityEvent ev, UnityAction action)
	{
		ev.AddListener(action);
	}

	public static bool HasKey(string key)
	{
		foreach (KeyValuePair<long, StaticData.text> kv in StaticDb.Instance.text)
		{
			if (kv.Value.key.Value == key)
			{
				return true;
			}
		}
		return false;
	}

	// UI.LocalizedText with that key (a missing key shows as "?key" instead of breaking the scene)
	public static void Localize(Component c, string key)
	{
		if (string.IsNullOrEmpty(key))
		{
			return;
		}
		if (!HasKey(key))
		{
			Text t = c.GetComponent<Text>();
			if (t != null)
			{
				t.text = "?" + key;
			}
			Debug.Log("host: no text key " + key);
			return;
		}
		c.gameObject.AddComponent<UI.LocalizedText>().m_strKey = key;
	}

	// a Text; with a key, localized
	public static Text Text(string name, Transform parent, string text, string key = null, float x = 0, float y = 0)
	{
		RectTransform rt = Ui(name, parent, x, y);
		Text t = rt.gameObject.AddComponent<Text>();
		t.text = text ?? "";
		Localize(t, key);
		return t;
	}

	// the images made as fill bars (the host's screen shows their fill)
	public static readonly HashSet<Image> Bars = new HashSet<Image>();

	// a blank Image (no sprite)
	public static Image Image(string name, Transform parent, float x = 0, float y = 0)
	{
		RectTransform rt = Ui(name, parent, x, y);
		return rt.gameObject.AddComponent<Image>();
	}

	// a blank Image used as a fill bar (Image.Type.Filled in the scene file), filled to fill
	public static Image Bar(string name, Transform parent, float fill, float x = 0, float y = 0)
	{
		Image img = Image(name, parent, x, y);
		img.fillAmount = fill;
		Bars.Add(img);
		return img;
	}

	// a Button with its handler and (label or key) a child "Text"
	public static Button Button(string name, Transform parent, UnityAction onClick, string label = null, string key = null, float x = 0, float y = 0)
	{
		return Button<Button>(name, parent, onClick, label, key, x, y);
	}

	public static T Button<T>(string name, Transform parent, UnityAction onClick, string label = null, string key = null, float x = 0, float y = 0) where T : Button
	{
		RectTransform rt = Ui(name, parent, x, y);
		rt.gameObject.AddComponent<Image>();
		T b = rt.gameObject.AddComponent<T>();
		if (onClick != null)
		{
			Wire(b.onClick, onClick);
		}
		if (label != null || key != null)
		{
			Text("Text", rt, label, key);
		}
		return b;
	}

	// a Dropdown; options are text keys when localized (UI.LocalizedText on the dropdown)
	public static Dropdown Dropdown(string name, Transform parent, bool localized, params string[] options)
	{
		RectTransform rt = Ui(name, parent);
		rt.gameObject.AddComponent<Image>();
		Dropdown dd = rt.gameObject.AddComponent<Dropdown>();
		dd.options = new List<Dropdown.OptionData>();
		foreach (string o in options)
		{
			dd.options.Add(new Dropdown.OptionData(o));
		}
		dd.value = 0;
		if (localized)
		{
			rt.gameObject.AddComponent<UI.LocalizedText>();
		}
		return dd;
	}

	public static Toggle Toggle(string name, Transform parent, bool on, string key = null)
	{
		RectTransform rt = Ui(name, parent);
		Toggle t = rt.gameObject.AddComponent<Toggle>();
		t.isOn = on;
		if (key != null)
		{
			Text("Label", rt, null, key);
		}
		return t;
	}

	// a ScrollRect named name, w x h, with "Viewport" / "Content" (its content RectTransform)
	public static ScrollRect Scroll(string name, Transform parent, float w, float h, out RectTransform content)
	{
		RectTransform rt = Ui(name, parent, 0, 0, w, h);
		RectTransform viewport = Ui("Viewport", rt, 0, 0, w, h);
		content = Ui("Content", viewport, 0, 0, w, h);
		ScrollRect sr = rt.gameObject.AddComponent<ScrollRect>();
		sr.viewport = viewport;
		sr.content = content;
		return sr;
	}
}
