using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary> Helpers around the player database: names made safe to store, the request UI, messages. </summary>
public class PlayerDatabaseUtils
{
	public class ObscuredResponseError
	{
		public ObscuredString message;

		public ObscuredResponseError( ObscuredString the_message )
		{
			message = the_message;
		}
	}

	protected const string CLONE_SUFFIX = "(Clone)";
	protected static GameObject request_ui;

	/// <summary> An object's name as stored: no copy suffix, underscores for spaces. </summary>
	public static ObscuredString cleanString( string the_string )
	{
		return the_string.Replace( CLONE_SUFFIX, "" ).Trim().Replace( " ", "_" );
	}

	/// <summary> A stored name as shown: spaces for underscores. </summary>
	public static ObscuredString decleanString( ObscuredString the_string )
	{
		return ((string)the_string).Replace( "_", " " );
	}

	/// <summary> Shows the request UI while the requester waits for the database. </summary>
	public static void enableRequestUI( string requester )
	{
		Debug.Log( "Request UI on for " + requester );
		getRequestUI().SetActive( true );
	}

	public static void disableRequestUI( string requester )
	{
		Debug.Log( "Request UI off for " + requester );
		getRequestUI().SetActive( false );
	}

	protected static GameObject getRequestUI()
	{
		if( request_ui == null )
		{
			request_ui = new GameObject( "RequestUI" );
			Object.DontDestroyOnLoad( request_ui );
		}
		return request_ui;
	}

	public static ObscuredString getConcatenatedErrors( ObscuredResponseError[] errors )
	{
		return string.Join( "\n", System.Array.ConvertAll( errors, error => (string)error.message ) );
	}

	public static ObscuredString getConcatenatedActions( ObscuredString[] actions )
	{
		return string.Join( "\n", System.Array.ConvertAll( actions, action => (string)action ) );
	}
}
