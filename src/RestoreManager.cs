/*
 * Plays a click sound and asks the IAPManager on Main Camera to restore earlier purchases when
 * this object's Button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class RestoreManager : MonoBehaviour {

	IAPManager iapMgr;
	Button button;
	AudioSource clickAudio;

	// Use this for initialization
	void Start () {
		iapMgr = GameObject.Find("Main Camera").GetComponent<IAPManager>();
		clickAudio = GetComponent<AudioSource>();
		button = GetComponent<Button>();
		button.onClick.AddListener(() => {ButtonClick();});
	}
	
	private void ButtonClick()
	{
		clickAudio.Play();
		iapMgr.restorePurchases();
	}
}
