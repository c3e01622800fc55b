// Stand-in for the Unity engine: time, the device (input, screen, language, data folder), logging and
// resources. What a device gives has a public setter here, for the host to set.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public enum SystemLanguage { English, Japanese }

	public static class Application
	{
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static string persistentDataPath { get; set; } = "";
		// What the game opened and whether it asked to quit, for the host to report.
		public static readonly List<string> openedUrls = new List<string>();
		public static bool quitRequested { get; set; }

		public static void OpenURL( string url ) { openedUrls.Add( url ); }
		public static void Quit() { quitRequested = true; }
	}

	public static class Debug
	{
		public static void Log( object message ) { Console.WriteLine( message ); }
	}

	[AttributeUsage( AttributeTargets.Field )]
	public class SerializeField : Attribute
	{
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
	}

	public static class Input
	{
		public static Vector3 mousePosition { get; set; }
		public static bool mouseButton0 { get; set; }
		public static Touch[] touches { get; set; } = new Touch[0];

		public static bool GetMouseButton( int button ) { return button == 0 && mouseButton0; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch( int index ) { return touches[index]; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 960;
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }

		public TextAsset( string text ) { this.text = text; }
	}

	public static class Resources
	{
		// Reads Resources/<name>.json beside the program; null where there is none.
		public static T Load<T>( string name ) where T : Object
		{
			string path = Path.Combine( AppContext.BaseDirectory, "Resources", name + ".json" );
			if( typeof(T) != typeof(TextAsset) || !File.Exists( path ) ) return null;
			return new TextAsset( File.ReadAllText( path ) ) as T;
		}
	}
}
