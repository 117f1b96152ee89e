/*
 * Spawns a target from spawn_Prefab about once a second while ARManager.arCointCounter is nonzero,
 * parents it to the ImageTarget object and launches it along its up axis. Start asks Vuforia for
 * continuous autofocus. The static plane_count rises with each spawn and is lowered by
 * destroyplane when a target is hit.
 */
using UnityEngine;
using Vuforia;
using Random = UnityEngine.Random;

public class spawnplanes : MonoBehaviour
{
    public static int plane_count = 0;
    private GameObject plane_Inst;
    public GameObject spawn_Prefab;
    private float next_Fire;
    private readonly float fire_Rate = 1f;

    private int planeDirection;

    private void Awake()
    {
    }

    // Start is called before the first frame update
    private void Start()
    {
        var focusModeSet = CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);

        if (!focusModeSet)
            Debug.Log("Failed to set focus mode (unsupported mode).");
    }

    // Update is called once per frame
    private void Update()
    {
        // next_Fire starts at 0, so the first check passes at once; the timer advances even when
        // no spawn happens.
        if (Time.time > next_Fire)
        {
            next_Fire = Time.time + fire_Rate;
            if (ARManager.arCointCounter != 0) spawn();
        }
    }

    private void spawn()
    {
        var positionInst = Random.insideUnitSphere;
        // Flips points in the upper half of the unit sphere downward, then scales them to a radius
        // of up to 1000.
        if (positionInst.y > 0) positionInst = new Vector3(positionInst.x, -1 * positionInst.y, positionInst.z);
        positionInst *= 1000;

        plane_count += 1;

        Quaternion orientation = new Quaternion();
        // Pitch is random between 90 and 180 degrees, yaw is 90, and Range(0f, 0f) always gives 0
        // roll.
        orientation.eulerAngles = new Vector3(Random.Range(90f, 180f), 90, Random.Range(0f, 0f));
        plane_Inst = Instantiate(spawn_Prefab, positionInst, orientation);

        // Setting the parent keeps the world position just chosen.
        plane_Inst.transform.parent = GameObject.Find("ImageTarget").transform;

        planeDirection = Random.Range(0, 2);
        plane_Inst.GetComponent<Rigidbody>().AddForce(plane_Inst.transform.up * 300, ForceMode.VelocityChange);
        // The integer overload adds 0 to 89 degrees of yaw after the velocity is set, so the
        // flight direction stays along the earlier up axis.
        plane_Inst.transform.Rotate(Vector3.up, Random.Range(0, 90));
    }
}
