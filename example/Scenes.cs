// The host's scenes: what the Unity editor's scenes hold (named objects, components, inspector
// fields), built in code. Textures and sounds are blank placeholders.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Also sets the size of the blank sprites, the memo image and the render texture; AliTouch's
	/// game unit is one texel of this.
	/// </summary>
	public const int MEMO_SIZE = 64;	// メモのテクスチャの一辺

	/// <summary>
	/// The parent is set with worldPositionStays false, so the local transform is kept, and the
	/// active state is set last.
	/// </summary>
	public static GameObject Obj( string name, GameObject parent = null, bool active = true )
	{
		GameObject go = new GameObject( name );
		if( parent != null ) go.transform.SetParent( parent.transform, false );
		go.SetActive( active );
		return go;
	}

	/// <summary>
	/// Parent and active state work as in Obj; the new component is returned, not its object.
	/// </summary>
	public static T Add<T>( string name, GameObject parent = null, bool active = true ) where T : Component, new()
	{
		return Obj( name, parent, active ).AddComponent<T>();
	}

	static Text Label( string name, GameObject parent, bool active = true )
	{
		return Add<Text>( name, parent, active );
	}

	// As the inspector sets a [SerializeField] that is not public.
	public static void SetField( object target, string field, object value )
	{
		// DeclaredOnly finds a private field only on the type that declares it, so the loop walks
		// the base types; that is how a ParentScene field is found from GameMainScene. If no type
		// has the field, nothing is set and nothing is reported.
		for( System.Type t = target.GetType(); t != null; t = t.BaseType ){
			FieldInfo f = t.GetField( field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly );
			if( f != null ){
				f.SetValue( target, value );
				return;
			}
		}
	}

	public static Sprite BlankSprite( Color color )
	{
		// Each of the 64 × 64 = 4096 pixels gets the colour; the sprite's pivot is its corner.
		Texture2D tex = new Texture2D( MEMO_SIZE, MEMO_SIZE );
		Color[] pixels = new Color[MEMO_SIZE * MEMO_SIZE];
		for( int i = 0; i < pixels.Length; i++ ) pixels[i] = color;
		tex.SetPixels( pixels );
		return Sprite.Create( tex, new Rect( 0, 0, MEMO_SIZE, MEMO_SIZE ), Vector2.zero );
	}

	static AudioClip Clip( string name )
	{
		// The clip carries only its name and no audio data.
		return new AudioClip { name = name };
	}

	// Both scenes' common parts: sound, loading cover and message window.
	static T BuildParentScene<T>( string name ) where T : ParentScene, new()
	{
		// The scene component sits on a root object named after the scene, and the two sources are
		// its children.
		T scene = Add<T>( name );
		scene.m_bgmSource = Add<AudioSource>( "BGM", scene.gameObject );
		scene.m_seSource = Add<AudioSource>( "SE", scene.gameObject );
		// Order matters: the game's BGMPlay(1) picks bgm_game, and the SE list follows
		// GLOBAL_SE_DEFINE, from se_ok at 0 to se_paper_open at 4.
		scene.m_bgmList = new[] { Clip( "bgm_title" ), Clip( "bgm_game" ) };
		scene.m_seList = new[] { Clip( "se_ok" ), Clip( "se_cancel" ), Clip( "se_cursor" ), Clip( "se_magazine" ), Clip( "se_paper_open" ) };
		scene.m_loading = Obj( "Loading" );
		// The loading cover starts shown and the window hidden until StartWindow.
		scene.m_window = Obj( "Window", null, false );
		scene.m_windowText = Label( "WindowText", scene.m_window );
		scene.m_windowImage = Add<Image>( "WindowImage", scene.m_window );
		// These are plain objects with no Button component, so a command reaches the window
		// through OnWindowButton on the scene object.
		scene.m_okButton = Obj( "OkButton", scene.m_window );
		scene.m_yesButton = Obj( "YesButton", scene.m_window );
		scene.m_noButton = Obj( "NoButton", scene.m_window );
		return scene;
	}

	static GameObject Button( string name, GameObject parent, string textName )
	{
		GameObject button = Obj( name, parent );
		button.AddComponent<Button>();
		// A null textName adds no label.
		if( textName != null ) Label( textName, button );
		return button;
	}

	public static TitleScene BuildTitle()
	{
		TitleScene scene = BuildParentScene<TitleScene>( "TitleScene" );
		// The canvas is a root of its own, beside the scene object.
		GameObject canvas = Obj( "Canvas" );
		Button( "NewButton", canvas, "NewText" );
		Label( "NewInfoText", canvas );
		Button( "ContinueButton", canvas, "ContinueText" );
		Button( "CreditButton", canvas, "CreditText" );
		Button( "OtherGameButton", canvas, "OtherGameText" );
		// This is the only title button kept in a scene field; the others are reachable only by
		// name.
		scene.m_langBtn = Button( "ChangeLangButton", canvas, "ChangeLangText" );
		Button( "MenuButton", canvas, null );
		Button( "TwitterButton", canvas, null );
		Button( "ExitButton", canvas, null );

		// The other-games panel starts hidden; OtherText i pairs with Banner i.
		scene.m_otherMat = Obj( "OtherGameMat", canvas, false );
		scene.m_otherText = new Text[3];
		for( int i = 0; i < 3; i++ ){
			Button( "Banner" + i, scene.m_otherMat, null );
			scene.m_otherText[i] = Label( "OtherText" + i, scene.m_otherMat );
		}
		scene.m_anim = Add<Animator>( "OtherGameAnim", canvas );

		// The menu starts hidden until MenuStart fills its two labels and shows it.
		Menu menu = Add<Menu>( "Menu", canvas, false );
		menu.m_bgmText = Label( "BGMText", menu.gameObject );
		menu.m_seText = Label( "SEText", menu.gameObject );
		scene.m_menu = menu;
		return scene;
	}

	// 部屋: 番号, 左, 右, 戻る
	static readonly int[,] ROOMS = { { 1, 0, 2, 0 }, { 2, 1, 3, 0 }, { 3, 2, 4, 0 }, { 4, 3, 0, 0 }, { 5, 0, 0, 4 } };

	public static GameMainScene BuildGame()
	{
		GameMainScene scene = BuildParentScene<GameMainScene>( "GameMainScene" );
		GameObject canvas = Obj( "Canvas" );

		scene.m_quizData = Add<QuizData>( "QuizData", canvas );
		// Each ROOMS row names an object "BG" plus a three-digit room number: the row {2, 1, 3, 0}
		// makes BG002 with left 1, right 3 and back 0. SetField is used because these fields are
		// private.
		for( int i = 0; i < ROOMS.GetLength( 0 ); i++ ){
			QuizBG bg = Add<QuizBG>( "BG" + ROOMS[i, 0].ToString( "000" ), scene.m_quizData.gameObject );
			SetField( bg, "m_leftBg", ROOMS[i, 1] );
			SetField( bg, "m_rightBg", ROOMS[i, 2] );
			SetField( bg, "m_backBg", ROOMS[i, 3] );
		}
		scene.m_leftButton = Button( "LeftButton", canvas, null );
		scene.m_rightButton = Button( "RightButton", canvas, null );
		scene.m_backButton = Button( "BackButton", canvas, null );
		scene.m_hintButton = Button( "HintButton", canvas, null );
		// The info text starts hidden; SetInfoText shows it.
		scene.m_infoText = Label( "InfoText", canvas, false );
		scene.m_cardNumText = Label( "CardNum", canvas );
		Button( "MemoButton", canvas, null );

		// インベントリ: Item000〜Item007 と 4つの置き場
		ItemList list = Add<ItemList>( "ItemList", canvas );
		GameObject items = Obj( "Item", list.gameObject );
		for( int i = 0; i < 8; i++ ) Add<ItemListObject>( "Item" + i.ToString( "000" ), items );
		// Both the slot holder and the selection marker are stored on the list.
		list.m_listImage = Obj( "ListImage", list.gameObject );
		for( int i = 0; i < 4; i++ ) Obj( "Slot" + i, list.m_listImage );
		list.m_selectImage = Obj( "SelectImage", list.gameObject );
		list.m_leftButton = Button( "ItemLeftButton", list.gameObject, null );
		list.m_rightButton = Button( "ItemRightButton", list.gameObject, null );
		scene.m_itemList = list;

		// アイテム詳細
		scene.m_detailWindow = Obj( "DetailWindow", canvas, false );
		Driver mochite = Add<Driver>( "DriverMochite000", scene.m_detailWindow );
		// The two driver parts differ only in no.
		mochite.no = 1;
		Driver bou = Add<Driver>( "DriverBou001", scene.m_detailWindow );
		bou.no = 0;
		ItemDetailObject driver = Add<ItemDetailObject>( "Driver002", scene.m_detailWindow );
		Book book = Add<Book>( "Book004", scene.m_detailWindow );
		book.m_page = Obj( "BookPage", book.gameObject );
		Note note = Add<Note>( "Note005", scene.m_detailWindow );
		note.m_page = new GameObject[3];
		for( int i = 0; i < 3; i++ ) note.m_page[i] = Obj( "NotePage" + i, note.gameObject );
		note.m_text = Label( "NoteText", note.gameObject );
		Paper paper = Add<Paper>( "Paper006", scene.m_detailWindow );
		paper.m_page = Obj( "PaperPage", paper.gameObject );
		Remocon remocon = Add<Remocon>( "Remocon007", scene.m_detailWindow );
		remocon.m_ura = Obj( "RemoconUra", remocon.gameObject );
		remocon.m_futa = Obj( "RemoconFuta", remocon.gameObject );
		remocon.m_denchi = Obj( "RemoconDenchi", remocon.gameObject );
		// StartDetailWindow matches by GetId, not by position, so this order only sets which match
		// comes last.
		scene.m_detailObject = new ItemDetailObject[] { mochite, bou, driver, book, note, paper, remocon };

		scene.m_memo = BuildMemo( scene, canvas );

		GameObject scroll = Obj( "ScrollView", canvas );
		scroll.AddComponent<ScrollRect>();
		scroll.AddComponent<WarpScroll>();

		// The cover starts hidden; ClickNG(true) shows it.
		scene.m_clickNg = Obj( "ClickNG", canvas, false );
		return scene;
	}

	static Memo BuildMemo( GameMainScene scene, GameObject canvas )
	{
		Memo memo = Add<Memo>( "Memo", canvas );
		memo.gameObject.AddComponent<Animator>();
		memo.m_scene = scene;
		memo.m_image = Add<Image>( "MemoImage", memo.gameObject );
		// A white sprite with a partly transparent white tint.
		memo.m_image.sprite = BlankSprite( Color.white );
		memo.m_image.color = new Color( 1, 1, 1, 0.6627451f );
		((RectTransform)memo.m_image.transform).sizeDelta = new Vector2( MEMO_SIZE, MEMO_SIZE );
		// MemoEvent sits on the image's own object, not on the Memo object.
		memo.m_event = memo.m_image.gameObject.AddComponent<MemoEvent>();
		memo.m_hintImage = Add<Image>( "HintImage", memo.gameObject, false );
		memo.m_hintImage.sprite = BlankSprite( Color.clear );
		memo.m_colorImage = Add<Image>( "ColorImage", memo.gameObject );
		memo.m_penImage = (RectTransform)Obj( "PenImage", memo.gameObject ).transform;
		memo.m_penSelect = Obj( "PenSelect", memo.gameObject );
		memo.m_colorSelect = Obj( "ColorSelect", memo.gameObject );
		// Color i gets palette[i]: black, red, blue, white.
		Color[] palette = { new Color( 0, 0, 0 ), new Color( 1, 0, 0 ), new Color( 0, 0, 1 ), Color.white };
		memo.m_colorSelectImage = new Image[palette.Length];
		for( int i = 0; i < palette.Length; i++ ){
			memo.m_colorSelectImage[i] = Add<Image>( "Color" + i, memo.m_colorSelect );
			memo.m_colorSelectImage[i].color = palette[i];
		}
		memo.m_selectBG = Obj( "SelectBG", memo.gameObject );
		memo.m_fileSelect = Obj( "FileSelect", memo.gameObject );
		memo.m_adBg = Obj( "AdBG", memo.gameObject, false );
		memo.m_adNum = Label( "AdNum", memo.m_adBg );
		memo.m_renderCamera = Obj( "RenderCamera", memo.gameObject, false );
		// The same side as the memo texture.
		memo.m_renderTexture = new RenderTexture( MEMO_SIZE, MEMO_SIZE );
		memo.m_undoButton = Add<Button>( "UndoButton", memo.gameObject );
		memo.m_redoButton = Add<Button>( "RedoButton", memo.gameObject );
		memo.m_alphaText = Label( "AlphaText", memo.gameObject );
		return memo;
	}

	public static void BuildCredit()
	{
		// The credit scene is one named root object with no components.
		Obj( "CreditScene" );
	}
}
