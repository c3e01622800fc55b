using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Settings panel: BGM and SE switches, which take effect at once and go into the next save.
/// </summary>
public class Menu : MonoBehaviour
{
	public Text	m_bgmText;
	public Text	m_seText;

	private ParentScene	m_scene;

	// メニューを開く
	public void MenuStart( ParentScene scene, bool game )
	{
		m_scene = scene;
		ChangeText();
		gameObject.SetActive( true );
	}

	// 現在の言語でラベルを設定
	public void ChangeText()
	{
		m_bgmText.text = GlobalData.GetStringData( GlobalData.GetBGM() ? "ST_MENU010" : "ST_MENU011" );
		m_seText.text = GlobalData.GetStringData( GlobalData.GetSE() ? "ST_MENU012" : "ST_MENU013" );
	}

	public void OnBGMButton()
	{
		GlobalData.SetBGM( !GlobalData.GetBGM() );
		m_scene.BGMRestart();
		m_scene.KetteiSePlay();
		ChangeText();
	}

	public void OnSEButton()
	{
		GlobalData.SetSE( !GlobalData.GetSE() );
		m_scene.KetteiSePlay();
		ChangeText();
	}

	public void OnCloseButton()
	{
		m_scene.CancelSePlay();
		gameObject.SetActive( false );
	}
}
