/*
 * Counts down 12 minutes from the saved last-played time, then loads the last level, or the Map
 * scene if none was saved; the button goes to the Soomla scene instead.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class NoMoreLives : MonoBehaviour {
	
	const int wait_minutes = 12;

	private Button button;
	private Text text;
	private DateTime nextPlay;
	private DateTime launchDate;
	
	// Use this for initialization
	void Awake() {
		text = GameObject.Find("NoMoreLives/Content/Panel/TimerText").GetComponent<Text>();
		button = GameObject.Find("NoMoreLives/Content/Panel").GetComponentInChildren<Button>();
		button.onClick.AddListener(() => {ButtonClick();});
	}

	void Start()
	{
		string launchStr = PlayerPrefs.GetString("lastPlayed");
		// If the saved string is missing or cannot be parsed, launchDate becomes
		// DateTime.MinValue, so the wait is long over and the first FixedUpdate loads the level.
		DateTime.TryParse(launchStr, out launchDate);
		nextPlay = launchDate.AddMinutes(wait_minutes);
	}
	
	// Called at a fixed time step, not per frame
	void FixedUpdate () {
		 	TimeSpan span = nextPlay.Subtract (DateTime.Now);
			text.text = string.Format("{0:00}:{1:00} until your next set of lives.", span.Minutes, span.Seconds);
			if ( span.TotalSeconds <= 0 )
			{
				string levelName = PlayerPrefs.GetString("LastLevelName", string.Empty);
				if ( levelName.Length == 0 )
					levelName = "Map";
					
				Application.LoadLevel(levelName);
			}
	}
	
	private void ButtonClick()
	{
		Application.LoadLevel("Soomla");
	}
}
