// The start: plays Unity's part for the game's scripts. Scenes builds each scene in code (the scripts
// that belong there, the objects their fields, names and tags look up, blank placeholder art and
// sound, the controls); Program runs the frames and turns typed commands into input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	/// <summary>Registers every scene and the level music, as the build's scene list and Resources do.</summary>
	public static void Register()
	{
		Engine.scenes["Loading"] = Loading;
		Engine.scenes["MainMenu"] = MainMenu;
		Engine.scenes["Intro"] = Intro;
		Engine.scenes["TheEnd"] = TheEnd;
		for (int i = 1; i <= 40; i++)
		{
			int levelId = i;
			Engine.scenes["Level_" + i] = () => Level(levelId);
		}
		foreach (string music in new[] { "Music_World_1", "Music_World_1_BOSS", "Music_World_2", "Music_World_3", "Music_World_4" })
			Engine.assets["AUDIO/Music/" + music] = Music(music);
	}

	static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}

	static GameObject Music(string name)
	{
		GameObject music = Engine.Prefab(name);
		AudioSource source = music.AddComponent<AudioSource>();
		source.clip = Clip(name);
		source.playOnAwake = true;
		return music;
	}

	/// <summary>The main camera and, with a wipe, the screen wipe and a WipeManager with its prefabs.</summary>
	static void Cameras(bool wipe)
	{
		GameObject mainCamera = new GameObject("Main Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
		mainCamera.transform.position = new Vector3(0f, 0f, -10f);
		if (!wipe)
			return;
		new GameObject("ScreenWipe").AddComponent<ScreenWipe>();
		WipeManager wipeManager = new GameObject("WipeManager").AddComponent<WipeManager>();
		GameObject wipeCamera = Engine.Prefab("WipeCamera");
		wipeCamera.tag = "WipeCamera";
		wipeManager.wipeCamera = wipeCamera.AddComponent<Camera>();
		wipeManager.wipeBackGroundGO = Engine.Prefab("WipeBackground");
		wipeManager.curve = new AnimationCurve();
		wipeManager.shapeMesh = new Mesh();
	}

	/// <summary>An EZ GUI button (a list button under a list) that invokes the script's method, with a compass.</summary>
	static UIGamepadCompass Button<T>(string name, string method, AudioSource click, Transform list) where T : MonoBehaviour, new()
	{
		GameObject go = new GameObject(name);
		go.transform.parent = list;
		UIButton button = list == null ? go.AddComponent<UIButton>() : go.AddComponent<UIListButton>();
		button.scriptWithMethodToInvoke = go.AddComponent<T>();
		button.methodToInvoke = method;
		button.soundOnClick = click;
		return go.AddComponent<UIGamepadCompass>();
	}

	static void Loading()
	{
		Cameras(false);
		GameObject wipeCamera = new GameObject("WipeCamera");
		wipeCamera.tag = "WipeCamera";
		wipeCamera.AddComponent<Camera>();
		GameObject loading = new GameObject("Loading");
		loading.AddComponent<QualityManager>();
		loading.AddComponent<LoadingManager>();
		loading.AddComponent<WipeManagerLoading>();
		loading.AddComponent<LoadingGameCenterManager>();
	}

	static void MainMenu()
	{
		Cameras(true);
		GameObject menu = new GameObject("MainMenu");
		menu.AddComponent<MainMenuManager>();
		menu.AddComponent<MainMenuGuiManager>();
		MainMenuAudioCreator audio = menu.AddComponent<MainMenuAudioCreator>();
		audio.menuSFX = Engine.Prefab("MenuSFX");
		audio.menuSFX.AddComponent<MainMenuSFX>().clickSound = Clip("Click");
		audio.menuMusic = Music("MenuMusic");
		new GameObject("AchievementManager").AddComponent<AchievementManager>();
		GameObject ui = new GameObject("UIManager");
		ui.AddComponent<UIManager>();
		ui.AddComponent<UIGamepadManager>().invokeDelayOnTap = 0.25f;
		AudioSource click = ui.AddComponent<AudioSource>();
		click.clip = Clip("ButtonClick");

		GameObject list = new GameObject("LevelList");
		list.transform.position = new Vector3(0f, -2f, 0f);
		UIScrollList scrollList = list.AddComponent<UIScrollList>();
		UIGamepadCompass listCompass = list.AddComponent<UIGamepadCompass>();
		listCompass.scrollList = scrollList;
		UIGamepadCompass achievements = Button<AchievementButonControl>("Achievements", "PressAchievementButton", click, null);
		achievements.transform.position = new Vector3(-3f, 2f, 0f);
		UIGamepadCompass yes = Button<YesButtonControl>("Yes", "PressYesButton", click, null);
		yes.transform.position = new Vector3(3f, 2f, 0f);
		UIGamepadCompass previous = null;
		for (int i = 1; i <= 40; i++)
		{
			UIGamepadCompass button = Button<LevelButtonControl>("LevelButton_" + i, "LoadSelectedLevel", click, list.transform);
			button.gameObject.GetComponent<LevelButtonControl>().levelId = i;
			button.transform.localPosition = new Vector3(2f * i, 0f, 0f);
			button.parentCompass = listCompass;
			button.up = achievements.gameObject;
			scrollList.items.Add(button.gameObject.GetComponent<UIListButton>());
			if (previous != null)
			{
				previous.right = button.gameObject;
				button.left = previous.gameObject;
			}
			previous = button;
		}
		listCompass.up = achievements.gameObject;
		achievements.down = list;
		achievements.right = yes.gameObject;
		yes.left = achievements.gameObject;
		yes.down = list;
		new GameObject("Credits").AddComponent<CreditsTextScroll>();
	}

	static void Intro()
	{
		Cameras(true);
		GameObject intro = new GameObject("Intro");
		// Intro_GA_CustomEvents runs before IntroManager (a script execution order setting in Unity), so it
		// hears the skip before the first level's load.
		intro.AddComponent<Intro_GA_CustomEvents>();
		intro.AddComponent<IntroManager>();
		intro.AddComponent<IntroAudioManager>()._introClip = Clip("IntroMusic");
		new GameObject("UIManager").AddComponent<UIManager>();
		Button<SkipButtonControl>("Skip", "PressSkipButton", null, null);
		new GameObject("Story").AddComponent<IntroAnimationEvents>();
	}

	static void Level(int levelId)
	{
		Cameras(true);
		GameObject game = new GameObject("GameManager");
		GameManager gameManager = game.AddComponent<GameManager>();
		gameManager.levelId = levelId;
		gameManager.levelName = "Level_" + levelId;
		game.AddComponent<ObjectiveManager>();
		new GameObject("AchievementManager").AddComponent<AchievementManager>();
		new GameObject("AudioCreator").AddComponent<AudioCreator>().sfx = Engine.Prefab("LevelSFX");
		new GameObject("GUI");
		Objectives_GUI_Instantiate panel = new GameObject("StarPanel").AddComponent<Objectives_GUI_Instantiate>();
		foreach (FieldInfo prefab in typeof(Objectives_GUI_Instantiate).GetFields().Where(f => f.FieldType == typeof(GameObject)))
			prefab.SetValue(panel, Engine.Prefab(prefab.Name));
		GameObject player = new GameObject("Player");
		player.tag = "Player";
		player.AddComponent<Collider>();
		int stones = LoadObjectiveXMLData.LoadFromXml(gameManager.levelName, "blueStone");
		for (int i = 1; i <= stones; i++)
		{
			GameObject stone = new GameObject("BlueStone_" + i);
			stone.transform.position = new Vector3(3f * i, 1f, 0f);
			stone.AddComponent<Collider>();
			stone.AddComponent<BlueStoneCollect>().trippleCollect = i == stones;
		}
		GameObject end = new GameObject("EndTrigger");
		end.transform.position = new Vector3(3f * stones + 5f, 0f, 0f);
		end.AddComponent<Collider>();
		end.AddComponent<EndOfLevelTrigger>();
	}

	static void TheEnd()
	{
		Cameras(true);
		GameObject end = new GameObject("TheEnd");
		end.AddComponent<TheEndManager>();
		end.AddComponent<TheEndAudioManager>()._introClip = Clip("TheEndMusic");
		end.AddComponent<TheEnd_GA_CustomEvents>();
		new GameObject("EndAnimation").AddComponent<TheEndAnimationEvents>();
	}
}

public static class Program
{
	public static void Main(string[] args)
	{
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--device")
				iPhone.generation = (iPhoneGeneration)Enum.Parse(typeof(iPhoneGeneration), args[i + 1]);
			else if (args[i] == "--width")
				Screen.width = int.Parse(args[i + 1]);
		}
		Scenes.Register();
		Engine.Load("Loading");
		for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
		{
			string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			try { Run(words); }
			catch (Exception e)
			{
				Console.WriteLine("cannot " + line + ": " + e.Message);
			}
		}
	}

	static void Run(string[] words)
	{
		string rest = string.Join(" ", words.Skip(1));
		GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
		switch (words[0])
		{
		case "wait":
			Engine.Wait(Number(words[1]));
			break;
		case "press":
			Engine.Press(rest);
			break;
		case "axis":
			Engine.axes[words[1]] = Number(words[2]);
			break;
		case "click":
			Engine.Click();
			break;
		case "joystick":
			Engine.joysticks = words.Length > 1 ? new[] { rest } : new string[0];
			break;
		case "pref":
			if (words[2].Contains("."))
				PlayerPrefs.SetFloat(words[1], Number(words[2]));
			else
				PlayerPrefs.SetInt(words[1], int.Parse(words[2]));
			break;
		case "load":
			if (Engine.scenes.ContainsKey(rest))
				Engine.Load(rest);
			else
				Console.WriteLine("unknown scene " + rest);
			break;
		case "pause":
		case "resume":
			Engine.Pause(words[0] == "pause");
			break;
		case "show":
			Engine.Show();
			break;
		case "tap":
		case "send":
		case "set":
			if (target == null)
				Console.WriteLine("unknown object " + words[1]);
			else if (words[0] == "tap")
				Tap(target);
			else if (words[0] == "send")
				target.SendMessage(words[2], words.Length > 3 ? Argument(words[3]) : null);
			else
				Set(target, words[2], string.Join(" ", words.Skip(3)));
			break;
		default:
			Console.WriteLine("unknown command " + words[0]);
			break;
		}
	}

	static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	static void Tap(GameObject target)
	{
		AutoSpriteControlBase control = target.GetComponent<AutoSpriteControlBase>();
		if (control == null)
			Console.WriteLine(target.name + " is not a control");
		else
			UIManager.Tap(control);
	}

	/// <summary>A scene object's collider, as a trigger entry passes it, else a number or text.</summary>
	static object Argument(string word)
	{
		GameObject go = GameObject.Find(word);
		int whole;
		if (go != null)
			return go.GetComponent<Collider>();
		if (int.TryParse(word, out whole))
			return whole;
		float number;
		if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
			return number;
		return word;
	}

	/// <summary>Sets a public field of one of the object's scripts, as the inspector does.</summary>
	static void Set(GameObject target, string fieldName, string value)
	{
		foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
		{
			FieldInfo field = script.GetType().GetField(fieldName);
			if (field == null)
				continue;
			field.SetValue(script, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, value) : Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
			return;
		}
		Console.WriteLine(target.name + " has no field " + fieldName);
	}
}
