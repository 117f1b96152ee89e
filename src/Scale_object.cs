/*
 * Scales an object with LeanTween from local_sc to scale_ob on an ease-in exponential curve, when
 * it is enabled and started or, with on_click set, on mouse release.
 */
using UnityEngine;

public class Scale_object : MonoBehaviour
{
    public Vector3 scale_ob;
    public float time;
    public bool on_click;
    public float delay;
    public Vector3 local_sc;
    public int repeat;


    private void OnEnable()
    {
        if (!on_click)
        {
            gameObject.transform.localScale = local_sc;
            LeanTween.scale(gameObject, scale_ob, time).setDelay(delay).setRepeat(repeat).setEaseInExpo();
        }
    }

    // Start is called before the first frame update
    private void Start()
    {
        // On first activation Start runs after OnEnable, so the scale is reset and the tween
        // started again.
        if (!on_click)
        {
            gameObject.transform.localScale = local_sc;
            LeanTween.scale(gameObject, scale_ob, time).setDelay(delay).setRepeat(repeat).setEaseInExpo();
        }
    }

    private void OnMouseUp()
    {
        if (on_click)
        {
            // The click tween starts from the current scale, with no reset or repeat.
            LeanTween.scale(gameObject, scale_ob, time).setDelay(delay).setEaseInExpo();

            print("onClick");
        }
    }
}
