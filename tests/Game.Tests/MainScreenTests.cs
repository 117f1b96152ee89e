/*
 * Checks the main screen after sign-in: clue markers placed around the player, the HUD and
 * profile, event switching, map and compass behaviour, nearest-clue choice, connection messages
 * and notification taps. Location requests go into the database's location task queue, and
 * LastLocationTask reads its newest entry. SignInWith marks one clue as solved and sets the device
 * location before the game loads. Nearest asks the marker handler on the game thread.
 */
using System;
using System.IO;
using System.Linq;
using Firebase.Database;
using UnityEngine;
using Xunit;
using static Play;

public class MainScreenTests
{
    static DataSnapshot LastLocationTask()
    {
        // Children come back in key order, so the last child is the newest queued task.
        return FirebaseDatabase.DefaultInstance.GetReference("taskQueue/location").GetValueAsync().Result.Children.Last();
    }

    static string Nearest()
    {
        string key = null;
        // GetNearestMarkerKey is called inside Engine.Run, and its result is taken out through the
        // captured variable.
        Engine.Run(() => key = Host.Find("Markers").GetComponent<MarkerBaseHandler>().GetNearestMarkerKey());
        return key;
    }

    // Signs in with one clue already solved in the profile and the device at the given latitude.
    static void SignInWith(string solved, float lat = 31.5204f)
    {
        SignIn(before: () =>
        {
            // Both writes happen in the before hook, so the main screen starts with this clue
            // solved and at this position.
            FirebaseDatabase.DefaultInstance.GetReference("users/uPlayer/profile/solvedClues/madhunt/clues/" + solved).SetValueAsync(true);
            Engine.SetLocation(lat, 74.3587f);
        });
    }

    [Fact]
    public void MainStartPlotsTheCluesAroundThePlayerAndFillsTheHud()
    {
        SignInWith("c2");
        Assert.False(Shown("Canvas/LoadingScreen"));
        // Loading the main screen queues a location task for the signed-in player.
        Assert.Equal("uPlayer", LastLocationTask().Child("userId").Value);
        Assert.StartsWith("unsolvedmarker", Host.Find("c1").name);
        Assert.StartsWith("solvedmarker", Host.Find("c2").name);
        Assert.StartsWith("armarker", Host.Find("c5").name);
        // c8 gets no marker at this position.
        Assert.Null(Host.Find("c8"));
        // The seeded player starts with 40 points and level 1, and has no vouchers (0/0).
        Assert.Equal(new[] { "Ali", "40", "1", "0/0" }, new[] { "Name", "Points", "Level", "Vouchers" }.Select(x => Text("Canvas/HUD/" + x)));
        // With clues found, no slow-connection message appears even after 35 seconds.
        Do("wait 35");
        Assert.False(Shown("Canvas/Message"));
    }

    [Fact]
    public void ProfilePanelShowsThePointsAndSolvedCluesSoFar()
    {
        SignIn();
        Do("click MenuButton", "click ProfileMenu");
        Assert.True(Shown("Canvas/Profile"));
        // Global and profile points match at 40 before any solve.
        Assert.Equal(new[] { "40", "40", "0" }, new[] { "GlobalPoints", "ProfilePoints", "SolvedClues" }.Select(x => Text("Canvas/Profile/" + x)));
        Do("click CloseProfile", "click c1", "wait 2", "type Answer a piano", "click SubmitAnswer", "wait 4", "click CloseShare");
        Do("click MenuButton", "click ProfileMenu", "click ActivityBarButton");
        // One solve raises the global points to 50 and the solved count to 1.
        Assert.Equal(new[] { "50", "1" }, new[] { "GlobalPoints", "SolvedClues" }.Select(x => Text("Canvas/Profile/" + x)));
        Do("click CloseProfile");
        Assert.False(Shown("Canvas/Profile"));
    }

    [Fact]
    public void ChoosingAnEventMakesItCurrentAndReloadsTheMainScreenForIt()
    {
        SignIn();
        Do("click MenuButton", "click EventsMenu", "wait 1");
        Assert.Equal("A fixed walk for teams", Text("Canvas/EventList/EventRows/citywalk/EventDescription"));
        // The event row's image uses the sprite named "event".
        Assert.Equal("event", GameObject.Find("Canvas/EventList/EventRows/citywalk/EventImage").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Do("click City Walk", "wait 3");
        Assert.Equal("citywalk", EventManager.eventId);
        // The static event's location task carries isStatic, and its clues s1 and s2 replace the
        // madhunt ones.
        Assert.Equal(true, LastLocationTask().Child("isStatic").Value);
        Assert.Equal("City Walk", Text("Canvas/HUD/EventName"));
        Assert.NotNull(Host.Find("s1"));
        Assert.Null(Host.Find("c1"));
        Do("click MenuButton", "click EventsMenu", "wait 1");
        Assert.Equal("Old City Hunt", Text("Canvas/EventList/EventRows/madhunt/EventName"));
    }

    [Fact]
    public void PlayerWalksTurnsWithTheCompassAndAPanFetchesClues()
    {
        SignIn();
        Do("location 31.5205 74.3587");
        Assert.NotNull(GameObject.Find("Map/PlayerWalk(Clone)"));
        // A move of about 11 m shows the walking figure at half scale.
        Assert.Equal(0.5f, GameObject.Find("Map/PlayerWalk(Clone)").GetComponent<OnlineMapsMarker3DInstance>().marker.scale);
        // A move of about 1.5 m shows the idle figure instead.
        Do("location 31.520514 74.3587");
        Assert.NotNull(GameObject.Find("Map/PlayerIdle(Clone)"));
        Assert.Equal(0.5f, GameObject.Find("Map/PlayerIdle(Clone)").GetComponent<OnlineMapsMarker3DInstance>().marker.scale);
        Engine.SetHeading(135);
        Do("click CompassButton");
        // A heading of 135 turns the idle figure to 315 (135 + 180) and the camera to 135.
        Assert.Equal(315f, GameObject.Find("Map/PlayerIdle(Clone)").transform.rotation.eulerAngles.y, 1);
        Assert.Equal(135f, OnlineMapsTileSetControl.instance.cameraRotation.y, 1);
        Engine.SetHeading(200);
        Do("click CompassButton");
        // After a second press the camera stays at 135 and does not follow the new heading of 200.
        Assert.Equal(135f, OnlineMapsTileSetControl.instance.cameraRotation.y, 1);
        string before = LastLocationTask().Key;
        Engine.Run(() => OnlineMaps.instance.position = new Vector2(74.3587f, 31.5206f));
        // A small pan queues no new location task.
        Assert.Equal(before, LastLocationTask().Key);
        Engine.Run(() => OnlineMaps.instance.position = new Vector2(74.3587f, 31.5230f));
        // A larger pan of about 0.0026 degrees queues a task marked isPann.
        Assert.Equal(true, LastLocationTask().Child("isPann").Value);
    }

    [Fact]
    public void NearestUnsolvedClueOnThePathToThePlayer()
    {
        SignIn();
        // With nothing solved, c2 is nearest.
        Assert.Equal("c2", Nearest());
        SignInWith("c2");
        // Once c2 is solved it is skipped and c1 becomes nearest.
        Assert.Equal("c1", Nearest());
    }

    [Fact]
    public void LostConnectionIsShownUntilItReturns()
    {
        SignIn();
        Engine.Reachability = NetworkReachability.NotReachable;
        Do("wait 5");
        // After 5 seconds without reachability the hard error message is shown, and it clears once
        // the network is back.
        Assert.Equal("Error. Check internet connection!", Text("Canvas/MessageHard/MessageHardText"));
        Engine.Reachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        Do("wait 5");
        Assert.False(Shown("Canvas/MessageHard"));
        // A scene with no GameManager: nothing listens to the connection events.
        Start("ARgame");
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            // Toggling the network in a scene with no GameManager must log no exception; the
            // console is restored in finally.
            Do("network off", "wait 6", "network on", "wait 6");
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void NoCluesAfter35SecondsSaysTheConnectionIsSlow()
    {
        // Solving c9 and standing at latitude 31.6 leaves no clues to load.
        SignInWith("c9", 31.6f);
        Do("wait 30");
        // At 30 seconds there is no message yet; by 32 the slow-connection message shows over the
        // loading screen.
        Assert.False(Shown("Canvas/Message"));
        Do("wait 2");
        Assert.Equal("Slow Internet Connection", Text("Canvas/Message/MessageText"));
        Assert.True(Shown("Canvas/LoadingScreen"));
    }

    [Fact]
    public void TappedNotificationBringsTheAppForwardOrOpensTheStore()
    {
        SignIn();
        // The notification player id is saved as the fcmToken preference.
        Assert.Equal(OneSignal.PlayerId, PlayerPrefs.GetString("fcmToken"));
        OSNotificationOpenedResult tap = new OSNotificationOpenedResult();
        Engine.Run(() => OneSignal.Open(tap));
        // With the package installed, a tap starts its activity.
        Assert.Equal(new[] { "pk.bravivia.madhunt" }, AndroidJavaObject.StartedActivities);
        AndroidJavaObject.InstalledPackages.Clear();
        tap.notification.isAppInFocus = true;
        Engine.Run(() => OneSignal.Open(tap));
        // Once the package is no longer installed, a tap while the app is in focus opens nothing.
        Assert.Empty(Engine.OpenedUrls);
        tap.notification.isAppInFocus = false;
        Engine.Run(() => OneSignal.Open(tap));
        // Out of focus, the tap opens a single store URL for the package id.
        Assert.Contains("id=pk.bravivia.madhunt", Engine.OpenedUrls.Single());
    }
}
