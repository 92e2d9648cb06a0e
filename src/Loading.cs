/*
 * Plays a sound, loads the scene named in GameConstants.Current_Scene in the background, and
 * cycles a fire sprite animation until the load is done.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Loading : MonoBehaviour {

	public Sprite[] mFireFrame;
	public Transform mFire;
	
	private Image mImage;
	private int currentIndex;
	
	void Start () {
		GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundManager>().PlaySound(31);
		mImage = mFire.GetComponent<Image>();
		mImage.sprite = mFireFrame[currentIndex];
		StartCoroutine(LevelCoroutine(GameConstants.Current_Scene));

		//Call this function will release the free memory
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// The frame index goes up and wraps before each swap, so with four frames it runs 1, 2, 3, 0,
	/// 1.
	/// </summary>
	private IEnumerator LevelCoroutine(string levelName) {
		AsyncOperation async = SceneManager.LoadSceneAsync(levelName);
		async.allowSceneActivation = true;
		while (!async.isDone) {
			currentIndex++;
			if(currentIndex >= mFireFrame.Length){
				currentIndex = 0;
			}
			// Frames change about every 0.1 seconds, and the extra frame yield after the swap adds
			// one more frame to each step.
			yield return new WaitForSeconds(.1f);
			mImage.sprite = mFireFrame[currentIndex];
			yield return null;
		}
	}	
}
