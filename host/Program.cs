// The start: does the engine's part of the boot scene and no more. It creates the boot scene's objects,
// runs the frame loop and feeds it input from commands read from a file (first argument) or standard input:
//   wait SECONDS | frames N | key KEYCODE | tap X Y | hold X Y | release | # comment
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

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

	/// <summary>The boot scene: a camera, SceneManager with its LoadingManager, and the singletons.</summary>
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
