/*
 * Fires on each left mouse release while the static fireOn flag is true: spawns a bullet at this
 * transform, plays the attached sound, shows a muzzle effect for 0.1 s and launches the bullet
 * along the main camera's forward.
 */
using UnityEngine;

public class fire : MonoBehaviour
{
    public GameObject bullet;
    public GameObject bullet_fake;
    private GameObject bullet_copy;
    public GameObject muzzle;
    public GameObject muzzle_location;
    public static bool fireOn = true;


    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        if (Input.GetMouseButtonUp(0) && fireOn)
        {
            bullet_copy = Instantiate(bullet, transform.position, transform.rotation);
            GetComponent<AudioSource>().Play();
            Destroy(Instantiate(muzzle, muzzle_location.transform.position, muzzle_location.transform.rotation), 0.1f);

            // VelocityChange ignores mass, so the bullet gains 10000 units per second along the
            // view direction.
            bullet_copy.GetComponent<Rigidbody>().AddForce(Camera.main.transform.forward * 10000, ForceMode.VelocityChange);
            Destroy(bullet_copy, 10);

            // A second object is launched the same way at a tenth of the speed and removed after 2
            // s instead of 10.
            var fake_bullet = Instantiate(bullet_fake, transform.position, transform.rotation);
            fake_bullet.GetComponent<Rigidbody>().AddForce(Camera.main.transform.forward * 1000, ForceMode.VelocityChange);

            Destroy(fake_bullet, 2f);
        }
    }
}
