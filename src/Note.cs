/*
 * Pages through a multi-page note. StartDraw shows only page 0, and OnClick(left) moves one page
 * back or forward, stopping silently at either end.
 */
using UnityEngine;
using UnityEngine.UI;

public class Note : ItemDetailObject
{
	public GameObject[]	m_page;
	public Text m_text;
	private int no;

	protected void Start(){
		// GlobalData strings must be loaded before Start runs, otherwise the text is empty.
		m_text.text = GlobalData.GetStringData("ST_INFO_114");
	}

	public override void StartDraw(){
		no = 0;

		m_page[0].SetActive( true );
		for( int i =1; i < m_page.Length; i++ ){
			m_page[i].SetActive( false );
		}

		return;
	}

	public void OnClick( bool left ){
		base.OnClick();

		if( left ){
			if( no <= 0 ){
				//そのまま
				return;
			}
		}else{
			if( no >= m_page.Length-1 ){
				//そのまま
				return;
			}
		}
		if( no < m_page.Length ){
			m_page[no].SetActive( false );
		}
		if( left ){
			no--;
		}else{
			no++;
		}
		if( no < m_page.Length ){
			m_page[no].SetActive( true );
		}
		m_scene.SEPlay( GLOBAL_SE_DEFINE.GLOBAL_SE_MAGAZINE_NO );
		return;
	}

}
