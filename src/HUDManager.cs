using System;
using UnityEngine;

/// <summary>
/// Shows its HUD elements when the intro camera hands over (CarCameras raises hudElementsShowEvent).
/// </summary>
public class HUDManager : MonoBehaviour
{
	// Never null, so it can be raised with no HUD listening.
	public static Action hudElementsShowEvent = delegate { };

	public GameObject[] hudElements;

	void OnEnable()
	{
		hudElementsShowEvent += ShowHUD;
	}

	void OnDisable()
	{
		hudElementsShowEvent -= ShowHUD;
	}

	void ShowHUD()
	{
		foreach (GameObject element in hudElements)
		{
			element.SetActive(true);
		}
	}
}
