/*
 * Drives the activity flow end to end through Play's command helpers: tapping a clue marker opens
 * the question box, and a submitted answer is checked and recorded under the player's event
 * backpack and profile. The tests then assert on what the screen and the database hold. Together
 * they cover points, marker swaps, the share and voucher boxes, static-event completion, wrong
 * answers and attempts, and the lifeline and empty-node helpers. Each test begins with SignIn or
 * Start, so each one runs on a freshly reset game.
 */
using System.Linq;
using Firebase.Database;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class ActivityTests
{
    [Fact]
    public void RiddleSolvedSwapsMarkerAddsPointsAndServesTheNextQuestion()
    {
        // SignIn waits for the main screen's clues, so the markers such as c1 exist before the
        // first click.
        SignIn();
        Do("click c1", "wait 2");
        Assert.Equal("I have keys but open no locks. What am I?\n", Text("Canvas/ActivityBox/Question"));
        // The answer is typed as "a pianno" yet is accepted as completed, so the check tolerates
        // this near-miss spelling.
        Do("type Answer a pianno", "click SubmitAnswer", "wait 4");
        Assert.Equal("completed", Db("users/uPlayer/events/madhunt/backpack/questions/q1/action"));
        Assert.Equal(true, Db("users/uPlayer/profile/solvedClues/madhunt/clues/c1"));
        // The player's HUD starts at 40 points elsewhere, so this solve adds 10: 40 + 10 = 50,
        // both stored and shown.
        Assert.Equal(50L, Db("users/uPlayer/events/madhunt/userinfo/points"));
        Assert.Equal("50", Text("Canvas/HUD/Points"));
        // Solving renames the marker object, which is how the map tells solved clues from unsolved
        // ones.
        Assert.Contains("solvedmarker", Host.Find("c1").name);
        Assert.True(Shown("Canvas/ShareBox"));
        // The share box must be closed before another marker can be tapped.
        Do("click CloseShare", "click c2", "wait 2");
        Assert.Equal("What has hands but cannot clap?\n", Text("Canvas/ActivityBox/Question"));
        Do("type Answer a clock", "click SubmitAnswer", "wait 4", "click CloseShare", "click c3", "wait 3");
        // Once c1 and c2 are solved, tapping c3 no longer opens a question; it shows the
        // event-completed message.
        Assert.Contains("successfully completed this event", Text("Canvas/Message/MessageText"));
    }

    [Fact]
    public void OutOfRangeTapSaysSoAndAClosedBoxReopensOnItsCachedQuestion()
    {
        SignIn();
        Do("click c7");
        // c7 is beyond tapping range, so the range message appears, beginning with the clue's
        // distance.
        Assert.StartsWith("This clue is 33", Text("Canvas/RangeText"));
        Do("click c1", "wait 2", "type Answer a guitar", "click SubmitAnswer");
        // A wrong answer turns the answer field's underline pure red.
        Assert.Equal(new Color(1, 0, 0), GameObject.Find("Canvas/ActivityBox/AnswerFields/Answer/lineimage").GetComponent<Image>().color);
        Do("click SubmitAnswer", "click CloseActivity", "wait 1");
        Assert.Equal("not completed", Db("users/uPlayer/events/madhunt/backpack/questions/q1/action"));
        // Each submit counts as an attempt, including the second press on an already wrong answer.
        Assert.Equal(2L, Db("users/uPlayer/events/madhunt/backpack/questions/q1/attempts"));
        DataSnapshot tasks = FirebaseDatabase.DefaultInstance.GetReference("taskQueue/question").GetValueAsync().Result;
        // An unsolved attempt also queues a question task; only the newest entry's action is
        // checked.
        Assert.Equal("1", tasks.Children.Last().Child("action").Value);
        Assert.False(Shown("Canvas/ActivityBox"));
        Do("click c1", "wait 2");
        // Reopening after close shows the same question again rather than fetching a different
        // one.
        Assert.Equal("I have keys but open no locks. What am I?\n", Text("Canvas/ActivityBox/Question"));
    }

    [Fact]
    public void StaticEventCompletesWhenEveryClueIsSolved()
    {
        SignIn();
        // Switching to the citywalk event through the events menu reloads the main screen with its
        // static clues s1 and s2.
        Do("click MenuButton", "click EventsMenu", "wait 1", "click citywalk", "wait 4");
        Do("click s1", "wait 2", "type Answer a towel", "click SubmitAnswer", "wait 4", "click CloseShare");
        // A solved static clue gets status 2 in both the player's backpack and the team's node.
        Assert.Equal(2L, Db("users/uPlayer/events/citywalk/backpack/availableClues/s1/status"));
        Assert.Equal(2L, Db("teams/citywalk/uPlayer/clues/s1/status"));
        // With one of the two static clues solved, the event is not yet marked completed.
        Assert.Null(Db("users/uPlayer/events/citywalk/backpack/isCompleted"));
        Do("click s2", "wait 2", "type Answer a bottle", "click SubmitAnswer", "wait 4");
        Assert.Equal(true, Db("users/uPlayer/events/citywalk/backpack/isCompleted"));
        Assert.True(Shown("Canvas/StaticCluesCompleted"));
    }

    [Fact]
    public void VoucherWonOnceThenNoneLeftAndTheListsShowIt()
    {
        SignIn();
        Do("click c1", "wait 2", "type Answer a piano", "click SubmitAnswer", "wait 4");
        // The first solve wins the event's single voucher and stores its coupon code in the
        // backpack.
        Assert.Equal("TEA-2026", Db("users/uPlayer/events/madhunt/backpack/vouchers/v1/couponcode"));
        Assert.Equal(0L, Db("users/uPlayer/events/madhunt/backpack/voucherflag"));
        Assert.True(Shown("Canvas/VoucherWon"));
        // The HUD shows "0/1" right after the win, with the flag already at 0.
        Assert.Equal("0/1", Text("Canvas/HUD/Vouchers"));
        Do("click CloseShare", "click VoucherWon/CloseVoucherWon", "click c2", "wait 2", "type Answer a clock", "click SubmitAnswer", "wait 4");
        // With the flag at 0, a second solve shows no voucher box.
        Assert.False(Shown("Canvas/VoucherWon"));
        Assert.Equal(0L, Db("users/uPlayer/events/madhunt/backpack/voucherflag"));
        Do("click CloseShare", "click MenuButton", "click VouchersMenu", "wait 1", "click TileName");
        Assert.Equal("QR code: TEA-2026", Text("Canvas/VoucherDetail/QRCode"));
        Do("click CloseVoucherDetail", "click CloseVouchers", "click MenuButton", "click AllVouchersMenu", "wait 1",
            "click CloseAllVouchers", "wait 1", "click MenuButton", "click AllVouchersMenu", "wait 1");
        // The row container holds one child besides the rows; two rows must remain after the list
        // is closed and reopened, so reopening does not duplicate them.
        Assert.Equal(2, GameObject.Find("Canvas/AllVoucherList/AllVoucherRows").transform.childCount - 1);
    }

    // A marker named prefix_name_tracker solves like any other; a player with no questionUpdated
    // node yet gets a question instead of an endless wait.
    [Fact]
    public void TrackerNamedMarkerSolvesAndANewPlayerGetsAQuestion()
    {
        SignIn();
        // The rename runs through Engine.Run so it happens on the game's thread, before the marker
        // is tapped.
        Engine.Run(() => Host.Find("c1").name = "unsolvedmarker_madhunt_tracker(Clone)");
        Do("click c1", "wait 2", "type Answer a piano", "click SubmitAnswer", "wait 4");
        Assert.Equal(true, Db("users/uPlayer/profile/solvedClues/madhunt/clues/c1"));
        Assert.Contains("solvedmarker", Host.Find("c1").name);
        // Signing in as a second player with no progress covers a profile that lacks the
        // questionUpdated node.
        SignIn("newbie@example.com");
        Do("click c1", "wait 3");
        Assert.Equal("I have keys but open no locks. What am I?\n", Text("Canvas/ActivityBox/Question"));
    }

    // Events written to a lifeline are added beside the earlier ones; an empty node reads as empty.
    [Fact]
    public void LifelineKeepsEveryEventAndTheEmptyNodeCheckIsReadable()
    {
        Start();
        Engine.Run(() =>
        {
            UserProfileHandler.profileFireBaseId = "uPlayer";
            // Writes run inside Engine.Run after profileFireBaseId is set, since the paths below
            // are under users/uPlayer.
            new LifeLine("Hint", "One hint", "1", "").WriteNewUser();
            new UserEventInBackPack("madhunt").WriteNewUser();
            new UserEventInBackPack("citywalk").WriteNewUser();
        });
        // The lifeline key comes from UserProfileHandler.lifLineFireBaseId, read after the writes
        // have run.
        DataSnapshot events = FirebaseDatabase.DefaultInstance.GetReference("users/uPlayer/backpack/lifeLine/" + UserProfileHandler.lifLineFireBaseId + "/events").GetValueAsync().Result;
        // Both events are present, in the order written, so the second write did not replace the
        // first.
        Assert.Equal(new[] { "madhunt", "citywalk" }, events.Children.Select(e => e.Child("Name").Value));
        SignIn();
        CheckingEmptyNode check = GameObject.Find("Managers").GetComponent<CheckingEmptyNode>();
        Engine.Run(() => check.CheckingNode("users/uNewbie/events"));
        // CheckingNode answers asynchronously; the short wait lets isEmpty be set before it is
        // read.
        Do("wait 0.2");
        Assert.True(check.isEmpty);
        Engine.Run(() => check.CheckingNode("vouchers/voucher"));
        Do("wait 0.2");
        Assert.False(check.isEmpty);
    }
}
