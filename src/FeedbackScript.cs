using UnityEngine;

/// <summary>
/// Sits on the feedback panel of the interim and game-over screens.
/// </summary>
public class FeedbackScript : MonoBehaviour
{
	public static FeedbackScript feedbackScript;

	void Awake()
	{
		feedbackScript = this;
	}

	public void HideFeedBackPanel()
	{
		gameObject.SetActive(false);
	}
}
