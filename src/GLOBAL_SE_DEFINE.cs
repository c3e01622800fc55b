/// <summary>
/// Sound effects. The value is the index in the scene's SE list; NON plays nothing.
/// </summary>
public enum GLOBAL_SE_DEFINE
{
	GLOBAL_SE_NON_NO = -1,
	GLOBAL_SE_OK_NO,			// 決定
	GLOBAL_SE_CANCEL_NO,		// キャンセル
	GLOBAL_SE_CURSOR_NO,		// カーソル
	GLOBAL_SE_MAGAZINE_NO,		// 本をめくる
	GLOBAL_SE_PAPER_OPEN_NO,	// 紙を開く
}
