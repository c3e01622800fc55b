using UnityEngine;

/// <summary>
/// Base for main-screen item objects. It has no id and needs SetScene before any click or sound.
/// </summary>
public class ItemMainObject : MonoBehaviour
{

	protected GameMainScene m_scene ;

	protected void OnDestroy(){
		// Drops the scene reference, so later sound calls on this object would find it null.
		m_scene = null;
		return;
	}

	//シーンを預かる
	public void SetScene( GameMainScene scene ){
		m_scene = scene;
		return ;
	}

	// Use this for initialization
	protected void Start()
	{

	}

	//-----------------
	public virtual void StartDraw( ){
		return ;
	}
	//クリックされた時の処理
	public virtual void OnClick()
	{
		return ;
	}

	// Update is called once per frame
	void Update()
	{

	}


	//================= サウンド系

	//ボタンのSE
	protected void PlayClickSe(){
		// Uses the scene's sound player, so m_scene must be set.
		m_scene.SEPlay( GLOBAL_SE_DEFINE.GLOBAL_SE_OK_NO );
		return ;
	}

	//カーソルが重なっているSE
	public void PlayCursorSe(){
		m_scene.SEPlay( GLOBAL_SE_DEFINE.GLOBAL_SE_CURSOR_NO );
		return ;
	}

	//再生ボタンを押した時のSE
	protected void PlaySe( AudioClip data ){
		m_scene.SEPlay( data );
		return ;
	}


}
