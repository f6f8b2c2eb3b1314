using UnityEngine;

public class LevelManager : MonoBehaviour
{
    // Levels in a scene
    public int LastLevel = 5;
}
