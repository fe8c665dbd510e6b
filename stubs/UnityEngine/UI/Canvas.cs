// Stand-in for UnityEngine.Canvas (Unity UI module): a Behaviour whose `enabled` is only kept, nothing is drawn.
namespace UnityEngine
{
	public class Canvas : Behaviour { }
}
