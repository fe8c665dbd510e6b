// Stand-in for ScrollSnapRect (community UI script): plain component, no scrolling.
using UnityEngine;

public class ScrollSnapRect : MonoBehaviour
{
	public static ScrollSnapRect inst;

	void Awake()
	{
		inst = this;
	}

	public void PreviousScreen()
	{
	}
}
