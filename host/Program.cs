// The start: does the engine's part of the boot scene and no more. It creates the boot scene's objects,
// runs the frame loop and feeds it input from commands read from a file (first argument) or standard input:
//   wait SECONDS | frames N | key KEYCODE | tap X Y | hold X Y | release | # comment
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	public static void Main(string[] args)
	{
		Run(args.Length > 0 ? new StreamReader(args[0]) : Console.In);
	}

	public static void Run(TextReader commands)
	{
		Boot();
		EngineLoop.Frame();
		string line;
		while ((line = commands.ReadLine()) != null)
		{
			string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			switch (w[0])
			{
				case "wait": EngineLoop.Run(float.Parse(w[1])); break;
				case "frames": for (int i = int.Parse(w[1]); i > 0; i--) EngineLoop.Frame(); break;
				case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); EngineLoop.Frame(); break;
				case "hold": Input.SetMouse(new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0f), true); EngineLoop.Frame(); break;
				case "release": Input.SetMouse(Input.mousePosition, false); EngineLoop.Frame(); break;
				case "tap":
					Input.SetMouse(new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0f), true); EngineLoop.Frame();
					Input.SetMouse(Input.mousePosition, false); EngineLoop.Frame();
					break;
				default: Console.WriteLine("unknown command: " + w[0]); break;
			}
			Report();
		}
	}

	static SceneManager.SceneType shownScene = SceneManager.SceneType.MAX;

	/// <summary>Prints what the command led to: the scene now shown and the sounds played.</summary>
	static void Report()
	{
		if (SceneManager.Instance.GetNowScene() != shownScene)
		{
			shownScene = SceneManager.Instance.GetNowScene();
			Console.WriteLine("scene: " + shownScene);
		}
		foreach (Enum sound in AudioManager.Instance.Played) Console.WriteLine("sound: " + sound);
		AudioManager.Instance.Played.Clear();
	}

	/// <summary>The boot scene: a camera, SceneManager with its LoadingManager, the singletons, and the dialogs and
	/// panels that scripts reach from any scene (blank where their prefabs hold art).</summary>
	public static void Boot()
	{
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.transform.position = new Vector3(0f, 0f, -10f);
		cam.AddComponent<GlobalCameraManager>().SetInit(Screen.width, Screen.height, cam.AddComponent<tk2dCamera>());

		GameObject root = new GameObject("SceneManager");
		SceneManager scene = root.AddComponent<SceneManager>();
		GameObject loading = new GameObject("LoadingManager");
		loading.transform.SetParent(root.transform);
		scene.mLoadingManager = loading.AddComponent<LoadingManager>();

		foreach (Type t in new[] { typeof(AudioManager), typeof(DM), typeof(AdManager), typeof(NiftyNetwork),
			typeof(CharacterManager), typeof(PointGetProduction), typeof(PointGetManager), typeof(TouchManager),
			typeof(BallListManager), typeof(FormationListManager), typeof(ItemListManager), typeof(StageListManager) })
		{
			new GameObject(t.Name).AddComponent(t);
		}
		Uniforms(new GameObject("UniformListManager").AddComponent<UniformListManager>(), 51);

		GameObject debug = new GameObject("DebugManager");
		new GameObject("DebugText").transform.SetParent(debug.transform, false);
		debug.AddComponent<DebugManager>();
		Help();
		HouseAdManager house = Make<HouseAdManager>(null, true, "myType", HouseAdManager.HouseAdType.DODGEBALL_ON_DESK, "adObj", NativePanel());
		for (int i = 0; i < house.appDataList.Length; i++)
		{
			house.appDataList[i].iconTex = new Texture2D { name = "icon_" + i };
			house.appDataList[i].nativeAdTex = new Texture2D { name = "native_" + i };
		}
		GameObject anchor = new GameObject("DialogAnchor");
		anchor.SetActive(false);
		Make<AppQuitDialog>(null, true, "dialogAnchor", anchor, "adImage", Make<RawImage>(anchor.transform));
	}

	/// <summary>A component on its own object (under _parent if given), its serialized fields set by name before
	/// Awake, as a scene file sets them.</summary>
	public static T Make<T>(Component _parent = null, bool _active = true, params object[] _fields) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		if (_parent) go.transform.SetParent(_parent.transform, false);
		T c = Fields(go.AddComponent<T>(), _fields);
		go.SetActive(_active);
		return c;
	}

	static T Fields<T>(T _c, params object[] _fields)
	{
		for (int i = 0; i < _fields.Length; i += 2)
			typeof(T).GetField((string)_fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(_c, _fields[i + 1]);
		return _c;
	}

	static GameObject Child(Component _parent, string _name, bool _active = true)
	{
		GameObject go = new GameObject(_name);
		go.transform.SetParent(_parent.transform, false);
		go.SetActive(_active);
		return go;
	}

	/// <summary>The help dialog, closed: one blank page a help type, three page dots.</summary>
	static void Help()
	{
		Transform root = new GameObject("Help").transform;
		Scene_Help.HelpList[] pages = new Scene_Help.HelpList[(int)Scene_Help.HelpType.END];
		for (int i = 0; i < pages.Length; i++) pages[i].tex = new[] { new Sprite { name = "help_" + i + "_00" } };
		GameObject dialog = Child(root, "dialog", false);
		GameObject dots = Child(dialog.transform, "pageDots");
		Make<Scene_Help>(root, true, "helpList", pages, "backGround", Make<tk2dSprite>(root, false).gameObject.AddComponent<tk2dSpriteController>(),
			"dialog", dialog, "help", Make<SpriteRenderer>(dialog.transform), "frame", Make<tk2dSlicedSprite>(dialog.transform),
			"pageNo", Make<TextMeshPro>(dialog.transform), "pageDotsObj", dots,
			"pageDotSprite", new[] { Make<SpriteRenderer>(dots.transform), Make<SpriteRenderer>(dots.transform), Make<SpriteRenderer>(dots.transform) });
	}

	/// <summary>The native ad panel, hidden: its texts, picture, gauge, buttons and the who-throws-first roulette.</summary>
	static NativeAdManager NativePanel()
	{
		NativeAdManager ad = Make<NativeAdManager>(null, false);
		ad.adTitle = Make<Text>(ad);
		ad.adDescription = Make<Text>(ad);
		ad.adTex = Make<RawImage>(ad);
		ad.adTex.gameObject.AddComponent<Button>();
		ad.gaugeTex = Make<Image>(ad);
		ad.adButton = Make<Image>(ad);
		ad.adButton.gameObject.AddComponent<Button>();
		Image start = Make<Image>(ad);
		return Fields(ad, "animetionCarve", new List<AnimationCurve> { AnimationCurve.Linear(0f, 0f, 1f, 1f) },
			"startButton", start, "startButtonText", Make<Image>(start), "loadingTextNow", Make<Image>(ad),
			"loadingTextEnd", Make<Image>(ad), "headLineNow", Make<Image>(ad), "headLineEnd", Make<Image>(ad),
			"rouletteManager", Make<TurnOrderRouletteManager>(ad, true, "panel", new[] { Child(ad, "Lit0"), Child(ad, "Lit1") }),
			"startTex", Sprites("start"), "startText", Sprites("startText"), "nativeObj", Child(ad, "Native"));
	}

	static Sprite[] Sprites(string _name)
	{
		return new[] { new Sprite { name = _name + "0" }, new Sprite { name = _name + "1" } };
	}

	/// <summary>The uniform catalogue's art: blank materials and meshes, colour types 0 to 9 in turn.</summary>
	static void Uniforms(UniformListManager list, int count)
	{
		list.materialsList = new List<Material>();
		list.materialsGirlList = new List<Material>();
		list.hairMaterialsList = new List<Material>();
		list.colorTypeList = new List<int>();
		list.colorTypeFemaleList = new List<int>();
		for (int i = 0; i < count; i++)
		{
			list.materialsList.Add(new Material { name = "uniform_" + i });
			list.materialsGirlList.Add(new Material { name = "uniform_girl_" + i });
			list.hairMaterialsList.Add(new Material { name = "hair_" + i });
			list.colorTypeList.Add(i % 10);
			list.colorTypeFemaleList.Add(i % 10);
		}
		list.boyFaceMesh = list.boyFaceMeshNoneOutLine = new Mesh { name = "boy_face" };
		list.girlFaceMesh = list.girlFaceMeshNoneOutLine = new Mesh { name = "girl_face" };
		list.girlFaceMaterial = new Material { name = "girl_face" };
		list.outLineMat = new Material { name = "outline" };
	}
}
