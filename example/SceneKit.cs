// Example (the engine's part): the shared kit the scene builders use to make objects in code.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class SceneKit {

	/// <summary>A 3D object (plain Transform), parented with local zero.</summary>
	public static GameObject Node(string pName, Transform pParent = null, bool pActive = true) {
		return Place(new GameObject(pName), pParent, pActive);
	}

	/// <summary>A UI object (RectTransform), parented with local zero.</summary>
	public static GameObject Ui(string pName, Transform pParent = null, bool pActive = true) {
		return Place(new GameObject(pName, typeof(RectTransform)), pParent, pActive);
	}

	/// <summary>A screen-space canvas: a UI root standing at the screen's centre, as Unity places one.</summary>
	public static GameObject Canvas(string pName) {
		GameObject canvas = Ui(pName);
		canvas.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
		return canvas;
	}

	public static Button Button(string pName, Transform pParent, UnityAction pOnClick, bool pActive = true) {
		GameObject obj = Ui(pName, pParent, pActive);
		obj.AddComponent<Image>();
		Button button = obj.AddComponent<Button>();
		if (pOnClick != null) {
			button.onClick.AddListener(pOnClick);
		}
		return button;
	}

	public static Text Text(string pName, Transform pParent, string pText = "", bool pActive = true) {
		Text text = Ui(pName, pParent, pActive).AddComponent<Text>();
		text.text = pText;
		return text;
	}

	public static Image Image(string pName, Transform pParent, string pSprite = null, bool pActive = true) {
		Image image = Ui(pName, pParent, pActive).AddComponent<Image>();
		if (pSprite != null) {
			image.sprite = Sprite(pSprite);
		}
		return image;
	}

	public static Slider Slider(string pName, Transform pParent, bool pActive = true) {
		return Ui(pName, pParent, pActive).AddComponent<Slider>();
	}

	public static InputField Input(string pName, Transform pParent, bool pActive = true) {
		return Ui(pName, pParent, pActive).AddComponent<InputField>();
	}

	public static Sprite Sprite(string pName) {
		return new Sprite(pName);
	}

	public static Sprite[] Sprites(params string[] pNames) {
		return Array.ConvertAll(pNames, Sprite);
	}

	public static AudioClip Clip(string pName, float pLength = 1f) {
		return new AudioClip(pName, pLength);
	}

	/// <summary>Names from the root down joined with '/'.</summary>
	public static string PathOf(Transform pTransform) {
		List<string> names = new List<string>();
		for (Transform t = pTransform; t != null; t = t.parent) {
			names.Insert(0, t.gameObject.name);
		}
		return string.Join("/", names);
	}

	private static GameObject Place(GameObject pObject, Transform pParent, bool pActive) {
		if (pParent != null) {
			pObject.transform.SetParent(pParent, false);
		}
		pObject.transform.localPosition = Vector3.zero;
		pObject.SetActive(pActive);
		return pObject;
	}
}
