using UnityEngine;

/// <summary>
/// Marks the first chapter's tutorial canvas; CarCameras enables that Canvas when the intro ends.
/// </summary>
public class Tutorial : MonoBehaviour
{
}
