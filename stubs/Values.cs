// Stand-in for the Unity engine: its value types, with only the members that the game calls.
namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2( float x, float y ) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2( 0, 0 ); } }

		public static implicit operator Vector2( Vector3 v ) { return new Vector2( v.x, v.y ); }
		public static implicit operator Vector3( Vector2 v ) { return new Vector3( v.x, v.y, 0 ); }
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3( float x, float y, float z ) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Color : System.IEquatable<Color>
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color( float r, float g, float b, float a = 1.0f ) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color( 1, 1, 1 ); } }
		public static Color clear { get { return new Color( 0, 0, 0, 0 ); } }

		public bool Equals( Color o ) { return r == o.r && g == o.g && b == o.b && a == o.a; }
		public override bool Equals( object o ) { return o is Color c && Equals( c ); }
		public override int GetHashCode() { return System.HashCode.Combine( r, g, b, a ); }
		/// <summary>
		/// Equality here is exact per channel, unlike Unity's Color ==, which also accepts nearly
		/// equal colours.
		/// </summary>
		public static bool operator ==( Color l, Color r ) { return l.Equals( r ); }
		public static bool operator !=( Color l, Color r ) { return !l.Equals( r ); }
		/// <summary>
		/// Unity prints each channel with three decimals; this stub prints them unformatted.
		/// </summary>
		public override string ToString() { return $"RGBA({r}, {g}, {b}, {a})"; }
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect( float x, float y, float width, float height ) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}
}
