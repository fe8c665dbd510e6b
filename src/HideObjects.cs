using UnityEngine;

/// <summary>
/// On the camera: once enabled (CarCameras does so when the intro fly-by ends) it hides the
/// objects that were there only for the intro.
/// </summary>
public class HideObjects : MonoBehaviour
{
	public GameObject[] objects;

	void OnEnable()
	{
		foreach (GameObject obj in objects)
		{
			obj.SetActive(false);
		}
	}
}
