/*
 * Runs the game scene on top of ParentScene. Its first Update hands the scene to the item list, to
 * each close-up and to the room data. If the save says so, it loads the memo pages, then hides the
 * loading cover, plays BGM 1 and starts a half-second fade-in; later Updates only count down the
 * info text. Item, room and hint calls forward to ItemList, QuizData and GlobalData, while
 * m_detailId tracks the open close-up. Memo pages are stored one file per page as raw float RGBA
 * and are read back only when a file's length matches its page buffer.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game scene. Its first Update, after every Start, joins the rooms, the inventory bar, the
/// close-ups and the memo, then shows the saved room.
/// </summary>
public class GameMainScene : ParentScene
{
	// アイテム番号（アイテムオブジェクト名の末尾3桁）
	public enum ITEM_ID
	{
		/// <summary>
		/// -1 matches the value m_detailId holds while no close-up is open; the other values are
		/// the ints ItemList returns from GetSelectId.
		/// </summary>
		ITEM_ID_NON = -1,
		ITEM_ID_DRIVER_MOCHITE,		// ドライバーのもちて
		ITEM_ID_DRIVER_BOU,			// ドライバーの棒
		ITEM_ID_DRIVER,				// ドライバー
		ITEM_ID_DENCHI,				// 電池
	}

	public QuizData		m_quizData;
	public ItemList		m_itemList;
	public GameObject	m_detailWindow;			// アイテム詳細ウインドウ
	public ItemDetailObject[]	m_detailObject;
	public Memo			m_memo;

	public GameObject	m_leftButton;
	public GameObject	m_rightButton;
	public GameObject	m_backButton;
	public GameObject	m_hintButton;
	public Text			m_infoText;
	public GameObject	m_clickNg;				// クリック禁止カバー
	public Text			m_cardNumText;

	private bool	m_init;
	/// <summary>
	/// Stays -1 while no detail window is open; StartDetailWindow sets it and CloseDetailWindow
	/// resets it.
	/// </summary>
	private int		m_detailId = -1;
	private int		m_hintNo;
	private float	m_infoTime;
	private int		m_cardNum;

	protected void Update()
	{
		if( m_init == false )
		{
			m_init = true;

			m_itemList.SetScene( this );
			for( int i = 0; i < m_detailObject.Length; i++ ){
				m_detailObject[i].SetScene( this );
				m_detailObject[i].SetId();
			}
			// セーブされたBGを表示
			m_quizData.SetScene( this );

			// Without the flag, the memo pages keep whatever Memo already holds.
			if( GlobalData.IsMemoSaveFlag() ){
				LoadMemo();
			}

			SetLoadingVisible( false );
			BGMPlay( 1 );
			BWIn( 0.5f );
		}

		// インフォメーションテキストの表示時間
		if( m_infoTime > 0.0f ){
			// The timer counts down by frame time: sec 2 at 60 frames per second hides the text
			// after 120 frames.
			m_infoTime -= Time.deltaTime;
			if( m_infoTime <= 0.0f ){
				m_infoText.gameObject.SetActive( false );
			}
		}
	}

	//================= アイテム
	public ITEM_ID GetSelectItem()
	{
		return (ITEM_ID)m_itemList.GetSelectId();
	}

	public void SetItemList( ITEM_ID id )
	{
		m_itemList.AddItemList( (int)id );
	}

	public void UnsetItemList( ITEM_ID id )
	{
		m_itemList.DeleteItemList( (int)id );
	}

	// 詳細ウインドウを開く（そのIDの詳細が無い場合はfalse）
	public bool StartDetailWindow( ITEM_ID id )
	{
		ItemDetailObject detail = null;
		// Every close-up is hidden first. If no id matches, the method returns false with all of
		// them hidden, and the window and m_detailId stay unchanged; if several match, the last
		// one wins.
		for( int i = 0; i < m_detailObject.Length; i++ ){
			m_detailObject[i].gameObject.SetActive( false );
			if( m_detailObject[i].GetId() == (int)id ){
				detail = m_detailObject[i];
			}
		}
		if( detail == null ){
			return false;
		}
		m_detailId = (int)id;
		m_detailWindow.SetActive( true );
		detail.gameObject.SetActive( true );
		detail.StartDraw();
		return true;
	}

	public void CloseDetailWindow()
	{
		m_detailWindow.SetActive( false );
		m_detailId = -1;
	}

	public int GetDetailWindowItemId()
	{
		return m_detailId;
	}

	public void AddCardNum()
	{
		m_cardNum++;
		// The count starts at 0 each time the scene is built and is shown as a plain number, so
		// the third call shows "3".
		m_cardNumText.text = "" + m_cardNum;
	}

	//================= 部屋
	public void ChangeBG( int no )
	{
		m_quizData.ChangeBG( no );
	}

	public void ClickNG( bool ng )
	{
		m_clickNg.SetActive( ng );
	}

	// ヒントのある部屋だけヒントボタンを表示
	public void SetHintBtn( int bgNo )
	{
		m_hintNo = bgNo;
		// m_hintNo is kept for OnHintButton, and the button shows only when that room's help text
		// is not empty.
		m_hintButton.SetActive( GlobalData.GetHelpStringData( bgNo ) != "" );
	}

	public void OnHintButton()
	{
		KetteiSePlay();
		StartWindow( GlobalData.GetHelpStringData( m_hintNo ), 0, null );
	}

	// ST_INFO_nnn を sec 秒表示（0は非表示）
	public void SetInfoText( int no, float sec )
	{
		// The timer is cleared first, so an earlier timer cannot hide the new text. For example,
		// no 3 reads "ST_INFO_003". A sec of 0 or less leaves the text shown until the next call.
		m_infoTime = 0.0f;
		if( no == 0 ){
			m_infoText.gameObject.SetActive( false );
			return;
		}
		m_infoText.text = GlobalData.GetStringData( "ST_INFO_" + no.ToString( "000" ) );
		m_infoText.gameObject.SetActive( true );
		m_infoTime = sec;
	}

	public void SetLeftButtonActive( bool active )
	{
		m_leftButton.SetActive( active );
	}

	public void SetRightButtonActive( bool active )
	{
		m_rightButton.SetActive( active );
	}

	public void SetBackButtonActive( bool active )
	{
		m_backButton.SetActive( active );
	}

	//================= メモ
	public void OnMemoButton()
	{
		KetteiSePlay();
		m_memo.MemoStart( GlobalData.GetBgNo() );
	}

	private static string MemoFilePath( int no )
	{
		// Gives one file per page, from memo0.dat up to memo(MEMO_MAX-1).dat, in the data folder.
		return Path.Combine( Application.persistentDataPath, "memo" + no + ".dat" );
	}

	// 全ページをファイルへ
	public void StartMemoSave()
	{
		// Creates the folder if it is missing. Each file is replaced whole, 16 bytes per colour
		// (four 4-byte floats), so a 4096-colour page makes 65536 bytes.
		Directory.CreateDirectory( Application.persistentDataPath );
		for( int i = 0; i < Memo.MEMO_MAX; i++ ){
			using( BinaryWriter writer = new BinaryWriter( File.Create( MemoFilePath( i ) ) ) ){
				foreach( Color c in m_memo.GetBuffer( i ) ){
					writer.Write( c.r );
					writer.Write( c.g );
					writer.Write( c.b );
					writer.Write( c.a );
				}
			}
		}
	}

	// 保存したページを読み込む
	private void LoadMemo()
	{
		for( int i = 0; i < Memo.MEMO_MAX; i++ ){
			Color[] buffer = m_memo.GetBuffer( i );
			string path = MemoFilePath( i );
			// A missing file or one of the wrong size is skipped, and that page keeps its current
			// buffer.
			if( !File.Exists( path ) || new FileInfo( path ).Length != buffer.Length * 16 ){
				continue;
			}
			using( BinaryReader reader = new BinaryReader( File.OpenRead( path ) ) ){
				for( int j = 0; j < buffer.Length; j++ ){
					buffer[j] = new Color( reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle() );
				}
			}
		}
		// Called once, after every page, including the skipped ones.
		m_memo.SetBuffer();
	}
}
