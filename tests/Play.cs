/*
 * Test helpers that reset the program's static state, boot the host on a data directory, and step
 * it to the title, the game, or a game scene built with a test's own setup. They then find active
 * objects by name. The assembly attribute turns off parallel test runs because GlobalData and the
 * player loop's scene are static and shared.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

/// <summary>
/// Starts the program afresh in this process, as a new run of the host would.
/// </summary>
static class Play
{
	public static StringWriter output;

	public static string NewDataDir()
	{
		return Directory.CreateTempSubdirectory( "escape" ).FullName;
	}

	// The program's static state as a new process has it.
	public static Host Fresh( SystemLanguage lang = SystemLanguage.English )
	{
		// GlobalData's private statics are reset by field name: new save data, the title-first
		// flag set to true, string file caches set to null, and every list field cleared.
		FieldInfo[] fields = typeof(GlobalData).GetFields( BindingFlags.Static | BindingFlags.NonPublic );
		foreach( FieldInfo f in fields ){
			if( f.Name == "g_saveData" ) f.SetValue( null, new SaveData() );
			if( f.Name == "g_titleFirst" ) f.SetValue( null, true );
			if( f.Name.StartsWith( "g_stringDataFile" ) ) f.SetValue( null, null );
			if( f.GetValue( null ) is System.Collections.IList list ) list.Clear();
		}
		RenterixLanguage.g_lang = lang == SystemLanguage.Japanese
			? RenterixLanguage.RENTERIX_LANGUAGE.RENTERIX_LANGUAGE_JA : RenterixLanguage.RENTERIX_LANGUAGE.RENTERIX_LANGUAGE_EN;
		RenterixLanguage.ChangeLang( RenterixLanguage.RENTERIX_LANGUAGE.RENTERIX_LANGUAGE_NON );
		Ads.AdService.SetTestOutcome( false, false );
		Application.quitRequested = false;
		Input.mouseButton0 = false;
		output = new StringWriter();
		return new Host( output );
	}

	public static Host Title( string dataDir = null, SystemLanguage lang = SystemLanguage.English )
	{
		Host host = Fresh( lang );
		host.Boot( dataDir ?? NewDataDir(), lang );
		// One second of frames brings the title scene up before any command is sent.
		host.RunFrames( Host.FRAMES_PER_SECOND );
		return host;
	}

	public static Host Game( string dataDir = null )
	{
		Host host = Title( dataDir );
		host.Execute( "TitleScene ButtonClick 1" );
		return host;
	}

	// The game scene built straight away, with a test's additions made before its first frame.
	public static GameMainScene GameScene( Host host, System.Action<GameMainScene> setup, string dataDir = null )
	{
		host.Boot( dataDir ?? NewDataDir(), SystemLanguage.English );
		PlayerLoop.Clear();
		GameMainScene scene = Scenes.BuildGame();
		// The setup runs before any frame, so each Start already sees the test's additions.
		setup( scene );
		host.RunFrames( 2 );
		return scene;
	}

	public static T Get<T>( string name ) where T : class
	{
		return GameObject.Find( name ).GetComponent<T>();
	}

	public static string Text( string name )
	{
		return Get<UnityEngine.UI.Text>( name ).text;
	}

	public static bool Active( string name )
	{
		// Find walks only active objects and skips the children of inactive ones, so this is true
		// only when the object and all its ancestors are active.
		return GameObject.Find( name ) != null;
	}

	public static List<AudioClip> SoundEffects()
	{
		return Get<AudioSource>( "SE" ).oneShots;
	}

	public static string LastSound()
	{
		List<AudioClip> se = SoundEffects();
		// Null when no sound has played yet.
		return se.Count == 0 ? null : se[se.Count - 1].name;
	}
}
