/*
 * Exercises QuizBG's helpers as room scripts use them: item use with a room change and save,
 * number and choice inputs, a drawer that hands out a card, and timed info text. The nested Room
 * is added to a game scene built by Play.GameScene before its first frame, so its Start and Update
 * run in the player loop like any other room.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Derives from QuizBG to reach the helpers that room scripts use.
public class RoomHelperTests : QuizBG
{
	// A room script as the game's rooms are written: room 6, its drawer object and a pick-up.
	public class Room : QuizBG
	{
		HikidashiData drawer = new HikidashiData();
		public GameObject drawerObject;
		public GameObject card;
		public int numberResets;

		/// <summary>
		/// Counts calls so the item-use test can check for exactly one reset.
		/// </summary>
		public override void NumberReset() { numberResets++; }

		public void Use( GameMainScene.ITEM_ID item, GlobalData.FLAG_ID flag, int bg )
		{
			StartUseItem( new UseItem( "", item, flag, bg, this, 0.5f, true ) );
		}

		public bool Open( GlobalData.FLAG_ID getFlag )
		{
			return drawer.Hikidashi( m_scene, 1, getFlag, GlobalData.FLAG_ID.FLAG_ID_NON, card, drawerObject,
				GameMainScene.ITEM_ID.ITEM_ID_NON, GLOBAL_SE_DEFINE.GLOBAL_SE_OK_NO, GLOBAL_SE_DEFINE.GLOBAL_SE_CANCEL_NO );
		}

		public void AutoOpen() { drawer.SetAutoOpen( 1 ); }
		public bool IsOpen() { return drawer.IsOpen(); }
		public void Info( int no ) { SetInfoText( no ); }

		/// <summary>
		/// PlayerLoop calls the Update declared on the most derived class, so this hiding method is
		/// what runs each frame; it calls base.Update itself, then drives the drawer with the flag
		/// that AutoOpen sets.
		/// </summary>
		public new void Update()
		{
			base.Update();
			drawer.Update( m_scene, drawerObject, GlobalData.FLAG_ID.FLAG_ID_BG017_TOP_OPEN );
		}
	}

	static Room Game( Host host )
	{
		Room room = null;
		GameMainScene scene = Play.GameScene( host, s => {
			// The room sits under the quiz data object with the Drawer object inactive and the
			// Card object active; ChangeBG 6 then shows it.
			room = Scenes.Add<Room>( "BG006", s.m_quizData.gameObject );
			room.drawerObject = Scenes.Obj( "Drawer", room.gameObject, false );
			room.card = Scenes.Obj( "Card", room.gameObject );
		} );
		scene.ChangeBG( 6 );
		return room;
	}

	[Fact]
	public void ItemUseTakesTheItemSetsTheFlagChangesRoomResetsFreesClicksAndSaves()
	{
		Host host = Play.Fresh();
		Room room = Game( host );
		GameMainScene scene = Play.Get<GameMainScene>( "GameMainScene" );
		scene.SetItemList( GameMainScene.ITEM_ID.ITEM_ID_DENCHI );
		scene.ClickNG( true );

		// After 20 frames the item is gone but the room has not changed yet; after 20 more, the
		// flag is set, room 3 is shown, clicks are free again, and bgNo 3 is on disk.
		room.Use( GameMainScene.ITEM_ID.ITEM_ID_DENCHI, GlobalData.FLAG_ID.FLAG_ID_BG005_SET_ITEM, 3 );
		host.RunFrames( 20 );
		Assert.False( Play.Active( "Item003" ) );
		Assert.True( Play.Active( "BG006" ) );
		host.RunFrames( 20 );

		Assert.True( GlobalData.IsFlag( GlobalData.FLAG_ID.FLAG_ID_BG005_SET_ITEM ) );
		Assert.True( Play.Active( "BG003" ) );
		Assert.Equal( 1, room.numberResets );
		Assert.False( Play.Active( "ClickNG" ) );
		byte[] saved = System.IO.File.ReadAllBytes( System.IO.Path.Combine( Application.persistentDataPath, ParentScene.SAVE_FILE_NAME ) );
		Assert.Equal( 3, SaveData.SaveDataFromByte( saved ).bgNo );
	}

	[Fact]
	public void NumberInputKeepsTheLatestFirst()
	{
		// Newest first, -1 for empty: clicking 1 gives [1, -1, -1]; clicking 2, 3 and 4 then gives
		// [4, 3, 2], and 1 drops off the end.
		QuizRenzokuData data = new QuizRenzokuData( 3 );
		data.OnClick( 1 );
		Assert.Equal( new[] { 1, -1, -1 }, data.m_num );
		data.OnClick( 2 );
		data.OnClick( 3 );
		data.OnClick( 4 );
		Assert.Equal( new[] { 4, 3, 2 }, data.m_num );
		data.NumberReset();
		Assert.Equal( new[] { -1, -1, -1 }, data.m_num );
	}

	[Fact]
	public void SelectInputWrapsDigitsLabelsAndImages()
	{
		Text[] texts = { new GameObject( "A" ).AddComponent<Text>(), new GameObject( "B" ).AddComponent<Text>() };
		QuizSelectData digits = new QuizSelectData( texts );
		// Ten clicks wrap the digit back to "0", and one more click shows "1".
		for( int i = 0; i < 10; i++ ) digits.OnClick( 1 );
		Assert.Equal( "0", texts[1].text );
		digits.OnClick( 1 );
		Assert.Equal( "1", texts[1].text );

		// Labels cycle x, y, then the null label, which shows as "", before wrapping back to x.
		QuizSelectData labels = new QuizSelectData( texts, new[] { "x", "y", null } );
		labels.OnClick( 0 );
		Assert.Equal( "y", texts[0].text );
		labels.OnClick( 0 );
		Assert.Equal( "", texts[0].text );
		labels.OnClick( 0 );
		Assert.Equal( "x", texts[0].text );

		// Each slot has its own label list, so slot 1 shows its only label, "c".
		QuizSelectData perSlot = new QuizSelectData( texts, new[] { new[] { "a", "b" }, new[] { "c" } } );
		perSlot.OnClick( 1 );
		Assert.Equal( "c", texts[1].text );

		GameObject image = new GameObject( "Image" );
		for( int i = 0; i < 3; i++ ) Scenes.Obj( "Choice" + i, image );
		// One child is active at a time: three clicks wrap back to child 0, and a fourth click
		// shows child 1.
		QuizSelectData images = new QuizSelectData( new[] { image } );
		images.OnClick( 0 );
		images.OnClick( 0 );
		images.OnClick( 0 );
		Assert.True( image.transform.GetChild( 0 ).gameObject.activeSelf );
		Assert.False( image.transform.GetChild( 2 ).gameObject.activeSelf );
		images.OnClick( 0 );
		Assert.True( image.transform.GetChild( 1 ).gameObject.activeSelf );
	}

	[Fact]
	public void DrawerOpensHandsACardThenClosesAndAutoOpens()
	{
		Host host = Play.Fresh();
		Room room = Game( host );

		// The first call opens the drawer and returns false; the second hands over the card and
		// returns true; after that, calls close the drawer with the cancel sound and do not reopen
		// it.
		Assert.False( room.Open( GlobalData.FLAG_ID.FLAG_ID_BG017_TOP_ITEM ) );
		Assert.True( Play.Active( "Drawer" ) );
		Assert.True( room.Open( GlobalData.FLAG_ID.FLAG_ID_BG017_TOP_ITEM ) );
		Assert.Equal( "1", Play.Text( "CardNum" ) );
		Assert.False( Play.Active( "Card" ) );
		Assert.True( GlobalData.IsFlag( GlobalData.FLAG_ID.FLAG_ID_BG017_TOP_ITEM ) );
		Assert.False( room.Open( GlobalData.FLAG_ID.FLAG_ID_BG017_TOP_ITEM ) );
		Assert.False( Play.Active( "Drawer" ) );
		Assert.Equal( "se_cancel", Play.LastSound() );
		Assert.False( room.Open( GlobalData.FLAG_ID.FLAG_ID_BG017_TOP_ITEM ) );
		Assert.False( Play.Active( "Drawer" ) );

		room.AutoOpen();
		// The auto-open has not happened after 25 frames but has by frame 35, and it sets the flag
		// passed in Room.Update.
		host.RunFrames( 25 );
		Assert.False( Play.Active( "Drawer" ) );
		host.RunFrames( 10 );
		Assert.True( Play.Active( "Drawer" ) && room.IsOpen() );
		Assert.True( GlobalData.IsFlag( GlobalData.FLAG_ID.FLAG_ID_BG017_TOP_OPEN ) );
	}

	[Fact]
	public void InfoTextShowsForTwoSeconds()
	{
		Host host = Play.Fresh();
		Room room = Game( host );
		room.Info( 1 );
		// The text is shown at frame 110 and gone by frame 130.
		host.RunFrames( 110 );
		Assert.Equal( "It is locked", Play.Text( "InfoText" ) );
		host.RunFrames( 20 );
		Assert.False( Play.Active( "InfoText" ) );
	}
}
