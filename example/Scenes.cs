// The scenes as the editor would have saved them, built in code: "Main", "Loading", "Map0".."Map3".
using System;
using UnityEngine;

public static class Scenes {
	/// <summary>The engine's scene loader: prints the scene's name and builds it.</summary>
	public static void Load(string name) {
		Console.WriteLine("scene " + name);
		if (name == "Main") MainScene.Build();
		else if (name == "Loading") Loading();
		else if (name.StartsWith("Map")) TableScene.Build(int.Parse(name.Substring(3)));
		Build.Fill();
	}

	/// <summary>What Resources.Load finds: the ball materials (blank placeholders) and the prefabs.</summary>
	public static void RegisterResources() {
		for (int i = 0; i < UICustomBall.matNum; i++) Material(UICustomBall.GetMatlName(i));
		Material(UICustomBall.GetMatlName(UICustomBall.matNum));
		Material("golden");
		TableScene.RegisterPrefabs();
	}

	static void Material(string name) {
		Resources.Register("Materials/" + name, new Material((Shader)null) { name = name });
	}

	static void Loading() {
		SceneController controller = Build.Add<SceneController>("SceneController");
		controller.anims = new GameObject[3];
		for (int i = 0; i < controller.anims.Length; i++) {
			controller.anims[i] = Build.Obj("anim" + i, controller.gameObject);
			Build.Add<UISprite>("rotation", controller.anims[i]).gameObject.AddComponent<UIRotation>();
		}
	}
}
