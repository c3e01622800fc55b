/*
 * Runs the paged inventory bar. Start collects the item objects under the Item child and the slot
 * transforms under m_listImage. m_listId keeps owned item ids in the order they were added, and
 * ListPageChange moves the objects for the current page into the slots. Adding, deleting or paging
 * always clears the selection. OnListClick either selects an item or toggles the scene's detail
 * window for it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemList : MonoBehaviour
{
	public GameObject	m_selectImage;

	public GameObject	m_leftButton;
	public GameObject	m_rightButton;

	//一覧表示のオブジェクトを管理
	public GameObject			m_listImage;
	private ItemListObject[] 	m_listObject;

	//一覧の置き場
	private List<Transform>		m_listListParent = new List<Transform>();

	//その時に取っているアイテムのID一覧
	private List<int>			m_listId = new List<int>();

	private int 		m_page;
	/// <summary>
	/// Start overwrites this with the number of slot children under m_listImage, so 4 applies only
	/// before Start runs.
	/// </summary>
	private int 		ITEM_LIST_MAX = 4;

	/// <summary>
	/// -1 means nothing is selected; otherwise this holds an item id, not a slot index.
	/// </summary>
	private int			m_selectId = -1;						//	選択しているアイテムID

	//選択しているアイテム番号取得
	public int GetSelectId()
	{
		return m_selectId;
	}


	//呼び出し元のシーンを預かる
	private GameMainScene 	m_scene;
	public void SetScene( GameMainScene scene ){
		m_scene = scene;
	}

	void Start ()
	{
		Transform packageChild = transform.Find("Item");
		m_listObject = new ItemListObject[packageChild.childCount];
		for( int i  = 0; i < packageChild.childCount; i++ ){
			m_listObject[i] = packageChild.GetChild(i).GetComponent<ItemListObject>();
			m_listObject[i].gameObject.SetActive(false);
			m_listObject[i].SetId();
		}
		ITEM_LIST_MAX = m_listImage.transform.childCount;

		//一覧の置き場を取得
		for( int i = 0; i < ITEM_LIST_MAX; i++ ){
			Transform listParent = m_listImage.transform.GetChild( i );
			m_listListParent.Add( listParent );
		}

		LRButtonInteractable(false);
		m_selectImage.SetActive(false);

		return;
	}

	public void Reset()
	{
		m_selectId = -1;
		m_selectImage.SetActive(false);
		for( int i = 0; i < m_listObject.Length; i++ ){
			m_listObject[i].gameObject.SetActive(false);
		}

		m_listId.Clear();

		LRButtonInteractable(false);

		return;
	}

	//LRボタンの操作可能設定
	private void LRButtonInteractable( bool setFlag ){
		m_rightButton.GetComponent<UnityEngine.UI.Button>().interactable = setFlag;
		m_leftButton.GetComponent<UnityEngine.UI.Button>().interactable = setFlag;
	}

	/// <summary>
	/// Duplicates are ignored. An id with no matching object is still kept and uses a slot
	/// position, but that slot stays empty.
	/// </summary>
	public void AddItemList( int itemId ){
		for( int i = 0; i < m_listId.Count; i++ ){
			if( m_listId[i] == itemId ){
				return ;
			}
		}
		m_listId.Add( itemId );
		ItemListObject plo = GetItemListObject( itemId );
		if( plo != null ){
			plo.StartDraw();
		}

		ListPageChange( m_page );

		// The left and right buttons turn on only once the list no longer fits one page, for
		// example 5 items with 4 slots.
		if( m_listId.Count > ITEM_LIST_MAX ){
			LRButtonInteractable(true);
		}
		return ;
	}

	public void DeleteItemList( int itemId ){
		m_selectId = -1;
		m_selectImage.SetActive(false);
		m_listId.Remove( itemId );

		ListPageChange( m_page );

		if( m_listId.Count <= ITEM_LIST_MAX ){
			LRButtonInteractable(false);
		}

		return ;
	}

	void Update()
	{

	}
	//	LボタンRボタン処理
	public void OnLRButtonClick( bool left )
	{
		m_scene.SEPlay( GLOBAL_SE_DEFINE.GLOBAL_SE_CURSOR_NO );

		int page = m_page;
		// Integer division gives the last page index: 9 items with 4 slots gives (9-1)/4 = 2, so
		// pressing left on page 0 wraps to page 2. With no items it gives 0.
		int maxPage = ( m_listId.Count - 1 ) / ITEM_LIST_MAX;
		if( left ){
			page--;
			if( page < 0 ){
				page = maxPage;
			}
		}else{
			page++;
			if( page > maxPage ){
				page = 0;
			}
		}

		ListPageChange(page);
		return ;
	}
	private void ListPageChange( int page )
	{
		m_selectId = -1;
		m_selectImage.SetActive(false);

		for( int i = 0; i < m_listObject.Length; i++ ){
			m_listObject[i].gameObject.SetActive(false);
		}

		// Falls back to page 0 when the page starts past the end, for example page 2 after a
		// delete leaves 8 items with 4 slots (4*2 = 8).
		if( ITEM_LIST_MAX * page >= m_listId.Count ){
			page = 0;
		}
		m_page = page;

		for( int i = 0; i < ITEM_LIST_MAX; i++ ){
			int no = m_page * ITEM_LIST_MAX + i;
			if( no >= m_listId.Count ){
				break;
			}

			ItemListObject plo = GetItemListObject( m_listId[no] );
			if( plo != null ){
				// Passing false keeps the object's local layout, so it takes its position from the
				// slot.
				plo.transform.SetParent( m_listListParent[i], false );
				plo.gameObject.SetActive(true);
			}
		}

		return ;
	}


	//IDからアイテムオブジェクトを取得
	public ItemListObject GetItemListObject( int itemId )
	{
		for( int i = 0; i < m_listObject.Length; i++ ){
			if( m_listObject[i].GetId() == itemId ){
				return m_listObject[i];
			}
		}
		return null;
	}

	//リストの中の画像がクリックされた
	public void OnListClick( int no )
	{

		// no is the slot index on the current page and becomes a list position here; clicks on
		// empty slots do nothing.
		int checkNo = m_page * ITEM_LIST_MAX + no;
		if( checkNo >= m_listId.Count ){
			return ;
		}

		// A second click on the selected item closes the detail window if it already shows that
		// item. Otherwise it opens the window and plays the decision sound only when
		// StartDetailWindow reports success.
		if( m_selectId == m_listId[checkNo] ){
			//クリックしたものが、現在選択中のアイテムだった場合
			if( m_selectId == m_scene.GetDetailWindowItemId() ){
				//	詳細ダイアログが表示されているならそれを外す
				m_scene.CloseDetailWindow();
			}else{
				//	詳細ダイアログが表示されていないならそれを表示する
				if( m_scene.StartDetailWindow( (GameMainScene.ITEM_ID)m_selectId ) ){
					m_scene.KetteiSePlay();
				}
			}
			return ;
		}

		//現在のアイテムを設定
		m_selectId = m_listId[checkNo];
		m_selectImage.SetActive(true);
		m_selectImage.transform.SetParent( m_listListParent[no], false );

		//	決定音
		m_scene.KetteiSePlay();

		return ;
	}

}
