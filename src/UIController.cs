using UnityEngine;

/// <summary>
/// The on-screen driving controls, shown once the intro camera is done.
/// </summary>
public class UIController : MonoBehaviour
{
	public static UIController instance;

	public GameObject controls;

	void Awake()
	{
		instance = this;
	}

	public void ShowControls(bool show)
	{
		controls.SetActive(show);
	}
}
