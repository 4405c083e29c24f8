/*
 * Gathers the account into a string dictionary, writes it as JSON to a file under the persistent
 * data path, optionally passes it to the game server, and reports what happened through the
 * callback as error and action lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Saves the account: tokens, experience, skill points and the points in each skill go to the local save
/// file and, unless only a local save is asked for, to the game's server.
/// </summary>
public class PlayerDatabase
{
	public const string SAVE_FILE_NAME = "account.json";

	public static string save_file_path
	{
		get { return Path.Combine( Application.persistentDataPath, SAVE_FILE_NAME ); }
	}

	public static void saveAllAccountData( Action<PlayerDatabaseUtils.ObscuredResponseError[], ObscuredString[]> callback, bool should_save_locally = false )
	{
		Dictionary<string, string> account_data = getAllAccountData();
		List<PlayerDatabaseUtils.ObscuredResponseError> errors = new List<PlayerDatabaseUtils.ObscuredResponseError>();
		List<ObscuredString> actions = new List<ObscuredString>();
		try
		{
			// Creates the folder if it is missing; an existing one is left as it is.
			Directory.CreateDirectory( Application.persistentDataPath );
			File.WriteAllText( save_file_path, JsonSerializer.Serialize( account_data ) );
			actions.Add( "Saved account data locally" );
		}
		catch( Exception exception ) when( exception is IOException || exception is UnauthorizedAccessException )
		{
			errors.Add( new PlayerDatabaseUtils.ObscuredResponseError( exception.Message ) );
		}
		// A true should_save_locally means the file only, with no server save.
		if( !should_save_locally )
		{
			GameServer.saveAccountData( account_data );
			actions.Add( "Saved account data to the server" );
		}
		callback( errors.ToArray(), actions.ToArray() );
	}

	protected static Dictionary<string, string> getAllAccountData()
	{
		Dictionary<string, string> account_data = new Dictionary<string, string>();
		account_data[ "account_type" ] = Account.account_type;
		account_data[ "deul_tokens" ] = Account.deul_tokens.ToString();
		account_data[ "experience" ] = Account.experience.ToString();
		account_data[ "skill_points_earned" ] = Account.skill_points_earned.ToString();
		// Each skill gets its own key, e.g. "skill Fire Rate"; the space after "skill" keeps these
		// keys apart from the fixed ones such as skill_points_earned.
		foreach( KeyValuePair<ObscuredString, SkillInventory.OwnedSkill> owned_skill in SkillInventory.owned_skills )
		{
			account_data[ "skill " + owned_skill.Key ] = owned_skill.Value.current_points.ToString();
		}
		return account_data;
	}
}
