using UnityEngine;

public class OpenAnimation : MonoBehaviour {

    Rigidbody2D rigid;

    [SerializeField]
    public float AnimationSpeed = 4f;
    public float StartDelay = 5f;

	// Use this for initialization
	void Start ()
    {
        rigid = GameObject.Find("Plank").GetComponent<Rigidbody2D>();
        
        // Both spawners are paused during setup; only ObjectSpawner is released at the end.
        ObjectSpawner.Paused = true;
        StarSpawner.Paused = true;
        
        // mute if settings don't allow for sound
        if ( PlayerPrefs2.GetBool("EnableGameSound", true) )
            AudioListener.volume = 1;
        else
            AudioListener.volume = 0;

        // need to spin up both of these to get objects to appropriately fall
        rigid.gravityScale = 5;

        // start game
        ObjectSpawner.Paused = false;
        // Time.timeScale survives scene loads, so a level left while paused (scale 0) would
        // otherwise start frozen.
        Time.timeScale = 1;
        
    }
}
