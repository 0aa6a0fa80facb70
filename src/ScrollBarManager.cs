using UnityEngine;

/// <summary>
/// Scroll bar beside a ScrollManager list; ResultManager hides it when the list fits.
/// </summary>
public class ScrollBarManager : MonoBehaviour
{
}
