/*
 * Shows a hidden page on the first click after StartDraw, and plays the magazine sound only on
 * that reveal.
 */
using UnityEngine;

public class Book : ItemDetailObject
{
	public GameObject	m_page;

	public override void StartDraw(){

		m_page.SetActive( false );

		return;
	}

	public override void OnClick(){
		base.OnClick();

		if( !m_page.activeSelf ){
			m_page.SetActive( true );

			m_scene.SEPlay( GLOBAL_SE_DEFINE.GLOBAL_SE_MAGAZINE_NO );
		}

		return;
	}

}
