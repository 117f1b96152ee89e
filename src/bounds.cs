using UnityEngine;

public class bounds : MonoBehaviour
{
    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    /// <summary>
    /// Whatever leaves this trigger volume is destroyed.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        Destroy(other.gameObject);
    }
}
