/*
 * Drives the title scene through a test Host. Play.Title, or Play.Fresh with Boot, builds the
 * scene, and host.Execute sends a named call to a scene object. Results are read from object texts
 * and active states, from GlobalData and its save record, and from Play.output, where scene loads
 * appear as "scene:" lines and opened addresses as "open:" lines. Most tests start from
 * Play.Title, which leaves the title ready for input. The first test uses Boot and RunFrames to
 * check the fade-in stage.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TitleTests
{
	[Fact]
	public void StartShowsTheTextsPlaysMusicFadesInAndIgnoresEarlyClicks()
	{
		Host host = Play.Fresh();
		// Only two frames run, so the fade-in is still going when the checks below start.
		host.Boot( Play.NewDataDir(), SystemLanguage.English );
		host.RunFrames( 2 );
		TitleScene title = Play.Get<TitleScene>( "TitleScene" );

		Assert.False( title.IsBWOIEnd() );
		// Button 1 is Continue. A click during the fade-in must be dropped, so even after 60 more
		// frames no game scene has been loaded.
		title.ButtonClick( 1 );
		host.RunFrames( 60 );
		Assert.DoesNotContain( "scene: game", Play.output.ToString() );

		Assert.Equal( "New game", Play.Text( "NewText" ) );
		Assert.Equal( "Continue", Play.Text( "ContinueText" ) );
		Assert.Equal( "Credits", Play.Text( "CreditText" ) );
		Assert.Equal( "Other games", Play.Text( "OtherGameText" ) );
		Assert.Equal( "Find your way out of the rooms", Play.Text( "NewInfoText" ) );
		Assert.Equal( "Escape game 3", Play.Text( "OtherText2" ) );
		Assert.Equal( "bgm_title", Play.Get<AudioSource>( "BGM" ).clip.name );
		Assert.True( title.IsBGMPlay() );
		// The other-games panel starts open, while the loading cover and the exit button stay
		// hidden.
		Assert.True( Play.Active( "OtherGameMat" ) );
		Assert.False( Play.Active( "Loading" ) );
		Assert.False( Play.Active( "ExitButton" ) );
	}

	[Fact]
	public void ContinueAndNewGameFadeOutThenLoadTheGame()
	{
		Host host = Play.Title();
		// Continue loads the game scene, and that load is the last line written to the output.
		host.Execute( "TitleScene ButtonClick 1" );
		Assert.EndsWith( "scene: game\n", Play.output.ToString().Replace( "\r", "" ) );

		host = Play.Title();
		// On a fresh start, New game (button 0) goes straight to the game with no question asked.
		host.Execute( "TitleScene ButtonClick 0" );
		Assert.Contains( "scene: game", Play.output.ToString() );
	}

	[Fact]
	public void NewGameAfterTheFirstScriptAsksBeforeResetting()
	{
		Host host = Play.Title();
		// Having played past the first script is what makes New game ask before erasing; stage 4
		// shows whether the reset happened.
		GlobalData.SetFlag( GlobalData.FLAG_ID.FLAG_ID_SCRIPT_001 );
		GlobalData.SetBgNo( 4 );

		host.Execute( "TitleScene ButtonClick 0" );
		Assert.Equal( "Erase your progress and start a new game?", Play.Text( "WindowText" ) );
		// Window button 1 declines, so nothing loads and the stage stays at 4.
		host.Execute( "TitleScene OnWindowButton 1" );
		Assert.DoesNotContain( "scene: game", Play.output.ToString() );
		Assert.Equal( 4, GlobalData.GetBgNo() );

		host.Execute( "TitleScene ButtonClick 0" );
		// Button 0 accepts. The reset puts the stage back to 2 and clears the script flag, and
		// then the game loads.
		host.Execute( "TitleScene OnWindowButton 0" );
		Assert.Contains( "scene: game", Play.output.ToString() );
		Assert.Equal( 2, GlobalData.GetBgNo() );
		Assert.False( GlobalData.IsFlag( GlobalData.FLAG_ID.FLAG_ID_SCRIPT_001 ) );
	}

	[Fact]
	public void CreditsLoadTheCreditScene()
	{
		Host host = Play.Title();
		host.Execute( "TitleScene ButtonClick 2" );
		Assert.Contains( "scene: credit", Play.output.ToString() );
	}

	[Fact]
	public void LanguageButtonSwitchesTextsAndIsAppliedAtTheNextStart()
	{
		string data = Play.NewDataDir();
		Host host = Play.Title( data );
		// The language button names the language it will switch to, not the current one.
		Assert.Equal( "Japanese", Play.Text( "ChangeLangText" ) );

		host.Execute( "TitleScene OnChangeLangClick" );
		Assert.Equal( "はじめから", Play.Text( "NewText" ) );
		Assert.Equal( "英語", Play.Text( "ChangeLangText" ) );
		Assert.Equal( "脱出ゲーム 1", Play.Text( "OtherText0" ) );
		// The menu's BGM label is translated too, even though the menu is not open.
		Assert.Equal( "BGM オン", Play.Get<TitleScene>( "TitleScene" ).m_menu.m_bgmText.text );

		host.Execute( "TitleScene OnChangeLangClick" );
		Assert.Equal( "New game", Play.Text( "NewText" ) );
		Assert.Equal( "Japanese", Play.Text( "ChangeLangText" ) );

		// A third click leaves Japanese chosen. StartGameSave writes it to the data folder, so the
		// next title start on the same folder opens in Japanese.
		host.Execute( "TitleScene OnChangeLangClick" );
		Play.Get<TitleScene>( "TitleScene" ).StartGameSave();
		Play.Title( data );
		Assert.Equal( "はじめから", Play.Text( "NewText" ) );

		// When the device itself is Japanese, the title uses Japanese at once and hides the
		// language button.
		Play.Title( Play.NewDataDir(), SystemLanguage.Japanese );
		Assert.Equal( "はじめから", Play.Text( "NewText" ) );
		Assert.False( Play.Active( "ChangeLangButton" ) );
	}

	[Fact]
	public void OtherGamesPanelOpensClosesAndOpensAddresses()
	{
		Host host = Play.Title();
		Animator anim = Play.Get<Animator>( "OtherGameAnim" );
		// No animation trigger has fired when the title first shows.
		Assert.Empty( anim.firedTriggers );

		host.Execute( "TitleScene OnOtherGameClose" );
		Assert.False( Play.Active( "OtherGameMat" ) );
		host.Execute( "TitleScene OnOtherGameButton" );
		Assert.True( Play.Active( "OtherGameMat" ) );
		host.Execute( "TitleScene OnOtherGameClose" );
		// Over one reopen and two closes, the panel animator gets only a single Start trigger.
		Assert.Equal( new[] { "Start" }, anim.firedTriggers );

		// Banner indexes 0 and 2 and the social button each write an open line with their own
		// address.
		host.Execute( "TitleScene OnBannerClick 0" );
		host.Execute( "TitleScene OnBannerClick 2" );
		host.Execute( "TitleScene TwitterClick" );
		string output = Play.output.ToString();
		Assert.Contains( "open: http://play.google.com/store/apps/details?id=com.ValtaNor.Escape101", output );
		Assert.Contains( "open: http://play.google.com/store/apps/details?id=com.ValtaNor.Escape201", output );
		Assert.Contains( "open: http://www.twitter.com/ValtaNor", output );
	}

	[Fact]
	public void MenuSwitchesTakeEffectAtOnceAndGoIntoTheSave()
	{
		Host host = Play.Title();
		TitleScene title = Play.Get<TitleScene>( "TitleScene" );
		host.Execute( "TitleScene MenuButtonClick" );
		Assert.Equal( "Music on", Play.Text( "BGMText" ) );

		// Turning music off stops it at once and relabels the switch.
		host.Execute( "Menu OnBGMButton" );
		Assert.False( title.IsBGMPlay() );
		Assert.Equal( "Music off", Play.Text( "BGMText" ) );
		host.Execute( "Menu OnSEButton" );
		// Sound effects are off by this point, so the count taken now must not grow while the menu
		// and the panel close.
		int played = Play.SoundEffects().Count;
		host.Execute( "Menu OnCloseButton" );
		host.Execute( "TitleScene OnOtherGameClose" );
		Assert.Equal( played, Play.SoundEffects().Count );
		Assert.False( Play.Active( "Menu" ) );

		// Both switches are already in the save record without any separate save call.
		SaveData saved = SaveData.SaveDataFromByte( GlobalData.GetSaveBin() );
		Assert.False( saved.bgm );
		Assert.False( saved.se );

		host.Execute( "TitleScene MenuButtonClick" );
		// Turning music back on restarts it immediately.
		host.Execute( "Menu OnBGMButton" );
		Assert.True( title.IsBGMPlay() );
	}

	[Fact]
	public void WindowReportsWaitingThenTheButtonAndCloses()
	{
		Host host = Play.Title();
		TitleScene title = Play.Get<TitleScene>( "TitleScene" );

		title.StartYNWindow( "?" );
		// -1 means the window is still waiting for a button.
		Assert.Equal( -1, title.GetWindowSelectButton() );
		Assert.True( Play.Active( "YesButton" ) );
		host.Execute( "TitleScene OnWindowButton 1" );
		Assert.Equal( 1, title.GetWindowSelectButton() );
		// Pressing a button records its index and hides the whole window.
		Assert.False( Play.Active( "Window" ) );

		// The message window opened with 0 and null shows no No button, and its button 0 is
		// reported the same way as in the yes/no window.
		title.StartWindow( "!", 0, null );
		Assert.False( Play.Active( "NoButton" ) );
		host.Execute( "TitleScene OnWindowButton 0" );
		Assert.Equal( 0, title.GetWindowSelectButton() );
	}
}
