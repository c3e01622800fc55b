/*
 * Checks the save record and the string tables held in GlobalData. Each test starts from
 * Play.Fresh, so only the settings, flags and language it sets are in play. The save tests
 * round-trip GlobalData.GetSaveBin through SaveData.SaveDataFromByte, and the string tests call
 * GlobalData.Init and IsLoad before any lookup.
 */
using UnityEngine;
using Xunit;

public class SaveAndStringTests
{
	[Fact]
	public void SaveBinGivesEverySettingBack_AndAShortRecordStartsFresh()
	{
		Play.Fresh();
		GlobalData.SetBgNo( 4 );
		GlobalData.SetFlag( GlobalData.FLAG_ID.FLAG_ID_DENCHI_SET );
		GlobalData.SetBGM( false );
		GlobalData.SetFps( 0 );
		GlobalData.SetAnswerFlag( 1 );
		GlobalData.SetScriptSkipFlag( true );
		GlobalData.SetMemoSaveFlag();
		GlobalData.SetLangChange( RenterixLanguage.RENTERIX_LANGUAGE.RENTERIX_LANGUAGE_JA );

		// Serialize every setting set above; SE is left at its fresh default, which the read-back
		// expects to be on.
		byte[] bin = GlobalData.GetSaveBin();
		SaveData data = SaveData.SaveDataFromByte( bin );

		Assert.Equal( 37, bin.Length );
		Assert.Equal( 4, data.bgNo );
		Assert.True( RenterixMain.GetBitArray( data.flag, (int)GlobalData.FLAG_ID.FLAG_ID_DENCHI_SET ) );
		Assert.False( data.bgm );
		Assert.True( data.se );
		Assert.Equal( 0, data.fps );
		// With SetAnswerFlag(1) the record holds answer1 false and answer2 true.
		Assert.False( data.answer1 );
		Assert.True( data.answer2 );
		Assert.True( data.scriptSkip );
		Assert.Equal( 1, data.memoSave );
		Assert.Equal( RenterixLanguage.RENTERIX_LANGUAGE.RENTERIX_LANGUAGE_JA, data.langChange );

		// A record one byte short of the 37-byte length gives null rather than a partly read
		// record, so a short save yields no data at all.
		Assert.Null( SaveData.SaveDataFromByte( bin[..36] ) );
	}

	[Fact]
	public void FlagsCoverTheFirstAndLastIdAndGoIntoTheSave()
	{
		Play.Fresh();
		GlobalData.SetFlag( GlobalData.FLAG_ID.FLAG_ID_BG004_CLEAR );
		GlobalData.SetFlag( GlobalData.FLAG_ID.FLAG_ID_SCRIPT_SP_002 );

		Assert.True( GlobalData.IsFlag( GlobalData.FLAG_ID.FLAG_ID_BG004_CLEAR ) );
		Assert.True( GlobalData.IsFlag( GlobalData.FLAG_ID.FLAG_ID_SCRIPT_SP_002 ) );
		// The ids next to the two that were set stay clear, so setting one id touches only its own
		// bit.
		Assert.False( GlobalData.IsFlag( GlobalData.FLAG_ID.FLAG_ID_SCRIPT_SP_001 ) );
		Assert.False( GlobalData.IsFlag( GlobalData.FLAG_ID.FLAG_ID_BG003_OPEN ) );
		byte[] flag = SaveData.SaveDataFromByte( GlobalData.GetSaveBin() ).flag;
		// BG004_CLEAR lands in the low bit of byte 0 and SCRIPT_SP_002 in the low bit of byte 13
		// of the saved flag bytes.
		Assert.Equal( 0x01, flag[0] );
		Assert.Equal( 0x01, flag[13] );
	}

	[Fact]
	public void StringsComeInTheDeviceLanguage()
	{
		Play.Fresh();
		GlobalData.Init();
		Assert.True( GlobalData.IsLoad() );

		Assert.Equal( "Continue", GlobalData.GetStringData( "ST_TITLE006" ) );
		// A missing key and a help index with no entry both return an empty string, not null.
		Assert.Equal( "", GlobalData.GetStringData( "ST_NOTHING" ) );
		Assert.Equal( "Look around the rooms on both sides", GlobalData.GetHelpStringData( 2 ) );
		Assert.Equal( "", GlobalData.GetHelpStringData( 3 ) );
	}

	[Fact]
	public void ChangingTheLanguageRebuildsBothTablesAndIsRecorded()
	{
		Play.Fresh();
		GlobalData.Init();
		// IsLoad is called, as in the test above, before the tables are read; its result is not
		// checked here.
		GlobalData.IsLoad();

		GlobalData.ChangeLanguage( RenterixLanguage.RENTERIX_LANGUAGE.RENTERIX_LANGUAGE_JA );
		Assert.Equal( "つづきから", GlobalData.GetStringData( "ST_TITLE006" ) );
		Assert.Equal( "左右の部屋も調べてみよう", GlobalData.GetHelpStringData( 2 ) );
		Assert.True( GlobalData.IsLangChange() );

		// Switching back to NON restores the English texts and clears the recorded change.
		GlobalData.ChangeLanguage( RenterixLanguage.RENTERIX_LANGUAGE.RENTERIX_LANGUAGE_NON );
		Assert.Equal( "Continue", GlobalData.GetStringData( "ST_TITLE006" ) );
		Assert.False( GlobalData.IsLangChange() );
	}
}
