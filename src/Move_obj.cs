/*
 * Moves an object with LeanTween from start_pos to distination, either when it is enabled or, with
 * on_click set, on mouse release.
 */
using UnityEngine;

public class Move_obj : MonoBehaviour
{
    public Vector3 start_pos;
    public Vector3 distination;
    public bool on_click;
    public bool bounce;
    public bool elastic;
    public float time;
    public float delay;
    public int repeat;


    private void OnEnable()
    {
        // Only with all three flags off does enabling start a tween, with delay and repeat; bounce
        // or elastic just reset the position, and on_click does nothing here.
        if (!on_click && !bounce && !elastic)
        {
            gameObject.transform.position = start_pos;
            LeanTween.move(gameObject, distination, time).setDelay(delay).setRepeat(repeat);
        }
        else if (!on_click && bounce)
        {
            gameObject.transform.position = start_pos;
        }
        else if (!on_click && elastic)
        {
            print("elastic");
            gameObject.transform.position = start_pos;
        }
    }

    // Start is called before the first frame update
    private void Start()
    {
    }

    private void Update()
    {
    }

    private void OnMouseUp()
    {
        if (on_click)
        {
            // The click tween has no delay or repeat and starts from the current position.
            LeanTween.move(gameObject, distination, time);
            gameObject.transform.rotation = Quaternion.identity;
        }
    }
}
