/*
 * Covers the AR and media clues: a chance count under ARcoins gates play, and the AR scenes keep
 * their own scores. When the player leaves, a share of that score is added to the event points.
 * PlayClue signs in and enters a clue's game; after that, the tests read the active scene, the
 * on-screen scores and the two database paths kept as constants. The expected point totals are
 * worked out from a starting 40 and the per-game formulas noted beside each assertion.
 */
using Firebase.Database;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

public class ArTests
{
    /// <summary>
    /// Remaining AR chances for the seeded player in the madhunt event.
    /// </summary>
    const string Coins = "users/uPlayer/events/madhunt/backpack/ARcoins";
    const string Points = "users/uPlayer/events/madhunt/userinfo/points";

    /// <summary>
    /// Scene changes are how the tests see that the AR and camera games were entered or left.
    /// </summary>
    static string Scene() => SceneManager.GetActiveScene().name;

    // Signs in, taps the AR clue and presses the AR box's play button.
    static void PlayClue(string clue)
    {
        SignIn();
        // The 1.5 second wait lets the AR scene load and spawn its planes or figures before any
        // click.
        Do("click " + clue, "wait 1", "click PlayAR", "wait 1.5");
    }

    [Fact]
    public void ArClueWithChancesOpensTheBoxAndItsButtonLoadsTheTarget()
    {
        SignIn();
        Do("click c5", "wait 1");
        // The AR box text joins the activity text, the clue key and a number with commas.
        Assert.Equal("Shoot down the planes,c5,5", Text("Canvas/ARBox/Activity"));
        Do("click PlayAR");
        Assert.Equal("ARgame", Scene());
    }

    [Fact]
    public void PlaneHitScoresTenAndBackSpendsAChanceAndAddsPoints()
    {
        PlayClue("c5");
        // Planes are spawned as children of the image target.
        Assert.True(GameObject.Find("ImageTarget").transform.childCount > 0);
        Do("click Plane(Clone)");
        Assert.Equal("10", Text("Canvas/Score_count"));
        // After about 1.5 seconds of play the timer has dropped from its start, but not by more
        // than five seconds.
        Assert.InRange(timer.time_left, 55f, 59f);
        Do("click BackToMain", "wait 3");
        Assert.Equal("MainApplication", Scene());
        // Two of three chances are left after one play; the back-key test goes on to 1 after a
        // second play.
        Assert.Equal(2L, Db(Coins));
        Assert.Equal(45L, Db(Points));   // 40 + 10 x 5 x 0.1
    }

    [Fact]
    public void WrongFigureCostsTenAndAddsTwoThenTheRealOneScoresTimeLeft()
    {
        PlayClue("c6");
        // Three figures are shown at the start; a wrong pick adds two more.
        Assert.Equal(3, GameObject.Find("Figures").transform.childCount);
        Do("click fakeFigure(Clone)", "wait 1.5");
        // One wrong figure leaves the score at 90.
        Assert.Equal("90", Text("Canvas/Score"));
        Assert.Equal(5, GameObject.Find("Figures").transform.childCount);
        Do("click realNaruto(Clone)");
        // The final score is the score times the whole seconds left, so 90 with 40 seconds left
        // gives 3600.
        int score = 90 * (int)timer.time_left;
        Assert.Equal(score.ToString(), Text("Canvas/CompleteScreen/FinalScore"));
        Assert.Equal(2L, Db(Coins));
        Do("click LoadMain", "wait 3");
        // Half of that final score goes to the event points: with 3600 that is 40 + 1800.
        Assert.Equal(40L + score / 2, Db(Points));
    }

    [Fact]
    public void MediaClueShowsItsTextAndPoints()
    {
        SignIn();
        Do("click c4", "wait 0.5");
        // A media clue skips the AR box and loads the camera scene directly.
        Assert.Equal("CameraActivity", Scene());
        Assert.Equal("Take a photo of the clock tower", Text("Canvas/Activity"));
        Assert.Equal("+20", Text("Canvas/Score"));
    }

    // No stored count is 0 chances: the marker and the menu's AR entry both refuse.
    [Fact]
    public void NoStoredChancesBlockTheMarkerAndTheMenu()
    {
        SignIn("newbie@example.com");
        Do("click c5", "wait 0.5");
        // The new player has no ARcoins node, which reads as zero chances.
        Assert.Equal("You are out of your chances, \n Buy more to play!!!", Text("Canvas/TextLog/TextLogText"));
        Assert.False(Shown("Canvas/ARBox"));
        // The menu's AR entry also refuses, and after the wait the scene is still the main one.
        Do("click MenuButton", "click PlayARgameMenu", "wait 3.5");
        Assert.Equal("MainApplication", Scene());
    }

    // A plane that leaves the bounds is removed; a Facebook share adds 25 and returns on focus.
    [Fact]
    public void BoundsRemoveLeaversAndFacebookShareReturnsOnFocusWithTwentyFive()
    {
        PlayClue("c5");
        GameObject plane = GameObject.Find("ImageTarget").transform.GetChild(0).gameObject;
        // OnTriggerExit is sent directly to the bounds object, as if the plane had left them.
        Engine.Send(GameObject.Find("Bounds"), "OnTriggerExit", plane.GetComponent<Collider>());
        Do("wait 0.1");
        // A destroyed Unity object compares equal to null, which is what this checks.
        Assert.True(plane == null);
        Do("click ShareARFb", "wait 0.2");
        Assert.EndsWith("AR.png", NativeShare.Shares[NativeShare.Shares.Count - 1]);
        // Regaining focus after the share is what sends the player back to the main scene.
        Engine.Focus(true);
        Do("wait 3");
        Assert.Equal("MainApplication", Scene());
        // A share adds 25 to the AR score: 25 x 5 x 0.1 = 12.5, kept as 12 whole points, so 40 +
        // 12 = 52.
        Assert.Equal(52L, Db(Points));   // 40 + 25 x 5 x 0.1, whole points
    }

    // The AR score is the game's own: a second game with no hit adds nothing.
    [Fact]
    public void SecondPlanesGameWithoutHitsAddsNoPoints()
    {
        PlayClue("c5");
        // The second planes game scores nothing, so only the first game's 5 points are ever added.
        Do("click Plane(Clone)", "click BackToMain", "wait 3", "click c5", "wait 1", "click PlayAR", "wait 0.5", "click BackToMain", "wait 3");
        Assert.Equal(1L, Db(Coins));
        Assert.Equal(45L, Db(Points));
    }

    // Two bullets into one plane before it goes score it once.
    [Fact]
    public void APlaneHitTwiceScoresOnce()
    {
        PlayClue("c5");
        GameObject plane = GameObject.Find("ImageTarget").transform.GetChild(0).gameObject;
        // The spawner's static count is taken before the hits so the drop can be measured.
        int planes = spawnplanes.plane_count;
        Host.Click(plane);
        Host.Click(plane);
        Assert.Equal("10", Text("Canvas/Score_count"));
        // The count falls by exactly one, so the second hit did not remove the plane again.
        Assert.Equal(planes - 1, spawnplanes.plane_count);
    }

    // The last chance spent on completing, then the back key: no chance is left, none below zero.
    [Fact]
    public void BackAfterTheLastChanceLeavesZeroAndTheMarkerRefuses()
    {
        // The chance count is set to 1 before sign-in, so the game loads with a single chance.
        SignIn(before: () => FirebaseDatabase.DefaultInstance.GetReference(Coins).SetValueAsync(1));
        Do("click c6", "wait 1", "click PlayAR", "wait 1.5", "click fakeFigure(Clone)", "wait 1.5", "click realNaruto(Clone)", "key Escape", "wait 3");
        Assert.Equal("MainApplication", Scene());
        // The chance spent on completing and the back key together still leave 0, never -1.
        Assert.Equal(0L, Db(Coins));
        Do("click c6", "wait 1");
        Assert.False(Shown("Canvas/ARBox"));
    }
}
