/*
 * Fades a GameObject's alpha with LeanTween in the mode chosen by alphaControl: alpha_on fades on
 * enable and start, onclick_on on mouse release, and bool_on once when the shared static
 * alpha_static flag is raised. Awake forces an attached Image to opaque white and records that
 * color, and OnEnable and Start restore it before fading, so each activation starts from the same
 * color.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIImageAlphaChange : MonoBehaviour
{
    public enum Alpha_control
    {
        alpha_on,
        onclick_on,
        bool_on,
        default_state
    }

    public float alpha_time = 1.0f;
    public float alpha_value = 1.0f;
    public float delay = 0.0f;

    public Alpha_control alphaControl;
    /// <summary>
    /// Shared by every instance; the first bool_on component whose Update sees it clears it, so
    /// others do not see it in that frame.
    /// </summary>
    public static bool alpha_static;
    private float init_alpha_value;

    public int repeat;
    public bool childern;
    private Color initColor;

    private void Awake()
    {
        if (GetComponent<Image>() != null)
        {
            GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1f);
            init_alpha_value = GetComponent<Image>().color.a;
            initColor = GetComponent<Image>().color;
        }
    }

    private void OnEnable()
    {
        // initColor and init_alpha_value are only set when an Image exists, and this use is
        // guarded the same way.
        if (GetComponent<Image>() != null) GetComponent<Image>().color = new Color(initColor.r, initColor.g, initColor.b, init_alpha_value);

        if (alphaControl == Alpha_control.alpha_on)
            LeanTween.alpha(gameObject, alpha_value, alpha_time).setDelay(delay).setRepeat(repeat);
    }


    // Start is called before the first frame update
    private void Start()
    {
        if (GetComponent<Image>() != null) GetComponent<Image>().color = new Color(initColor.r, initColor.g, initColor.b, init_alpha_value);

        if (alphaControl == Alpha_control.alpha_on)
            LeanTween.alpha(gameObject, alpha_value, alpha_time).setDelay(delay).setRepeat(repeat);
    }

    // Update is called once per frame
    private void Update()
    {
        if (alphaControl == Alpha_control.bool_on && alpha_static)
        {
            LeanTween.alpha(gameObject, alpha_value, alpha_time);
            alpha_static = false;
            // Switching away from bool_on makes this fade happen at most once per component.
            alphaControl = Alpha_control.default_state;
        }
    }


    private void OnMouseUp()
    {
        // With a nonzero delay the click fade waits that long before starting.
        if (alphaControl == Alpha_control.onclick_on && delay == 0)
            LeanTween.alpha(gameObject, alpha_value, alpha_time);
        else if (alphaControl == Alpha_control.onclick_on)
            LeanTween.alpha(gameObject, alpha_value, alpha_time).setDelay(delay);
    }
}
