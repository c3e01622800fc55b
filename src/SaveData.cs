/*
 * Defines the saved game state and its fixed 37-byte little-endian form. SaveDataToByte writes
 * version, bgNo, bgm, se, fps, a byte of answer and skip bits, memoSave, the 20 flag bytes and
 * langChange in that order, and SaveDataFromByte reads them back in the same order.
 */
using UnityEngine;

public class SaveData
{
	public int version = 1000;
	public int bgNo = 2;

	/// <summary>
	/// Bit storage for GlobalData.FLAG_ID. Its length must match the 20 bytes counted in
	/// SaveDataByteSize.
	/// </summary>
	public byte[] flag = new byte[20];

	public bool bgm = true;
	public bool se = true;

	public bool answer1 = false;
	public bool answer2 = false;

	public bool scriptSkip = false;

	public RenterixLanguage.RENTERIX_LANGUAGE langChange = RenterixLanguage.RENTERIX_LANGUAGE.RENTERIX_LANGUAGE_NON;
	public int fps = 1;			//	30/60
	public byte memoSave = 0;		//	bit0 手記取得ダイアログ

	public void ResetSaveData(){
		bgNo = 2;	//	BG002 からスタート

		for( int i = 0; i < flag.Length; i++ ){
			flag[i] = 0;
		}
		return;
	}

	//int型をバイト列へ
	public static void SetByteFromInt( byte[] bin, int set, int bin_no = 0 )
	{
		// Writes the low byte first: 0x12345678 becomes 78 56 34 12 starting at bin_no.
		byte i;
		for( i = 0; i < 4; i++ ){
			bin[bin_no + i] = (byte)((set >> (i*8))&0xff);
		}
		return;
	}
	
	//バイト列からint型へ
	public static int SetByteToInt( byte[] bin, int bin_no = 0 )
	{
		byte i;
		int work = 0;
		for( i = 0; i < 4; i++ ){
			// Each byte is widened to int before shifting, so the top byte restores the sign: FF
			// FF FF FF reads back as -1.
			work |= bin[bin_no 	  + i] << (i*8);
		}
		return work;
	}

	//セーブデータのバイトサイズ
	public static int SaveDataByteSize()
	{
		int ret =	4	//	version
					+4	//	bgNo
					+20	//	flag
					+1	//	bgm
					+1	//	se
					+1	//	fps
					+1	//	答え表示choice / text skip
					+1	//	memoSave
					+4	//	langChange
					;
		return ret;
	}

	//セーブデータをバイトへ
	public static byte[] SaveDataToByte( SaveData data )
	{
		byte[] bin = new byte[SaveDataByteSize()];

		int no = 0;

		SetByteFromInt(bin, data.version, no);
		no += 4;

		SetByteFromInt(bin, data.bgNo, no);
		no += 4;

		if( data.bgm ){
			bin[no] = 1;
		}else{
			bin[no] = 0;
		}
		no += 1;

		if( data.se ){
			bin[no] = 1;
		}else{
			bin[no] = 0;
		}
		no += 1;

		// Only the low 8 bits of fps are kept, so values above 255 do not round-trip.
		bin[no] = (byte)data.fps;
		no++;

		// Packs answer1 into bit 0, answer2 into bit 1 and scriptSkip into bit 2.
		bin[no] = 0;
		if( data.answer1 ){
			bin[no] |= 0x01;
		}
		if( data.answer2 ){
			bin[no] |= 0x02;
		}
		if( data.scriptSkip ){
			bin[no] |= 0x04;
		}
		no++;

		bin[no] = data.memoSave;
		no++;

		// Flags occupy offsets 13 to 32, after the five single bytes, and langChange follows at
		// offset 33.
		for( int i = 0; i < data.flag.Length; i++ ){
			bin[no+i] = data.flag[i];
		}
		no += data.flag.Length;

		SetByteFromInt(bin, (int)data.langChange, no);
		no += 4;

		return bin;
	}

	//バイトからセーブデータへ
	public static SaveData SaveDataFromByte( byte[] bin )
	{
		int no = 0;
		// The stored version is read but not checked. The returned object keeps its default version.
		int ver = SetByteToInt(bin,	no);
		no += 4;

		// Returns null when the record is shorter than the 37-byte layout, whatever its version,
		// so the caller starts fresh data.
		if( bin.Length < SaveDataByteSize() ){
			return null;	//	セーブデータ仕様不一致の場合はこのメソッドから抜けて新規データ開始
		}

		SaveData data = new SaveData();

		data.bgNo = SetByteToInt(bin, no);
		no += 4;

		if( bin[no]!=0 ){
			data.bgm = true;
		}else{
			data.bgm = false;
		}
		no++;
		
		if( bin[no]!=0 ){
			data.se = true;
		}else{
			data.se = false;
		}
		no++;
		
		data.fps = bin[no];
		no++;

		// Bits that are clear leave the constructor defaults, which are all false.
		if( (bin[no]&0x01)!=0 ){
			data.answer1 = true;
		}
		if( (bin[no]&0x02)!=0 ){
			data.answer2 = true;
		}
		if( (bin[no]&0x04)!=0 ){
			data.scriptSkip = true;
		}
		no++;

		data.memoSave = bin[no];
		no++;

		for( int i = 0; i < data.flag.Length; i++ ){
			data.flag[i] = bin[no+i];
		}
		no += data.flag.Length;

		data.langChange = (RenterixLanguage.RENTERIX_LANGUAGE)SetByteToInt(bin, no);
		no += 4;

		return data;
	}
}
