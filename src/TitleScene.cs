/*
 * Runs the title screen as a phase machine driven from Update. Start sets the localized texts,
 * hides the language button in Japanese, shows the other-games panel until FLAG_ID_SCRIPT_001 is
 * set, and jumps straight to the phase after load-wait. That phase starts music, the fade-in, the
 * intro animation if the panel is closed, and the banners. Clicks count only after the fade and in
 * the button-wait phase; they fade to black, and the exit phase changes scene by the remembered
 * button.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleScene : ParentScene
{
    private enum TITLE_SCENE_PHASE : int
    {
        TITLE_SCENE_LOAD_WAIT_PHASE = 0,  // 最初に待機に移行（ＢＧなどのロード待ち）
        TITLE_SCENE_BUTTON_WAIT_PHASE = 10,
        TITLE_SCENE_EXIT_BO_WAIT_PHASE = 100,

        TITLE_SCENE_RESET_CHECK_WAIT_PHASE = 200,     // 最初からの場合の確認ウインドウ待ち
    }

    public Menu         m_menu;         // メニュー
    public GameObject  m_langBtn;       // 言語設定ボタン
    public GameObject   m_otherMat;     // 他のゲームのマット
    public Text[]       m_otherText;    // 他のゲームのマットテキスト
    public Animator    m_anim;         // 他のゲームを開く用アニメ
    /// <summary>
    /// Makes the intro animation trigger fire at most once, whether it comes from the first update
    /// or from closing the panel.
    /// </summary>
    private bool    m_animStart;

    private TITLE_SCENE_PHASE   m_phase;
    /// <summary>
    /// Set in ButtonClick and read when the exit fade ends: 0 and 1 open the game, 2 opens the
    /// credits and 4 quits.
    /// </summary>
    private int m_btnNo;


    // 言語を変更
	private void ChangeSetLang()
	{
		SetText( "NewText",     "ST_TITLE005" );
		SetText( "ContinueText","ST_TITLE006" );
		SetText( "CreditText",  "ST_TITLE003" );
        SetText( "NewInfoText", "ST_TITLE009" );
        SetText( "OtherGameText","ST_TITLE007");

        for( int i=0; i<m_otherText.Length; i++ )
        {
            // Keys follow the index; for example, the first mat text uses ST_TITLE013 and the
            // second ST_TITLE014.
            SetText( m_otherText[i], "ST_TITLE0" + (13+i) );
        }

        // The language-change label is set only outside Japanese, where Start keeps its button
        // visible; its key depends on IsLangChange.
        if( RenterixLanguage.g_lang != RenterixLanguage.RENTERIX_LANGUAGE.RENTERIX_LANGUAGE_JA )
        {
            if( GlobalData.IsLangChange() )
            {
		        SetText( "ChangeLangText","ST_TITLE012" );
            }else{
		        SetText( "ChangeLangText","ST_TITLE011" );
            }
        }
	}

    // 初期化
    protected void Start()
    {
        // 親クラスの開始処理を実行
        base.Start();
   
		ChangeSetLang();

        if( RenterixLanguage.g_lang == RenterixLanguage.RENTERIX_LANGUAGE.RENTERIX_LANGUAGE_JA )
        {
            m_langBtn.SetActive( false );
        }

        // 他のゲーム用ボタンの表示の有無
        if( GlobalData.IsFlag( GlobalData.FLAG_ID.FLAG_ID_SCRIPT_001 ) == false )
        {
            m_otherMat.SetActive( true );
        }
       

        // GameObject.Find only returns active objects, so ExitButton must be active in the scene
        // at this point.
        GameObject.Find( "ExitButton" ).SetActive( false );

        // フェーズ更新
        m_phase = TITLE_SCENE_PHASE.TITLE_SCENE_LOAD_WAIT_PHASE + 1;
    }

    // 開始
    public void OnTitleStart()
    {
        if( m_phase == TITLE_SCENE_PHASE.TITLE_SCENE_LOAD_WAIT_PHASE )
        {
            m_phase ++;
        }
    }


    protected void Update()
    {
        switch( m_phase )
        {
            // ロード待ち　スタート
            case TITLE_SCENE_PHASE.TITLE_SCENE_LOAD_WAIT_PHASE + 1:
                SetLoadingVisible( false );

                // ＢＧＭスタート
                if( IsBGMPlay() == false )
                {
                    BGMPlay(0);
                }

                // フェードスタート
                BWIn( 0.5f );

                // アニメを実行
                if( m_otherMat.activeSelf == false )
                {
                    m_animStart = true;
                    m_anim.SetTrigger( "Start" );
                }

            BannerStart();
            MyBannerStart();

                m_phase = TITLE_SCENE_PHASE.TITLE_SCENE_BUTTON_WAIT_PHASE;
                break;

            // --------------- 共通ボタンを押された場合 -----------------
            // 最初からの確認ウインドウを開いた場合
            case TITLE_SCENE_PHASE.TITLE_SCENE_RESET_CHECK_WAIT_PHASE:
                // 0 is yes and 1 is no; any other result leaves the phase unchanged, so the window
                // is polled again on the next frame.
                int res = GetWindowSelectButton();
                if( res == 0 )
                {
                    // リセット処理
                    GlobalData.ResetSaveData();

                    // 終了フェードを開始する
                    m_phase = TITLE_SCENE_PHASE.TITLE_SCENE_EXIT_BO_WAIT_PHASE;
                    // After the reset, m_btnNo is still 0, so the exit phase opens the game scene.
                    BlackOut(0.5f);
                }
                else if( res == 1 )
                {
                    m_phase = TITLE_SCENE_PHASE.TITLE_SCENE_BUTTON_WAIT_PHASE;
                }
                break;

            // 終了中の場合は終わったらシーンチェンジ
            case TITLE_SCENE_PHASE.TITLE_SCENE_EXIT_BO_WAIT_PHASE:
                if( IsBWOIEnd() ){
                    BannerStop();
                    MyBannerStop();
                    switch( m_btnNo )
                    {
                        case 0:
                        NextScene(SCENE_NO.GAME_MAIN_SCENE_ID);
                            break;

                        case 1:
                        NextScene(SCENE_NO.GAME_MAIN_SCENE_ID);
                            break;

                        case 2:
                        NextScene(SCENE_NO.CREDIT_SCENE_ID);
                            break;
                        case 4:
                            Application.Quit();
                            break;
                    }

                    // The phase becomes 101, which no case handles, so Update does nothing more
                    // after the scene change.
                    m_phase ++;
                }
                break;
        }
    }



    // ボタンクリック
    public void TwitterClick()
    {
        KetteiSePlay();
		Application.OpenURL( "http://www.twitter.com/ValtaNor" );
	}

    // ボタンクリック
    public void ButtonClick( int buttonNo )
    {
        // Clicks are ignored during fades and outside the button-wait phase, which also blocks
        // repeats once one click is accepted.
        if( IsBWOIEnd() && m_phase == TITLE_SCENE_PHASE.TITLE_SCENE_BUTTON_WAIT_PHASE )
		{
            SEPlay( GLOBAL_SE_DEFINE.GLOBAL_SE_OK_NO );
            m_btnNo = buttonNo;
			// Button 0 asks for confirmation only when FLAG_ID_SCRIPT_001 is set, because yes
			// resets the save data; otherwise the fade starts at once.
			if( buttonNo == 0 && GlobalData.IsFlag( GlobalData.FLAG_ID.FLAG_ID_SCRIPT_001 ) )
			{
                StartYNWindow( GlobalData.GetStringData( "ST_TITLE008" ) );
                m_phase = TITLE_SCENE_PHASE.TITLE_SCENE_RESET_CHECK_WAIT_PHASE;
			}
			else
			{
				m_phase = TITLE_SCENE_PHASE.TITLE_SCENE_EXIT_BO_WAIT_PHASE;
                BlackOut(0.5f);
			}
		}
    }


    // --- メニューボタンを押された場合 ---
    public void MenuButtonClick()
    {
        SEPlay( GLOBAL_SE_DEFINE.GLOBAL_SE_OK_NO );
        m_menu.MenuStart( this, false );
    }

    // 左右ボタン
    public void LRButtonClick(bool left)
    {
    }

	// 言語設定変更ボタン
	public void OnChangeLangClick()
	{
		// When IsLangChange is true, the language goes to RENTERIX_LANGUAGE_NON with the cancel
		// sound; otherwise it goes to Japanese. The texts here and in the menu are then refreshed.
		if( GlobalData.IsLangChange() )
		{
			GlobalData.ChangeLanguage(RenterixLanguage.RENTERIX_LANGUAGE.RENTERIX_LANGUAGE_NON);
            CancelSePlay();
		}
		else
		{
			GlobalData.ChangeLanguage(RenterixLanguage.RENTERIX_LANGUAGE.RENTERIX_LANGUAGE_JA);
            KetteiSePlay();
		}
		ChangeSetLang();
        // メニューの方を更新する
        m_menu.ChangeText();
	}

    // 他のゲーム開始
    public void OnOtherGameButton()
    {
        m_otherMat.SetActive( true );
        KetteiSePlay();
    }

    // 他のゲームを終了
    public void OnOtherGameClose()
    {
        m_otherMat.SetActive( false );
        CancelSePlay();

        // Closing the panel starts the intro animation if the first update skipped it because the
        // panel was open.
        if( m_animStart == false )
        {
            m_animStart = true;
            m_anim.SetTrigger( "Start" );
        }
    }

    // 他のゲームバナーを押された場合
    public void OnBannerClick(int no)
    {
        string url;
        switch( no )
        {
            // Any number other than 1 or 2 opens the same page as case 0.
            default:
            case 0:
                url = "http://play.google.com/store/apps/details?id=com.ValtaNor.Escape101";
                break;
            case 1:
                url = "http://play.google.com/store/apps/details?id=com.ValtaNor.Escape102";
                break;
            case 2:
                url = "http://play.google.com/store/apps/details?id=com.ValtaNor.Escape201";
                break;
        }
        KetteiSePlay();
        Application.OpenURL(url);

    }
}
