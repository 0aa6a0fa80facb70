using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;

// Blank objects for the menu and team-building screens: the boot scene with the managers they reach,
// scene prefabs whose serialized fields are filled with blank children, and scene changes.
internal static class MenuKit
{
	// The boot scene (SceneManager, managers) plus the managers the menus reach; runs until the title is in.
	public static SceneManager Boot()
	{
		InputFieldCustom.AllDisableFlg = false;
		SceneManager sm = BootScene.Create();
		GameObject m = new GameObject("MenuManagers");
		m.AddComponent<TouchManager>();
		m.AddComponent<NiftyNetwork>();
		m.AddComponent<DebugManager>();
		new GameObject("DebugText").transform.SetParent(m.transform, false);
		m.AddComponent<StageListManager>();
		m.AddComponent<BallListManager>();
		m.AddComponent<FormationListManager>();
		m.AddComponent<ItemListManager>();
		HouseAdManager house = m.AddComponent<HouseAdManager>();
		GameObject ad = new GameObject("NativeAd");
		ad.SetActive(false);
		house.adObj = ad.AddComponent<NativeAdManager>();
		for (int i = 0; i < (int)HouseAdManager.HouseAdType.SHOW_TITLE_ICON_BORDER; i++)
			house.appDataList[i].iconTex = new Texture2D { name = "icon_" + i };
		Scene_Help help = Scene_Help.Instance;
		// Help pages: ALL 1, PLAY_DESC 3, MODE_DESC 1, SCHOOL_EDIT_MODE 2.
		Set(help, "helpList", new[] { Pages("all", 1), Pages("play", 3), Pages("mode", 1), Pages("edit", 2) });
		Fill(help, ("pageDotSprite", 3));
		help.transform.Find("dialog").gameObject.SetActive(false);
		Get<tk2dSpriteController>(help, "backGround").gameObject.AddComponent<tk2dSprite>();
		EngineLoop.Run(1.5f);
		return sm;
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
		Fill(c, _lengths);
		Resources.Register(_path, root);
		root.SetActive(true);
		return c;
	}

	// Gives every empty serialized object field of _c a blank child of that name holding the type it asks for
	// (arrays: 2 entries unless _lengths says otherwise), and fills those in turn.
	public static void Fill(Component _c, params (string field, int length)[] _lengths)
	{
		Dictionary<string, int> lengths = new Dictionary<string, int>();
		foreach (var l in _lengths) lengths[l.field] = l.length;
		Fill(_c, lengths, 0);
	}

	static void Fill(Component _c, Dictionary<string, int> _lengths, int _depth)
	{
		for (Type t = _c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
				Type ft = f.FieldType;
				if (ft.IsArray && Blankable(ft.GetElementType()))
				{
					Array a = (Array)f.GetValue(_c);
					if (a == null) f.SetValue(_c, a = Array.CreateInstance(ft.GetElementType(), _lengths.TryGetValue(f.Name, out int n) ? n : 2));
					for (int i = 0; i < a.Length; i++)
						if (a.GetValue(i) as UnityEngine.Object == null) a.SetValue(Blank(_c.transform, f.Name + i, ft.GetElementType(), _lengths, _depth), i);
				}
				else if (Blankable(ft) && f.GetValue(_c) as UnityEngine.Object == null)
				{
					f.SetValue(_c, Blank(_c.transform, f.Name, ft, _lengths, _depth));
				}
			}
		}
	}

	static bool Blankable(Type _t)
	{
		return _t == typeof(GameObject) || typeof(Component).IsAssignableFrom(_t) && !_t.IsAbstract;
	}

	static object Blank(Transform _parent, string _name, Type _t, Dictionary<string, int> _lengths, int _depth)
	{
		GameObject g = new GameObject(_name);
		g.transform.SetParent(_parent, false);
		if (_t == typeof(GameObject)) return g;
		if (_t == typeof(Transform)) return g.transform;
		if (_t == typeof(tk2dButtonController) || _t == typeof(tk2dSpriteController)) g.AddComponent<tk2dSprite>();
		if (_t == typeof(tk2dButtonController)) g.AddComponent<tk2dSpriteController>();
		if (_t == typeof(tk2dSlicedController)) g.AddComponent<tk2dSlicedSprite>();
		Component c = g.AddComponent(_t);
		if (_depth < 2 && c is MonoBehaviour) Fill(c, _lengths, _depth + 1);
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

	public static void Set(object _o, string _field, object _value)
	{
		LibsKit.Field(_o, _field, _value);
	}

	public static T Get<T>(object _o, string _field)
	{
		for (Type t = _o.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(_field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null) return (T)f.GetValue(_o);
		}
		throw new MissingFieldException(_o.GetType().Name, _field);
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
