/*
 * Runs a round of picking the real object among fakes. Update spawns one object per frame at the
 * spawn points under parentsPos. NarutoRecognition reports clicks through the static _wrongGuess
 * and _guesRight flags, and Update consumes them. A wrong guess costs 10 points and, after a
 * one-second delay, clears the clones and starts a larger round. A right guess, or a wrong one at
 * zero points, ends the game and computes the score. Start resets the statics because they keep
 * their values across scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NarutuManager : MonoBehaviour
{
    public GameObject nObjectReal;
    public GameObject nObjectFake;
    public static int countN;
    public static int totalObjects = 3;
    public static int cScore = 100;
    public static bool _wrongGuess;
    public static bool _guesRight;
    private int randomPosition;
    private static UIHelper uiHelper;
    private const string BraviviaTag = "Bravivia: NarutuManager:\t";
    public static int attempsN;
    public Text scoreText;
    public Text timeT1, timeT2;
    public Text scoreE, scoreE2;
    public GameObject ImageTargetObj;
    public Transform[] spawnPos;
    public Transform[] spawnRot;
    public GameObject parentsPos;
    public GameObject completeScreen;
    public GameObject timeUpScreen;
    public GameObject canv;

    // Use this for initialization
    void Start()
    {
        // Whatever spawnPos held in the Inspector is replaced by the children of parentsPos, in
        // hierarchy order; it needs at least as many entries as the largest round spawns.
        spawnPos = new Transform[parentsPos.transform.childCount];
        int counter = 0;
        foreach (Transform item in parentsPos.transform) { 
        spawnPos[counter] = item;


            Debug.Log("---------: name: "+item.name+"-"+spawnPos[counter].localEulerAngles);
    counter++;
        }
        cScore = 100;
        attempsN = 0;
        uiHelper = (UIHelper)GameObject.FindObjectOfType(typeof(UIHelper));
        countN = 0;
        totalObjects = 3;
        _wrongGuess = false;
        // With ints, Random.Range excludes its maximum, so randomPosition is 0 to 3 and stays
        // fixed for the whole scene.
        randomPosition = Random.Range(0, totalObjects + 1);
    }

    // Update is called once per frame
    void Update()
    {

        if (_wrongGuess)
        {
            attempsN++;

            if (cScore == 0)
            {

                timeUpScreen.SetActive(true);
                timeT1.text = "00:00";
                GameOver();
            }
            else
            {
                cScore -= 10;
                scoreText.text = string.Empty + cScore;

                _wrongGuess = false;
                uiHelper.ShowTextLog("Ohh No!");
                // During the one-second wait countN equals totalObjects, so nothing spawns until
                // RespawiningVal resets it.
                Invoke("RespawiningVal", 1);
            }
        }

        // Spawns one object per frame until the round holds totalObjects of them.
        if (countN < totalObjects)
            SpawnObjects(spawnPos[countN]);


        if (_guesRight)
        {
            timeT1.text = "0:" + Mathf.Round(timer.time_left);

            completeScreen.SetActive(true);
            ARManager.DecrementChances();
            GameOver();

            _guesRight = false;
        }

    }

    void RespawiningVal()
    {
        uiHelper.HideShowTextLog();
        foreach (Transform child in this.gameObject.transform)
        {

            // Only clones are destroyed; children whose names lack "(Clone)" stay.
            if (child.name.Contains("(Clone)"))
            {
                Destroy(child.gameObject);

            }
        }

        countN = 0;
        totalObjects += 2;
    }
    void SpawnObjects(Transform t)
    {

        Debug.Log("spawning objects: " + t.transform.rotation);
        // The real object appears only when totalObjects exceeds 4, so the first round of 3 is all
        // fakes. After a wrong guess the round has 5 objects, and slot randomPosition holds the
        // real one.
        if (randomPosition == countN && totalObjects > 4)
        {
            GameObject obj = Instantiate(nObjectReal, t.transform.position, t.transform.localRotation);
            obj.transform.SetParent(this.transform);

            // Renderers and colliders, inactive ones included, are switched on so the clone is
            // both visible and clickable.
            Renderer[] skinnedRenderers = obj.GetComponentsInChildren<SkinnedMeshRenderer>(true);
            Renderer[] meshRenderers = obj.GetComponentsInChildren<MeshRenderer>(true);
            Collider[] colliders = obj.GetComponentsInChildren<Collider>(true);
            foreach (Renderer childRenderer in meshRenderers)
                childRenderer.enabled = true;

            foreach (Renderer childRenderer in skinnedRenderers)
                childRenderer.enabled = true;

            foreach (Collider childCollider in colliders)
                childCollider.enabled = true;
        }

        else
        {
            GameObject obj = Instantiate(nObjectFake, t.transform.position, t.transform.localRotation);
            obj.transform.SetParent(this.transform);

            Renderer[] skinnedRenderers = obj.GetComponentsInChildren<SkinnedMeshRenderer>(true);
            Renderer[] meshRenderers = obj.GetComponentsInChildren<MeshRenderer>(true);
            Collider[] colliders = obj.GetComponentsInChildren<Collider>(true);
            foreach (Renderer childRenderer in meshRenderers)
                childRenderer.enabled = true;

            foreach (Renderer childRenderer in skinnedRenderers)
                childRenderer.enabled = true;

            foreach (Collider childCollider in colliders)
                childCollider.enabled = true;
        }
        countN++;
    }

    void GameOver()
    {
        timer.enable = false;
        canv.SetActive(false);

        Debug.Log("Bravivia: NarutuManager:\tstatic " + PlayerPrefsManager.GetIsStatic());

        if (PlayerPrefsManager.GetIsStatic())
        {
            ActivityBoxUI.cluesId = MarkerManager.solvedClueId;
            ActivityBoxUI.UpdatingStaticCluesStatus();
        }

        DragonBallsController.arDClick = false;
        PlayerPrefsManager.SetUserEventId(EventManager.eventId);
        EventManager.ClearEventCaches();

        ARManager._isARScoreUpload = true;

        // The score is cScore times the whole seconds left, with exactly zero seconds counted as
        // one: 90 points with 12.7 s left gives 90 × 12 = 1080.
        float timeRemaining = timer.time_left == 0 ? 1 : timer.time_left;
        ARManager.arScores = cScore * (int)timeRemaining;
        scoreE.text = ARManager.arScores + string.Empty;
        scoreE2.text = ARManager.arScores + string.Empty;
    }

    public void LoadMainScene()
    {
        SceneManager.LoadScene("MainApplication");
    }
}
