using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level-end screen of the "GameOver" scene: the back key closes its feedback panel, a combo
/// purchase hides its combo button, and a double-coins video shows the doubled total.
/// </summary>
public class GameOver : MonoBehaviour
{
	public static GameOver _inst;

	public Text totalEarnedCoinTextAfterAd;
	public GameObject FeedbackPanel;
	public GameObject ComboButton;
	public GameObject watchVideoButton;

	void Awake()
	{
		_inst = this;
	}

	void Start()
	{
		// Same rule as the garage: an owned combo is not offered again.
		ComboButton.SetActive(!RALVENIXGameConstants.ComboPurchased);
	}

	/// <summary>
	/// RALVENIXAdHelper has already written the doubled total; the used video offer gives way to it.
	/// </summary>
	public void AlignUIAfterVideo()
	{
		watchVideoButton.SetActive(false);
		totalEarnedCoinTextAfterAd.gameObject.SetActive(true);
	}
}
