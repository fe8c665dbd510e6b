using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Upsell screen between levels ("InterimScreen" scene): earned coins, a double-coins video,
/// purchase buttons, the car's health and a feedback panel.
/// </summary>
public class InterimScreen : MonoBehaviour
{
	public static InterimScreen instance;

	/// <summary>
	/// Read by BaseGarage: the garage was opened from this screen's car popup.
	/// </summary>
	public static bool comingFromInterimScreenPopup;

	public Text earnedCoinsText;
	public GameObject feedbackPanel;
	public GameObject watchVideoButton;
	public Button[] purchaseButtons;
	public Image[] healthBars;
	public Sprite fullHealthBar;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// RALVENIXAdHelper has already written the doubled coins; the used video offer goes.
	/// </summary>
	public void AlignTheUIAfterVideo()
	{
		watchVideoButton.SetActive(false);
	}

	/// <summary>
	/// The watchVideoButton: RALVENIXAdHelper's reward adds the second half of the bonus.
	/// </summary>
	public void WatchDoubleCoinsVideo()
	{
		RALVENIXGameConstants.isDoubleCoin = true;
		RALVENIXAdHelper.ShowRewardedVideo();
	}

	public void DisablePurchaseButtons()
	{
		foreach (Button button in purchaseButtons)
		{
			button.interactable = false;
		}
	}

	/// <summary>
	/// Called by NotEnoughHealthPop after a paid repair.
	/// </summary>
	public void ShowFullHealth()
	{
		foreach (Image bar in healthBars)
		{
			bar.sprite = fullHealthBar;
		}
	}
}
