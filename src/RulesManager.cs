/*
 * Hides the rules canvas on load and hides it again, along with its child canvases, when the
 * Rules/Close button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class RulesManager : MonoBehaviour {

	private Canvas canvas;
	private Button exitButton;
	AudioSource clickAudio;
	// Use this for initialization
	void Awake () {
		clickAudio = GetComponent<AudioSource>();
        canvas = GetComponent<Canvas>();
        canvas.enabled = false;
		exitButton = GameObject.Find("Rules/Close").GetComponentInChildren<Button>();
		exitButton.onClick.AddListener(() => {ExitButtonClick();});
	}
	
	private void ExitButtonClick()
	{
		clickAudio.Play();
        if (canvas != null)
        {
            // Along with hiding, the sorting layer is reset to Default, and the loop also disables
            // this object's own canvas, since GetComponentsInChildren returns components on the
            // object itself as well.
            canvas.enabled = false;
            canvas.sortingLayerName = "Default";

            // Disable any child canvases too
            foreach (Canvas childCanvas in GetComponentsInChildren<Canvas>())
                childCanvas.enabled = false;
        }
    }
}
