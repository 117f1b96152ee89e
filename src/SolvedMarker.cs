/*
 * Logs a fixed message when the mouse is released over this object's collider.
 */
using UnityEngine;

public class SolvedMarker : MonoBehaviour
{
    public void OnMouseUp()
    {
        Debug.Log("solved marker");

    }
}
