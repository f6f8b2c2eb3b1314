using System;
using UnityEngine;
using System.Text.RegularExpressions;
using UnityEngine.UI;



/// <summary>
/// Holds the level's shared state in statics and redraws the scoreboard every frame.
/// </summary>
public class PointsManager : MonoBehaviour {
    //created a score variable from here we can access or number from another script
    public static int stars;
    public static int score;
    public static int scene;
    //we can access level = levelManager.level later on
    public static int world = 1;
    public static int level;
    public static int free_lives;
    public static int paid_lives;
    public static int total_lives;

    private Text StarsText;
    private Text ScoreText;
    private Text attemptsText;
    private Text SceneText;
    private Text ProgressText;
    private Text TimeText;
    
    private Slider starSlider;
    private Slider scoreSlider;
    private Slider attemptsSlider;
    private Slider sceneSlider;
    private Slider progressSlider;
    private Slider timeSlider;
    
    private Canvas canvas;
    private IAPManager iapMgr;
    
	// Use this for initialization
	void Start () {
        // Score and stars reset on each level load; world stays 1.
        stars = score = 0;
        
        iapMgr = GameObject.Find("Main Camera").GetComponent<IAPManager>();

        canvas = GetComponentInParent<Canvas>();

        StarsText = GameObject.Find("Scoreboard/Content/Left/Stars/Text").GetComponent<Text>();
        ScoreText = GameObject.Find("Scoreboard/Content/Left/Score/Text").GetComponent<Text>();
        attemptsText = GameObject.Find("Scoreboard/Content/Left/Attempts/Text").GetComponent<Text>();
        SceneText = GameObject.Find("Scoreboard/Content/Right/Scene/Text").GetComponent<Text>();
        TimeText = GameObject.Find("Scoreboard/Content/Right/Time/Text").GetComponent<Text>();
        ProgressText = GameObject.Find("Scoreboard/Content/Right/Progress/Text").GetComponent<Text>();
        
        starSlider = GameObject.Find("Scoreboard/Content/Left/Stars").GetComponent<Slider>();
        scoreSlider = GameObject.Find("Scoreboard/Content/Left/Score").GetComponent<Slider>();
        attemptsSlider = GameObject.Find("Scoreboard/Content/Left/Attempts").GetComponent<Slider>();
        sceneSlider = GameObject.Find("Scoreboard/Content/Right/Scene").GetComponent<Slider>();
        progressSlider = GameObject.Find("Scoreboard/Content/Right/Progress").GetComponent<Slider>();
        timeSlider = GameObject.Find("Scoreboard/Content/Right/Time").GetComponent<Slider>();
        
        // Slider ranges: 15 stars, score in hundreds up to 10, 3 attempts, 12 scenes per world, 5
        // levels per scene, 60 seconds.
        starSlider.minValue = 1;
        starSlider.maxValue = 15;       // 15
        scoreSlider.minValue = 1;
        scoreSlider.maxValue = 10;      // 10
        attemptsSlider.minValue = 1;
        attemptsSlider.maxValue = 3;    // 3
        sceneSlider.minValue = 1;
        sceneSlider.maxValue = 12;      // 12  there are 12 scenes within each world
        progressSlider.minValue = 1;
        progressSlider.maxValue = 5;    // 5 levels per scene
        timeSlider.minValue = 0f;
        timeSlider.maxValue = 60f;      // 60 or 1 minute sets the time of the levels.
        Match matches = Regex.Match(Application.loadedLevelName, @"\d+\-\d+");

        // Mirrors the level resume in ObjectSpawner.Start; the two must settle on the same Level.
        if ( matches.Success )
        {
            string[] levelName = matches.Value.Split(new string[]{"-"}, System.StringSplitOptions.None);

            // We could have opened a level using a code, which would not make it our current level.
            // If we are replaying a level, don't do anything.  Otherwise, see if we have completed 2 levels beyond
            // the code one. Even then we shouldn't reset the level since a code could just have been used to open
            // up future levels.
            if ( int.Parse(levelName[0]) == GameManager.Instance.GetHighestLevelCompleted().World && int.Parse(levelName[1]) == GameManager.Instance.GetHighestLevelCompleted().Scene )
                PlayerPrefs.SetInt("Level", GameManager.Instance.GetHighestLevelCompleted().Level + 1);
        }

        level  = PlayerPrefs.GetInt("Level", 1);
        if ( level < 1 || level > 5 )
        {
            level = 1;
            PlayerPrefs.SetInt("Level", level);
        }

        total_lives = iapMgr.getTotalLives();
        // The scene name must hold an integer after its first '-', e.g. "1-4" gives scene 4;
        // otherwise int.Parse throws.
        scene = int.Parse(Application.loadedLevelName.Split('-')[1]);

    }
    
    // Update is called once per frame
    void Update () 
    {
        // The scoreboard is hidden whenever ObjectSpawner is paused, e.g. during the intro.
        if (ObjectSpawner.Paused)
        {
            canvas.enabled = false;
            SceneText.enabled = false;
            StarsText.enabled = false;
            ScoreText.enabled = false;
            TimeText.enabled = false;
            attemptsText.enabled = false;
        }
        else
        {
            canvas.enabled = true;
            SceneText.enabled = true;
            StarsText.enabled = true;
            ScoreText.enabled = true;
            TimeText.enabled = true;
            attemptsText.enabled = true;
        }

        SceneText.text = string.Format("Scene {0}", scene);
        StarsText.text = stars.ToString("n0");
        ScoreText.text = score.ToString("n0");
        // Shows the lives beyond the one in play: 3 lives display as 2. total_lives is read only
        // at Start.
        attemptsText.text = (total_lives-1).ToString("n0");
        ProgressText.text = string.Format("{0}/{1}", level, 5);

        starSlider.value = stars;
        // Integer division: 950 points puts the slider at 9.
        scoreSlider.value = score/100;
        progressSlider.value = level;
        attemptsSlider.value = total_lives;
        sceneSlider.value = scene;
        // Reads back the text ObjectSpawner writes; it must stay a plain integer or
        // Convert.ToInt32 throws.
        timeSlider.value = Convert.ToInt32(TimeText.text);
    }
}
