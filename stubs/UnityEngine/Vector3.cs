// Stand-in for Unity's Vector3.
namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public static readonly Vector3 one = new Vector3(1, 1, 1);

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float k)
		{
			return new Vector3(a.x * k, a.y * k, a.z * k);
		}
	}
}
