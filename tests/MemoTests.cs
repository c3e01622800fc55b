/*
 * Paints the memo through pointer commands and checks its pixel buffers, window prompts and unlock
 * paths. Screen points are mapped to memo texels with At, and Pixel reads a page buffer row by
 * row, using MEMO_SIZE as the row length. Unlocking runs through the ad prompt, with
 * Ads.AdService.SetTestOutcome picking what the ad gives; saved pages are checked after a reboot
 * on the same data directory.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MemoTests
{
	static readonly Color WHITE = Color.white;
	static readonly Color RED = new Color( 1, 0, 0 );

	// Texel x,y of the 64x64 memo, centred on a 640x960 screen.
	static string At( int x, int y )
	{
		// Offsets: (640 - 64) / 2 = 288 and (960 - 64) / 2 = 448; for example, texel (10, 10)
		// becomes screen point "298 458".
		return ( x + 288 ) + " " + ( y + 448 );
	}

	static Color Pixel( int x, int y, int page = 0 )
	{
		return Play.Get<Memo>( "Memo" ).GetBuffer( page )[x + y * Scenes.MEMO_SIZE];
	}

	static void Stroke( Host host, int x1, int y1, int x2, int y2 )
	{
		host.Execute( "down " + At( x1, y1 ) );
		host.Execute( "move " + At( x2, y2 ) );
		host.Execute( "up" );
	}

	static string Window()
	{
		// Gives null when no window is active, so a missing prompt fails the assert with a null
		// instead of throwing in Find.
		return Play.Active( "Window" ) ? Play.Text( "WindowText" ) : null;
	}

	[Fact]
	public void MemoButtonOpensItAndTheBackButtonClosesIt()
	{
		Host host = Play.Game();
		Animator anim = Play.Get<Animator>( "Memo" );
		host.Execute( "GameMainScene OnMemoButton" );
		Assert.True( anim.GetBool( "Start" ) );
		host.Execute( "Memo OnButtonPush 4" );
		Assert.False( anim.GetBool( "Start" ) );
	}

	[Fact]
	public void StrokesPaintTheColourAndPenWidthWithoutGapsClippedAtTheEdges()
	{
		Host host = Play.Game();
		host.Execute( "GameMainScene OnMemoButton" );
		host.Execute( "Memo OnSetColor 1" );
		host.Execute( "Memo OnSelectPen 0" );
		Stroke( host, 10, 10, 40, 12 );
		// Row 11 is red for every x from 10 to 40, so a stroke that also climbs two rows leaves no
		// gaps; pen 0 reaches (8, 8) but not (7, 10), two texels out from the start.
		for( int x = 10; x <= 40; x++ ) Assert.Equal( RED, Pixel( x, 11 ) );
		Assert.Equal( RED, Pixel( 8, 8 ) );
		Assert.Equal( WHITE, Pixel( 7, 10 ) );
		Assert.Equal( WHITE, Pixel( 10, 14 ) );
		// The displayed texture shows the stroke too, not only the buffer.
		Assert.Equal( RED, ((Texture2D)Play.Get<UnityEngine.UI.Image>( "MemoImage" ).mainTexture).GetPixels()[10 + 10 * 64] );

		host.Execute( "Memo OnSelectPen 2" );
		// A stroke at the corner (63, 0) with pen 2 is clipped: it paints (55, 7) but not (54, 0)
		// or (63, 8).
		Stroke( host, 63, 0, 63, 0 );
		Assert.Equal( RED, Pixel( 55, 7 ) );
		Assert.Equal( WHITE, Pixel( 54, 0 ) );
		Assert.Equal( WHITE, Pixel( 63, 8 ) );

		Assert.Equal( "See-through", Play.Text( "AlphaText" ) );
		host.Execute( "Memo OnAlphaChange" );
		Assert.Equal( 1.0f, Play.Get<UnityEngine.UI.Image>( "MemoImage" ).color.a );
		Assert.Equal( "Solid", Play.Text( "AlphaText" ) );
		host.Execute( "Memo OnAlphaChange" );
		Assert.Equal( "See-through", Play.Text( "AlphaText" ) );
	}

	[Fact]
	public void AfterTheClearTheStrokeInRoomFiveShowsTheHintPicture()
	{
		Color blue = new Color( 0, 0, 1 );
		Host host = Play.Fresh();
		// The hint sprite is swapped for a plain blue one before the first frame, so blue pixels
		// can only come from the hint picture.
		Play.GameScene( host, s => s.m_memo.m_hintImage.sprite = Scenes.BlankSprite( blue ) );
		GlobalData.SetFlag( GlobalData.FLAG_ID.FLAG_ID_CLEAR );
		host.Execute( "GameMainScene OnMemoButton" );
		Stroke( host, 10, 10, 10, 20 );
		Assert.Equal( new Color( 0, 0, 0 ), Pixel( 10, 15 ) );

		host.Execute( "GameMainScene ChangeBG 5" );
		host.Execute( "GameMainScene OnMemoButton" );
		Stroke( host, 30, 10, 30, 20 );
		Assert.Equal( blue, Pixel( 30, 15 ) );
	}

	[Fact]
	public void ClearAsksAndYesBringsBackTheOriginalPage()
	{
		Host host = Play.Game();
		host.Execute( "GameMainScene OnMemoButton" );
		Stroke( host, 10, 10, 12, 10 );
		// Button 1 in the prompt keeps the drawing, while button 0 brings the page back to white.
		host.Execute( "Memo OnButtonPush 2" );
		Assert.Equal( "Clear this page?", Window() );
		host.Execute( "GameMainScene OnWindowButton 1" );
		Assert.NotEqual( WHITE, Pixel( 10, 10 ) );

		host.Execute( "Memo OnButtonPush 2" );
		host.Execute( "GameMainScene OnWindowButton 0" );
		Assert.Equal( WHITE, Pixel( 10, 10 ) );
	}

	[Fact]
	public void PaidFeaturesAskForTheAdAndTheStandInUnlocksNothing()
	{
		Host host = Play.Game();
		// Fresh set both ad outcomes to false, so every paid button's prompt ends without an
		// unlock.
		foreach( int button in new[] { 3, 5, 6, 7, 8 } ){
			host.Execute( "Memo OnButtonPush " + button );
			Assert.Equal( "This is a paid feature. Watch an ad to unlock it?", Window() );
			host.Execute( "GameMainScene OnWindowButton 0" );
			Assert.Equal( "Watch the ad to the end to unlock this", Window() );
			host.Execute( "GameMainScene OnWindowButton 0" );
			Assert.False( Play.Active( "AdBG" ) );
			Assert.False( GlobalData.IsMemoSaveFlag() );
		}
	}

	[Fact]
	public void ARewardUnlocksSavingPagesAndUndoRedo()
	{
		string data = Play.NewDataDir();
		Host host = Play.Game( data );
		Ads.AdService.SetTestOutcome( true, false );
		host.Execute( "Memo OnSelectPen 0" );
		host.Execute( "Memo OnSetColor 1" );
		// The twelve single-dot strokes land at x = 2, 7, ... 57 on row 30.
		for( int k = 0; k < 12; k++ ) Stroke( host, 2 + 5 * k, 30, 2 + 5 * k, 30 );
		host.Execute( "Memo OnButtonPush 3" );
		host.Execute( "GameMainScene OnWindowButton 0" );
		Assert.True( GlobalData.IsMemoSaveFlag() );
		Assert.True( File.Exists( Path.Combine( data, "memo9.dat" ) ) );
		Assert.True( SaveData.SaveDataFromByte( File.ReadAllBytes( Path.Combine( data, ParentScene.SAVE_FILE_NAME ) ) ).memoSave == 1 );

		Memo memo = Play.Get<Memo>( "Memo" );
		// The undo history runs out after nine undos: strokes 3 to 11 are undone, so x = 12
		// (stroke 2) stays red and x = 17 (stroke 3) turns white.
		for( int i = 0; i < 9; i++ ) host.Execute( "Memo OnButtonPush 7" );
		Assert.False( memo.m_undoButton.interactable );
		Assert.Equal( RED, Pixel( 12, 30 ) );
		Assert.Equal( WHITE, Pixel( 17, 30 ) );
		for( int i = 0; i < 9; i++ ) host.Execute( "Memo OnButtonPush 8" );
		Assert.False( memo.m_redoButton.interactable );
		Assert.Equal( RED, Pixel( 57, 30 ) );

		host.Execute( "Memo OnButtonPush 3" );
		host.Execute( "Memo OnButtonPush 6" );
		// After switching to page 1, the undo history is empty and page 1 does not contain page
		// 0's strokes.
		host.Execute( "Memo OnSaveFileNo 1" );
		Assert.False( memo.m_undoButton.interactable );
		Assert.Equal( WHITE, Pixel( 57, 30, 1 ) );

		host = Play.Game( data );
		Assert.Equal( RED, Pixel( 57, 30 ) );
		Assert.Equal( RED, ((Texture2D)Play.Get<UnityEngine.UI.Image>( "MemoImage" ).mainTexture).GetPixels()[57 + 30 * 64] );

		// Filling the render texture's pixels directly decides what button 5 copies in, since
		// nothing redraws them.
		System.Array.Fill( Play.Get<Memo>( "Memo" ).m_renderTexture.pixels, RED );
		host.Execute( "Memo OnButtonPush 5" );
		host.Execute( "GameMainScene OnWindowButton 0" );
		Assert.Equal( RED, Pixel( 0, 0 ) );
	}

	[Fact]
	public void AWatchedHouseBannerUnlocksWhenTheCountdownPassesZero()
	{
		Host host = Play.Game();
		Ads.AdService.SetTestOutcome( false, true );
		host.Execute( "Memo OnButtonPush 7" );
		host.Execute( "GameMainScene OnWindowButton 0" );
		Assert.True( Play.Active( "AdBG" ) );
		// 2280 frames leave the counter at 2 with nothing unlocked; 180 more frames take it past
		// zero.
		host.RunFrames( 60 * 38 );
		Assert.Equal( "2", Play.Text( "AdNum" ) );
		Assert.False( GlobalData.IsMemoSaveFlag() );
		host.RunFrames( 60 * 3 );
		Assert.True( GlobalData.IsMemoSaveFlag() );
		Assert.False( Play.Active( "AdBG" ) );
	}
}
