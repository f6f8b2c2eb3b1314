/*
 * Toggles the game between paused and running by zeroing Time.timeScale, and swaps the button
 * image between the pause and play sprites to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class PausePlay : MonoBehaviour
{
	public Sprite PauseImage;
	public Sprite PlayImage;
	
	private Button button;
	private Image image;
    private float timescale;
    private bool Paused;
    
    // Use this for initialization
    void Awake () {
        button = GetComponent<Button>();
		button.onClick.AddListener(() => {ButtonClick();});
        
        image = GetComponent<Image>();
    }

    void ButtonClick()
    {
        if (Paused)
        {
            Time.timeScale = timescale;
            image.sprite = PauseImage;
            Paused = false;
        }
        else
        {
            // Restoring this saved scale on resume brings back whatever speed was in effect before
            // the pause, rather than forcing 1.
            timescale = Time.timeScale; // save for restore
            Time.timeScale = 0;
            image.sprite = PlayImage;
            Paused = true;
        }
    }
}
