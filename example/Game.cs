// Example (the engine's part): boots the game and runs one typed command at a time in place of touches.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CnControls;

public static class Game {

	private const string Usage = "commands: click PATH | type PATH TEXT | key KEY | stick X Y | release | wait SECONDS | show | quit";

	public static void Boot(string pPrefsPath) {
		// Setting FilePath reloads the stored values, so it comes before any scene is built and
		// can read them.
		PlayerPrefs.FilePath = pPrefsPath;
		EngineHost.RegisterScene(GameConstants.PlugIn_Screen, BootScene.Build);
		EngineHost.RegisterScene(GameConstants.Home_Screen, MainMenuScene.Build);
		EngineHost.RegisterScene(GameConstants.Loading_Screen, LoadingScene.Build);
		EngineHost.RegisterScene(GameConstants.Game_Play_Screen, LevelScene.Build);
		// Builders are registered first, since LoadFirstScene builds the PlugIn scene at once.
		EngineHost.LoadFirstScene(GameConstants.PlugIn_Screen);
	}

	/// <summary>Runs one typed command; false once the game should stop.</summary>
	public static bool Execute(string pLine) {
		// Runs of spaces count as one split, and an empty line leaves command empty, which matches
		// no branch and prints nothing.
		string[] words = pLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string command = words.Length > 0 ? words[0] : string.Empty;
		float x = 0f, y = 0f;
		KeyCode key;
		if (command == "quit") {
			return false;
		} else if (command == "click" && words.Length == 2) {
			Click(words[1]);
		} else if (command == "type" && words.Length >= 2) {
			// Words from the third on are joined with single spaces: "type GemsInput 12  34" sets
			// "12 34", and "type GemsInput" sets an empty text.
			Type(words[1], string.Join(" ", words, 2, words.Length - 2));
		} else if (command == "key" && words.Length == 2 && Enum.TryParse<KeyCode>(words[1], out key)) {
			EngineHost.PressKey(key);
			// One frame is stepped so the key is seen as down during it; the engine clears pressed
			// keys at the end of each frame.
			EngineHost.Step();
		} else if (command == "stick" && words.Length == 3 && Number(words[1], out x) && Number(words[2], out y)) {
			Stick(x, y);
		} else if (command == "release" && words.Length == 1) {
			SimpleJoystick joystick = Joystick();
			if (joystick != null) {
				// Release and stick step no frame, unlike click, type and key; their effect shows
				// at the next step or wait.
				joystick.OnPointerUp(null);
			}
		} else if (command == "wait" && words.Length == 2 && Number(words[1], out x)) {
			// Seconds become whole frames of 0.02 s by Math.Round, which rounds halves to even:
			// wait 1 runs 50 frames, and wait 0.01 gives 0.5, so no frame at all.
			EngineHost.Run(x);
		} else if (command == "show" && words.Length == 1) {
			Show();
		} else if (command.Length > 0) {
			// A known command with the wrong number of words or an argument that does not parse
			// also ends here.
			Console.WriteLine(Usage);
		}
		// Besides quit, the game's own Application.Quit during a step ends the loop through
		// QuitRequested.
		return !EngineHost.QuitRequested;
	}

	private static bool Number(string pText, out float pValue) {
		return float.TryParse(pText, NumberStyles.Float, CultureInfo.InvariantCulture, out pValue);
	}

	/// <summary>Whole path segments: "Page1/3" matches ".../Page1/3", not ".../Page1/13".</summary>
	private static bool PathEndsWith(GameObject pObject, string pPath) {
		string path = SceneKit.PathOf(pObject.transform);
		return path == pPath || path.EndsWith("/" + pPath);
	}

	private static T Find<T>(string pPath) where T : Component {
		foreach (GameObject obj in EngineHost.SceneObjects) {
			T component = obj.GetComponent<T>();
			// The first match in scene order wins; inactive objects and non-interactable buttons
			// are skipped, so they never hide a usable match further on.
			if (component != null && obj.activeInHierarchy && PathEndsWith(obj, pPath)) {
				Button button = component as Button;
				if (button == null || button.interactable) {
					return component;
				}
			}
		}
		return null;
	}

	private static void Click(string pPath) {
		Button button = Find<Button>(pPath);
		if (button == null) {
			Console.WriteLine("no active button " + pPath);
			return;
		}
		// Listeners are invoked directly, with no pointer events, and one frame is stepped so
		// their effects show.
		button.onClick.Invoke();
		EngineHost.Step();
	}

	private static void Type(string pPath, string pText) {
		InputField field = Find<InputField>(pPath);
		if (field == null) {
			Console.WriteLine("no active input field " + pPath);
			return;
		}
		field.text = pText;
		EngineHost.Step();
	}

	private static SimpleJoystick Joystick() {
		foreach (GameObject obj in EngineHost.SceneObjects) {
			SimpleJoystick joystick = obj.GetComponent<SimpleJoystick>();
			if (joystick != null && obj.activeInHierarchy) {
				return joystick;
			}
		}
		Console.WriteLine("no active joystick");
		return null;
	}

	/// <summary>Holds the joystick at pX, pY (each -1..1); its axes keep their values until released.</summary>
	private static void Stick(float pX, float pY) {
		SimpleJoystick joystick = Joystick();
		if (joystick != null) {
			PointerEventData pointer = new PointerEventData(null);
			// The pointer sits MovementRange times the given offset from the joystick: with a
			// range of 50 at (100, 40), stick 1 0 drags to (150, 40).
			pointer.position = joystick.transform.position + new Vector3(pX, pY, 0f) * joystick.MovementRange;
			joystick.OnDrag(pointer);
		}
	}

	private static void Show() {
		Console.WriteLine("scene " + EngineHost.SceneName);
		foreach (GameObject obj in EngineHost.SceneObjects) {
			AudioSource source = obj.GetComponent<AudioSource>();
			if (source != null) {
				Console.WriteLine("audio " + SceneKit.PathOf(obj.transform) + " = " + (source.clip != null ? source.clip.name : "(none)")
					+ (source.loop ? " loop" : "") + (source.mute ? " muted" : "") + (source.isPlaying ? " playing" : " stopped"));
			}
		}
		foreach (GameObject obj in EngineHost.SceneObjects) {
			if (obj.activeInHierarchy && obj.transform is RectTransform) {
				ShowUi(obj, SceneKit.PathOf(obj.transform));
			}
		}
		foreach (GameObject obj in EngineHost.SceneObjects) {
			// Tagged objects alone are listed, each with its first current animation clip when one
			// is found.
			if (obj.activeInHierarchy && obj.tag != "Untagged") {
				string clip = CurrentClip(obj.transform);
				Console.WriteLine("object " + obj.tag + " " + SceneKit.PathOf(obj.transform) + " at " + obj.transform.position
					+ (clip != null ? " anim " + clip : ""));
			}
		}
	}

	private static void ShowUi(GameObject pObject, string pPath) {
		Text text = pObject.GetComponent<Text>();
		Image image = pObject.GetComponent<Image>();
		Slider slider = pObject.GetComponent<Slider>();
		InputField input = pObject.GetComponent<InputField>();
		Button button = pObject.GetComponent<Button>();
		string sprite = image != null && image.sprite != null ? " = " + image.sprite.name : "";
		// A button's line carries its sprite, so the image line appears only for an image that is
		// not a button.
		if (button != null) {
			Console.WriteLine("button " + pPath + sprite + (button.interactable ? "" : " (not interactable)"));
		} else if (image != null) {
			Console.WriteLine("image " + pPath + (sprite.Length > 0 ? sprite : " = (none)"));
		}
		if (text != null) {
			Console.WriteLine("text " + pPath + " = " + text.text);
		}
		if (slider != null) {
			Console.WriteLine("slider " + pPath + " = " + slider.value.ToString(CultureInfo.InvariantCulture));
		}
		if (input != null) {
			Console.WriteLine("input " + pPath + " = " + input.text);
		}
	}

	/// <summary>The current clip of the first active Animation in the object or its children.</summary>
	private static string CurrentClip(Transform pTransform) {
		if (!pTransform.gameObject.activeInHierarchy) {
			return null;
		}
		Animation animation = pTransform.GetComponent<Animation>();
		if (animation != null && animation.CurrentClip != null) {
			return animation.CurrentClip;
		}
		foreach (Transform child in pTransform) {
			string clip = CurrentClip(child);
			if (clip != null) {
				return clip;
			}
		}
		return null;
	}
}
