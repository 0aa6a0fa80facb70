using UnityEngine;

// 起動シーンの代わり：SceneManager と子の LoadingManager、LoadScene が触るシングルトン
public static class BootScene
{
	public static SceneManager Create(params string[] _scenes)
	{
		foreach (string name in _scenes)
		{
			GameObject prefab = new GameObject(name);
			Resources.Register(name, prefab);
			prefab.AddComponent<TestSceneScript>();
		}
		GameObject root = new GameObject("SceneManager");
		SceneManager sm = root.AddComponent<SceneManager>();
		GameObject loading = new GameObject("LoadingManager");
		loading.transform.SetParent(root.transform);
		sm.mLoadingManager = loading.AddComponent<LoadingManager>();
		GameObject singletons = new GameObject("Managers");
		singletons.AddComponent<AudioManager>();
		singletons.AddComponent<DM>();
		singletons.AddComponent<PointGetProduction>();
		singletons.AddComponent<CharacterManager>();
		singletons.AddComponent<AdManager>();
		// 閉じているヘルプ（背景が非表示）
		Scene_Help help = singletons.AddComponent<Scene_Help>();
		GameObject back = new GameObject("HelpBack");
		back.SetActive(false);
		MatchScene.Set(help, "backGround", back.AddComponent<tk2dSpriteController>());
		return sm;
	}

	// タイトルまで起動したもの
	public static SceneManager Title()
	{
		SceneManager sm = Create("Scene_Title");
		EngineLoop.Run(1.5f);
		return sm;
	}

	// SceneManager の下にある、名前が _name で始まるシーンのオブジェクト
	public static GameObject Scene(SceneManager _sm, string _name)
	{
		for (int i = 0; i < _sm.transform.childCount; i++)
		{
			Transform child = _sm.transform.GetChild(i);
			if (child.name.StartsWith(_name)) return child.gameObject;
		}
		return null;
	}
}

// 空のシーンスクリプト：再開された回数を数える
public class TestSceneScript : StateBaseClass
{
	public int resumeCount;

	public override void Resume()
	{
		base.Resume();
		resumeCount++;
	}
}
