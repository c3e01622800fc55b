// The example program: starts the game at its title and plays the commands read on standard input.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main( string[] args )
	{
		string dataDir = Path.Combine( Directory.GetCurrentDirectory(), "savedata" );
		SystemLanguage lang = SystemLanguage.English;
		for( int i = 0; i + 1 < args.Length; i += 2 ){
			if( args[i] == "--data" ) dataDir = args[i + 1];
			if( args[i] == "--lang" && args[i + 1] == "ja" ) lang = SystemLanguage.Japanese;
		}

		Host host = new Host( Console.Out );
		host.Boot( dataDir, lang );
		host.RunFrames( Host.FRAMES_PER_SECOND );
		string line;
		while( !host.quit && ( line = Console.ReadLine() ) != null ){
			host.Execute( line );
		}
	}
}
