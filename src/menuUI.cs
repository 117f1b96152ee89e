using UnityEngine;

/// <summary>
/// Sits on the menu panel: while the menu is open, taps on map markers are ignored.
/// </summary>
public class menuUI : MonoBehaviour
{
    public static bool _isPointerOnMenu;

    private void OnEnable()
    {
        _isPointerOnMenu = true;
    }

    private void OnDisable()
    {
        _isPointerOnMenu = false;
    }
}
