using System;
using System.Collections.Generic;
using UnityEngine;
using static MatchScene;

// Blank objects for the menu and team-building screens: the boot scene with the managers they reach,
// scene prefabs whose serialized fields are filled with blank children, and scene changes.
internal static class MenuKit
{
	// The boot scene with the help's pages; runs until the title is in.
	public static SceneManager Boot()
	{
		InputFieldCustom.AllDisableFlg = false;
		SceneManager sm = BootScene.Create();
		// Help pages: ALL 1, PLAY_DESC 3, MODE_DESC 1, SCHOOL_EDIT_MODE 2.
		Set(Scene_Help.Instance, "helpList", new[] { Pages("all", 1), Pages("play", 3), Pages("mode", 1), Pages("edit", 2) });
		EngineLoop.Run(1.5f);
		return sm;
	}

	// The title scene and its login bonus dialog as prefabs, then the boot.
	public static SceneManager Title()
	{
		Scene_Title title = Prefab<Scene_Title>("Scene_Title", null, ("animBtn", 3));
		Get<TutorialStartManager>(title, "tutorialStartManager").gameObject.SetActive(false);
		Prefab<LoginBonus>("LoginBonusDialog");
		return Boot();
	}

	static Scene_Help.HelpList Pages(string _name, int _num)
	{
		Sprite[] tex = new Sprite[_num];
		for (int i = 0; i < _num; i++) tex[i] = new Sprite { name = _name + "_0" + i };
		return new Scene_Help.HelpList { tex = tex };
	}

	// A scene (or dialog) prefab registered under _path: its script, set up by _setup, with every other
	// serialized field filled.
	public static T Prefab<T>(string _path, Action<T> _setup = null, params (string field, int length)[] _lengths) where T : Component
	{
		GameObject root = new GameObject(_path);
		root.SetActive(false);
		T c = root.AddComponent<T>();
		if (_setup != null) _setup(c);
		FillEach(c, _lengths);
		Resources.Register(_path, root);
		root.SetActive(true);
		return c;
	}

	// UniformListManager with three uniforms (colour types: boys white, red, red; girls white, red, blue),
	// and the CharaUniform prefab: a one-material body and a two-material head under its root bone.
	public static UniformListManager Uniforms()
	{
		UniformListManager u = new GameObject("UniformListManager").AddComponent<UniformListManager>();
		u.materialsList = Mats("uniform", 3);
		u.materialsGirlList = Mats("uniform_girl", 3);
		u.hairMaterialsList = Mats("hair", 1);
		u.colorTypeList = new List<int> { 0, 2, 2 };
		u.colorTypeFemaleList = new List<int> { 0, 2, 3 };
		u.boyFaceMesh = new Mesh { name = "boy" };
		u.girlFaceMesh = new Mesh { name = "girl" };
		u.girlFaceMaterial = new Material { name = "girl_face" };
		GameObject chara = new GameObject(ResourceName.CHARA_UNIFORM);
		chara.SetActive(false);
		Transform bone = new GameObject("rootBone").transform;
		bone.SetParent(chara.transform, false);
		GameObject body = new GameObject("body");
		body.transform.SetParent(bone, false);
		body.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material() };
		GameObject head = new GameObject("head");
		head.transform.SetParent(bone, false);
		head.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material(), new Material() };
		head.AddComponent<MeshFilter>();
		Set(chara.AddComponent<CharaUniform>(), "rootBone", bone);
		Resources.Register(ResourceName.CHARA_UNIFORM, chara);
		chara.SetActive(true);
		return u;
	}

	static List<Material> Mats(string _name, int _num)
	{
		List<Material> l = new List<Material>();
		for (int i = 0; i < _num; i++) l.Add(new Material { name = _name + i });
		return l;
	}

	// Changes scene and runs until the fade is over and the new scene has started.
	public static void Go(SceneManager _sm, SceneManager.SceneType _scene)
	{
		_sm.NextScene(_scene);
		Settle(_sm);
	}

	public static void Settle(SceneManager _sm)
	{
		while (_sm.GetFadeFlg()) EngineLoop.Frame();
		EngineLoop.Frame();
	}

	// The live scene object of _scene's script.
	public static T Scene<T>(SceneManager _sm) where T : Component
	{
		return _sm.transform.Find(typeof(T).Name + "(Clone)").GetComponent<T>();
	}

	public static void Back()
	{
		Input.PressKey(KeyCode.Escape);
		EngineLoop.Frame();
	}
}
