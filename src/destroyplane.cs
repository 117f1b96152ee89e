using UnityEngine;
using UnityEngine.UI;

public class destroyplane : MonoBehaviour
{
    public GameObject explosion;

    /// <summary>
    /// Found by path at start, so Canvas/Score_count must exist and its text must parse as an
    /// integer.
    /// </summary>
    public static Text score_txt;
    private bool hit;
    // Start is called before the first frame update

    private void Start()
    {
        score_txt = GameObject.Find("Canvas/Score_count").GetComponent<Text>();
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only Bullet-tagged colliders score. The first hit adds 10 points and lowers the live
        // target count by one; later hits before destruction (0.4 s after the sound) count nothing.
        if (other.gameObject.tag == "Bullet" && !hit)
        {
            hit = true;
            GetComponent<AudioSource>().Play();

            Destroy(gameObject, 0.4f);
            var exp = Instantiate(explosion, transform.position, transform.rotation);
            Destroy(exp, 1);
            ARManager.arScores = int.Parse(score_txt.text) + 10;
            score_txt.text = (int.Parse(score_txt.text) + 10).ToString();

            spawnplanes.plane_count -= 1;
        }
    }
}
