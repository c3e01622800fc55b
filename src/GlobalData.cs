/*
 * Holds process-wide game state in static fields: the current SaveData that every setter and
 * getter here reads and writes, a first-title marker, and the localized string tables. Strings
 * load in two steps. Init starts reading the string file, then IsLoad is polled until it parses
 * the file into a general list keyed by string id and a help list keyed by number. ChangeLanguage
 * later rebuilds both lists from the kept file, and GetStringData and GetHelpStringData search
 * them. GetSaveBin and SetSaveData move the whole save state to and from the byte form defined in
 * SaveData.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GlobalData
{

	/// <summary>
	/// SetSaveData replaces this object, so later calls read the new one, and GetSaveBin serializes
	/// whatever it holds at that moment.
	/// </summary>
	private static SaveData	g_saveData	= new SaveData();
	/// <summary>
	/// Not stored in SaveData, so it starts true on each launch and only SetTitleFirst changes it.
	/// </summary>
	private static bool		g_titleFirst = true;
	/// <summary>
	/// Non-null only between Init and the IsLoad call that parses it; IsLoad then hands the object
	/// to g_stringDataFileTaihi and clears this field.
	/// </summary>
	private static RenterixJsonFile g_stringDataFile = null;
	/// <summary>
	/// Keeps the parsed file after loading, so ChangeLanguage can read another language column
	/// without reading the file again.
	/// </summary>
	private static RenterixJsonFile g_stringDataFileTaihi = null;

	/// <summary>
	/// One string-table entry. id holds a string for general text and a boxed int for help text,
	/// and each lookup casts it back to that type.
	/// </summary>
	private class StringData{
		public object	id;
		public string	data;

		public StringData( object _id, string _data ){
			id = _id;
			data = _data;
		}
	}

	/// <summary>
	/// Both lists are filled in file order. A repeated id is stored twice, and the lookups return
	/// the first match.
	/// </summary>
	private static List<StringData> g_helpStringData = new List<StringData>();
	private static List<StringData> g_stringData = new List<StringData>();

	/// <summary>
	/// Produces the 37-byte record laid out by SaveData.SaveDataToByte from the current state.
	/// </summary>
	public static byte[] GetSaveBin()
	{
		return SaveData.SaveDataToByte(g_saveData);
	}
	/// <summary>
	/// Stores the given object itself rather than copying its fields, so the caller's object stays
	/// shared with this class.
	/// </summary>
	public static void SetSaveData( SaveData data )
	{
		g_saveData = data;
		return;
	}

	public static void SetBGM( bool bgm )
	{
		g_saveData.bgm = bgm;
		return;
	}

	public static bool GetBGM()
	{
		return g_saveData.bgm;
	}

	public static void SetSE( bool se )
	{
		g_saveData.se = se;
		return;
	}

	public static bool GetSE()
	{
		return g_saveData.se;
	}

	public static void SetFps( int fps )
	{
		g_saveData.fps = fps;
		return;
	}

	public static int GetFps( )
	{
		return g_saveData.fps;
	}

	/// <summary>
	/// Each value is the index passed to RenterixMain's bit helpers for SaveData.flag, and that
	/// array is saved as raw bytes. Renumbering an existing entry therefore changes what old saves
	/// mean. New entries go before FLAG_MAX.
	/// </summary>
	public enum FLAG_ID{
		FLAG_ID_NON = -1,

		FLAG_ID_BG004_CLEAR				=  0,			//"BG004の左のこぶしが２回出現した請求"
		FLAG_ID_BG003_OPEN				=  1, 			//"BG003のカギのかかったチェストが開いた"
		FLAG_ID_BG003_ITEM				=  2, 			//"BG003のカギのかかったチェストからアイテムが取れた"
		FLAG_ID_BG020_CLEAR				=  3, 			//"BG020の同じ数珠ホルダーがある部屋に行った"
		FLAG_ID_BG017_TOP_OPEN			=  4, 			//"BG017の左上厨房収納箱が開いた"
		FLAG_ID_BG017_TOP_ITEM			=  5, 			//"BG017の左上厨房収納箱からアイテムが取れた"
		FLAG_ID_BG014_SET_ITEM			=  6, 			//"BG014の祭壇側面ボタンから出てきた数珠をセットした"
		FLAG_ID_BG018_CLEAR				=  7, 			//"BG018の２回ぶんおいしいを請求した"
		FLAG_ID_BG017_BOTTOM_OPEN		=  8, 			//"BG017の左下厨房収納箱が開いた"
		FLAG_ID_BG017_BOTTOM_ITEM		=  9, 			//"BG017の左下厨房収納箱からアイテムが取れた"
		FLAG_ID_DRIVER_GET				= 10, 			//"ドライバーが手に入った"
		FLAG_ID_BG027_SET_ITEM			= 11, 			//"BG027の扉奥の鍵穴にドライバーをセットしてスイッチを押した"
		FLAG_ID_BG019_CLEAR				= 12, 			//"BG019のドライバーで開けた蓋を３回押した"
		FLAG_ID_BG017_CENTER_OPEN		= 13, 			//"BG017の左中央厨房収納箱が開いた"
		FLAG_ID_BG017_CENTER_ITEM		= 14, 			//"BG017の左中央厨房収納箱からアイテムが取れた"
		FLAG_ID_BG009_SET_ITEM			= 15, 			//"BG009の壁中央のボタンを押して出てきた十字架をセットした"
		FLAG_ID_BG011_ITEM				= 16, 			//"BG011の鍵付ボックスからアイテムが取れた"
		FLAG_ID_BG001_CLEAR				= 17, 			//"BG001の２回左ドアが開いた"
		FLAG_ID_BG060_CLEAR				= 18,			//"BG060の溶けたキャンディの絵を３回見た"
		FLAG_ID_BG025_TOP_OPEN			= 19, 			//"BG025の上段のルビーが見えるドアに行った"
		FLAG_ID_BG025_TOP_ITEM			= 20, 			//"BG025の上段からアイテムが取れた"
		FLAG_ID_BG061_CLEAR				= 21,			//"BG061のパラダイスの絵を３回見た"
		FLAG_ID_BG025_CENTER_OPEN		= 22, 			//"BG025の左中段の溶けたキャンディ風扉が開いた"
		FLAG_ID_BG025_CENTER_ITEM		= 23, 			//"BG025の左中段からアイテムが取れた"
		FLAG_ID_DENCHI_SET				= 24, 			//"リモコンに電池を入れた"
		FLAG_ID_BG005_SET_ITEM			= 25, 			//"BG005の操作盤にリモコンを挿した"
		FLAG_ID_BG030_CLEAR				= 26,			//"BG030の聖天の画像を３回見た"
		FLAG_ID_BG029_OPEN				= 27, 			//"BG029の本棚の中の金庫が開いた"
		FLAG_ID_BG029_ITEM				= 28, 			//"BG029の本棚の中の金庫からアイテムが取れた"
		FLAG_ID_BG013_SET_ITEM			= 29, 			//"BG013の貯水槽でサイコロを入手した"
		FLAG_ID_BG012_CLEAR				= 30,			//"BG012の料理人にベルの音で面白い事を言わせた"
		FLAG_ID_BG038_CLEAR				= 31,			//"BG038の甚吉の人形が並べられた小部屋に行たた後、入り口から甚吉本人が現れた"
		FLAG_ID_BG037_OPEN				= 32, 			//"BG037の甚吉の机が開いた"
		FLAG_ID_BG037_ITEM				= 33, 			//"BG037の甚吉の机からアイテムが取れた"
		FLAG_ID_BG050_CLEAR				= 34,			//"BG050の溶けたキャンディの絵を３回見た"
		FLAG_ID_BG044_OVEN_OPEN			= 35, 			//"BG044の溶けたキャンディ風オーブンを開けた"
		FLAG_ID_BG048_CLEAR				= 36,			//"BG048の愛されてるねって１回目の請求に２回正解した"
		FLAG_ID_BG044_TOP_R_OPEN		= 37, 			//"BG044の右上厨房収納箱が開いた"
		FLAG_ID_BG044_TOP_R_ITEM		= 38, 			//"BG044の右上厨房収納箱からアイテムが取れた"
		FLAG_ID_BG034_SET_ITEM			= 39, 			//"BG034のサンダルを履いて甚吉本人から見つからずにサンダルを返却した"
		FLAG_ID_BG033_CLEAR				= 40,			//"BG033の甚吉の絵を２回見た後、入り口から甚吉本人が現れた"
		FLAG_ID_BG056_CLEAR				= 41,			//"BG056のスープの絵を３回見た"
		FLAG_ID_BG055_OPEN				= 42, 			//"BG055の右戸棚厨房収納箱が開いた"
		FLAG_ID_BG055_ITEM				= 43, 			//"BG055の右戸棚厨房収納箱からアイテムが取れた"
		FLAG_ID_BG053_SET_ITEM			= 44, 			//"BG053の窓枠の右側のフックにアイテムをセットした"
		FLAG_ID_BG002_SET_ITEM			= 45, 			//"BG002の斧・剣を取り、斧を蛇口にセットした"
		FLAG_ID_BG054_CLEAR				= 46,			//"BG054の甚吉の絵を３回見た"
		FLAG_ID_BG053_CLEAR				= 47,			//"BG053の窓枠右側のフックを２回クリックした"
		FLAG_ID_BG045_CLEAR				= 48,			//"BG045の帽子を被せるのに２回失敗した"
		FLAG_ID_BG044_BOTTOM_OPEN		= 49, 			//"BG044の下段の厨房収納箱が開いた"
		FLAG_ID_BG044_BOTTOM_ITEM		= 50, 			//"BG044の下段の厨房収納箱からアイテムが取れた"
		FLAG_ID_BG036_SET_ITEM			= 51, 			//"BG036の裏模様に描かれたとおりの道順で裏ボタンを押し、出てきたアイテムをセットした"
		FLAG_ID_BG036_ITEM				= 52, 			//"BG036の２行目の棚からアイテムが取れた"
		FLAG_ID_BG021_ITEM				= 53,			//"BG021の逃亡前の翔子の描いた絵を手に入れた"
		FLAG_ID_BG021_ITEM2				= 54,			//"BG021の翔子にまつわるもの２つ目手に入れた"
		FLAG_ID_BG051_ITEM				= 55, 			//"BG051の２行目の棚からアイテムが取れた"
		FLAG_ID_GLASS_WATER				= 56,			//"栄養ドリンクに水を混ぜた"
		FLAG_ID_BG047_CLEAR				= 57,			//"BG047の栄養ドリンクのグラスに水を混ぜた"
		FLAG_ID_BG044_TOP_L_OPEN		= 58, 			//"BG044の左上厨房収納箱が開いた"
		FLAG_ID_BG044_TOP_L_ITEM		= 59, 			//"BG044の左上厨房収納箱からアイテムが取れた"
		FLAG_ID_BG046_SET_ITEM			= 60, 			//"BG046の払い終えた怒りの請求をレジスターにセットした"
		FLAG_ID_BG062_CLEAR				= 61,			//"BG062の若い頃の甚吉の絵を１回見た後、入り口から甚吉本人が現れた"
		FLAG_ID_BG025_BOTTOM_OPEN		= 62, 			//"BG025の下段の厨房収納箱が開いた"
		FLAG_ID_BG025_BOTTOM_ITEM		= 63, 			//"BG025の下段からアイテムが取れた"
		FLAG_ID_BG035_SET_ITEM			= 64, 			//"BG035の金庫に甚吉の本当の請求金額を入れて▼6を入力し、出てきたアイテムをセットした"
		FLAG_ID_BG033_CLEAR2			= 65,			//"BG033の甚吉の絵を２回見た後、BG030 -22222 bgカラーアウト- 完全に黒に染まるに進んでBG001に戻ってきた所"
		FLAG_ID_CLEAR					= 66,			//"結婚式場から生還してエンドロールが終わり、タイトルへ戻る直前"
		FLAG_ID_BG016_ITEM				= 67, 			//"BG016のボトルシップからアイテム２個が取れた"
		FLAG_ID_BG049_ITEM				= 68, 			//"BG049のガラケーからアイテムが取れた"
		FLAG_ID_BG041_ITEM				= 69, 			//"BG041のカレーからアイテムが取れた"
		FLAG_ID_BG004_CLEAR2			= 70,			//"BG004の左のこぶしが２回出現した請求"
		FLAG_ID_BG003_OPEN2				= 71, 			//"BG003のカギのかかったチェストが開いた"
		FLAG_ID_BG003_ITEM2				= 72, 			//"BG003のカギのかかったチェストからアイテムが取れた"
		FLAG_ID_BG001_CLEAR2			= 73,			//"BG001の２回左ドアが開いた"
		FLAG_ID_BG060_CLEAR2			= 74,			//"BG060の溶けたキャンディの絵を３回見た"
		FLAG_ID_BG025_TOP_OPEN2			= 75, 			//"BG025の上段のルビーが見えるドアに行った"
		FLAG_ID_BG025_TOP_ITEM2			= 76, 			//"BG025の上段からアイテムが取れた"
		FLAG_ID_BG063_CLEAR				= 77,			//"BG064 のはてなブロックの絵を３回見て、ジッポを入手したBG065"
		FLAG_ID_BG025_CENTER_OPEN2		= 78,			//"BG025の左中段の溶けたキャンディ風扉が開いた"
		FLAG_ID_BG025_CENTER_ITEM2		= 79,			//"BG025の左中段からアイテムが取れた"
		FLAG_ID_BG051_SET_ITEM			= 80,			//"BG051の菓子の箱の底からアイテムを入手した"
		FLAG_ID_BG030_CLEAR2			= 81,			//"BG030の聖天の画像を３回見た"
		FLAG_ID_BG029_OPEN2				= 82,			//"BG029の本棚の中の金庫が開いた"
		FLAG_ID_BG029_ITEM2				= 83,			//"BG029の本棚の中の金庫からアイテムが取れた"
		FLAG_ID_BG045_CLEAR2			= 84,			//"BG045の帽子を被せるのに２回失敗した"
		FLAG_ID_BG044_BOTTOM_OPEN2		= 85,			//"BG044の下段の厨房収納箱が開いた"
		FLAG_ID_BG044_BOTTOM_ITEM2		= 86,			//"BG044の下段の厨房収納箱からアイテムが取れた"
		FLAG_ID_BG040_ITEM				= 87,			//"BG040からアイテムを入手した"
		FLAG_ID_BG057_SET_ITEM			= 88,			//"BG057から台座を入手した"
		FLAG_ID_BG047_CLEAR2			= 89,			//"BG047の栄養ドリンクのグラスに水を混ぜた"
		FLAG_ID_BG044_TOP_L_OPEN2		= 90,			//"BG044の左上厨房収納箱が開いた"
		FLAG_ID_BG044_TOP_L_ITEM2		= 91,			//"BG044の左上厨房収納箱からアイテムが取れた"
		FLAG_ID_BG056_CLEAR2			= 92,			//"BG056のスープの絵を３回見た"
		FLAG_ID_BG055_OPEN2				= 93,			//"BG055の右戸棚厨房収納箱が開いた"
		FLAG_ID_BG055_ITEM2				= 94,			//"BG055の右戸棚厨房収納箱からアイテムが取れた"
		FLAG_ID_BG019_CLEAR2			= 95,			//"BG019のドライバーで開けた蓋を３回押した"
		FLAG_ID_BG017_CENTER_OPEN2		= 96,			//"BG017の左中央厨房収納箱が開いた"
		FLAG_ID_BG017_CENTER_ITEM2		= 97,			//"BG017の左中央厨房収納箱からアイテムが取れた"
		FLAG_ID_SCRIPT_001				= 98,			//"001スクリプト終了"
		FLAG_ID_SCRIPT_002				= 99,			//"002スクリプト終了"
		FLAG_ID_SCRIPT_003				= 100,			//"003スクリプト終了"
		FLAG_ID_SCRIPT_004				= 101,			//"004スクリプト終了"
		FLAG_ID_SCRIPT_005				= 102,			//"005スクリプト終了"
		FLAG_ID_SCRIPT_SP_001			= 103,			//"特殊スクリプト終了"
		FLAG_ID_SCRIPT_SP_002			= 104,			//"特殊スクリプト終了"

		FLAG_MAX	
	};



	/// <summary>
	/// Only sets a flag; nothing here clears a single flag, and ResetSaveData zeroes all of them.
	/// </summary>
	public static void SetFlag( FLAG_ID no )
	{
		RenterixMain.SetBitArray(g_saveData.flag, (int)no);
	}
	public static bool IsFlag( FLAG_ID no )
	{
		return RenterixMain.GetBitArray(g_saveData.flag, (int)no);
	}

	//選択肢の答えを見えるようにする
	public static void SetAnswerFlag( int no )
	{
		// 0 marks answer1 and any other number marks answer2, so 1, 2 and -1 all reach the same
		// field; IsAnswerFlag uses the same split.
		if( no == 0 ){
			g_saveData.answer1 = true;
		}else{
			g_saveData.answer2 = true;
		}
		return;
	}

	public static bool IsAnswerFlag( int no )
	{
		if( no == 0 ){
			return g_saveData.answer1;
		}else{
			return g_saveData.answer2;
		}
	}
	public static void SetScriptSkipFlag( bool skip )
	{
		g_saveData.scriptSkip = skip;
		return;
	}
	public static bool IsScriptSkip( )
	{
		return g_saveData.scriptSkip;
	}

	public static void SetLangChange( RenterixLanguage.RENTERIX_LANGUAGE lang )
	{
		g_saveData.langChange = lang;
		return;
	}

	/// <summary>
	/// True once any language other than RENTERIX_LANGUAGE_NON has been recorded through
	/// SetLangChange or ChangeLanguage.
	/// </summary>
	public static bool IsLangChange( )
	{
		return(g_saveData.langChange != RenterixLanguage.RENTERIX_LANGUAGE.RENTERIX_LANGUAGE_NON);
	}

	public static RenterixLanguage.RENTERIX_LANGUAGE GetLangChange( )
	{
		return g_saveData.langChange;
	}

	public static void SetMemoSaveFlag( )
	{
		// Only bit 0 of memoSave is touched here; the other bits keep their values and are saved
		// with it.
		g_saveData.memoSave |= 0x01;
		return;
	}

	public static bool IsMemoSaveFlag()
	{
		return((g_saveData.memoSave&0x01)!=0);
	}

	//現在見ているシーン番号設定
	public static void SetBgNo( int no )
	{
		g_saveData.bgNo = no;
		return;
	}

	//現在見ているシーン番号取得
	public static int GetBgNo()
	{
		return g_saveData.bgNo;
	}


	/// <summary>
	/// Resets only the scene number and the flag bits. Sound settings, fps, answer flags, script
	/// skip, language and memoSave survive.
	/// </summary>
	public static void ResetSaveData()
	{
		g_saveData.ResetSaveData();

		return;
	}


	/// <summary>
	/// Clears the marker, so IsTitleFirst returns false from then on until the process restarts.
	/// </summary>
	public static void SetTitleFirst(){
		g_titleFirst = false;
	}

	public static bool IsTitleFirst(){
		return g_titleFirst;
	}


	/// <summary>
	/// Starts reading the string file; call IsLoad repeatedly until it returns true before using
	/// any string lookup.
	/// </summary>
	public static void Init(){
		g_stringDataFile = new RenterixJsonFile( "string" );
	}


	/// <summary>
	/// Needs IsLoad to have parsed the file first, because it reads g_stringDataFileTaihi. The
	/// language is switched before its name is fetched, so the data column matches the new
	/// language, and both lists are cleared so no old entries remain.
	/// </summary>
	public static void ChangeLanguage( RenterixLanguage.RENTERIX_LANGUAGE lang ){

		SetLangChange(lang);

		RenterixLanguage.ChangeLang(lang);

		string langName = RenterixLanguage.GetLanguageName();
		string[] idList = g_stringDataFileTaihi.GetIdArray( );
		string[] dataList = g_stringDataFileTaihi.GetDataArray( langName );

		g_helpStringData.Clear();
		g_stringData.Clear();

		// Same split as in IsLoad: an id such as ST_HELP012 becomes help entry 12, read from the
		// three characters after the seven-character prefix. int.Parse throws if those characters
		// are not digits.
		for( int i = 0; i < idList.Length ; i++ ){
			//	ヘルプ文言
			if( idList[i].IndexOf("ST_HELP") == 0 ){
				g_helpStringData.Add( new StringData(
						int.Parse(idList[i].Substring(7,3))	//	id
						,dataList[i]						//	文言
					)
				);
			}else{
				//	ヘルプ以外の文言
				g_stringData.Add( new StringData(
						idList[i]		//	id
						,dataList[i]	//	文言
					)
				);
			}
		}
	}
	/// <summary>
	/// Polled until it returns true. It returns true at once when general strings already exist.
	/// Otherwise it waits for the file read to finish, then parses the file once in the current
	/// language.
	/// </summary>
	public static bool IsLoad(){
		if( g_stringData.Count <= 0 ){
			if( g_stringDataFile == null ){
				return false;
			}
			if( g_stringDataFile.IsReadEnd( ) ){
	
				string[] idList = g_stringDataFile.GetIdArray( );
				string langName = RenterixLanguage.GetLanguageName();

				string[] dataList = g_stringDataFile.GetDataArray( langName );
				// After this hand-off g_stringDataFile is null, so a later call that finds the
				// general list empty returns false instead of parsing again.
				g_stringDataFileTaihi = g_stringDataFile;
				g_stringDataFile = null;

				for( int i = 0; i < idList.Length ; i++ ){
					//	ヘルプ文言
					if( idList[i].IndexOf("ST_HELP") == 0 ){
						g_helpStringData.Add( new StringData(
								int.Parse(idList[i].Substring(7,3))	//	id
								,dataList[i]						//	文言
							)
						);
					}else{
						//	ヘルプ以外の文言
						g_stringData.Add( new StringData(
								idList[i]		//	id
								,dataList[i]	//	文言
							)
						);
					}
				}
			}else{
				return false;
			}
		}

		return true;
	}

	//	idから言語テキスト取得
	public static string GetStringData( string id ){
		// Linear search by exact id; returns an empty string when the id is missing or the strings
		// have not loaded yet.
		for( int i = 0; i < g_stringData.Count; i++ ){
			if( (string)g_stringData[i].id == id ){
				return g_stringData[i].data;
			}
		}
		return "";
	}

	//	idから言語テキスト取得
	public static string GetHelpStringData( int id ){
		// Unboxes the stored int id; returns an empty string when no help entry has that number.
		for( int i = 0; i < g_helpStringData.Count; i++ ){
			if( (int)g_helpStringData[i].id == id ){
				return g_helpStringData[i].data;
			}
		}
		return "";
	}

}
