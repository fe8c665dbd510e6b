// Stand-in for MouseOrbitImproved (community camera script): plain component, no camera orbit.
using UnityEngine;

public class MouseOrbitImproved : MonoBehaviour
{
	public Transform garageBaseObject;
}
