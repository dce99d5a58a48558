// Stand-in for the Unity player (the host program): boots the first scene, runs the frame loop at
// about 30 frames a second of real time, shows the UI as text, turns typed commands into taps and
// hands the app store its price list (host data).
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player
{
	public const float FrameSeconds = 1f / 30f;

	private readonly Stopwatch clock = Stopwatch.StartNew();
	private double lastFrame;

	public bool QuitRequested { get; private set; }

	/// <summary>The app store's price list beside the Player, read when no other file is named.</summary>
	public const string StorePricesFile = "StorePrices.txt";

	/// <param name="storePrices">The app store's price list (host data, not the game's); null: StorePrices.txt beside the Player, when there is one.</param>
	/// <param name="testConfig">The boot scene carries the designers' TestConfig, enabled once the tables are read.</param>
	public Player(string dataDir, string resourcesUrl, string storePrices = null, bool testConfig = false)
	{
		PlayerLoop.Reset();
		string prices = storePrices ?? Path.Combine(AppContext.BaseDirectory, StorePricesFile);
		if (storePrices != null || File.Exists(prices)) LoadStorePrices(prices);
		Application.persistentDataPath = Path.GetFullPath(dataDir);
		GameDefine.ResourceWebPath = resourcesUrl.TrimEnd('/');
		Application.quitting += () => QuitRequested = true;
		BootScene.WithTestConfig = testConfig;
		SceneManager.RegisterScene(BootScene.Name, BootScene.Build);
		SceneManager.Load(BootScene.Name);
		lastFrame = clock.Elapsed.TotalSeconds;
	}

	/// <summary>
	/// Hands the store its prices: one product a line, its id and its price ('.' decimals);
	/// blank lines and '#' lines are skipped.
	/// </summary>
	public static void LoadStorePrices(string file)
	{
		foreach (string raw in File.ReadAllLines(file))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			UnityEngine.Purchasing.Store.SetPrice(parts[0], decimal.Parse(parts[1], NumberStyles.Number, CultureInfo.InvariantCulture));
		}
	}

	/// <summary>One frame, after waiting for its turn so that frames keep to real time.</summary>
	public void Frame()
	{
		double now = clock.Elapsed.TotalSeconds;
		double wait = lastFrame + FrameSeconds - now;
		if (wait > 0)
		{
			Thread.Sleep(TimeSpan.FromSeconds(wait));
			now = clock.Elapsed.TotalSeconds;
		}
		PlayerLoop.Frame((float)Math.Min(now - lastFrame, 0.25));
		lastFrame = now;
		BootScene.EnableTestConfigWhenTablesAreRead();
	}

	public void Run(float seconds)
	{
		double until = clock.Elapsed.TotalSeconds + seconds;
		while (clock.Elapsed.TotalSeconds < until && !QuitRequested) Frame();
	}

	/// <summary>Runs frames until the condition holds; false if it did not within the time.</summary>
	public bool RunUntil(Func<bool> condition, float seconds)
	{
		double until = clock.Elapsed.TotalSeconds + seconds;
		while (!condition())
		{
			if (clock.Elapsed.TotalSeconds > until || QuitRequested) return false;
			Frame();
		}
		return true;
	}

	/// <summary>
	/// An active object by its path below the UI root. Among active brothers of one name, the
	/// second and later are "name[2]", "name[3]"..., as show prints them.
	/// </summary>
	public GameObject Find(string path)
	{
		if (Main.UIROOT == null) return null;
		Transform t = Main.UIROOT.transform;
		foreach (string part in path.Split('/'))
		{
			string name = part;
			int nth = 1;
			Match m = Regex.Match(part, @"^(.*)\[(\d+)\]$");
			if (m.Success)
			{
				name = m.Groups[1].Value;
				nth = int.Parse(m.Groups[2].Value);
			}
			Transform next = null;
			for (int i = 0; i < t.childCount && next == null; i++)
			{
				Transform c = t.GetChild(i);
				if (c.gameObject.activeSelf && c.name == name && --nth == 0) next = c;
			}
			if (next == null) return null;
			t = next;
		}
		return t.gameObject.activeInHierarchy ? t.gameObject : null;
	}

	/// <summary>The active UI below the UI root, one object a line, with what can be seen on it.</summary>
	public string Show()
	{
		StringBuilder sb = new StringBuilder();
		if (Main.UIROOT != null)
		{
			for (int i = 0; i < Main.UIROOT.transform.childCount; i++) Describe(Main.UIROOT.transform.GetChild(i), "", sb);
		}
		return sb.ToString();
	}

	private static void Describe(Transform t, string parent, StringBuilder sb)
	{
		if (!t.gameObject.activeSelf) return;
		int same = 1;
		for (int i = 0; i < t.GetSiblingIndex(); i++)
		{
			Transform b = t.parent.GetChild(i);
			if (b.gameObject.activeSelf && b.name == t.name) same++;
		}
		string name = same > 1 ? t.name + "[" + same + "]" : t.name;
		string path = parent.Length == 0 ? name : parent + "/" + name;
		StringBuilder line = new StringBuilder(path);
		UILabel label = t.GetComponent<UILabel>();
		if (label != null && label.enabled) line.Append("  \"").Append((label.text ?? "").Replace("\n", "\\n")).Append('"');
		UISprite sprite = t.GetComponent<UISprite>();
		if (sprite != null && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName)) line.Append("  [").Append(sprite.spriteName).Append(']');
		UIInput input = t.GetComponent<UIInput>();
		if (input != null) line.Append("  input=\"").Append(input.value).Append('"');
		UIPopupList list = t.GetComponent<UIPopupList>();
		if (list != null) line.Append("  list=\"").Append(list.value).Append("\" of \"").Append(string.Join("\", \"", list.items)).Append('"');
		UIToggle toggle = t.GetComponent<UIToggle>();
		if (toggle != null) line.Append("  toggle=").Append(toggle.value ? "on" : "off");
		UIProgressBar bar = t.GetComponent<UIProgressBar>();
		if (bar != null) line.Append("  value=").Append(bar.value.ToString("0.##", CultureInfo.InvariantCulture));
		if (Clickable(t.gameObject)) line.Append("  (tap)");
		sb.AppendLine(line.ToString());
		for (int i = 0; i < t.childCount; i++) Describe(t.GetChild(i), path, sb);
	}

	private static bool Clickable(GameObject go)
	{
		Collider collider = go.GetComponent<Collider>();
		if (collider != null && !collider.enabled) return false;
		return go.GetComponent<UIEventListener>() != null || go.GetComponent<UIButton>() != null || go.GetComponent<UIToggle>() != null;
	}

	/// <summary>What a tap does: the press, the release and the click reach the object's scripts.</summary>
	public bool Click(string path)
	{
		GameObject go = Find(path);
		if (go == null || !Clickable(go)) return false;
		Input.Tap();
		UICamera.Notify(go, "OnPress", true);
		UICamera.Notify(go, "OnPress", false);
		UICamera.Notify(go, "OnClick", null);
		return true;
	}

	/// <summary>
	/// A touch of the screen where the main camera sees an active object of the scene (outside the
	/// UI root) by its name or the end of its path ("name[2]" for the second of one name): the
	/// finger goes down on the middle of its collider (or on the object), stays for the seconds
	/// given (a tap: one frame) and comes up.
	/// </summary>
	public bool Touch(string path, float seconds)
	{
		GameObject go = FindInScene(path);
		Camera camera = Camera.main;
		if (go == null || camera == null) return false;
		Input.Press(ScreenPoint(camera, go));
		Frame();
		if (seconds > 0f) Run(seconds);
		Input.Release();
		Frame();
		return true;
	}

	/// <summary>
	/// A drag on the UI: the finger goes down on the object from at its screen position (through the
	/// UI camera), moves up or down to the height of to, then across to it, a frame a step, and comes
	/// up there; press, drag start, drag, drag end and drop reach the objects as NGUI sends them.
	/// </summary>
	public bool Drag(string from, string to)
	{
		GameObject a = Find(from), b = Find(to);
		Camera camera = UICamera.mainCamera;
		if (a == null || b == null || camera == null) return false;
		Vector3 start = ScreenPoint(camera, a), end = ScreenPoint(camera, b);
		Vector3 corner = new Vector3(start.x, end.y, 0f);
		Input.Press(start);
		UICamera.Notify(a, "OnPress", true);
		for (int i = 1; i <= 6; i++)
		{
			Vector3 last = Input.mousePosition;
			Input.mousePosition = i <= 3 ? Vector3.Lerp(start, corner, i / 3f) : Vector3.Lerp(corner, end, (i - 3) / 3f);
			if (i == 1) UICamera.Notify(a, "OnDragStart", null);
			UICamera.Notify(a, "OnDrag", (Vector2)(Input.mousePosition - last));
			Frame();
		}
		UICamera.Notify(a, "OnDragEnd", null);
		UICamera.Notify(a, "OnPress", false);
		UICamera.Notify(b, "OnDrop", a);
		Input.Release();
		Frame();
		return true;
	}

	/// <summary>Where the camera sees the middle of the object's collider (or the object), without depth.</summary>
	private static Vector3 ScreenPoint(Camera camera, GameObject go)
	{
		Collider collider = go.GetComponentInChildren<Collider>();
		Vector3 screen = camera.WorldToScreenPoint(collider != null ? collider.bounds.center : go.transform.position);
		return new Vector3(screen.x, screen.y, 0f);
	}

	/// <summary>An active scene object (not under the UI root) whose name, or path ending, is path.</summary>
	public static GameObject FindInScene(string path)
	{
		int nth = 1;
		Match m = Regex.Match(path, @"^(.*)\[(\d+)\]$");
		if (m.Success)
		{
			path = m.Groups[1].Value;
			nth = int.Parse(m.Groups[2].Value);
		}
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
		{
			Transform t = (Transform)o;
			if (Main.UIROOT != null && t.IsChildOf(Main.UIROOT.transform)) continue;
			string full = t.name;
			for (Transform p = t.parent; p != null; p = p.parent) full = p.name + "/" + full;
			if ((full == path || full.EndsWith("/" + path)) && --nth == 0) return t.gameObject;
		}
		return null;
	}

	/// <summary>Types into an input and submits it; in a drop-down list, picks the item of that text.</summary>
	public bool Type(string path, string text)
	{
		GameObject go = Find(path);
		UIPopupList list = go != null ? go.GetComponent<UIPopupList>() : null;
		if (list != null)
		{
			bool listed = list.items.Contains(text);
			if (listed) list.value = text;
			return listed;
		}
		UIInput input = go != null ? go.GetComponent<UIInput>() : null;
		if (input == null) return false;
		UICamera.selectedObject = go;
		input.value = text;
		input.Submit();
		return true;
	}

	/// <summary>What dragging a slider's thumb does: the slider takes the value (0 to 1) and tells its listeners.</summary>
	public bool Slide(string path, float value)
	{
		GameObject go = Find(path);
		UISlider slider = go != null ? go.GetComponent<UISlider>() : null;
		if (slider == null) return false;
		slider.value = value;
		return true;
	}

	/// <summary>Runs one typed command; what it prints goes to output.</summary>
	public void Execute(string line, TextWriter output)
	{
		string command = line.Trim();
		if (command.Length == 0 || command.StartsWith("#")) return;
		int space = command.IndexOf(' ');
		string verb = space < 0 ? command : command.Substring(0, space);
		string rest = space < 0 ? "" : command.Substring(space + 1).Trim();
		switch (verb)
		{
			case "show":
				output.Write(Show());
				break;
			case "click":
				if (!Click(rest)) output.WriteLine("no tappable object at " + rest);
				break;
			case "type":
				int split = rest.IndexOf(' ');
				string path = split < 0 ? rest : rest.Substring(0, split);
				if (!Type(path, split < 0 ? "" : rest.Substring(split + 1))) output.WriteLine("no input or list item at " + path);
				break;
			case "slide":
				int at = rest.LastIndexOf(' ');
				float to;
				if (at < 0 || !float.TryParse(rest.Substring(at + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out to)) output.WriteLine("slide PATH VALUE");
				else if (!Slide(rest.Substring(0, at), to)) output.WriteLine("no slider at " + rest.Substring(0, at));
				break;
			case "drag":
				string[] ends = rest.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (ends.Length != 2) output.WriteLine("drag FROM TO");
				else if (!Drag(ends[0], ends[1])) output.WriteLine("no UI object at " + (Find(ends[0]) == null ? ends[0] : ends[1]));
				break;
			case "touch":
				int last = rest.LastIndexOf(' ');
				float hold = 0f;
				string target = rest;
				if (last > 0 && float.TryParse(rest.Substring(last + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out hold)) target = rest.Substring(0, last);
				else hold = 0f;
				if (!Touch(target, hold)) output.WriteLine("nothing in the scene at " + target);
				break;
			case "wait":
				float seconds;
				if (float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) Run(seconds);
				else output.WriteLine("wait SECONDS");
				break;
			case "quit":
				QuitRequested = true;
				break;
			default:
				output.WriteLine("commands: show, click PATH, type PATH TEXT, slide PATH VALUE, drag FROM TO, touch OBJECT [SECONDS], wait SECONDS, quit");
				break;
		}
		output.Flush();
	}
}
