// Stand-in for the Mecanim Locomotion helper (Unity's Locomotion starter sample): plain, drives no animation.
using UnityEngine;

public class Locomotion
{
	public Locomotion(Animator animator)
	{
	}

	public void Do(float speed, float direction)
	{
	}
}
