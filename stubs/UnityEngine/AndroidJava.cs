// Stands in for the Unity engine: AndroidJavaObject and AndroidJavaClass. There is no Java
// runtime on the host: making one throws, as the engine does where there is none.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args)
		{
			throw new Exception("JNI: no Java runtime; " + className + " is only available on Android.");
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			throw new NotSupportedException();
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			throw new NotSupportedException();
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			throw new NotSupportedException();
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
