using System;

/// <summary> Adds earned experience to the account and tells the game. </summary>
public class ExperienceManager
{
	public static event Action<Experience.Earning> onExperienceEarned;

	public static void experienceEarned( Experience.Earning the_earning )
	{
		Account.experience += the_earning.amount;
		if( onExperienceEarned != null )
		{
			onExperienceEarned( the_earning );
		}
	}
}
