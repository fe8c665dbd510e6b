using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level-end screen of the "GameOver" scene: the back key closes its feedback panel, a combo
/// purchase (Store) hides its combo button, and a double-coins video shows the doubled total.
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

	/// <summary>
	/// RALVENIXAdHelper has already written the doubled total; the used video offer gives way to it.
	/// </summary>
	public void AlignUIAfterVideo()
	{
		watchVideoButton.SetActive(false);
		totalEarnedCoinTextAfterAd.gameObject.SetActive(true);
	}

	/// <summary>
	/// The watchVideoButton: RALVENIXAdHelper's reward adds the second half of the bonus.
	/// </summary>
	public void WatchDoubleCoinsVideo()
	{
		RALVENIXGameConstants.isDoubleCoin = true;
		RALVENIXAdHelper.ShowRewardedVideo();
	}
}
