// Stand-in for UnityEngine.AndroidJavaObject / AndroidJavaClass (Unity engine): as on a host without Java, calls reach nothing.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal AndroidJavaObject() { }
		public T GetStatic<T>(string fieldName) => Nothing<T>();
		public T CallStatic<T>(string methodName, params object[] args) => Nothing<T>();
		public T Call<T>(string methodName, params object[] args) => Nothing<T>();
		// A plain object for Java object results, "" for strings, default otherwise.
		static T Nothing<T>() => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject() : typeof(T) == typeof(string) ? (T)(object)"" : default(T);
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
	}
}
