/*
 * Base for objects shown in the item detail window. It keeps the scene passed to SetScene, reads
 * its id from its GameObject name and offers sound helpers that need that scene. Subclasses
 * override StartDraw and OnClick.
 */
using UnityEngine;

public class ItemDetailObject : MonoBehaviour
{

	private	int	id;

	protected GameMainScene m_scene ;

	protected void OnDestroy(){
		m_scene = null;
		return;
	}

	//シーンを預かる
	public void SetScene( GameMainScene scene ){
		m_scene = scene;
		return ;
	}

	protected void Start()
	{
	}

	//IDを設定（名前から取る）
	public void SetId(){
		// Takes the last three characters of the name, so Item_012 gives 12; int.Parse throws if
		// they are not digits.
		id = int.Parse(name.Substring(name.Length - 3));
		return ;
	}

	public int GetId( ){
		return id;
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

	void Update()
	{

	}


	//================= サウンド系

	//ボタンのSE
	protected void PlayClickSe(){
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
