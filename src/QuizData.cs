/*
 * Owns the background screens built from this object's children and switches among them by 1-based
 * number. Start must run before SetScene, which hands the scene to every screen and shows the
 * saved BG number. ChangeBG records the number, resets the hint button, looping sounds and info
 * text, activates only the chosen screen and shows the left, right and back buttons that screen
 * links to. The click handlers follow those links.
 */
using UnityEngine;

public class QuizData : MonoBehaviour
{
    /* 会場データリスト */
    private QuizBG[]    m_bgList;
    protected GameMainScene  m_scene;
    private int m_bgNo;     // BG番号(0:無し）

    // バッググラウンドを取得
    public int GetBgNo()
    {
        return m_bgNo;
    }

    void OnDestroy() {
		m_scene = null;
        m_bgList = null;
	}

    public void SetScene( GameMainScene scene )
    {
        m_scene   = scene;

        for( int i=0; i<m_bgList.Length; i++ )
        {
            m_bgList[i].SetScene( scene );
        }

        ChangeBG( GlobalData.GetBgNo() );
    }

    
    public QuizBG GetBG()
    {
        // BG number n is child n-1, so GetBG and the click handlers need a screen to be shown
        // first.
        return m_bgList[m_bgNo-1];
    }

    // 開始処理
    void Start()
    {
        Transform tr = transform;

        m_bgList = new QuizBG[tr.childCount];

        for( int i=0; i<tr.childCount; i++ )
        {
            m_bgList[i] = tr.GetChild(i).GetComponent<QuizBG>();
        }
    }

    // 左右ボタンが押された場合
    public void OnLRButtonClick(bool left)
    {
        int bg;
        if( left ){
            bg = m_bgList[m_bgNo-1].GetLeftBgNo();
        }else{
            bg = m_bgList[m_bgNo-1].GetRightBgNo();
        }
        // A link of 0 means no neighbour, so the click does nothing and plays no sound.
        if( bg > 0 )
        {
            m_scene.SEPlay( GLOBAL_SE_DEFINE.GLOBAL_SE_CURSOR_NO );
            ChangeBG( bg );
        }
    }

    // バックボタンが押された場合
    public void OnBackButtonClick()
    {
        int bg = m_bgList[m_bgNo-1].GetBackBgNo();
        if( bg > 0 )
        {
            m_scene.SEPlay( GLOBAL_SE_DEFINE.GLOBAL_SE_CURSOR_NO );
            ChangeBG( bg );
        }
    }

    // 背景レイヤーを変更
    public void ChangeBG( int no )
    {
        // 背景番号登録
        GlobalData.SetBgNo( no );

		// ヒントボタン
		m_scene.SetHintBtn( no );

        // インフォメーションテキストを非表示に
        m_scene.SeAllLoopStop();
        m_scene.SetInfoText( 0, 0.0f );

        m_bgNo = no;

        for( int i=0; i<m_bgList.Length; i++ )
        {
            if( i == no-1 )
            {
                // StartDraw runs while the screen is still inactive and ActiveAfterDraw after
                // activation; every other screen is deactivated.
                m_bgList[i].StartDraw();
                m_bgList[i].gameObject.SetActive(true);
                m_bgList[i].ActiveAfterDraw();

                int set = m_bgList[i].GetLeftBgNo();
                m_scene.SetLeftButtonActive( set > 0 );
                set = m_bgList[i].GetRightBgNo();
                m_scene.SetRightButtonActive( set > 0 );
                set = m_bgList[i].GetBackBgNo();
                m_scene.SetBackButtonActive( set > 0 );
            }
            else
            {
                m_bgList[i].gameObject.SetActive(false);
            }
        }
	}

    void Update()
    {
    }
}
