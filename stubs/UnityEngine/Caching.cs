// Stand-in for UnityEngine.Caching (Unity engine): the cache is always ready.
namespace UnityEngine
{
	public static class Caching
	{
		public static bool ready => true;
	}
}
