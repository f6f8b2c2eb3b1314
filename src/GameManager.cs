using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the best score, stars and completion of each level, with zero-based indices. There is no
/// cloud service: the saved PlayerPrefs stand for it.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    public bool IsCloudDataLoaded;

    // Each entry: world, scene, level, score, stars, completed (1 or 0)
    private List<int[]> progress = new List<int[]>();

    void Awake()
    {
        Instance = this;
        foreach (string entry in PlayerPrefs.GetString("Progress").Split(new char[]{';'}, StringSplitOptions.RemoveEmptyEntries))
            progress.Add(Array.ConvertAll(entry.Split(','), int.Parse));
        IsCloudDataLoaded = true;
    }

    private int[] GetProgress(int world, int scene, int level)
    {
        return progress.Find(p => p[0] == world && p[1] == scene && p[2] == level);
    }

    public void SetLevelProgress(int world, int scene, int level, int score, int stars, bool completed)
    {
        int[] entry = GetProgress(world, scene, level);
        if (entry == null)
        {
            entry = new int[]{world, scene, level, 0, 0, 0};
            progress.Add(entry);
        }
        entry[3] = Math.Max(entry[3], score);
        entry[4] = Math.Max(entry[4], stars);
        if (completed)
            entry[5] = 1;
    }

    public int GetHighestScore(int world, int scene, int level)
    {
        int[] entry = GetProgress(world, scene, level);
        return entry == null ? 0 : entry[3];
    }

    /// <summary>
    /// The furthest completed level, one-based; 0, 0, 0 when none.
    /// </summary>
    public MaxLevelInfo GetHighestLevelCompleted()
    {
        MaxLevelInfo max = new MaxLevelInfo();
        foreach (int[] p in progress)
        {
            if (p[5] == 1 && (p[0] + 1 > max.World || p[0] + 1 == max.World && (p[1] + 1 > max.Scene || p[1] + 1 == max.Scene && p[2] + 1 > max.Level)))
                max = new MaxLevelInfo(p[0] + 1, p[1] + 1, p[2] + 1);
        }
        return max;
    }

    public void ReportAllProgress()
    {
        PlayerPrefs.SetString("Progress", string.Join(";", progress.ConvertAll(p => string.Join(",", p))));
        PlayerPrefs.Save();
    }
}
