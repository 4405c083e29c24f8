// Stand-in for the game's server, the remote half of PlayerDatabase's save (a game server: not rebuilt). It
// keeps the last account data it was sent, as it was sent.
using System.Collections.Generic;

public static class GameServer
{
	/// <summary> The account data of the last save, by field name; null before any. </summary>
	public static Dictionary<string, string> saved_account_data;
	public static int save_count;

	public static void saveAccountData(Dictionary<string, string> account_data)
	{
		saved_account_data = new Dictionary<string, string>(account_data);
		save_count++;
	}
}
