// Example (the engine's part): builds the Loading scene's objects in code.
using UnityEngine;
using UnityEngine.UI;

public static class LoadingScene {

	public static void Build() {
		GameObject canvas = SceneKit.Canvas("Canvas");
		Loading loading = canvas.AddComponent<Loading>();
		loading.mFireFrame = SceneKit.Sprites("Fire0", "Fire1", "Fire2", "Fire3");
		loading.mFire = SceneKit.Image("Fire", canvas.transform, "Fire0").transform;
	}
}
