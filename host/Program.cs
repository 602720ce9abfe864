// The start: a short console program that does Unity's part for the game's scripts on the Unity
// stand-in. It sets the data folder, says which root script each scene has and which tags the
// scripts search for, loads the Title scene, runs frames with the timed input given on its command
// line, and at the end prints the "screen" (the stand-in's renderer). Nothing else.
//   dotnet run --project host -- [--data DIR] [--frames N] [--print-at F,F...] INPUT...
//   INPUT: F:Key (KeyCode held on frame F), F-G:Key (held from frame F to G),
//          F:Axis=v or F-G:Axis=v (an Input Manager axis or button by name, e.g. KeyboardSelectDown=1)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	// The level scenes (SaveData.LevelNumberToSceneName) have SceneManager as root.
	public static readonly string[] Levels = { "Act01_02", "Act02_01" };

	// Clears the stand-in and sets up what Unity's project holds: scenes, their root scripts, tags.
	public static void Setup(string dataPath)
	{
		PlayerLoop.Reset();
		Directory.CreateDirectory(dataPath);
		Application.dataPath = dataPath;
		PlayerLoop.SetPlaceholderTag("SystemUIObj", "SystemUI");
		PlayerLoop.SetPlaceholderTag("CameraObj", "PlayerCamera");
		PlayerLoop.SetPlaceholderTag("PlayerObj", "Player");
		PlayerLoop.SetPlaceholderTag("MainUIObj", "MainUI");
		PlayerLoop.SetPlaceholderTag("Item/Item_*", "Item");
		// The option pages' layout (UIOptionMenu.InitData g_Page[0..9], read by UIOptionPage.InitData).
		// Pages 0-3 have switches and no key buttons: the count is one past the highest g_Switch index
		// UIOptionPage.SetValue sets (and AdjustGameSetting reads); they have no page-change "Button"
		// (only pages 4-9 come in pairs, UIOptionMenu.Submit), which with no key buttons would read g_ModifyKey[4].
		PlayerLoop.SetPlaceholderChildren("OptionMenu/Game/SwitchButton", 7);        // SetValue case 0: g_Switch[6]
		PlayerLoop.SetPlaceholderChildren("OptionMenu/Video/SwitchButton", 4);       // case 1: g_Switch[3]
		PlayerLoop.SetPlaceholderChildren("OptionMenu/Camera/SwitchButton", 7);      // case 2: g_Switch[6]
		PlayerLoop.SetPlaceholderChildren("OptionMenu/Audio/SwitchButton", 4);       // case 3: g_Switch[3]
		foreach (string page in new[] { "Game", "Video", "Camera", "Audio" })
			PlayerLoop.SetPlaceholderAbsent("OptionMenu/" + page + "/Button");
		// Pages 4-9 have key buttons and no switches (GetValue would give their switches' empty
		// array to DefaultConfig): one past the highest g_ModifyKey index SetValue sets.
		PlayerLoop.SetPlaceholderChildren("OptionMenu/Keyboard/ModifyKeyButton", 16);     // case 4: [15], "16 buttons"
		PlayerLoop.SetPlaceholderChildren("OptionMenu/Contorller/ModifyKeyButton", 17);   // case 5: [16]
		PlayerLoop.SetPlaceholderChildren("OptionMenu/Keyboard02/ModifyKeyButton", 16);   // case 6: [15]
		PlayerLoop.SetPlaceholderChildren("OptionMenu/Controller02/ModifyKeyButton", 16); // case 7: [15]
		PlayerLoop.SetPlaceholderChildren("OptionMenu/PS4_1/ModifyKeyButton", 17);        // case 8: [16]
		PlayerLoop.SetPlaceholderChildren("OptionMenu/PS4_2/ModifyKeyButton", 16);        // case 9: [15]
		foreach (string page in new[] { "Keyboard", "Contorller", "Keyboard02", "Controller02", "PS4_1", "PS4_2" })
			PlayerLoop.SetPlaceholderAbsent("OptionMenu/" + page + "/SwitchButton");
		PlayerLoop.SetPlaceholderArray("BGMObject", 1);   // TitleManager.PlayTitleBGM: BGM.PlayBGM(0); an empty list leaves g_Music null
		PlayerLoop.SetPlaceholderChildren("Staff/Text", 9);
		// Menus whose buttons are a column (their Up/Down links chain them top to bottom), so that
		// the cursor on one is on no other: TitleUIController.InitData (New Game .. Quit),
		// UISelectLanguage.InitData (the ring of the four languages), UISelectDifficult.InitData.
		PlayerLoop.SetPlaceholderColumn("TitleUI/ButtonGroup01");
		PlayerLoop.SetPlaceholderColumn("Canvas/SelectLanguage");
		PlayerLoop.SetPlaceholderColumn("SelectDifficult/Button");   // UIStaff.UpdateLanguage: g_TJob[8], "at least nine Text children"
		PlayerLoop.RegisterScene("Title", () => Root<TitleManager>("TitleManager"));
		foreach (string level in Levels)
			PlayerLoop.RegisterScene(level, () => Root<SceneManager>("SceneManager"));
	}

	static void Root<T>(string tag) where T : MonoBehaviour
	{
		GameObject go = PlayerLoop.CreatePlaceholder(typeof(T).Name);
		go.tag = tag;
		go.AddComponent<T>();
	}

	// One timed input: a key, or an axis set to a value, from frame First to frame Last.
	public class TimedInput
	{
		public int First, Last;
		public string Name;
		public float Value;
		public bool IsKey;

		public static TimedInput Parse(string s)
		{
			string[] parts = s.Split(new[] { ':' }, 2);
			string[] frames = parts[0].Split('-');
			TimedInput t = new TimedInput();
			t.First = int.Parse(frames[0]);
			t.Last = frames.Length > 1 ? int.Parse(frames[1]) : t.First;
			string[] nv = parts[1].Split('=');
			t.Name = nv[0];
			t.IsKey = nv.Length == 1;
			t.Value = t.IsKey ? 1f : float.Parse(nv[1], CultureInfo.InvariantCulture);
			if (t.IsKey) Enum.Parse(typeof(KeyCode), t.Name);
			return t;
		}

		public void Apply(int frame)
		{
			if (IsKey)
			{
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), Name);
				if (frame == First) PlayerLoop.PressKey(key);
				if (frame == Last + 1) PlayerLoop.ReleaseKey(key);
			}
			else
			{
				if (frame == First) PlayerLoop.SetAxis(Name, Value);
				if (frame == Last + 1) PlayerLoop.SetAxis(Name, 0f);
			}
		}
	}

	// Runs frames 1..frames with the inputs; stops early when the game quits. Returns the last frame run.
	public static int Run(int frames, IList<TimedInput> inputs, Action<int> afterFrame = null)
	{
		for (int frame = 1; frame <= frames; frame++)
		{
			foreach (TimedInput t in inputs) t.Apply(frame);
			PlayerLoop.Frame();
			if (afterFrame != null) afterFrame(frame);
			if (Application.isQuitRequested) return frame;
		}
		return frames;
	}

	// The stand-in's renderer: the active scene, each visible UI object (its Text, its Image's sprite
	// and alpha), and in a level the player's position and status.
	public static string Screen()
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendLine("scene: " + PlayerLoop.activeScene + "  frame: " + PlayerLoop.frameCount + (Application.isQuitRequested ? "  (quit)" : ""));
		foreach (GameObject root in PlayerLoop.SceneRoots())
			PrintUI(root.transform, root.name, sb);
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if (player != null && player.GetComponents<WizardGirlManage>().Length > 0 && player.GetComponent<WizardGirlManage>().GetPlayerController() != null)
			sb.AppendLine("player: " + player.transform.position + "  status: " + player.GetComponent<WizardGirlManage>().GetPlayerStatus());
		return sb.ToString();
	}

	static void PrintUI(Transform t, string path, StringBuilder sb)
	{
		if (!t.gameObject.activeSelf) return;
		foreach (Text text in t.gameObject.GetComponents<Text>())
			if (text.enabled && text.color.a > 0f && !string.IsNullOrEmpty(text.text))
				sb.AppendLine("  " + path + "  text \"" + text.text.Replace("\n", "\\n") + "\"");
		foreach (Image image in t.gameObject.GetComponents<Image>())
			if (image.enabled && image.color.a > 0f)
				sb.AppendLine("  " + path + "  image " + (image.sprite != null ? image.sprite.name : "none") + " a=" + image.color.a.ToString("0.00", CultureInfo.InvariantCulture));
		for (int i = 0; i < t.childCount; i++)
			PrintUI(t.GetChild(i), path + "/" + t.GetChild(i).name, sb);
	}

	public static int Main(string[] args)
	{
		string dataPath = Path.Combine(Directory.GetCurrentDirectory(), "data");
		int frames = 600;
		List<int> printAt = new List<int>();
		List<TimedInput> inputs = new List<TimedInput>();
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data") dataPath = Path.GetFullPath(args[++i]);
			else if (args[i] == "--frames") frames = int.Parse(args[++i]);
			else if (args[i] == "--print-at") foreach (string f in args[++i].Split(',')) printAt.Add(int.Parse(f));
			else inputs.Add(TimedInput.Parse(args[i]));
		}
		Setup(dataPath);
		PlayerLoop.LoadScene("Title");
		Run(frames, inputs, frame => { if (printAt.Contains(frame)) Console.Write(Screen()); });
		Console.Write(Screen());
		return 0;
	}
}
