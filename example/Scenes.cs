/*
 * Builds each scene's object tree in code: Register maps Map, Soomla and NoLives to their builders
 * and hands every other name to Level through Engine.LevelBuilder, which the engine calls after
 * emptying the scene. Obj makes objects by full slash path, reusing a match and making missing
 * parents recursively, so several Add calls on one path land on one object. An added component's
 * Awake runs at once because the object is already in the scene, so a script that looks for
 * siblings in Awake needs them added first. MenuButton pairs a Button with a MenuButtonManager
 * whose ActionLabel is the scene name.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene with the objects that the scripts look up or that a player uses, as the
/// scene files would hold them. Art is blank placeholder sprites.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.Register("Map", Map);
        Engine.Register("Soomla", Soomla);
        Engine.Register("NoLives", NoLives);
        Engine.LevelBuilder = Level;
    }

    // The object at this full path, made with its missing parents.
    static GameObject Obj(string path)
    {
        // Find matches from the last name upward without requiring the first name to be a root, so
        // once Rules/Panel exists, Obj("Panel") returns it rather than making a new root.
        GameObject found = GameObject.Find(path);
        if (found != null)
            return found;
        // slash > 0 makes a path without a slash a root object; for "Loading/Panel/Text" slash is
        // 13, so the name is "Text" and Obj("Loading/Panel") supplies the parent.
        int slash = path.LastIndexOf('/');
        GameObject made = new GameObject(path.Substring(slash + 1));
        if (slash > 0)
            made.transform.SetParent(Obj(path.Substring(0, slash)).transform);
        return made;
    }

    static T Add<T>(string path) where T : Component, new()
    {
        return Obj(path).AddComponent<T>();
    }

    static void MenuButton(string path, string scene)
    {
        Add<Button>(path);
        // The manager is added after the Button, so the Button exists when its Awake runs, but
        // ActionLabel is only set after that Awake returns and is in place before Start on the
        // next frame.
        Add<MenuButtonManager>(path).ActionLabel = scene;
    }

    static void Map()
    {
        Add<GameManager>("GameManager");
        Add<Canvas>("Loading");
        Add<Canvas>("Loading/Panel");
        Add<Text>("Loading/Panel/Text").text = "Loading";
        Add<LoadingCheck>("Loading");
        Canvas rules = Add<Canvas>("Rules");
        Add<Canvas>("Rules/Panel");
        Add<Text>("Rules/Panel/Text").text = "Rules";
        Add<Button>("Rules/Close");
        Add<AudioSource>("Rules");
        Add<RulesManager>("Rules");
        // The listener captures rules and enables the Rules Canvas and every Canvas below it, such
        // as Rules/Panel.
        Add<Button>("ShowRules").onClick.AddListener(() =>
        {
            foreach (Canvas canvas in rules.GetComponentsInChildren<Canvas>())
                canvas.enabled = true;
        });
        // Twelve buttons 1-1 to 1-12, each loading the scene of its own name; no builder is
        // registered for these, so LoadLevel accepts them through the number-dash-number pattern
        // and Level builds them.
        for (int scene = 1; scene <= 12; scene++)
            MenuButton("1-" + scene, "1-" + scene);
        MenuButton("Shop", "Soomla");
    }

    static void Soomla()
    {
        Add<Camera>("Main Camera");
        Add<IAPManager>("Main Camera");
        Add<Canvas>("Shop");
        Add<Text>("Shop/Content/Panel/Text");
        for (int i = 1; i <= 8; i++)
            Add<Button>("Purchase" + i + "/Button");
        Add<PurchaseManager>("Shop");
        Add<Button>("Restore");
        Add<AudioSource>("Restore");
        Add<RestoreManager>("Restore");
        MenuButton("Back", "Map");
    }

    static void NoLives()
    {
        Add<Canvas>("NoMoreLives");
        Add<Text>("NoMoreLives/Content/Panel/TimerText");
        Add<Button>("NoMoreLives/Content/Panel/Button");
        Add<NoMoreLives>("NoMoreLives");
    }

    /// <summary>
    /// name is not read: every numbered level, "1-1" or "1-12", gets the same objects.
    /// </summary>
    static void Level(string name)
    {
        Add<Camera>("Main Camera");
        Add<IAPManager>("Main Camera");
        Add<GameManager>("GameManager");
        Add<GoogleMobileAdsScript>("GoogleMobileAds");
        Add<Canvas>("Canvas");
        Add<LevelManager>("Canvas");
        for (int i = 1; i <= 3; i++)
            Add<Image>("Canvas/LevelStars/Star" + i);
        Add<Text>("Canvas/ScoreValue");
        Add<Text>("Canvas/BestScoreValue");
        Add<Rigidbody2D>("Plank");
        Add<OpenAnimation>("OpenAnimation");
        Add<Canvas>("Scoreboard");
        // Six sliders, each with a child Text, under Scoreboard/Content/Left and Right.
        foreach (string slider in new string[]{"Left/Stars", "Left/Score", "Left/Attempts", "Right/Scene", "Right/Progress", "Right/Time"})
        {
            Add<Slider>("Scoreboard/Content/" + slider);
            Add<Text>("Scoreboard/Content/" + slider + "/Text");
        }
        Add<PointsManager>("Scoreboard");
        Add<SpriteRenderer>("Dialogs").enabled = false;
        Add<Animator>("Dialogs/NewItem");
        Add<Image>("Dialogs/NewItem/Content/Panel/Image");
        Add<Text>("Dialogs/NewItem/Content/Panel/Text");
        Add<Button>("Pause");
        Add<Image>("Pause").sprite = new Sprite("pause");
        PausePlay pause = Add<PausePlay>("Pause");
        pause.PauseImage = new Sprite("pause");
        pause.PlayImage = new Sprite("play");

        // Prefabs are made through Engine.Prefab, so they are out of the scene: their components
        // get no Awake, Start or Update, and only copies from Instantiate take part.
        ObjectSpawner spawner = Add<ObjectSpawner>("ObjectSpawner");
        spawner.obj = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // Index i holds Blot(i+1) with sprite blot(i+1), so obj[0] is Blot1 with blot1.
            spawner.obj[i] = Engine.Prefab("Blot" + (i + 1));
            spawner.obj[i].AddComponent<SpriteRenderer>().sprite = new Sprite("blot" + (i + 1));
            spawner.obj[i].AddComponent<ObjectController>().Description = "Blot " + (i + 1);
        }
        // One Sprite object is shared by all three star fields.
        spawner.LevelStar1 = spawner.LevelStar2 = spawner.LevelStar3 = new Sprite("star");
        GameObject star = Engine.Prefab("Star");
        star.AddComponent<SpriteRenderer>().sprite = new Sprite("star");
        Add<StarSpawner>("StarSpawner").star = star;
        MenuButton("Back", "Map");
    }
}
