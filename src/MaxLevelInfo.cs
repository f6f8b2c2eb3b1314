/*
 * Holds a world, scene and level as plain mutable integers; the parameterless constructor starts
 * all three at zero.
 */
using UnityEngine;

public class MaxLevelInfo {

	private int mWorld;
	private int mScene;
	private int mLevel;
	
	
	public MaxLevelInfo()
	{
		mWorld = 0;
		mScene = 0;
		mLevel = 0;
	}
	
	public MaxLevelInfo(int world, int scene, int level)
	{
		mWorld = world;
		mScene = scene;
		mLevel = level;
	}
	
	public int World
	{
		get{return mWorld;}
		set{mWorld = value;}
	}
	
	public int Scene
	{
		get{return mScene;}
		set{mScene = value;}
	}
	
	public int Level
	{
		get{return mLevel;}
		set{mLevel = value;}
	}		
}
