// Stand-in for Unity's Color.
namespace UnityEngine
{
	public struct Color
	{
		public float r, g, b, a;

		public static readonly Color black = new Color(0, 0, 0);
		public static readonly Color white = new Color(1, 1, 1);

		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString()
		{
			return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")";
		}
	}
}
