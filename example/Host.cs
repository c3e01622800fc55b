// The host: does Unity's part for the game's scripts. It loads the scenes, runs the engine stand-in's
// player loop, and plays commands as the UI and the pointer would.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Host
{
	/// <summary>
	/// Each frame advances time by 1/60 second, and Execute runs this many frames, one second,
	/// after most commands.
	/// </summary>
	public const int FRAMES_PER_SECOND = 60;
	/// <summary>
	/// Indexed by scene number in SCENE_NO order: title 0, game 1, credit 2.
	/// </summary>
	static readonly string[] SCENE_NAMES = { "title", "game", "credit" };

	readonly TextWriter m_out;
	/// <summary>
	/// Number of entries in Application.openedUrls already printed; RunFrames prints only the ones
	/// past it.
	/// </summary>
	int m_urlCount;

	public bool quit { get; private set; }

	public Host( TextWriter output )
	{
		m_out = output;
	}

	// The device's part: data folder and language; then the first scene.
	public void Boot( string dataDir, SystemLanguage lang )
	{
		Application.persistentDataPath = dataDir;
		Application.systemLanguage = lang;
		// Starts from the URLs already listed, so only those opened from now on are printed.
		m_urlCount = Application.openedUrls.Count;
		LoadScene( (int)ParentScene.SCENE_NO.TITLE_SCENE_ID );
	}

	void LoadScene( int no )
	{
		// Clearing the request stops RunFrames from loading the same scene again on the next
		// frame.
		SceneManager.requestedScene = -1;
		PlayerLoop.Clear();
		switch( no ){
			case (int)ParentScene.SCENE_NO.TITLE_SCENE_ID: Scenes.BuildTitle(); break;
			case (int)ParentScene.SCENE_NO.GAME_MAIN_SCENE_ID: Scenes.BuildGame(); break;
			default: Scenes.BuildCredit(); break;
		}
		m_out.WriteLine( "scene: " + SCENE_NAMES[no] );
	}

	public void RunFrames( int count )
	{
		// Stops early once the game asks to quit; a count of 0 runs no frame.
		for( int i = 0; i < count && !quit; i++ ){
			PlayerLoop.RunFrame( 1.0f / FRAMES_PER_SECOND );
			// A frame may open several URLs; each is printed once, in order.
			while( m_urlCount < Application.openedUrls.Count ){
				m_out.WriteLine( "open: " + Application.openedUrls[m_urlCount++] );
			}
			if( Application.quitRequested ){
				m_out.WriteLine( "quit" );
				quit = true;
			}
			// A scene change is applied only after the frame that asked for it, so the new scene
			// starts on the next frame.
			if( SceneManager.requestedScene >= 0 ){
				LoadScene( SceneManager.requestedScene );
			}
		}
	}

	// One command line; a second of frames follows all but "frames n".
	public void Execute( string line )
	{
		// Runs of spaces count as one separator; an empty line does nothing and runs no frames.
		string[] words = line.Split( ' ', StringSplitOptions.RemoveEmptyEntries );
		if( words.Length == 0 ) return;
		switch( words[0] ){
			case "frames":
				RunFrames( int.Parse( words[1] ) );
				return;
			// "show" prints the tree and, like "frames", runs no extra second.
			case "show":
				Show();
				return;
			// "down" moves the pointer, holds the button and presses; "move" keeps it held at the
			// new place; "up" releases it without moving it.
			case "down":
				Pointer( words );
				PointerDown();
				break;
			case "move":
				Pointer( words );
				break;
			case "up":
				Input.mouseButton0 = false;
				break;
			default:
				// Any other first word names an object, for example "GameMainScene OnWindowButton
				// 0".
				Call( words );
				break;
		}
		RunFrames( FRAMES_PER_SECOND );
	}

	static void Pointer( string[] words )
	{
		// Invariant culture makes "12.5" parse the same on every locale.
		Input.mousePosition = new Vector3( float.Parse( words[1], CultureInfo.InvariantCulture ), float.Parse( words[2], CultureInfo.InvariantCulture ), 0 );
		Input.mouseButton0 = true;
	}

	// As the event system does: the active event trigger under the pointer gets the press.
	static void PointerDown()
	{
		// Gives centre-origin coordinates: on the 640 by 960 screen, (320, 480) becomes (0, 0).
		Vector2 pos = AliTouch.ChangeScreenPos( Input.mousePosition );
		// ToList takes a snapshot, so a handler that adds or removes objects does not disturb the
		// loop.
		foreach( GameObject go in PlayerLoop.AllObjects( true ).ToList() ){
			EventTrigger trigger = go.GetComponent<EventTrigger>();
			RectTransform rect = (RectTransform)go.transform;
			// An object is hit when the pointer lies within half its size of its centre on both
			// axes, edges included; with centre (0, 0) and width 64, x runs from -32 to 32. Every
			// trigger hit gets the press, not only the topmost.
			if( trigger != null
				&& Math.Abs( pos.x - rect.position.x ) * 2 <= rect.sizeDelta.x
				&& Math.Abs( pos.y - rect.position.y ) * 2 <= rect.sizeDelta.y ){
				// -1 is the mouse id in AliTouch, so handlers read Input.mousePosition.
				trigger.OnPointerDown( new PointerEventData { pointerId = -1 } );
			}
		}
	}

	// As a UI button's listener: a public method of a component of the named active object.
	void Call( string[] words )
	{
		GameObject go = GameObject.Find( words[0] );
		if( go == null ){
			m_out.WriteLine( "no active object: " + words[0] );
			return;
		}
		// "Obj Method" gives 0 and "Obj Method 3" gives 1; a bare object name gives -1, which
		// matches no method.
		int argCount = words.Length - 2;
		foreach( Component c in go.GetComponents<Component>() ){
			// Takes the first public instance method with that name, with no parameters when no
			// argument is given and one parameter otherwise, so words after the first argument are
			// ignored. Components are tried in order and the first match wins.
			MethodInfo method = c.GetType().GetMethods( BindingFlags.Instance | BindingFlags.Public )
				.FirstOrDefault( m => argCount >= 0 && m.Name == words[1] && m.GetParameters().Length == Math.Min( argCount, 1 ) );
			if( method != null ){
				object[] args = argCount == 0 ? null : new[] { Parse( words[2], method.GetParameters()[0].ParameterType ) };
				try{
					method.Invoke( c, args );
				}catch( TargetInvocationException e ){
					// Rethrows the method's own exception with its stack trace instead of the
					// reflection wrapper.
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture( e.InnerException ).Throw();
				}
				return;
			}
		}
		// For example, "Menu Foo 1" prints "Menu has no method Foo 1".
		m_out.WriteLine( words[0] + " has no method " + string.Join( " ", words.Skip( 1 ) ) );
	}

	static object Parse( string text, Type type )
	{
		// Enum names match without case, so "game_main_scene_id" works; other types go through
		// Convert, so "0.5" becomes a float.
		if( type.IsEnum ) return Enum.Parse( type, text, true );
		return Convert.ChangeType( text, type, CultureInfo.InvariantCulture );
	}

	public void Show()
	{
		foreach( GameObject root in PlayerLoop.Roots ) Show( root.transform, 0 );
	}

	void Show( Transform tr, int depth )
	{
		// An inactive object hides its whole subtree, even active children.
		if( !tr.gameObject.activeSelf ) return;
		Text text = tr.GetComponent<Text>();
		// Indents two spaces per level and adds the text only when it is not empty.
		m_out.WriteLine( new string( ' ', depth * 2 ) + tr.name + ( text != null && text.text != "" ? ": " + text.text : "" ) );
		for( int i = 0; i < tr.childCount; i++ ) Show( tr.GetChild( i ), depth + 1 );
	}
}
