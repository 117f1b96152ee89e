/*
 * Raises this panel while an InputField has focus, so the field stays above the on-screen
 * keyboard, and puts the panel back when focus leaves. Update switches between two states. With no
 * tracked field, it watches the EventSystem selection for a focused InputField; with one, it waits
 * for that field to lose focus.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class InputFieldOnScreenManager : MonoBehaviour
{
    private InputField p_currentInput;
    private Vector3 p_originalPosition;

    void Awake()
    {
        // Hides the text strip the mobile keyboard shows above itself, so the user sees the
        // panel's own field instead.
        TouchScreenKeyboard.hideInput = true;
        // The resting position is recorded before any lift, and every reset returns to it.
        p_originalPosition = transform.position;
    }
    void Start()
    {
        p_currentInput = null;
        transform.position = p_originalPosition;
    }
    void Update()
    {
        if (p_currentInput != null)
        {
            if (!p_currentInput.isFocused)
            {
                // Stops a lift still under way, so it cannot carry the panel back up.
                LeanTween.cancel(gameObject);
                transform.position = p_originalPosition;
                p_currentInput = null;
            }
        }
        else
        {
            GameObject selected = EventSystem.current.currentSelectedGameObject;
            if (selected != null)
            {
                InputField inputField = selected.GetComponent<InputField>();
                if (inputField != null && inputField.isFocused)
                {
                    TouchScreenKeyboard.hideInput = true;
                    p_currentInput = inputField;
                    RectTransform rt = inputField.transform as RectTransform;
                    Vector2 bottomPosV2 = rt.TransformPoint(rt.rect.min);
                    // Example: on a 1920-pixel-high screen with the field's bottom edge at y 300,
                    // displacement is 960 − 300 + 350 = 1010. That value becomes the panel's new
                    // local Y, not an offset.
                    float displacement = Screen.height / 2f - bottomPosV2.y + 350;

                    LeanTween.moveLocalY(this.gameObject, displacement, 0.5f);
                }
            }
        }
    }

    public void AdjustPanelPosition()
    {
        transform.position = p_originalPosition;
    }
}
