using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Car deals screen ("Deals" scene): loaded on its own from the garage (and from DealsCarView),
/// or additively over the store.
/// </summary>
public class Deals : MonoBehaviour
{
	/// <summary>
	/// The pack to show; the garage's police car pack sets 3.
	/// </summary>
	public static int LastOpenPack;

	/// <summary>
	/// Name of the car DealsCarView shows in 3D.
	/// </summary>
	public static string CarViewin3D;

	/// <summary>
	/// Over the store it only unloads; on its own it returns to the garage, which restores the car
	/// it showed (BaseGarage.DealsFromGarage).
	/// </summary>
	public void BackFromDeals()
	{
		if (SceneManager.GetActiveScene().name == "Deals")
		{
			SceneManager.LoadScene("Garage");
		}
		else
		{
			SceneManager.UnloadSceneAsync("Deals");
		}
	}
}
