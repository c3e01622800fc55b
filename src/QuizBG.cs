/*
 * Drives one background screen of a puzzle scene. It holds the left, right and back neighbour
 * numbers used for navigation, gathers the ItemMainObject components under its "Item" child, and
 * runs a per-frame item-use sequence. A derived screen queues a UseItem through StartUseItem.
 * Update then removes the item from the scene's list, plays the optional animator trigger, waits
 * for it to finish, waits m_endTime more, and finally applies the flag, BG change, number reset,
 * UseItemEndFunc hook and optional unlock-and-save, in that order. Nested helpers hold
 * digit-history input, cycling selection input and drawer state for derived screens.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuizBG : MonoBehaviour
{
    /// <summary>
    /// Neighbour numbers are 1-based indexes into QuizData's screen list; QuizData hides the
    /// matching button and ignores its click while the value is 0.
    /// </summary>
    [SerializeField]
    protected int   m_leftBg;        // 左BG番号(無い場合は０)
    [SerializeField]
    protected int   m_rightBg;       // 右BG番号(無い場合は０)
    [SerializeField]
    protected int   m_backBg;        // 戻るBG番号(無い場合は０)

    /// <summary>
    /// Stays null until SetItemData fills it from the children of the "Item" child.
    /// </summary>
    private ItemMainObject[]  m_itemData;   // アイテムデータリスト
    protected GameMainScene  m_scene;
    /// <summary>
    /// Parameters of one queued item use; m_phase and m_timer start at 0 and are advanced only by
    /// Update.
    /// </summary>
    protected class UseItem
        {
            public int                  m_phase;        // 処理フェーズ
            public float                m_timer;        // タイマー
            public string               m_animName = ""; // アニメ名（使用するときはアニメを呼び出しフェーズを１または２に進める）
            public GameMainScene.ITEM_ID
                                        m_itemId;       // ITEM ID
            public GlobalData.FLAG_ID
                                        m_flag = GlobalData.FLAG_ID.FLAG_ID_NON;    // 終わったときのフラグ
            public float                m_endTime = 0.5f;    // 設定フラグを見てBGを変更するまでの時間
            public int                  m_bg;           // 移動後のBG番号
            public bool                 m_endClickNgFalse;    // クリックをOKにするまでの自動設定。
            /// <summary>
            /// Its NumberReset is called when the sequence ends, so the input held by another
            /// screen can be cleared.
            /// </summary>
            public QuizBG               m_numberReset;  // 数字のBGポインタ
 
            /// <summary>
            /// All arguments are optional: the defaults mean no animation, no item removed, no
            /// flag, no BG change, no reset, a 0.5 second wait and click state left unchanged.
            /// </summary>
            public UseItem( string anim = "", GameMainScene.ITEM_ID itemId = GameMainScene.ITEM_ID.ITEM_ID_NON,
                GlobalData.FLAG_ID flag = GlobalData.FLAG_ID.FLAG_ID_NON, int bg = 0, QuizBG numberReset = null, 
                float endTime = 0.5f, bool endClickNgFalse = false)
            {
                m_animName = anim;
                m_itemId = itemId;
                m_flag = flag;
                m_bg = bg;
                m_endTime = endTime;
                m_numberReset = numberReset;
                m_endClickNgFalse = endClickNgFalse;
            }
        }
    /// <summary>
    /// Non-null while a use is in progress; Update clears it after the last phase, and a new
    /// StartUseItem replaces any use already running.
    /// </summary>
    private UseItem  m_useItem;    // アイテム使用構造体


    // ------------------------------------------------------------
    //   初期化
    // ------------------------------------------------------------
    public void SetScene( GameMainScene scene )
    {
        // SetItemData fills m_itemData here if Start has not done so yet, so the loop below never
        // sees a null array.
        m_scene = scene;
        SetItemData();
        // アイテムの設定
        for( int i=0; i<m_itemData.Length; i++ )
        {
            m_itemData[i].SetScene( m_scene );
        }
    }

    // セーブ
    protected void StartSaveData()
    {
        m_scene.StartGameSave();
    }

    // 文字文の表示・非表示
    protected void SetInfoText( int no)
    {
        // Every message shown through this helper uses a 2 second duration.
        m_scene.SetInfoText( no, 2.0f );
    }


    // ------------------------------------------------------------
    //   実行
    // ------------------------------------------------------------
    public void Start()
    {
        SetItemData();
    }

    // 番号データ
    protected void SetItemData()
    {
        // Only the first call collects children; later calls from Start, SetScene and StartDraw
        // return at once.
        if( m_itemData == null )
        {
            Transform tr = transform.Find( "Item" );
            if( tr == null ){
                // Without an "Item" child the array is empty, so the loop below and every item
                // loop do nothing and tr is never used.
                m_itemData = new ItemMainObject[ 0 ];
            }else{
                m_itemData = new ItemMainObject[ tr.childCount ];
            }

            for( int i=0; i<m_itemData.Length; i++ )
            {
                // Each child of "Item" needs an ItemMainObject, since SetScene and StartDraw call
                // each entry without a null check.
                m_itemData[i] = tr.GetChild(i).GetComponent<ItemMainObject>(); 
            }
        }
    }

    /// <summary>
    /// QuizData.ChangeBG calls this while the screen is still inactive; the base version redraws
    /// each item.
    /// </summary>
    public virtual void StartDraw()
    {
        SetItemData();
        for( int i=0; i<m_itemData.Length; i++ )
        {
            m_itemData[i].StartDraw();
        }
    }

    /// <summary>
    /// Hook that QuizData.ChangeBG runs right after activating this screen; empty here.
    /// </summary>
    public virtual void ActiveAfterDraw()
    {
    }

    /// <summary>
    /// Zero right after StartAnimTrigger; IsAnim uses it to answer the first poll after a trigger
    /// without reading the animator.
    /// </summary>
    private int     m_animTime;
    public void StartAnimTrigger( string trig )
    {
        Animator anim = GetComponent<Animator>();
        if( anim != null ){
            anim.SetTrigger( trig );
        }

        m_animTime = 0;
    }

    /// <summary>
    /// Returns true while the animation on layer no is still playing. The first call after
    /// StartAnimTrigger returns true at once; later calls compare normalizedTime with 1.0. Without
    /// an Animator, every call after the first returns false.
    /// </summary>
    public bool IsAnim( int no )
    {
        if( m_animTime == 0 )
        {
            m_animTime ++;
            return true;
        }

        Animator anim = GetComponent<Animator>();
        if( anim != null ){
            AnimatorStateInfo    animInfo;  // アニメステートインフォ
            animInfo = anim.GetCurrentAnimatorStateInfo( no );
            // normalizedTime reaches 1.0 when one full pass has played; for example, 0.6 returns
            // true and 1.02 returns false.
            if( 1.0f <= animInfo.normalizedTime ){
                return false;
            }

            return true;
        }

        return false;
    }
    
    // ------------------------------------------------------------
    // アイテムの使用
    // ------------------------------------------------------------        
    protected void StartUseItem( UseItem item )
    {
        // Update picks up the new use on its next frame.
        m_useItem = item;
    }

    protected virtual void UseItemEndFunc(){
    }


    // ------------------------------------------------------------
    //   更新
    // ------------------------------------------------------------
    public void Update()
    {
        if( m_useItem != null )
        {
            switch( m_useItem.m_phase )
            {
                // ボタン陰アニメごのアイテムを使った場合、アイテム軍をもってアニメ再生に行く
                case 0:
                    // Case 0 runs once. The item is removed first; then either the trigger starts
                    // and the phase becomes 1, or, with no animation name, the extra increment
                    // makes it 2 and skips the wait for the animation.
                    if( m_useItem.m_itemId != GameMainScene.ITEM_ID.ITEM_ID_NON )
                    {
                        m_scene.UnsetItemList( m_useItem.m_itemId );
                    }
                    if( m_useItem.m_animName != "" )
                    {
                        // An animation name requires an Animator on this object, since the
                        // component is used without a check.
                        GetComponent<Animator>().SetTrigger( m_useItem.m_animName );
                    }else{
                        m_useItem.m_phase ++;
                    }
                    m_useItem.m_phase ++;
                    break;

                // アニメ再生が終わったら設定フラグ待機１へ移動
                case 1:
                    {
                        AnimatorStateInfo    animInfo;  // アニメステートインフォ
                        // Polled every frame on layer 0 until normalizedTime reaches 1.0.
                        animInfo = GetComponent<Animator>().GetCurrentAnimatorStateInfo( 0 );
                        if( 1.0f <= animInfo.normalizedTime ){
                            m_useItem.m_phase ++;
                        }
                    }
                    break;

                // フラグを設定してから所定時間後に所定のＢＧに移動する
                case 2:
                    // The timer counts seconds from 0; with the default m_endTime of 0.5, the
                    // effects run on the first frame after half a second has passed.
                    m_useItem.m_timer += Time.deltaTime;
                    if( m_useItem.m_timer > m_useItem.m_endTime )
                    {
                        // The flag is set before ChangeBG, so anything the new screen reads while
                        // drawing already sees it; UseItemEndFunc runs after the BG change and the
                        // reset.
                        if( m_useItem.m_flag != GlobalData.FLAG_ID.FLAG_ID_NON )
                        {
                            GlobalData.SetFlag( m_useItem.m_flag );
                        }
                        if( m_useItem.m_bg != 0 )
                        {
                            m_scene.ChangeBG( m_useItem.m_bg );
                        }
                        if( m_useItem.m_numberReset != null )
                        {
                            m_useItem.m_numberReset.NumberReset();
                        }
                        UseItemEndFunc();
                        // Only when m_endClickNgFalse is set are clicks released through
                        // ClickNG(false) and the game saved.
                        if( m_useItem.m_endClickNgFalse )
                        {
                            m_scene.ClickNG( false );
                            StartSaveData();
                        }
                        m_useItem = null;
                    }
                    break;
            }
        }
    }



    //========================
    //
    // 番号入力用クラス
    //
    //========================
    protected class QuizRenzokuData
    {
        /// <summary>
        /// Holds the latest entries, newest at index 0; -1 marks a slot not filled yet.
        /// </summary>
        public int[]   m_num;

        public QuizRenzokuData( int max )
        {
            m_num = new int[max];
            NumberReset();
        }

        public void NumberReset()
        {
            for( int i=0; i<m_num.Length; i++)
            {
                m_num[i] = -1;
            }
        }

        /// <summary>
        /// Shifts every entry one place toward the end, dropping the oldest, then stores no at
        /// index 0. For example, with length 3, {2,-1,-1} followed by OnClick(5) gives {5,2,-1}.
        /// </summary>
        public void OnClick( int no )
        {
            for( int i=m_num.Length-1; i>0; i-- )
            {
                m_num[i] = m_num[i-1];
            }
            m_num[0] = no;
        }
    }


    //========================
    //
    // 選択入力用クラス
    //
    //========================
    protected class QuizSelectData
    {
        /// <summary>
        /// m_text is null only in image mode, which is how Reset and OnClick choose between text
        /// and image display.
        /// </summary>
        private Text[]  m_text;
        private GameObject[]    m_qImage;
        private int m_max;
        /// <summary>
        /// Current choice index per slot; it starts at 0 in every mode.
        /// </summary>
        public int[]   m_num;
        // 解答
        private readonly string[] m_q;
        /// <summary>
        /// Per-slot choice lists; when present they take priority over m_q, which is one list
        /// shared by all slots.
        /// </summary>
        private readonly string[][] m_qq;

        public QuizSelectData( Text[] text, string[] q = null )
        {
            m_text = text;
            m_q = q;
            m_num = new int[m_text.Length];
            for( int i=0; i<m_num.Length; i++)
            {
                m_num[i] = 0;
            }
        }

        public QuizSelectData( Text[] text, string[][] qq )
        {
            m_text = text;
            m_qq = qq;
            m_num = new int[m_text.Length];
            for( int i=0; i<m_num.Length; i++)
            {
                m_num[i] = 0;
            }
        }

        public QuizSelectData( GameObject[] q )
        {
            m_qImage = q;
            m_num = new int[m_qImage.Length];
            for( int i=0; i<m_num.Length; i++)
            {
                m_num[i] = 0;
            }
            // The number of choices comes from the first group's children, so every group needs at
            // least that many children.
            m_max = m_qImage[0].transform.childCount;
        }

        public void NumberReset()
        {
            for( int i=0; i<m_num.Length; i++)
            {
                m_num[i] = 0;
            }
        }

        /// <summary>
        /// Redraws every slot from m_num without changing it, using the same mode priority as
        /// OnClick.
        /// </summary>
        public void Reset()
        {
            if( m_text != null )
            {
                if( m_qq != null )
                {
                    for( int i=0; i<m_num.Length; i++)
                    {
                        m_text[i].text = m_qq[i][m_num[i]] ?? "";
                    }
                }
                else if( m_q != null )
                {
                    for( int i=0; i<m_num.Length; i++)
                    {
                        m_text[i].text = m_q[m_num[i]] ?? "";
                    }
                }
                else
                {
                    for( int i=0; i<m_num.Length; i++)
                    {
                        // Without choice lists, the slot shows the number itself.
                        m_text[i].text = "" + m_num[i];
                    }
                }
            }
            else
            {
                for( int i=0; i<m_num.Length; i++)
                {
                    for( int j=0; j<m_max; j++ )
                    {
                        m_qImage[i].transform.GetChild(j).gameObject.SetActive( m_num[i] == j );
                    }
                }
            }
        }

        /// <summary>
        /// Advances slot no to its next choice and wraps to 0 past the end. The limit is the
        /// per-slot list length, the shared list length, 10 digits, or the image child count. For
        /// example, with a three-entry shared list the slot cycles 0, 1, 2, 0.
        /// </summary>
        public void OnClick( int no )
        {
            m_num[no] ++;

            if( m_text != null )
            {
                if( m_qq != null )
                {
                    if( m_num[no] >= m_qq[no].Length ){
                        m_num[no] = 0;
                    }

                    m_text[no].text = m_qq[no][m_num[no]] ?? "";
                }
                else if( m_q != null )
                {
                    if( m_num[no] >= m_q.Length ){
                        m_num[no] = 0;
                    }

                    m_text[no].text = m_q[m_num[no]] ?? "";
                }
                else
                {
                    // Digit mode wraps after 9, so values run from 0 to 9.
                    if( m_num[no] > 9 ){
                        m_num[no] = 0;
                    }

                    m_text[no].text = "" + m_num[no];
                }
            }
            else
            {
                if( m_num[no] >= m_max ){
                    m_num[no] = 0;
                }

                for( int i=0; i<m_max; i++ )
                {
                    // Only the child whose index equals the current choice stays active.
                    m_qImage[no].transform.GetChild(i).gameObject.SetActive( m_num[no] == i );
                }
            }
        }
    }

    //========================
    //
    // 引き出し用クラス
    //
    //========================
    protected class HikidashiData
    {
        /// <summary>
        /// 0 while closed; otherwise the openNo of the open drawer, so one instance can track which
        /// of several drawers is open.
        /// </summary>
        private int m_openFlag;
        /// <summary>
        /// Nonzero while an automatic opening is pending, and then holds the openNo to open.
        /// </summary>
        private int m_phase;
        private float   m_timer;
        
        public bool IsOpen()
        {
            return (m_openFlag != 0);
        }

        public void Reset()
        {
            m_openFlag = 0;
            m_phase = 0;
            m_timer = 0.0f;
        }

        /// <summary>
        /// Schedules Update to open drawer openNo once 0.5 seconds have passed.
        /// </summary>
        public void SetAutoOpen( int openNo )
        {
            m_phase = openNo;
            m_timer = 0.0f;
        }

        /// <summary>
        /// Sets the flag, hides the picked object, adds getItemId to the item list (or adds a card
        /// when none is given), shows the detail window for detailItemId and saves.
        /// </summary>
        public static void GetItem( GameMainScene scene, GlobalData.FLAG_ID getFlagId, GameObject getItemGameObject, 
            GameMainScene.ITEM_ID detailItemId, GameMainScene.ITEM_ID getItemId = GameMainScene.ITEM_ID.ITEM_ID_NON )
        {
            // タグを入手済みに設定
            if( getFlagId != GlobalData.FLAG_ID.FLAG_ID_NON ){
                GlobalData.SetFlag( getFlagId );
            }

            // アイテムを非表示に
            if( getItemGameObject != null ){
                getItemGameObject.SetActive( false );
            }

            if( getItemId != GameMainScene.ITEM_ID.ITEM_ID_NON )
            {
                scene.SetItemList( getItemId );
            }else{
                scene.AddCardNum();
            }

            // アイテム詳細を設定
            scene.StartDetailWindow( detailItemId );

            scene.StartGameSave();
        }

        /// <summary>
        /// Handles a click on drawer openNo. It returns true only when the click showed a detail
        /// window, obtained an item or moved to notClearMoveBg; opening, closing and ignored clicks
        /// return false.
        /// </summary>
        public bool Hikidashi( GameMainScene scene, int openNo, GlobalData.FLAG_ID getFlagId, GlobalData.FLAG_ID clearFlagId, GameObject getItemGameObject, 
            GameObject openItemObject, GameMainScene.ITEM_ID detailItemId, GLOBAL_SE_DEFINE openSe = GLOBAL_SE_DEFINE.GLOBAL_SE_NON_NO, 
            GLOBAL_SE_DEFINE closeSe = GLOBAL_SE_DEFINE.GLOBAL_SE_NON_NO, GameMainScene.ITEM_ID getItemId = GameMainScene.ITEM_ID.ITEM_ID_NON,
            int notClearMoveBg = 0, GameObject[] otherOpenItemObject = null, QuizBG resetBG = null )
        {
            // The clicked drawer is the one already open.
            if( m_openFlag == openNo )
            {
                // タグを見ていない場合
                if( getFlagId == GlobalData.FLAG_ID.FLAG_ID_NON )
                {
                    // With no flag to obtain, a detail item is shown while the drawer stays open;
                    // without one, the click closes the drawer.
                    if( detailItemId != GameMainScene.ITEM_ID.ITEM_ID_NON ){
                        scene.StartDetailWindow( detailItemId );
                    }else{
                        if( closeSe != GLOBAL_SE_DEFINE.GLOBAL_SE_NON_NO )
                        {
                            scene.SEPlay( closeSe );
                        }
                        m_openFlag = 0;
                        openItemObject.SetActive( false );
                        return false;
                    }
                }
                else if( GlobalData.IsFlag( getFlagId ) == false )
                {
                    // resetBG is cleared before the item is obtained.
                    if( resetBG != null )
                    {
                        resetBG.NumberReset();
                    }

                    // 何かアイテムを入手して終了する
                    GetItem( scene, getFlagId, getItemGameObject, detailItemId, getItemId );
                }
                // タグ入手済みの場合は終了する
                else
                {
                    if( closeSe != GLOBAL_SE_DEFINE.GLOBAL_SE_NON_NO )
                    {
                        scene.SEPlay( closeSe );
                    }
                    m_openFlag = 0;
                    openItemObject.SetActive( false );
                    return false;
                }
            }else{
                // クリアフラグが立っているか無い場合
                if( clearFlagId == GlobalData.FLAG_ID.FLAG_ID_NON || GlobalData.IsFlag( clearFlagId ) == true )
                {
                    // 入手済みな場合は何もしない
                    if( getFlagId != GlobalData.FLAG_ID.FLAG_ID_NON && GlobalData.IsFlag( getFlagId ) == true )
                    {
                        return false;
                    }
                    // Opening records this drawer in m_openFlag and hides each object in
                    // otherOpenItemObject.
                    scene.SEPlay( openSe );
                    m_openFlag = openNo;
                    openItemObject.SetActive( true );
                    if( otherOpenItemObject != null )
                    {
                        for( int i=0; i<otherOpenItemObject.Length; i++ )
                        {
                            otherOpenItemObject[i].SetActive( false );
                        }
                    }
                    return false;
                }
                else if( notClearMoveBg != 0 )
                {
                    scene.ChangeBG( notClearMoveBg );
                }else{
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The owner calls this each frame. After SetAutoOpen it waits 0.5 seconds, then plays se,
        /// opens openObject, sets setFlag, saves and releases clicks, once per request.
        /// </summary>
        public void Update( GameMainScene scene, GameObject openObject, GlobalData.FLAG_ID setFlag = GlobalData.FLAG_ID.FLAG_ID_NON, GLOBAL_SE_DEFINE se = GLOBAL_SE_DEFINE.GLOBAL_SE_NON_NO )
        {
            if( m_phase != 0 )
            {
                m_timer += Time.deltaTime;
                if( m_timer >= 0.5f )
                {
                    if( se != GLOBAL_SE_DEFINE.GLOBAL_SE_NON_NO ){
                        scene.SEPlay( se );
                    }
                    m_openFlag = m_phase;
                    openObject.SetActive( true );
                    if( setFlag != GlobalData.FLAG_ID.FLAG_ID_NON )
                    {
                        GlobalData.SetFlag( setFlag );
                    }
                    scene.StartGameSave();
                    scene.ClickNG( false );
                    m_phase = 0;
                }
            }
        }
        
    }

    // 左右上下ボタンの表示の有無のチェック
    public int GetLeftBgNo()
    {
        return m_leftBg;
    }

    public int GetRightBgNo()
    {
        return m_rightBg;
    }

    public int GetBackBgNo()
    {
        return m_backBg;
    }



    // 共有
    protected void SetDrawObject( GameObject obj )
    {
        // Activates obj and forces its Image alpha to 1, so a faded object becomes fully visible
        // again while its colour channels are kept.
        obj.SetActive( true );
        Image img = obj.GetComponent<Image>();
        if( img != null )
        {
            Color color = img.color;
            color.a = 1.0f;
            img.color = color;
        }
    }

    /// <summary>
    /// Empty hook; other screens call it through UseItem.m_numberReset or Hikidashi's resetBG to
    /// clear this screen's input.
    /// </summary>
    public virtual void NumberReset()
    {
    }
}
