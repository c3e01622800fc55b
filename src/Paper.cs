/*
 * Reveals a hidden page on the first click after StartDraw, and plays the paper-open sound only
 * then.
 */
using UnityEngine;
using UnityEngine.UI;

public class Paper : ItemDetailObject
{
	public GameObject	m_page;

	protected void Start(){

	}

	public override void StartDraw(){

		m_page.SetActive( false );

		return;
	}

	public override void OnClick(){
		base.OnClick();

		if( !m_page.activeSelf ){
			m_page.SetActive( true );

			m_scene.SEPlay( GLOBAL_SE_DEFINE.GLOBAL_SE_PAPER_OPEN_NO );
		}

		return;
	}

}
