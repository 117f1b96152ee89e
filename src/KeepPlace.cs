using UnityEngine;

public class KeepPlace : MonoBehaviour
{
    public GameObject pos;

    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        // Copies the target's world pose every frame, so this object follows it without being
        // parented.
        transform.position = pos.transform.position;
        transform.rotation = pos.transform.rotation;
    }
}
