/*
 * Gives both scenes their shared behaviour. On the program's first start it reads save.dat from
 * the data folder, or makes a new SaveData, then applies the saved language and initialises
 * GlobalData; later scene starts skip this. Sound goes through two sources, and the BGM and SE
 * switches in GlobalData are checked on each play. Fades only record an end time that IsBWOIEnd
 * compares with Time.time. The message window stores the pressed button for callers to poll, and
 * scene changes and ads forward to SceneManager and AdService.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Ads;

/// <summary>
/// Base of both scenes: the first start (save file, language, strings), saving, sound, fades, the
/// message window, texts, scene changes and ads. Its fields are set in the scene, as Unity's inspector
/// sets them.
/// </summary>
public class ParentScene : MonoBehaviour
{
	// ビルド順のシーン番号
	public enum SCENE_NO
	{
		/// <summary>
		/// The values are the scene numbers that the host's LoadScene switches on: title 0, game 1,
		/// credit 2.
		/// </summary>
		TITLE_SCENE_ID,
		GAME_MAIN_SCENE_ID,
		CREDIT_SCENE_ID,
	}

	public const string SAVE_FILE_NAME = "save.dat";

	public AudioSource	m_bgmSource;
	public AudioSource	m_seSource;
	public AudioClip[]	m_bgmList;
	public AudioClip[]	m_seList;		// GLOBAL_SE_DEFINE順

	public GameObject	m_loading;		// ロード中表示

	public GameObject	m_window;		// メッセージウインドウ
	public Text			m_windowText;
	public Image		m_windowImage;
	public GameObject	m_okButton;
	public GameObject	m_yesButton;
	public GameObject	m_noButton;

	private int		m_bgmNo;
	private float	m_fadeEndTime;
	/// <summary>
	/// -1 means no button pressed yet; StartWindow resets it and OnWindowButton sets it.
	/// </summary>
	private int		m_windowSelect = -1;

	// 開始処理
	protected void Start()
	{
		// Only the program's first start reads the save file and the strings.
		if( GlobalData.IsTitleFirst() )
		{
			SaveData data = null;
			string path = Path.Combine( Application.persistentDataPath, SAVE_FILE_NAME );
			if( File.Exists( path ) ){
				data = SaveData.SaveDataFromByte( File.ReadAllBytes( path ) );
			}
			// A missing file, or a null result from SaveDataFromByte, gives a fresh SaveData.
			GlobalData.SetSaveData( data ?? new SaveData() );

			// The save data must be set first, because the chosen language is read from it.
			RenterixLanguage.ChangeLang( GlobalData.GetLangChange() );

			GlobalData.Init();
			GlobalData.IsLoad();
			// Called last, once the loading above is done.
			GlobalData.SetTitleFirst();
		}
	}

	// セーブ
	public void StartGameSave()
	{
		// Creates the folder if it is missing; WriteAllBytes replaces any earlier save.
		Directory.CreateDirectory( Application.persistentDataPath );
		File.WriteAllBytes( Path.Combine( Application.persistentDataPath, SAVE_FILE_NAME ), GlobalData.GetSaveBin() );
	}

	//================= サウンド系
	public void SEPlay( GLOBAL_SE_DEFINE se )
	{
		if( se != GLOBAL_SE_DEFINE.GLOBAL_SE_NON_NO ){
			// The enum value is the list index: CANCEL, value 1, plays m_seList[1].
			SEPlay( m_seList[(int)se] );
		}
	}

	public void SEPlay( AudioClip clip )
	{
		// PlayOneShot lets effects overlap; with the SE switch off or a null clip, nothing plays.
		if( GlobalData.GetSE() && clip != null ){
			m_seSource.PlayOneShot( clip );
		}
	}

	public void KetteiSePlay()
	{
		SEPlay( GLOBAL_SE_DEFINE.GLOBAL_SE_OK_NO );
	}

	public void CancelSePlay()
	{
		SEPlay( GLOBAL_SE_DEFINE.GLOBAL_SE_CANCEL_NO );
	}

	public void CursorSePlay()
	{
		SEPlay( GLOBAL_SE_DEFINE.GLOBAL_SE_CURSOR_NO );
	}

	public void SeAllLoopStop()
	{
		m_seSource.Stop();
	}

	// BGM再生（BGMオフの場合は止める）
	public void BGMPlay( int no )
	{
		// The number is kept even when BGM is off, so BGMRestart after switching it on plays this
		// scene's track.
		m_bgmNo = no;
		if( GlobalData.GetBGM() ){
			m_bgmSource.clip = m_bgmList[no];
			m_bgmSource.Play();
		}else{
			m_bgmSource.Stop();
		}
	}

	// 設定変更後に今のBGMをかけ直す
	public void BGMRestart()
	{
		BGMPlay( m_bgmNo );
	}

	public bool IsBGMPlay()
	{
		return m_bgmSource.isPlaying;
	}

	//================= フェード
	public void BWIn( float sec )
	{
		// BWIn(0.5) at time 2 makes IsBWOIEnd true from time 2.5; a sec of 0 ends the fade at
		// once.
		m_fadeEndTime = Time.time + sec;
	}

	public void BlackOut( float sec )
	{
		m_fadeEndTime = Time.time + sec;
	}

	public bool IsBWOIEnd()
	{
		return Time.time >= m_fadeEndTime;
	}

	//================= ウインドウ
	// type 0: OKボタンのみ
	public void StartWindow( string text, int type, Sprite image )
	{
		m_windowSelect = -1;
		m_windowText.text = text;
		m_windowImage.sprite = image;
		// The image shows only when a sprite is given; type 0 shows OK alone, and any other type
		// shows yes and no.
		m_windowImage.gameObject.SetActive( image != null );
		m_okButton.SetActive( type == 0 );
		m_yesButton.SetActive( type != 0 );
		m_noButton.SetActive( type != 0 );
		m_window.SetActive( true );
	}

	public void StartYNWindow( string text )
	{
		StartWindow( text, 1, null );
	}

	// -1:待ち 0:はい/OK 1:いいえ
	public int GetWindowSelectButton()
	{
		return m_windowSelect;
	}

	public void OnWindowButton( int no )
	{
		// 0 plays the OK sound and any other number the cancel sound; the window closes either
		// way.
		if( no == 0 ){
			KetteiSePlay();
		}else{
			CancelSePlay();
		}
		m_windowSelect = no;
		m_window.SetActive( false );
	}

	//================= テキスト
	public void SetText( string objectName, string id )
	{
		SetText( GameObject.Find( objectName ).GetComponent<Text>(), id );
	}

	public void SetText( Text text, string id )
	{
		text.text = GlobalData.GetStringData( id );
	}

	public void SetLoadingVisible( bool visible )
	{
		m_loading.SetActive( visible );
	}

	public void NextScene( SCENE_NO no )
	{
		// The host sees the request and loads that scene after the current frame ends.
		SceneManager.LoadScene( (int)no );
	}

	//================= 広告
	public void BannerStart()
	{
		AdService.ShowBanner( false );
	}

	public void TopBannerStart()
	{
		AdService.ShowBanner( true );
	}

	public void BannerStop()
	{
		AdService.HideBanner();
	}

	public void MyBannerStart()
	{
		AdService.StartHouseBanner();
	}

	public void MyBannerStop()
	{
		AdService.StopHouseBanner();
	}

	public bool IsMyBannerSuccess()
	{
		// These return AdService's flags as they stand, so callers start the ad first and then
		// poll.
		return AdService.houseBannerWatched;
	}

	public bool IsMyBannerStop()
	{
		return AdService.houseBannerStopped;
	}

	public void StartAd()
	{
		AdService.StartRewarded();
	}

	public bool IsStopAd()
	{
		return AdService.rewardedStopped;
	}

	public bool IsSuccessAd()
	{
		return AdService.rewarded;
	}
}
