// Stand-in for the Unity engine: textures and sprites as plain pixel arrays. No renderer is rebuilt:
// a render texture's pixels stay as the host set them.
namespace UnityEngine
{
	public enum TextureFormat { RGBA32 }

	public enum FilterMode { Point, Bilinear }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color[] m_pixels;
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

		public Texture2D( int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = false )
		{
			this.width = width;
			this.height = height;
			m_pixels = new Color[width * height];
		}

		public Color[] GetPixels() { return (Color[])m_pixels.Clone(); }

		public void SetPixels( Color[] colors ) { colors.CopyTo( m_pixels, 0 ); }

		// There is no GPU here: the pixels kept by SetPixels are already what the texture shows.
		public void Apply() { }

		// Copies the source rectangle of RenderTexture.active to (destX, destY), clipped to both.
		public void ReadPixels( Rect source, int destX, int destY )
		{
			RenderTexture src = RenderTexture.active;
			for( int y = 0; y < (int)source.height; y++ ){
				for( int x = 0; x < (int)source.width; x++ ){
					int sx = (int)source.x + x, sy = (int)source.y + y;
					int dx = destX + x, dy = destY + y;
					if( sx < 0 || sy < 0 || sx >= src.width || sy >= src.height ) continue;
					if( dx < 0 || dy < 0 || dx >= width || dy >= height ) continue;
					m_pixels[dx + dy * width] = src.pixels[sx + sy * src.width];
				}
			}
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
		public Color[] pixels;

		public RenderTexture( int width, int height, int depth = 0 )
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		public static Sprite Create( Texture2D texture, Rect rect, Vector2 pivot )
		{
			return new Sprite { texture = texture };
		}
	}
}
