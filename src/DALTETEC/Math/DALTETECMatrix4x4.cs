using UnityEngine;

namespace DALTETEC.Math
{
	/// <summary>
	/// A 4x4 transform matrix, row-major; the translation is the last column.
	/// </summary>
	public struct DALTETECMatrix4x4
	{
		private float m00, m01, m02, m03;
		private float m10, m11, m12, m13;
		private float m20, m21, m22, m23;
		private float m30, m31, m32, m33;

		public static DALTETECMatrix4x4 identity
		{
			get
			{
				DALTETECMatrix4x4 m = new DALTETECMatrix4x4();
				m.m00 = 1;
				m.m11 = 1;
				m.m22 = 1;
				m.m33 = 1;
				return m;
			}
		}

		public Vector3 position
		{
			get { return new Vector3(m03, m13, m23); }
		}
	}
}
