/*
 * Implements a finger-paint memo pad in Unity. Each stroke is written into a Color[] pixel buffer
 * for the selected memo slot, then copied into a point-filtered Texture2D that the UI image shows
 * through a sprite. MemoEvent forwards pointer-down to OnPointerDown, which starts a stroke.
 * Update follows the pointer until release and joins the integer positions with lines. Before each
 * stroke, clear or background capture, a snapshot goes into the undo slots. Update also polls
 * yes/no windows through m_phase, runs the paid-unlock and ad countdown flow, and performs a
 * two-frame render-camera capture; Start must have allocated the buffers before any of this works.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Memo : MonoBehaviour
{
	/// <summary>
	/// Seconds in the phase-13 countdown. The shown number is this minus the whole seconds elapsed,
	/// and the unlock happens once that goes below zero.
	/// </summary>
	const int AD_TIME_MAX = 40;
	/// <summary>
	/// Once m_undoNum reaches this, SetNextUndoClass rotates the oldest snapshot slot to the end
	/// instead of advancing.
	/// </summary>
	const int UNDO_MAX = 10;			// 戻る最大数

	public Image m_image;
	public Image m_colorImage;
	public Image m_hintImage;

	public MemoEvent m_event;

	public RectTransform m_penImage;
	public GameObject m_penSelect;
	public GameObject m_colorSelect;
	public GameObject m_selectBG;
	public GameObject m_adBg;
	public GameObject m_fileSelect;
	public Image[] m_colorSelectImage;

	public GameMainScene m_scene;
	public Text m_adNum;

	public GameObject m_renderCamera;
	public RenderTexture m_renderTexture;
	/// <summary>
	/// 0 means idle, 1 means the render camera was just enabled, and 2 means read the capture back.
	/// OnButtonPush ignores every button while this is non-zero.
	/// </summary>
	int m_renderMemo = 0;

	public Button m_undoButton;
	public Button m_redoButton;

	public Text m_alphaText;

	bool m_touchFlag = false;
	int m_touchId;
	Vector2 m_touchPos;

	Texture2D	m_drawTexture;

	/// <summary>
	/// Index of the memo slot in m_buffer that is drawn and shown; OnSaveFileNo changes it.
	/// </summary>
	int buffNo = 0;

	// バッファ追加
	public const int MEMO_MAX = 10;

	/// <summary>
	/// Index of the next snapshot slot. Undo is possible while it is above 0, and redo while
	/// m_undoNum+1 is below m_undoMax, the count of valid snapshots.
	/// </summary>
	int m_undoNum = 0;	// 現在のundo位置
	int m_undoMax = 0;	// undo最大位置

	/// <summary>
	/// One pixel array per memo slot, row-major from the bottom row as GetPixels returns them.
	/// Start fills each with a copy of m_initBuffer.
	/// </summary>
	Color[][] m_buffer = new Color[MEMO_MAX][];
 	class UNDO_CLASS
	{
		public Color[] buffer;
	}
 	/// <summary>
 	/// Rotation in SetNextUndoClass spans this whole array, so its length works together with
 	/// UNDO_MAX.
 	/// </summary>
 	UNDO_CLASS[] m_undoBuffer = new UNDO_CLASS[MEMO_MAX];

	/// <summary>
	/// Pixels of the image's original texture; clear-all copies them back into the current slot.
	/// </summary>
	Color[] m_initBuffer;

	// メモ画像の取り出し
	public Color[] GetBuffer(int no)
	{
		// Returns the live array itself, so changes to it alter the memo; it is null until Start
		// has allocated it.
		return m_buffer[no];
	}

	Color m_setColor = new Color(0, 0, 0);
	Vector2 m_imagePos;
	Sprite m_sprite;

	/// <summary>
	/// Side length in pixels of the square pen dot. PEN_BUTTON_WIDTH is the size of the pen
	/// preview; both are indexed by m_setDot, which ranges 0 to 2.
	/// </summary>
	readonly int[] PEN_WIDTH = {4, 8, 16};
	readonly int[] PEN_BUTTON_WIDTH = {10, 30, 50};
	int m_setDot = 0;

	/// <summary>
	/// 0 is idle, 1 waits for the clear confirmation, 10 to 13 run the unlock flow, and 20 waits
	/// for the background-complete confirmation.
	/// </summary>
	int m_phase = 0;
	float m_timer;

	int m_bgNo;

	Color[] m_hintBuffer;

	// ストーリー再現用バッファ取り込み
	public void SetBuffer()
	{
		m_drawTexture.SetPixels(m_buffer[buffNo]);
		m_drawTexture.Apply();
	}

	// 終了処理
	void OnDestroy()
	{
		// Drops the pixel arrays and destroys the sprite and texture created in Start, since
		// runtime-created Unity objects are not freed by garbage collection alone.
		for(int i=0; i<m_undoBuffer.Length; i++){
			if(m_undoBuffer[i] != null){
				m_undoBuffer[i].buffer = null;
				m_undoBuffer[i] = null;
			}
		}
		m_undoBuffer = null;
		for(int i=0; i<m_buffer.Length; i++){
			m_buffer[i] = null;
		}
		m_image.sprite = null;

		m_hintBuffer = null;

		if(m_sprite != null){
			Destroy(m_sprite);
			m_sprite = null;
		}
		if(m_drawTexture != null){
			Destroy(m_drawTexture);
			m_drawTexture = null;
		}
	}

	// メモ描画開始
	public void MemoStart(int bgNo)
	{
		// Example: with m_undoNum 2 and m_undoMax 3, undo is enabled and redo is disabled because
		// 3 >= 3.
		if(m_undoNum > 0){
			m_undoButton.interactable = true;
		}
		else {
			m_undoButton.interactable = false;
		}
		if(m_undoNum+1 >= m_undoMax){
			m_redoButton.interactable = false;
		}else{
			m_redoButton.interactable = true;
		}
		m_bgNo = bgNo;
		// Opens the memo panel; case 4 of OnButtonPush sets the same bool to false to close it.
		gameObject.GetComponent<Animator>().SetBool("Start",true);
	}

	void Start()
	{
		// 他言語対応
		m_alphaText.text = GlobalData.GetStringData("ST_MENU028");

		m_undoButton.interactable = false;
		m_redoButton.interactable = false;

		m_event.SetItemObject(this);

		m_colorImage.color = m_setColor;

		SelectOff();

		// ヒント画像の取得
		Texture2D hintImage = (Texture2D)m_hintImage.mainTexture;
		// Read once here. SetHintColorDot indexes these pixels using the draw texture's width, so
		// it relies on the hint image having the same size.
		m_hintBuffer = hintImage.GetPixels();

		// テクスチャの取得
		Texture2D memo = (Texture2D)m_image.mainTexture;
		m_imagePos = AliTouch.ChangeGamePos(m_image.gameObject);

		if(memo != null){
			m_initBuffer = memo.GetPixels();
			// undoバッファ用のメモリ確保
			for(int i=0; i<m_undoBuffer.Length; i++){
				m_undoBuffer[i] = new UNDO_CLASS();
				m_undoBuffer[i].buffer = new Color[m_initBuffer.Length];
			}
			// バッファ確保
			for(int i=0; i<m_buffer.Length; i++){
				m_buffer[i] = new Color[m_initBuffer.Length];
				m_initBuffer.CopyTo(m_buffer[i], 0);
			}
			// RGBA32 without mipmaps plus point filtering keeps each drawn pixel sharp when
			// scaled.
			m_drawTexture = new Texture2D(memo.width, memo.height, TextureFormat.RGBA32, false);
			m_drawTexture.filterMode = FilterMode.Point;
			m_drawTexture.SetPixels(m_buffer[buffNo]);
			m_drawTexture.Apply();
 
			// スプライト作成
			m_sprite = Sprite.Create(m_drawTexture, new Rect(0,0, m_drawTexture.width,m_drawTexture.height), Vector2.zero);
			m_image.sprite = m_sprite;
		}else{
			Debug.Log("not texture 2d");
		}
	}

	public void SelectOff()
	{
		m_penSelect.SetActive(false);
		m_selectBG.SetActive(false);
		m_colorSelect.SetActive(false);
		m_fileSelect.SetActive(false);
	}

	// ボタン処理
	public void OnButtonPush(int no)
	{
		// Buttons are locked while a background capture is pending in Update.
		if(m_renderMemo != 0) return;

		// Cases 0, 1 and 6 toggle their panel, and a second press closes it with the cancel sound.
		// When IsMemoSaveFlag is false, cases 3, 5, 6, 7 and 8 open the paid-content window and
		// enter phase 10 instead.
		switch(no)
		{
		case 0:	// ペンボタン
			if(m_penSelect.activeSelf){
				m_scene.CancelSePlay();
				SelectOff();
			} else {
				SelectOff();
				m_scene.KetteiSePlay();
				m_penSelect.SetActive(true);
				m_selectBG.SetActive(true);
			}
			break;
		case 1:	// 色ボタン
			if(m_colorSelect.activeSelf){
				m_scene.CancelSePlay();
				SelectOff();
			} else {
				SelectOff();
				m_scene.KetteiSePlay();
				m_colorSelect.SetActive(true);
				m_selectBG.SetActive(true);
			}
			break;
		case 2:	// 全消しボタン
			SelectOff();
			m_scene.KetteiSePlay();
			// Update polls the yes/no answer while in phase 1.
			m_phase = 1;	// 処理継続
			m_scene.StartYNWindow(GlobalData.GetStringData("ST_MENU002"));
			break;
		case 3:	// セーブボタン
			SelectOff();
			m_scene.KetteiSePlay();
			if(GlobalData.IsMemoSaveFlag()){
				m_scene.StartMemoSave();
				SetSaveImageColor(false);
			} else {
				m_phase = 10;	// 課金処理で処理二
				m_scene.StartYNWindow(GlobalData.GetStringData("ST_MENU005"));			// ※有料コンテンツです、ウィンドウ表示
			}
			break;
		case 4:	// 戻るボタン終了
			// 保存して戻る
			if(GlobalData.IsMemoSaveFlag()){
				m_scene.StartMemoSave();
			}
			SelectOff();
			m_scene.CancelSePlay();
			gameObject.GetComponent<Animator>().SetBool("Start",false);
			break;
		case 5:	// 背景開放ボタン
			SelectOff();
			m_scene.KetteiSePlay();
			// すでに開放されている場合
			if(GlobalData.IsMemoSaveFlag()){
				m_phase = 20;	// 処理二
				m_scene.StartYNWindow(GlobalData.GetStringData("ST_MENU023"));			// 背景を完全にしますか、ウィンドウ表示
			} else {
				m_phase = 10;	// 課金処理で処理二
				m_scene.StartYNWindow(GlobalData.GetStringData("ST_MENU005"));			// ※有料コンテンツです、ウィンドウ表示
			}
			break;
		case 6:							// ファイル保存ボタン
			if(GlobalData.IsMemoSaveFlag()){
				if(m_fileSelect.activeSelf){
					m_scene.CancelSePlay();
					SelectOff();
				} else {
					SelectOff();
					m_scene.KetteiSePlay();
					m_fileSelect.SetActive(true);
					m_selectBG.SetActive(true);
				}
			} else {
				SelectOff();
				m_scene.KetteiSePlay();
				m_phase = 10;	// 課金処理で処理二
				m_scene.StartYNWindow(GlobalData.GetStringData("ST_MENU005"));			// ※有料コンテンツです、ウィンドウ表示
			}
			break;
		case 7:								// 戻る
			if(GlobalData.IsMemoSaveFlag()){
				OnUndoButton();
			} else {
				SelectOff();
				m_scene.KetteiSePlay();
				m_phase = 10;	// 課金処理で処理二
				m_scene.StartYNWindow(GlobalData.GetStringData("ST_MENU005"));			// ※有料コンテンツです、ウィンドウ表示
			}
			break;
		case 8:								// 進む
			if(GlobalData.IsMemoSaveFlag()){
				OnRedoButton();
			} else {
				SelectOff();
				m_scene.KetteiSePlay();
				m_phase = 10;	// 課金処理で処理二
				m_scene.StartYNWindow(GlobalData.GetStringData("ST_MENU005"));			// ※有料コンテンツです、ウィンドウ表示
			}
			break;
		}
	}

    // ペン選択
	public void OnSelectPen(int no)
	{
		m_setDot = no;

		// Resizes the pen preview to match the chosen width.
		Vector2 vec = m_penImage.sizeDelta;
		vec.x = PEN_BUTTON_WIDTH[m_setDot];
		vec.y = PEN_BUTTON_WIDTH[m_setDot];
		m_penImage.sizeDelta = vec;

		m_scene.KetteiSePlay();
		SelectOff();
	}

	// 色選択
	public void OnSetColor(int no)
	{
		m_setColor = m_colorSelectImage[no].color;
		m_colorImage.color = m_setColor;
		m_scene.KetteiSePlay();
		SelectOff();
	}

	// 戻る・進む用バッファクラスを次の場所へ
	void SetNextUndoClass()
	{
		UNDO_CLASS undo;

		// Picks the slot that receives a snapshot of the current image. When full, slot 0 moves to
		// the end and is reused while m_undoNum stays the same. After an undo, the redo history is
		// cut: for example m_undoNum 1 and m_undoMax 4 becomes 2 and 2, with slot 1 overwritten.
		// Otherwise the snapshot is appended.
		if(m_undoNum >= UNDO_MAX){
			undo = m_undoBuffer[0];
			for(int i=0; i<m_undoBuffer.Length-1; i++){
				m_undoBuffer[i] = m_undoBuffer[i+1];
			}
			m_undoBuffer[m_undoBuffer.Length-1] = undo;
		} else {
			if(m_undoNum < m_undoMax){
				m_undoMax = m_undoNum + 1;
				undo = m_undoBuffer[m_undoNum];
				m_undoNum++;
			} else {
				undo = m_undoBuffer[m_undoNum];
				m_undoMax++;
				m_undoNum++;
			}
		}
		// The snapshot is taken before the change, so it holds the image as it was before the
		// stroke.
		m_buffer[buffNo].CopyTo(undo.buffer, 0); 
		m_undoButton.interactable = true;
		m_redoButton.interactable = false;
	}


	// ドットをタッチした
	public void OnPointerDown(PointerEventData data)
	{
		// Only one pointer is tracked at a time. Ids below -1 are the right and middle mouse
		// buttons, so only touches and the left mouse button draw.
		if(m_touchFlag) return;
		if(data.pointerId < -1) return;

		SetNextUndoClass();

		m_touchId = data.pointerId;
		m_touchPos = ChangeImagePos(AliTouch.ChangeScreenPos(AliTouch.GetTouchPos(m_touchId)));
		m_touchPos.x = (int)m_touchPos.x;
		m_touchPos.y = (int)m_touchPos.y;
		// In hint mode, reached with the clear flag set and background 5, painting reveals the
		// hint image.
		if(GlobalData.IsFlag(GlobalData.FLAG_ID.FLAG_ID_CLEAR) && m_bgNo == 5){
			SetHintColorDot((int)m_touchPos.x, (int)m_touchPos.y);
		} else {
			SetColorDot((int)m_touchPos.x, (int)m_touchPos.y);
		}
		SetSaveImageColor(true);

		m_drawTexture.SetPixels(m_buffer[buffNo]);
		m_drawTexture.Apply();

		m_touchFlag = true;
	}

	// 画像内のタッチ位置を変換
	Vector2 ChangeImagePos(Vector2 pos)
	{
		// Recomputed on each call so the image's current position is used. Adding half the texture
		// size turns offsets from m_imagePos into 0-based pixel indices; a point at m_imagePos
		// maps to (128,128) on a 256x256 texture.
		m_imagePos = AliTouch.ChangeGamePos(m_image.gameObject);
		pos.x -= m_imagePos.x;
		pos.y -= m_imagePos.y;
		pos.x += m_drawTexture.width / 2;
		pos.y += m_drawTexture.height / 2;
		return pos;
	}

	// ピクセル色設定
	void SetColorDot(int cx, int cy)
	{
		// Paints a width-by-width square that starts width/2 left of and below the centre, clamped
		// to the texture. Example: width 4 at cy 10 covers rows 8 to 11, while at cy 1 the start
		// of -1 is clamped to 0, giving rows 0 to 2.
		int width = PEN_WIDTH[m_setDot];

		int cy1 = cy - width/2;		// 上
		int cy2 = cy1 + width;		// 下
		if(cy1 < 0) cy1 = 0;
		if(cy2 > m_drawTexture.height) cy2 = m_drawTexture.height;
		int cx1 = cx - width/2;		// 左
		int cx2 = cx1 + width;		// 右
		if(cx1 < 0) cx1 = 0;
		if(cx2 > m_drawTexture.width) cx2 = m_drawTexture.width;

		for(int y=cy1; y<cy2; y++){
			for(int x=cx1; x<cx2; x++){
				m_buffer[buffNo][x+(y*m_drawTexture.width)] = m_setColor;
			}
		}
	}

	// 線描画
	void SetColorLine(int sx, int sy, int ex, int ey)
	{
		// Steps one pixel at a time along the longer axis from the lower endpoint and interpolates
		// the other axis by integer division. Example: (0,0) to (4,2) gives dots at (1,0), (2,1),
		// (3,1) and (4,2); step 0 is not repainted.
		int w = sx-ex;	// 幅
		int h = sy-ey;	// 高さ

		if(w < 0)w = -w;
		if(h < 0)h = -h;

		// A zero-length move paints nothing.
		if(w == 0 && h == 0){
			return;
		}

		if(w < h){
			if(ey < sy){
				int zure;
				zure = sy;
				sy = ey;
				ey = zure;
				zure = sx;
				sx = ex;
				ex = zure;
			}
			for(int i=1; i<=h; i++){
				SetColorDot(sx+((ex-sx)*i/h), sy+i);
			}
		} else {
			if(ex < sx){
				int zure;
				zure = sy;
				sy = ey;
				ey = zure;
				zure = sx;
				sx = ex;
				ex = zure;
			}
			for(int i=1; i<=w; i++){
				SetColorDot(sx+i, sy+((ey-sy)*i/w));
			}
		}
	}

	// ヒント色設定
	void SetHintColorDot(int cx, int cy)
	{
		int width = PEN_WIDTH[m_setDot];

		int cy1 = cy - width/2;		// 上
		int cy2 = cy1 + width;		// 下
		if(cy1 < 0) cy1 = 0;
		if(cy2 > m_drawTexture.height) cy2 = m_drawTexture.height;
		int cx1 = cx - width/2;		// 左
		int cx2 = cx1 + width;		// 右
		if(cx1 < 0) cx1 = 0;
		if(cx2 > m_drawTexture.width) cx2 = m_drawTexture.width;

		for(int y=cy1; y<cy2; y++){
			for(int x=cx1; x<cx2; x++){
				// Opaque hint pixels are copied as they are, and only pixels with zero alpha take
				// the pen colour.
				Color c = m_hintBuffer[x+(y*m_drawTexture.width)];
				if(c.a == 0){
					c = m_setColor;
				}
				m_buffer[buffNo][x+(y*m_drawTexture.width)] = c;
			}
		}
	}

	// 線描画
	void SetHintColorLine(int sx, int sy, int ex, int ey)
	{
		int w = sx-ex;	// 幅
		int h = sy-ey;	// 高さ

		if(w < 0)w = -w;
		if(h < 0)h = -h;

		if(w == 0 && h == 0){
			return;
		}

		if(w < h){
			if(ey < sy){
				int zure;
				zure = sy;
				sy = ey;
				ey = zure;
				zure = sx;
				sx = ex;
				ex = zure;
			}
			for(int i=1; i<=h; i++){
				SetHintColorDot(sx+((ex-sx)*i/h), sy+i);
			}
		} else {
			if(ex < sx){
				int zure;
				zure = sy;
				sy = ey;
				ey = zure;
				zure = sx;
				sx = ex;
				ex = zure;
			}
			for(int i=1; i<=w; i++){
				SetHintColorDot(sx+i, sy+((ey-sy)*i/w));
			}
		}
	}

	// 課金が通った場合のメモ帳処理
	private void SetSaveKaihou()
	{
		// Called when the ad succeeds in phase 11 or the phase-13 countdown ends. It sets the save
		// flag, saves memo and game, restarts banners and returns to phase 0.
		GlobalData.SetMemoSaveFlag();
		m_adBg.SetActive(false);
		m_scene.StartMemoSave();
		m_scene.StartGameSave();

		m_scene.BannerStart();
		m_scene.TopBannerStart();

		SetSaveImageColor(false);

		m_phase = 0;
	}

	// 毎フレーム処理
	void Update()
	{
		// The whole drag until release is one stroke, covered by the single snapshot taken in
		// OnPointerDown.
		if(m_touchFlag){
			if(AliTouch.IsTouch(m_touchId)){
				Vector2 pos = ChangeImagePos(AliTouch.ChangeScreenPos(AliTouch.GetTouchPos(m_touchId)));
				pos.x = (int)pos.x;
				pos.y = (int)pos.y;
				if(pos.x != m_touchPos.x || pos.y != m_touchPos.y){
					if(GlobalData.IsFlag(GlobalData.FLAG_ID.FLAG_ID_CLEAR) && m_bgNo == 5){
						SetHintColorLine((int)m_touchPos.x, (int)m_touchPos.y, (int)pos.x, (int)pos.y);
					} else {
						SetColorLine((int)m_touchPos.x, (int)m_touchPos.y, (int)pos.x, (int)pos.y);
					}

					m_drawTexture.SetPixels(m_buffer[buffNo]);
					m_drawTexture.Apply();
				}
				// Saved even when unchanged, so the next frame's line starts where this one ended.
				m_touchPos = pos;
			}else{
				m_touchFlag = false;
			}
		}

		int no;
		switch(m_phase)
		{
		// GetWindowSelectButton returns 0 for yes and 1 for no; any other value keeps the phase
		// waiting for an answer.
		case 1:
			no = m_scene.GetWindowSelectButton();
			if(no == 0){
				SetNextUndoClass();
				m_initBuffer.CopyTo(m_buffer[buffNo], 0);
				m_drawTexture.SetPixels(m_buffer[buffNo]);
				m_drawTexture.Apply();
				m_phase = 0;
				SetSaveImageColor(true);
			}
			else if(no == 1){
				m_phase = 0;
			}
			break;
		case 10:	// 購入確認で課金処理へ
			no = m_scene.GetWindowSelectButton();
			if(no == 0){
				m_scene.BannerStop();
				m_adNum.text = "";
				m_adBg.SetActive(true);
				m_scene.StartAd();
				m_phase++;
			}
			else if(no == 1){
				m_phase = 0;
			}
			break;
		case 11:	// 課金ウィンドウの確認
			// Once the ad stops, success unlocks saving; failure moves to phase 12 and starts the
			// fallback banner.
			if(m_scene.IsStopAd()){
				if(m_scene.IsSuccessAd()){	// 課金成功
					SetSaveKaihou();
				} else {					// 課金失敗
					m_phase++;
					m_scene.BannerStart();
					m_scene.MyBannerStart();
				}
			}
			break;
		case 12:	// マイバナー再生？
			// Watching to the end starts the countdown at 40, while stopping partway shows a
			// message and abandons the unlock.
			if(m_scene.IsMyBannerSuccess()){	// 終わりまで見た
				m_timer = 0;
				m_phase++;
				m_adNum.text = "" + (AD_TIME_MAX-(int)m_timer);
			} else if(m_scene.IsMyBannerStop()){	// 途中で止まった
				m_scene.BannerStop();
				m_scene.MyBannerStop();

				m_scene.StartWindow(GlobalData.GetStringData("ST_MENU001"), 0, null);			// 有料コンテンツなので、ウィンドウ表示

				m_adBg.SetActive(false);
				m_phase = 0;
			}
			break;
		case 13:	// "あと　くらい"のカウントダウン
			{
			// The text changes only when the whole-second value changes. At 0.5 s both values are
			// 40, at 1.0 s it shows 39, and the unlock fires when (int)m_timer reaches 41, giving
			// -1.
			int old = AD_TIME_MAX-(int)m_timer;
			m_timer += Time.deltaTime;
			int now = AD_TIME_MAX-(int)m_timer;
			if(old != now){
				if(now < 0){
					m_scene.BannerStop();
					m_scene.MyBannerStop();
					SetSaveKaihou();
				} else {
					m_adNum.text = "" + now;
				}
			}
			}
			break;
		case 20:	// 背景完成処理
			no = m_scene.GetWindowSelectButton();
			// After a yes, the snapshot is taken before the camera output replaces the current
			// slot.
			if(no == 0){
				SetNextUndoClass();
				m_renderCamera.SetActive(true);
				m_renderMemo = 1;
				m_phase = 0;
			}
			else if(no == 1){
				m_phase = 0;
			}
			break;
		}

		// Step 1 only advances. The capture is read on the next Update, which gives the enabled
		// camera a frame to render into m_renderTexture.
		if(m_renderMemo > 0){
			switch(m_renderMemo)
			{
			case 1:
				m_renderMemo++;
				break;
			case 2:
				RenderTexture originRenderTexture = RenderTexture.active;
				RenderTexture.active = m_renderTexture;
				// ReadPixels copies from RenderTexture.active, so the active target is switched
				// here and restored afterwards.
				m_drawTexture.ReadPixels(new Rect(0,0,m_renderTexture.width,m_renderTexture.height), 0, 0);
				m_drawTexture.Apply();
				m_drawTexture.GetPixels().CopyTo(m_buffer[buffNo], 0);
				RenderTexture.active = originRenderTexture;
				m_renderCamera.SetActive(false);
				SetSaveImageColor(true);
				m_renderMemo = 0;
				break;
			}
		}
	}

	void SetSaveImageColor(bool change)
	{
	}

	// ファイル選択ボタン
	public void OnSaveFileNo(int no)
	{
		// The snapshots belong to the previous slot, so switching slots resets undo and redo
		// before loading the new slot into the texture.
		m_undoMax = m_undoNum = 0;
		buffNo = no;
		m_undoButton.interactable = false;
		m_redoButton.interactable = false;
		SetBuffer();
		m_scene.KetteiSePlay();
		SelectOff();
	}

	// 戻る
	private void OnUndoButton()
	{
		if(m_undoNum <= 0){
			return;
		}

		m_scene.CursorSePlay();

		// At the top of the history, the current image is first saved so redo can return to it,
		// which is why there are two decrements. Example: after two strokes (2,2), this saves slot
		// 2 to give (3,3), then slot 1, the image before stroke 2, is restored.
		if(m_undoNum >= m_undoMax){
			SetNextUndoClass();
			m_undoNum--;	// なぜかバッファ２つ分使用するので
		}
		
		m_undoNum--;
		m_undoBuffer[m_undoNum].buffer.CopyTo(m_buffer[buffNo], 0);
		m_drawTexture.SetPixels(m_buffer[buffNo]);
		m_drawTexture.Apply();

		if(m_undoNum <= 0){
			m_undoButton.interactable = false;
		}
		m_redoButton.interactable = true;
	}

	// 進む
	private void OnRedoButton()
	{
		// Redo restores the next snapshot; after the undo example above, slot 2 brings back the
		// image from after stroke 2.
		if(m_undoNum+1 >= m_undoMax){
			return;
		}
		m_scene.CursorSePlay();

		m_undoNum++;
		m_undoBuffer[m_undoNum].buffer.CopyTo(m_buffer[buffNo], 0);
		m_drawTexture.SetPixels(m_buffer[buffNo]);
		m_drawTexture.Apply();

		m_undoButton.interactable = true;

		if(m_undoNum+1 >= m_undoMax){
			m_redoButton.interactable = false;
		}
	}

	public void OnAlphaChange()
	{
		m_scene.CursorSePlay();
		Color col = m_image.color;
		// Toggles the memo image between fully opaque and the lowered alpha; the 0.8 threshold
		// picks the direction.
		if(col.a < 0.8f){
			col.a = 1;
			m_alphaText.text = GlobalData.GetStringData("ST_MENU029");
		} else {
			col.a = 0.6627451f;
			m_alphaText.text = GlobalData.GetStringData("ST_MENU028");
		}
		m_image.color = col;
	}
}

//------------------------------------------
// イベントの設定
//------------------------------------------
public class MemoEvent : EventTrigger 
{
	// ユーザデータ設定
	Memo m_object;
	/// <summary>
	/// Registered by Memo.Start; until then, OnPointerDown ignores pointer events.
	/// </summary>
	public void SetItemObject(Memo obj)
	{
		m_object = obj;
	}

	// ドットをタッチした
	public override void OnPointerDown(PointerEventData data)
	{
		if(m_object != null){
			m_object.OnPointerDown(data);
		}
	}
}
