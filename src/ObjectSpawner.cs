using System;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;
using Soomla.Store;
using UnityEngine.UI;

/// <summary>
/// Runs one timed level: counts down, spawns falling objects, and at the end either spends a life
/// or records level progress.
/// </summary>
public class ObjectSpawner : MonoBehaviour
{
    //holds falling objects
    [SerializeField]
    public GameObject[] obj;
    //stars
    public Sprite LevelStar1;
    public Sprite LevelStar2;
    public Sprite LevelStar3;

    /// <summary>
    /// Level length in seconds; spawning stops once its integer part reaches zero.
    /// </summary>
    private float spawnDuration = 60f;
    private float spawnSeconds;

    private Text TimeText;
    private Vector3 position;
    private Image newItemImage;
    private Text newItemText;

    //instance for game over
    public static bool GameOver;
    //make instance for level info
    private int World = 1;
    private int Level;
    private int playCount;
    private bool adRequested;
    private Animator anim;
    private IAPManager iapMgr;
    private LevelManager levelMgr;

    [HideInInspector]
    public static bool Paused = false;

    void Start()
    {
        // Play counter persists across sessions; OnGUI shows an interstitial on every fifth play
        // (5, 10, 15...).
        playCount = PlayerPrefs.GetInt("playCount", 0);
        PlayerPrefs.SetInt("playCount", ++playCount);
        
        iapMgr = GameObject.Find("Main Camera").GetComponent<IAPManager>();
        levelMgr = GameObject.Find("Canvas").GetComponent<LevelManager>();

        TimeText = GameObject.Find("Scoreboard/Content/Right/Time/Text").GetComponent<Text>();
        TimeText.text = ((int)spawnDuration).ToString();

        newItemImage = GameObject.Find("Dialogs/NewItem/Content/Panel/Image").GetComponent<Image>();
        newItemText = GameObject.Find("Dialogs/NewItem/Content/Panel/Text").GetComponent<Text>();

        // timer for falling objects
        // read the current level and set spawn rates accordingly
        Match matches = Regex.Match(Application.loadedLevelName, @"\d+\-\d+");
        if ( matches.Success )
        {
            string[] levelName = matches.Value.Split(new string[]{"-"}, StringSplitOptions.None);

            // We could have opened a level using a code, which would not make it our current level.
            // If we are replaying a level, don't do anything.  Otherwise, see if we have completed 2 levels beyond
            // the code one. Even then we shouldn't reset the level since a code could just have been used to open
            // up future levels.
            if ( int.Parse(levelName[0]) == GameManager.Instance.GetHighestLevelCompleted().World && int.Parse(levelName[1]) == GameManager.Instance.GetHighestLevelCompleted().Scene )
                PlayerPrefs.SetInt("Level", GameManager.Instance.GetHighestLevelCompleted().Level + 1);
        }
       
        Level = PlayerPrefs.GetInt("Level", 1);
        // The stored level is kept within 1..5; anything else resets to 1.
        if ( Level < 1 || Level > 5 )
        {
            Level = 1;
            PlayerPrefs.SetInt("Level", Level);
        }

        // The interval shrinks 2.5% per level: level 1 gives 6s, level 5 gives 6 × 0.975^4 ≈
        // 5.42s.
        spawnSeconds = 6f * (float)Math.Pow(0.975, Level-1);

        anim = GameObject.Find("Dialogs").GetComponentInChildren<Animator>();
        
        // If no lives left go there
        if ( iapMgr.getTotalLives() == 0 )
        {
            PlayerPrefs.SetString("LastLevelName", Application.loadedLevelName);
            Application.LoadLevel("NoLives");
        }
        else
        {
            // spawn objects at random places/times
            StopCoroutine ("SpawnBlots");
            StartCoroutine ("SpawnBlots");
        }
    }

    void OnGUI()
    {
        // OnGUI runs several times per frame, so the ad is requested only on its first call.
        if (playCount%5 == 0 && !adRequested)
        {
            adRequested = true;
            showInterstitialAd();
        }
    }


    // Update is called once per frame
    void Update()
    {
        // Don't count down the timer unless play is started or on pause
        if ( !GameOver && !Paused && spawnDuration > 0 )
        {
            spawnDuration -= Time.deltaTime;
            TimeText.text = ((int)spawnDuration).ToString();
        }
    }

    // create the object position and when falling object is created
    private void Spawn()
    {
        // Integer Random.Range excludes the upper bound, so x runs from -18 to 17.
        var x_coord = UnityEngine.Random.Range(-18, 18);
        position = new Vector3(x_coord, transform.position.y, transform.position.z);
        int n;
        // only 1 blot object type for level 1
        if ( Level < obj.Length )
            n = UnityEngine.Random.Range(0, Level);
        else
            n = UnityEngine.Random.Range(0, obj.Length);   //grab all falling objects in obj[] array
        Instantiate(obj[n], position, Quaternion.identity); //create falling object from a position and no force 
        // Points are credited when an object spawns, not when it is handled.
        PointsManager.score += obj[n].gameObject.GetComponent<ObjectController>().Points;
    }

    

    //enables delay amongst objects 
    IEnumerator SpawnBlots()
    {
        // The intro shows the object type first used at this level, so obj needs at least Level
        // entries.
        int xLevel = this.Level - 1;
        newItemImage.sprite = obj[xLevel].GetComponent<SpriteRenderer>().sprite;
        newItemText.text = obj[xLevel].GetComponent<ObjectController>().Description;
        // Only do animation on the first attempt at a level and play animation is enabled
        if ( PlayerPrefs2.GetBool("EnableOpeningAnimation", true) && PlayerPrefs2.GetBool("FirstAttempt", true) )
        {
            // Paused stops both the timer and the spawn loop for the 5 second intro.
            Paused = true;
            SpriteRenderer sprite = GameObject.Find("Dialogs").GetComponent<SpriteRenderer>();
            sprite.enabled = true;
            anim.SetTrigger("NewItem");
            yield return new WaitForSeconds(5.0f);
            sprite.enabled = false;
            Paused = false;
            PlayerPrefs2.SetBool("FirstAttempt", false);
        }

        yield return new WaitForSeconds(.5f);

        // GameOver is static, so it is cleared here; setting it true elsewhere ends the loop as a
        // loss.
        GameOver = false;
        StarSpawner.Paused = false;

        // The loop ends when the timer runs out (a pass) or on GameOver (a loss); while paused it
        // polls every quarter second.
        while (((int)spawnDuration > 0) && !GameOver)
        {
            if ( !Paused ){
                Spawn();
                yield return new WaitForSeconds(spawnSeconds);
            }
            else
            {
                yield return new WaitForSeconds(.25f);
            }


        }
        // we are no longer playing, below-line would save nothing if don't put
        //this if line is going to invoke Game Over scene
        StarSpawner.GameOver = true;

        //set the Scene data
        PlayerPrefs.SetInt("Level", PointsManager.level);
        PlayerPrefs.SetInt("Score", PointsManager.score);
        PlayerPrefs.SetInt("Stars", PointsManager.stars);

        // A loss spends one life, free lives before paid ones, and stamps lastPlayed to start the
        // refill wait.
        if (GameOver)
        {
            int free_lives = iapMgr.getFreeLives();
            int paid_lives = iapMgr.getPaidLives();
            
            if ( free_lives > 0 )
            {
                iapMgr.useFreeLives(1);
            }
            else if ( paid_lives > 0 )
            {
                iapMgr.usePaidLives(1);
            }
            
            // NoMoreLives reads this back with DateTime.TryParse; both sides use the current
            // culture.
            PlayerPrefs.SetString("lastPlayed", DateTime.Now.ToString());
            anim.SetTrigger("GameOver");  //plays the Game Over scene
        }
        else
        {
			// we load here so we dont have to load an extra 4 scenes before Gameplay, cuts down on lag

            // get current level
            int Level = PointsManager.level;
            int Scene = PointsManager.scene;
            // GameManager takes zero-based indices, hence the -1 on each.
            GameManager.Instance.SetLevelProgress(World-1, Scene-1, Level-1, PointsManager.score, PointsManager.stars, true);  // save progress
            setLevelStars(); // Saves the state of how many stars earned on previous play
            setLevelTotals();

            // Past LastLevel the next scene starts at level 1; otherwise advance one level.
            if ( Level >= levelMgr.LastLevel )
            {
                Scene++;
                Level = 1;
            }
            else
                Level++;

            PlayerPrefs.SetInt("Level", Level);
            PlayerPrefs.SetInt("NextScene", Scene);
            // The next level counts as a first attempt, so its intro plays.
            PlayerPrefs2.SetBool("FirstAttempt", true);

            anim.SetTrigger("LevelComplete"); // play the next level loader
        }

        // always save in case of a crash + exit.
        GameManager.Instance.ReportAllProgress();
    }

    private void setLevelStars()
    {
        // Stars out of 15 as a whole percent, e.g. 8 stars gives 53%, worth two stars; each star
        // needs strictly more than 25, 50 or 75%.
        int percent = ( PointsManager.stars * 100 ) / 15;
        if ( percent > 25 )
            GameObject.Find("LevelStars/Star1").GetComponent<Image>().sprite = LevelStar1;

        if ( percent > 50 )
            GameObject.Find("LevelStars/Star2").GetComponent<Image>().sprite = LevelStar2;

        if ( percent > 75 )
            GameObject.Find("LevelStars/Star3").GetComponent<Image>().sprite = LevelStar3;
    }

    private void setLevelTotals()
    {
        GameObject.Find("ScoreValue").GetComponent<Text>().text = string.Format("{0}", PointsManager.score);
        // Best score lookup uses zero-based indices.
        GameObject.Find("BestScoreValue").GetComponent<Text>().text = string.Format("{0}", GameManager.Instance.GetHighestScore(PointsManager.world-1, PointsManager.scene-1, PointsManager.level-1));
    }
    
    private void showInterstitialAd()
    {
        if ( GoogleMobileAdsScript.Instance.ShowAds )
            GoogleMobileAdsScript.Instance.ShowInterstitial();
    }
}
