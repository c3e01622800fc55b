/*
 * Runs Program.Main on redirected console input and output, and drives the host directly, to check
 * the text it prints, its stepping of frames, and its handling of bad commands.
 */
using System;
using System.IO;
using UnityEngine.UI;
using Xunit;

public class HostTests
{
	static string RunProgram( string input )
	{
		Play.Fresh();
		// The console streams are restored in finally, so a run that throws does not leave later
		// tests writing into this StringWriter.
		TextReader stdin = Console.In;
		TextWriter stdout = Console.Out;
		StringWriter output = new StringWriter();
		try{
			Console.SetIn( new StringReader( input ) );
			Console.SetOut( output );
			Program.Main( new[] { "--data", Play.NewDataDir() } );
		}finally{
			Console.SetIn( stdin );
			Console.SetOut( stdout );
		}
		// Carriage returns are dropped so the asserts hold for either line ending.
		return output.ToString().Replace( "\r", "" );
	}

	[Fact]
	public void ProgramStartsAtTheTitleAndPlaysItsInput()
	{
		Assert.Equal( "scene: title\n", RunProgram( "" ) );

		string output = RunProgram( "TitleScene ButtonClick 1\nshow\n" );
		Assert.Contains( "scene: game\n", output );
		// The asserts expect indentation to grow by two spaces for each level of nesting in the
		// printed object tree.
		Assert.Contains( "\n    BG002\n", output );
		Assert.Contains( "\n  LeftButton\n", output );
		Assert.Contains( "\n      Slot3\n", output );
	}

	[Fact]
	public void WarpScrollGoesToTheBottomOnTheNextFrame()
	{
		Host host = Play.Game();
		ScrollRect scroll = Play.Get<ScrollRect>( "ScrollView" );
		// PosReset only takes effect on the next frame, not immediately.
		Play.Get<WarpScroll>( "ScrollView" ).PosReset();
		Assert.Equal( 1.0f, scroll.verticalNormalizedPosition );
		host.RunFrames( 1 );
		Assert.Equal( 0.0f, scroll.verticalNormalizedPosition );
	}

	[Fact]
	public void UnknownObjectsAndMethodsAreReportedAndPlayGoesOn()
	{
		Host host = Play.Game();
		host.Execute( "DetailWindow CloseDetailWindow" );
		host.Execute( "QuizData Fly" );
		host.Execute( "QuizData OnLRButtonClick false" );
		// Each bad command prints one line, and the valid command after it still moves to room 3.
		Assert.EndsWith( "no active object: DetailWindow\nQuizData has no method Fly\n", Play.output.ToString().Replace( "\r", "" ) );
		Assert.True( Play.Active( "BG003" ) );
	}
}
