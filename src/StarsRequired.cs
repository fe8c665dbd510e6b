using UnityEngine;

/// <summary>
/// Marks the stars label beside the rate-us button; RateUsButton hides it along with itself.
/// </summary>
public class StarsRequired : MonoBehaviour
{
}
