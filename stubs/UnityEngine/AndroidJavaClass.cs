// Stands in for the Unity engine: AndroidJavaClass, the bridge to the Android activity. There is no Java side here;
// each static call is logged.
using System;

namespace UnityEngine
{
	public class AndroidJavaClass : IDisposable
	{
		readonly string m_ClassName;

		public AndroidJavaClass(string className)
		{
			m_ClassName = className;
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Debug.Log("AndroidJavaClass " + m_ClassName + "." + methodName + "(" + string.Join(", ", args ?? new object[0]) + ")");
		}

		public void Dispose()
		{
		}
	}
}
