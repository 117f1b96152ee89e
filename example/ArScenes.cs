/*
 * Builds three scenes as object trees with the Build helpers: the AR planes game, the
 * find-the-figure game and the photo task. Each scene starts from a Canvas and the managers object
 * that Common returns, and keeps its templates under an inactive Prefabs root. Component fields
 * are set inside the Add callbacks, and a button's target component has to exist before Btn is
 * called, because the lambda or method group is bound to that instance.
 */
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
    /// <summary>
    /// The AR planes game: planes spawn under the image target, the camera's gun fires on a tap.
    /// </summary>
    static void ARgame()
    {
        GameObject canvas = Obj("Canvas");
        GameObject managers = Common(canvas);
        // Prefabs is created inactive, so everything parented under it starts hidden and is
        // skipped by Host's active-object lookups; the components below only hold references to
        // these templates.
        GameObject prefabs = Obj("Prefabs", null, false);
        Obj("ImageTarget");
        Label("Score_count", canvas, "0");
        GameObject plane = Obj("Plane", prefabs);
        plane.AddComponent<Rigidbody>();
        plane.AddComponent<Collider>();
        plane.AddComponent<AudioSource>();
        // The explosion template is made inside the callback, so it is also a child of Prefabs.
        Add<destroyplane>(plane, d => d.explosion = Obj("Explosion", prefabs));
        GameObject spawner = Obj("Spawner");
        // The spawner's component starts disabled; the spawner object is handed to ARManager below
        // as spawnScript.
        Add<spawnplanes>(spawner, s => s.spawn_Prefab = plane).enabled = false;
        GameObject camera = Obj("ARCamera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();
        GameObject bullet = Obj("Bullet", prefabs);
        bullet.tag = "Bullet";
        bullet.AddComponent<Rigidbody>();
        bullet.AddComponent<Collider>();
        GameObject fakeBullet = Obj("FakeBullet", prefabs);
        fakeBullet.AddComponent<Rigidbody>();
        Add<fire>(camera, f =>
        {
            f.bullet = bullet;
            f.bullet_fake = fakeBullet;
            f.muzzle = Obj("MuzzleFlash", prefabs);
            // The muzzle point is a child of the camera, unlike the other fire templates, which
            // sit under Prefabs.
            f.muzzle_location = Obj("Muzzle", camera);
        });
        Add<recoil>(Obj("Gun", camera));
        // Add returns the bounds component, and the Collider goes on that same Bounds object.
        Add<bounds>(Obj("Bounds")).gameObject.AddComponent<Collider>();
        Add<timer>(managers);
        // ar must be assigned before the buttons are made: the share lambdas capture it, and the
        // BackToMain method group is bound to it right away.
        ARManager ar = Add<ARManager>(managers, a => a.spawnScript = spawner);
        GameObject shareButtons = Obj("ShareButtons", canvas);
        // Both share buttons pass their parent ShareButtons object to the manager.
        Btn("ShareAR", shareButtons, () => ar.ShareARScreenShot(shareButtons));
        Btn("ShareARFb", shareButtons, () => ar.ShareARScreenShotFaceBook(shareButtons));
        Btn("BackToMain", canvas, ar.BackToMainAppli);
        Escape(managers, canvas);
    }

    /// <summary>
    /// The find-the-real-figure game: figures appear at the spawn points; one of them is real.
    /// </summary>
    static void FindTheFigure()
    {
        GameObject canvas = Obj("Canvas");
        GameObject managers = Common(canvas);
        GameObject prefabs = Obj("Prefabs", null, false);
        GameObject spawnPoints = Obj("SpawnPoints");
        // The 24 points are laid out six per row, with x = i % 6 and z = i / 6, so Point13 sits at
        // (1, 0, 2) and Point23 at (5, 0, 3).
        for (int i = 0; i < 24; i++)
        {
            Obj("Point" + i, spawnPoints).transform.localPosition = new Vector3(i % 6, 0, i / 6);
        }
        GameObject completeScreen = Obj("CompleteScreen", canvas, false);
        GameObject timeUpScreen = Obj("TimeUpScreen", canvas, false);
        // The two LoadMain buttons are made inside the callback so they can bind n.LoadMainScene
        // on the new component.
        Add<NarutuManager>(Obj("Figures"), n =>
        {
            n.nObjectReal = Figure("realNaruto", prefabs);
            n.nObjectFake = Figure("fakeFigure", prefabs);
            // The score label starts at 100.
            n.scoreText = Label("Score", canvas, "100");
            n.timeT1 = Label("TimeLeft", completeScreen);
            n.timeT2 = Label("TimeLeft2", timeUpScreen);
            n.scoreE = Label("FinalScore", completeScreen);
            n.scoreE2 = Label("FinalScore2", timeUpScreen);
            n.ImageTargetObj = Obj("ImageTarget");
            n.parentsPos = spawnPoints;
            n.completeScreen = completeScreen;
            n.timeUpScreen = timeUpScreen;
            n.canv = Obj("GameCanvas", canvas);
            Btn("LoadMain", completeScreen, n.LoadMainScene);
            Btn("LoadMainAfterTimeUp", timeUpScreen, n.LoadMainScene);
        });
        Add<timer>(managers);
        Add<ArBackScript>(managers);
        Add<DragonBallsController>(managers);
    }

    // A figure prefab: its name says whether it is the real one.
    static GameObject Figure(string name, GameObject prefabs)
    {
        // The prefab sits under the inactive Prefabs root and gets a Collider for taps, with its
        // renderer on a Body child.
        GameObject figure = Obj(name, prefabs);
        figure.AddComponent<NarutoRecognition>();
        figure.AddComponent<Collider>();
        Obj("Body", figure).AddComponent<MeshRenderer>();
        return figure;
    }

    /// <summary>
    /// The photo task of a media clue.
    /// </summary>
    static void CameraActivity()
    {
        GameObject canvas = Obj("Canvas");
        GameObject managers = Common(canvas);
        // The share page starts inactive; three of the activity texts, the share score and the
        // share event name live on it, and the others live on the canvas.
        GameObject share = Obj("SharePage", canvas, false);
        Add<MediaActivityManager>(managers, m =>
        {
            m.activityText = Label("Activity", canvas);
            m.activityText2 = Label("Activity2", share);
            m.activityText3 = Label("Activity3", share);
            m.activityText4 = Label("Activity4", share);
            m.currentScore = Label("Score", canvas);
            m.scoreOnSharePage = Label("ShareScore", share);
            m.eventName1 = Label("EventName", canvas);
            m.eventName2 = Label("ShareEventName", share);
        });
        Escape(managers, canvas);
    }
}
