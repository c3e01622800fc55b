/*
 * Base for entries in the inventory list. ItemList calls SetId in its Start, finds entries by
 * GetId and calls StartDraw when an item is added. Subclasses override StartDraw and OnClick.
 */
using UnityEngine;

public class ItemListObject : MonoBehaviour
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

	//-----------------
	public virtual void StartDraw( ){
		return ;
	}

	//IDを設定（名前から取る）
	public void SetId(){
		// The id is the number in the last three characters of the name, for example Item_007
		// gives 7.
		id = int.Parse(name.Substring(name.Length - 3));
		return ;
	}

	public int GetId( ){
		return id;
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
