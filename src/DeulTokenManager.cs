using System;

/// <summary> Adds collected tokens to the account and tells the game. </summary>
public class DeulTokenManager
{
	public static event Action<DeulToken.Earning> onDeulTokenCollected;

	public static void deulTokenCollected( DeulToken.Earning the_earning )
	{
		Account.deul_tokens += the_earning.amount;
		if( onDeulTokenCollected != null )
		{
			onDeulTokenCollected( the_earning );
		}
	}
}
