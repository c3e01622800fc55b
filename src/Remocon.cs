/*
 * Drives the remote's detail view from clicks. The first click shows the back, and later clicks
 * open or close the lid. A click while the lid is open and the battery item is selected inserts
 * the battery, sets its flag and saves.
 */
using UnityEngine;

public class Remocon : ItemDetailObject
{
	public GameObject m_ura;
	public GameObject m_futa;
	public GameObject m_denchi;

	protected void Start(){

	}

	public override void StartDraw(){

		m_futa.SetActive(false);
		m_ura.SetActive(false);
		// The battery image follows the saved flag, so an inserted battery stays shown when the
		// detail window opens again.
		m_denchi.SetActive(GlobalData.IsFlag(GlobalData.FLAG_ID.FLAG_ID_DENCHI_SET));
		return ;
	}


	public override void OnClick(){
		base.OnClick();

		//裏面を表示していなかったら一度裏面を表示するだけ
		if( m_ura.activeSelf ){
			//裏面を表示している場合

			//蓋を開けているか？
			if( m_futa.activeSelf ){
				//蓋が開いている場合
				//電池ののアイテムを選択しているか？
				if( m_scene.GetSelectItem() == GameMainScene.ITEM_ID.ITEM_ID_DENCHI ){
					m_scene.UnsetItemList(GameMainScene.ITEM_ID.ITEM_ID_DENCHI );
					GlobalData.SetFlag( GlobalData.FLAG_ID.FLAG_ID_DENCHI_SET );
					m_scene.StartGameSave();
					m_denchi.SetActive(true);
				}else{
					//蓋を閉める
					m_futa.SetActive(false);
				}
			}else{
				//蓋が閉まっている場合
				//蓋を開く
				m_futa.SetActive(true);
			}
			m_scene.KetteiSePlay();
		}else{
			//	決定音
			m_scene.KetteiSePlay();
			//裏面を表示していない場合
			//裏面を表示する
			m_ura.SetActive(true);
		}
		return ;
	}

}
