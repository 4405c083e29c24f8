using System;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary> The game's currency. </summary>
public class DeulToken
{
	/// <summary> An amount of tokens earned at a moment. </summary>
	public class Earning
	{
		public ObscuredInt amount;
		public DateTime date_time;

		public Earning( ObscuredInt the_amount, DateTime the_date_time )
		{
			amount = the_amount;
			date_time = the_date_time;
		}
	}
}
