using UnityEngine;

/// <summary>
/// Marks the on-screen steering wheel, which Cars looks up.
/// </summary>
public class Steering : MonoBehaviour
{
}
