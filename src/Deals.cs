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
	/// The screen's packs; only the one that LastOpenPack names is shown.
	/// </summary>
	public GameObject[] Packs;

	void Start()
	{
		for (int i = 0; i < Packs.Length; i++)
		{
			Packs[i].SetActive(i == LastOpenPack);
		}
	}

	/// <summary>
	/// A deal's button: shows that car in 3D (DealsCarView).
	/// </summary>
	public void ViewCarIn3D(string carName)
	{
		CarViewin3D = carName;
		SceneManager.LoadScene("DealsCarsView");
	}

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
