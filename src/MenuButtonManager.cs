/*
 * Loads the scene named in ActionLabel when the Button on this same GameObject is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuButtonManager : MonoBehaviour {

	public string ActionLabel;
	private Button button;
	// Use this for initialization
	void Awake () {
		button = GetComponent<Button>();
		button.onClick.AddListener(() => {ButtonClick();});
	}
	
	private void ButtonClick()
	{
		Application.LoadLevel(ActionLabel);
	}
}
