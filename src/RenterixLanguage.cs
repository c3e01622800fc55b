using UnityEngine;

/// <summary>
/// g_lang is the device's language. The texts follow the chosen language, NON meaning the device's.
/// </summary>
public static class RenterixLanguage
{
	public enum RENTERIX_LANGUAGE
	{
		RENTERIX_LANGUAGE_NON,
		RENTERIX_LANGUAGE_JA,
		RENTERIX_LANGUAGE_EN,
	}

	// 端末の言語
	public static RENTERIX_LANGUAGE g_lang = (Application.systemLanguage == SystemLanguage.Japanese)
		? RENTERIX_LANGUAGE.RENTERIX_LANGUAGE_JA : RENTERIX_LANGUAGE.RENTERIX_LANGUAGE_EN;

	// 文言の言語
	private static RENTERIX_LANGUAGE g_textLang = g_lang;

	public static void ChangeLang( RENTERIX_LANGUAGE lang )
	{
		if( lang == RENTERIX_LANGUAGE.RENTERIX_LANGUAGE_NON ){
			g_textLang = g_lang;
		}else{
			g_textLang = lang;
		}
	}

	// 文字列テーブルの列名
	public static string GetLanguageName()
	{
		if( g_textLang == RENTERIX_LANGUAGE.RENTERIX_LANGUAGE_JA ){
			return "ja";
		}
		return "en";
	}
}
