using UnityEngine;

/// <summary>
/// Pointer input. Id -1 is the mouse, any other id a finger. Game coordinates have their origin at
/// the screen's centre, one unit a memo texel.
/// </summary>
public static class AliTouch
{
	public static Vector2 GetTouchPos( int id )
	{
		if( id == -1 ){
			return Input.mousePosition;
		}
		for( int i = 0; i < Input.touchCount; i++ ){
			Touch touch = Input.GetTouch( i );
			if( touch.fingerId == id ){
				return touch.position;
			}
		}
		return Vector2.zero;
	}

	public static bool IsTouch( int id )
	{
		if( id == -1 ){
			return Input.GetMouseButton( 0 );
		}
		for( int i = 0; i < Input.touchCount; i++ ){
			if( Input.GetTouch( i ).fingerId == id ){
				return true;
			}
		}
		return false;
	}

	// スクリーン座標からゲーム座標へ
	public static Vector2 ChangeScreenPos( Vector2 screen )
	{
		return new Vector2( screen.x - Screen.width / 2, screen.y - Screen.height / 2 );
	}

	// オブジェクトのゲーム座標
	public static Vector2 ChangeGamePos( GameObject obj )
	{
		return obj.transform.position;
	}
}
