// Stand-in for Simple Waypoint System's minimalMove (SWS; Unity asset): plain component, no path movement.
using UnityEngine;

namespace SWS
{
	public class minimalMove : MonoBehaviour
	{
		public float speed;

		public void ChangeSpeed(float value)
		{
			speed = value;
		}
	}
}
