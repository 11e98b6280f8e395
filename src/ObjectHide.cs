using UnityEngine;

/// <summary>
/// Hides the object it is on. The garage preview removes it before activation.
/// </summary>
public class ObjectHide : MonoBehaviour
{
}
