// Example (the engine's part): builds the PlugIn (boot) scene's objects in code.
using System.Reflection;
using UnityEngine;

public static class BootScene {

	public static void Build() {
		GameObject soundObject = SceneKit.Node("SoundManager");
		soundObject.tag = "SoundManager";
		SoundManager sound = soundObject.AddComponent<SoundManager>();
		// Reflection fills every public instance AudioClip field of SoundManager with the clip
		// SceneKit.Clip returns for that field's name, so a new clip field needs no change here.
		foreach (FieldInfo field in typeof(SoundManager).GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			if (field.FieldType == typeof(AudioClip)) {
				field.SetValue(sound, SceneKit.Clip(field.Name));
			}
		}
		// Each source gets its own child node under the SoundManager object, named Sound, Music or
		// VoiceOver.
		sound.SoundAudioSource = Source("Sound", soundObject.transform);
		sound.MusicAudioSource = Source("Music", soundObject.transform);
		sound.VoiceOverAudioSource = Source("VoiceOver", soundObject.transform);

		SceneKit.Node("Booster").AddComponent<Booster>();
	}

	private static AudioSource Source(string pName, Transform pParent) {
		return SceneKit.Node(pName, pParent).AddComponent<AudioSource>();
	}
}
