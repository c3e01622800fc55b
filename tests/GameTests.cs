/*
 * Drives the game scene through the host's command strings, then checks which objects are active,
 * which texts and sounds appear, and what survives a restart. Each test starts with Play.Game,
 * which resets static state, boots, waits out the title and presses its start button. Tests that
 * keep a data directory call Play.Game on it a second time to read back what the first run saved.
 * Objects are looked up by name among active objects only, so Play.Active doubles as the
 * visibility check.
 */
using UnityEngine;
using Xunit;

public class GameTests
{
	/// <summary>
	/// The scene is fetched by name on every call rather than kept, so after a second Play.Game it
	/// finds whichever GameMainScene is active at that moment.
	/// </summary>
	static GameMainScene Scene()
	{
		return Play.Get<GameMainScene>( "GameMainScene" );
	}

	[Fact]
	public void GameStartShowsTheSavedRoomWithItsArrowsAndHint_AndSavesComeBack()
	{
		// The directory is kept so that the second Play.Game below reloads from the same save
		// files.
		string data = Play.NewDataDir();
		Host host = Play.Game( data );
		Assert.True( Play.Active( "BG002" ) );
		Assert.False( Play.Active( "BG001" ) );
		Assert.True( Play.Active( "LeftButton" ) && Play.Active( "RightButton" ) && Play.Active( "HintButton" ) );
		Assert.False( Play.Active( "BackButton" ) || Play.Active( "Loading" ) );
		Assert.Equal( "bgm_game", Play.Get<AudioSource>( "BGM" ).clip.name );

		// The hint text is read while the window is open; button 0 is then pressed before the room
		// change.
		host.Execute( "GameMainScene OnHintButton" );
		Assert.Equal( "Look around the rooms on both sides", Play.Text( "WindowText" ) );
		host.Execute( "GameMainScene OnWindowButton 0" );

		// In room 5 the hint button and both room arrows are hidden, and only the back button
		// shows.
		host.Execute( "GameMainScene ChangeBG 5" );
		Assert.False( Play.Active( "HintButton" ) || Play.Active( "LeftButton" ) || Play.Active( "RightButton" ) );
		Assert.True( Play.Active( "BackButton" ) );
		// The flag is set directly in GlobalData and then written by StartGameSave together with
		// the current room, so the reload checks both.
		GlobalData.SetFlag( GlobalData.FLAG_ID.FLAG_ID_BG003_OPEN );
		Scene().StartGameSave();

		// Fresh clears GlobalData's statics before this boot, so the room and flag seen afterwards
		// can only come from the save file.
		Play.Game( data );
		Assert.True( Play.Active( "BG005" ) );
		Assert.True( GlobalData.IsFlag( GlobalData.FLAG_ID.FLAG_ID_BG003_OPEN ) );
	}

	[Fact]
	public void RoomButtonsMoveToTheNeighbourWithTheCursorSound_OrDoNothing()
	{
		Host host = Play.Game();
		// OnLRButtonClick false moves from room 2 to room 3; two true clicks then reach room 1.
		host.Execute( "QuizData OnLRButtonClick false" );
		Assert.True( Play.Active( "BG003" ) );
		Assert.Equal( 3, GlobalData.GetBgNo() );
		Assert.Equal( "se_cursor", Play.LastSound() );

		host.Execute( "QuizData OnLRButtonClick true" );
		host.Execute( "QuizData OnLRButtonClick true" );
		Assert.True( Play.Active( "BG001" ) );
		// Room 1 is an end: a further true click and the back button change nothing, and comparing
		// the count of one-shots proves that no sound was added.
		int played = Play.SoundEffects().Count;
		host.Execute( "QuizData OnLRButtonClick true" );
		host.Execute( "QuizData OnBackButtonClick" );
		Assert.True( Play.Active( "BG001" ) );
		Assert.Equal( 1, GlobalData.GetBgNo() );
		Assert.Equal( played, Play.SoundEffects().Count );
	}

	/// <summary>
	/// Gives the slot that holds the item as the name of its parent, or null when the item is
	/// inactive, because Find skips inactive objects.
	/// </summary>
	static string SlotOf( string item )
	{
		return GameObject.Find( item )?.transform.parent.name;
	}

	[Fact]
	public void InventoryFillsInOrderPagesSelectsOpensAndRemoves()
	{
		Host host = Play.Game();
		// Item 4 is added twice but fills only one slot, since Item007 lands in Slot3; that leaves
		// six items over two pages of four.
		foreach( int id in new[] { 4, 5, 4, 6, 7, 0, 1 } ){
			host.Execute( "GameMainScene SetItemList " + id );
		}
		Assert.Equal( "Slot0", SlotOf( "Item004" ) );
		Assert.Equal( "Slot3", SlotOf( "Item007" ) );
		Assert.False( Play.Active( "Item000" ) );
		Assert.True( Play.Get<UnityEngine.UI.Button>( "ItemRightButton" ).interactable );

		// The asserts trace a page toggle with two pages: true shows items 0 and 1 in slots 0 and
		// 1, two false clicks come back to that page, and a third returns to Item004.
		host.Execute( "ItemList OnLRButtonClick true" );
		Assert.Equal( "Slot1", SlotOf( "Item001" ) );
		host.Execute( "ItemList OnLRButtonClick false" );
		host.Execute( "ItemList OnLRButtonClick false" );
		Assert.Equal( "Slot0", SlotOf( "Item000" ) );
		host.Execute( "ItemList OnLRButtonClick false" );
		Assert.Equal( "Slot0", SlotOf( "Item004" ) );

		// The first click on a slot selects it, a second click on the same slot opens its detail
		// view, and a third click closes that view again.
		host.Execute( "ItemList OnListClick 1" );
		Assert.Equal( "Slot1", SlotOf( "SelectImage" ) );
		Assert.Equal( (GameMainScene.ITEM_ID)5, Scene().GetSelectItem() );
		host.Execute( "ItemList OnListClick 1" );
		Assert.True( Play.Active( "Note005" ) );
		Assert.Equal( 5, Scene().GetDetailWindowItemId() );
		host.Execute( "ItemList OnListClick 1" );
		Assert.False( Play.Active( "DetailWindow" ) );
		Assert.Equal( -1, Scene().GetDetailWindowItemId() );

		// Item 5 is selected again so the removal can be seen to clear the selection; Item006 then
		// moves down into Slot1.
		host.Execute( "ItemList OnListClick 1" );
		host.Execute( "GameMainScene UnsetItemList 5" );
		Assert.Equal( GameMainScene.ITEM_ID.ITEM_ID_NON, Scene().GetSelectItem() );
		Assert.False( Play.Active( "SelectImage" ) || Play.Active( "Item005" ) );
		Assert.Equal( "Slot1", SlotOf( "Item006" ) );
	}

	[Fact]
	public void BookPaperAndNoteOpenTheirPages()
	{
		Host host = Play.Game();
		// StartDetailWindow returns false for this item.
		Assert.False( Scene().StartDetailWindow( GameMainScene.ITEM_ID.ITEM_ID_DENCHI ) );

		Scene().StartDetailWindow( (GameMainScene.ITEM_ID)4 );
		Assert.False( Play.Active( "BookPage" ) );
		host.Execute( "Book004 OnClick" );
		Assert.True( Play.Active( "BookPage" ) );
		Assert.Equal( "se_magazine", Play.LastSound() );

		// Opening another item's detail view hides the previous item's object and any page that
		// was open.
		Scene().StartDetailWindow( (GameMainScene.ITEM_ID)6 );
		Assert.False( Play.Active( "Book004" ) || Play.Active( "PaperPage" ) );
		host.Execute( "Paper006 OnClick" );
		Assert.True( Play.Active( "PaperPage" ) );
		Assert.Equal( "se_paper_open", Play.LastSound() );

		Scene().StartDetailWindow( (GameMainScene.ITEM_ID)5 );
		// One frame is run before NoteText is read.
		host.Execute( "frames 1" );
		Assert.Equal( "Something is written here", Play.Text( "NoteText" ) );
		// Page trace as asserted: true shows page 0, three false clicks end on page 2 with page 1
		// hidden, and a further true click shows page 1.
		host.Execute( "Note005 OnClick true" );
		Assert.True( Play.Active( "NotePage0" ) );
		host.Execute( "Note005 OnClick false" );
		host.Execute( "Note005 OnClick false" );
		host.Execute( "Note005 OnClick false" );
		Assert.True( Play.Active( "NotePage2" ) );
		Assert.False( Play.Active( "NotePage1" ) );
		host.Execute( "Note005 OnClick true" );
		Assert.True( Play.Active( "NotePage1" ) );
	}

	[Fact]
	public void RemoconShowsItsBackOpensItsLidAndTakesTheBattery()
	{
		string data = Play.NewDataDir();
		Host host = Play.Game( data );
		host.Execute( "GameMainScene SetItemList ITEM_ID_DENCHI" );
		Scene().StartDetailWindow( (GameMainScene.ITEM_ID)7 );
		Assert.False( Play.Active( "RemoconDenchi" ) );

		// Each click moves the remote one view on: its back, then the lid, then the lid closes;
		// with slot 0's item selected, the last click shows the item fitted and removes Item003.
		host.Execute( "Remocon007 OnClick" );
		Assert.True( Play.Active( "RemoconUra" ) );
		host.Execute( "Remocon007 OnClick" );
		Assert.True( Play.Active( "RemoconFuta" ) );
		host.Execute( "Remocon007 OnClick" );
		Assert.False( Play.Active( "RemoconFuta" ) );
		host.Execute( "Remocon007 OnClick" );
		host.Execute( "ItemList OnListClick 0" );
		host.Execute( "Remocon007 OnClick" );

		Assert.True( Play.Active( "RemoconDenchi" ) );
		Assert.False( Play.Active( "Item003" ) );
		// No save is called explicitly, so the reloaded flag shows that using the item wrote it.
		Play.Game( data );
		Assert.True( GlobalData.IsFlag( GlobalData.FLAG_ID.FLAG_ID_DENCHI_SET ) );
		Scene().StartDetailWindow( (GameMainScene.ITEM_ID)7 );
		Assert.True( Play.Active( "RemoconDenchi" ) );
	}

	[Fact]
	public void DriverPartsCombineOnlyWithTheOtherPartSelected()
	{
		string data = Play.NewDataDir();
		Host host = Play.Game( data );
		host.Execute( "GameMainScene SetItemList ITEM_ID_DRIVER_BOU" );
		host.Execute( "GameMainScene SetItemList ITEM_ID_DRIVER_MOCHITE" );
		host.Execute( "ItemList OnListClick 0" );
		host.Execute( "ItemList OnListClick 0" );
		// With the detail view open but no other part selected, the click leaves both items in the
		// list.
		host.Execute( "DriverBou001 OnClick" );
		Assert.True( Play.Active( "Item001" ) );

		// Once slot 1's part is selected, the same click removes both items and puts Item002 in
		// Slot0, which the reload confirms through its flag.
		host.Execute( "ItemList OnListClick 1" );
		host.Execute( "DriverBou001 OnClick" );
		Assert.False( Play.Active( "Item000" ) || Play.Active( "Item001" ) );
		Assert.Equal( "Slot0", SlotOf( "Item002" ) );
		Assert.True( Play.Active( "Driver002" ) );
		Play.Game( data );
		Assert.True( GlobalData.IsFlag( GlobalData.FLAG_ID.FLAG_ID_DRIVER_GET ) );
	}
}
