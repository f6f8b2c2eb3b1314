/*
 * Start clears the static GameOver flag, which all spawners share, then runs the loop as a
 * coroutine; each spawn places a star at a random whole x from -18 to 17 at the spawner's height
 * and adds one to PointsManager.stars, and while Paused it checks again every quarter second.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Spawns a star every 4 seconds until GameOver, crediting it as it spawns.
/// </summary>
public class StarSpawner : MonoBehaviour
{
    public GameObject star;

    public static bool Paused;
    public static bool GameOver;

    void Start()
    {
        GameOver = false;
        StartCoroutine("SpawnStars");
    }

    IEnumerator SpawnStars()
    {
        while (!GameOver)
        {
            if (!Paused)
            {
                Instantiate(star, new Vector3(Random.Range(-18, 18), transform.position.y, transform.position.z), Quaternion.identity);
                PointsManager.stars++;
                yield return new WaitForSeconds(4f);
            }
            else
            {
                yield return new WaitForSeconds(.25f);
            }
        }
    }
}
