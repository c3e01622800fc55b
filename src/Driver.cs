/*
 * Combines the two driver parts. Clicking this part while the selected inventory item equals the
 * part id picked by no replaces both parts with the whole driver, opens its detail window, sets
 * the driver flag and then starts a save, so the save includes the flag.
 */
using UnityEngine;

public class Driver : ItemDetailObject
{
	//0はもちて、1は棒
	public int no;

	public override void OnClick(){
		base.OnClick();

		// もちて version
		GameMainScene.ITEM_ID id = GameMainScene.ITEM_ID.ITEM_ID_DRIVER_MOCHITE;
		// Any nonzero no selects the BOU part, so 2 behaves the same as 1.
		if( no != 0 ){
			// ボウ version
			id = GameMainScene.ITEM_ID.ITEM_ID_DRIVER_BOU;
		}
		if( m_scene.GetSelectItem() == id ){
			m_scene.KetteiSePlay();
			//両方のアイテムを取る
			m_scene.UnsetItemList(GameMainScene.ITEM_ID.ITEM_ID_DRIVER_BOU );
			m_scene.UnsetItemList(GameMainScene.ITEM_ID.ITEM_ID_DRIVER_MOCHITE );

			//アイテムを足す
			m_scene.SetItemList(GameMainScene.ITEM_ID.ITEM_ID_DRIVER);

			//アイテム詳細のダイアログを起動
			m_scene.StartDetailWindow(GameMainScene.ITEM_ID.ITEM_ID_DRIVER);

			//ドライバーを入手したフラグを立てる
			GlobalData.SetFlag(GlobalData.FLAG_ID.FLAG_ID_DRIVER_GET);
			m_scene.StartGameSave();
		}
		return;
	}

}
