using System.Collections.Generic;
using UnityEngine;

/// <summary> The achievements the player holds; each is acquired once. </summary>
public class AchievementInventory
{
	public static HashSet<string> acquired_achievements = new HashSet<string>();

	public static void acquireAchievement( string achievement_name )
	{
		if( acquired_achievements.Add( achievement_name ) )
		{
			Debug.Log( "Achievement acquired: " + achievement_name );
		}
	}
}
