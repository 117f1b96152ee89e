/*
 * Kicks this transform's local rotation on each left mouse release and eases it back. Update opens
 * a 0.1 s recoil window, and recoiling slerps toward -1 degree about x during it, then back to
 * identity at half the rate.
 */
using UnityEngine;

public class recoil : MonoBehaviour
{
    private float recoil_val;
    private readonly float maxRecoil_x = -0.0008f;
    private readonly float recoilSpeed = 10.0f;


    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        if (Input.GetMouseButtonUp(0)) recoil_val = 0.1f;
        recoiling();
    }

    private void recoiling()
    {
        if (recoil_val > 0f)
        {
            var maxRecoil = Quaternion.Euler(-1f, 0f, 0f);
            // The slerp factor is frame time times 10, e.g. about 0.17 per frame at 60 fps.
            transform.localRotation =
                Quaternion.Slerp(transform.localRotation, maxRecoil, Time.deltaTime * recoilSpeed);
            recoil_val -= Time.deltaTime;
        }
        else
        {
            // Clamps the overshoot below zero so the window can be reopened cleanly at 0.1.
            recoil_val = 0f;
            transform.localRotation = Quaternion.Slerp(
                transform.localRotation, Quaternion.identity, Time.deltaTime * recoilSpeed / 2f
                );
        }
    }
}
