/*
 * Reads the leaderboard panels back as "name points" strings to check their order and membership.
 * Other parts check the rank header, the social-account connect and invite buttons, and the share
 * rewards. The boards are rebuilt from profile and event points after clues are solved. Set writes
 * raw JSON without awaiting the task, and the tests call it only inside a SignIn before hook so
 * the data is present when the game loads.
 */
using System;
using System.IO;
using System.Linq;
using Firebase.Database;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class LeaderboardTests
{
    // The board's rows in order, "name points;...".
    static string Rows(string list)
    {
        // Only active cloned rows count, so the row template and any hidden rows are left out.
        return string.Join(";", GameObject.Find("Canvas/Leaderboard/" + list).transform.Cast<Transform>()
            .Where(r => r.name.Contains("Clone") && r.gameObject.activeSelf)
            .Select(r => r.Find("name").GetComponent<Text>().text + " " + r.Find("points").GetComponent<Text>().text));
    }

    static string Header()
    {
        return Text("Canvas/Leaderboard/Header/UserRank") + " " + Text("Canvas/Leaderboard/Header/UserPoints");
    }

    static void Set(string path, string json)
    {
        FirebaseDatabase.DefaultInstance.GetReference(path).SetRawJsonValueAsync(json);
    }

    [Fact]
    public void BoardIsBuiltAtStartAndAgainAfterSolvedCluesWithOwnRankInHeader()
    {
        SignIn();
        Do("click MenuButton", "click LeaderboardMenu", "wait 1");
        // Rows are sorted by points, highest first.
        Assert.Equal("Sara 60;Ali 40", Rows("EventRows"));
        Assert.Equal("Sara 75;Ali 40", Rows("GlobalRows"));
        // The header shows the player's own rank, then their points.
        Assert.Equal("2 40", Header());
        Do("click CloseLeaderboard", "click c1", "wait 2", "type Answer a piano", "click SubmitAnswer", "wait 4", "click CloseShare");
        Do("click c2", "wait 2", "type Answer a clock", "click SubmitAnswer", "wait 4", "click CloseShare");
        Do("click MenuButton", "click LeaderboardMenu", "wait 1");
        // After two solves the player has 65 (40, then 50, then 65) and moves above the 60 held on
        // the event board.
        Assert.Equal("Ali 65;Sara 60", Rows("EventRows"));
        Assert.Equal("1 65", Header());
        Do("click GlobalTab");
        // On the global board a 75 stays ahead, so the rank there is 2 while the event rank is 1.
        Assert.Equal("2 65", Header());
        Do("click EventTab");
        Assert.Equal("1 65", Header());
    }

    [Fact]
    public void ConnectingFacebookBuildsTheFriendsBoardAndTheOtherButtonsReachFacebook()
    {
        SignIn();
        Do("click MenuButton", "click LeaderboardMenu", "wait 1", "click FriendsTab");
        Assert.Equal("Ali 40", Rows("FriendRows"));
        Assert.True(Shown("Canvas/Leaderboard/FbConnect"));
        // Connecting stores the account id and marks the other player as a friend, which adds them
        // to the friends board.
        Do("click ConnectFacebook", "wait 6");
        Assert.Equal("fb1001", Db("users/uPlayer/profile/fbid"));
        Assert.Equal(true, Db("users/uPlayer/friends/uRival"));
        Assert.Equal("Sara 75;Ali 40", Rows("FriendRows"));
        Assert.False(Shown("Canvas/Leaderboard/FbConnect"));
        // Console output is captured because the social calls are only seen in log lines; the
        // finally restores it even if a click throws.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            Do("click InviteFriends", "wait 1", "click ShareLink", "click GameRequest", "click FacebookLogout");
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("FB: AppInvite", log.ToString());
        Assert.Contains("FB: ShareLink", log.ToString());
        Assert.Contains("FB: AppRequest", log.ToString());
        Assert.Contains("FB: LogOut", log.ToString());
    }

    [Fact]
    public void FacebookShareAddsPointsAndNativeShareDoesNot()
    {
        SignIn();
        NativeShare.Shares.Clear();
        Do("click c1", "wait 2", "type Answer a piano", "click SubmitAnswer", "wait 4", "click fbShareActivity", "wait 2");
        // Only the social share produced a native share entry at this point.
        Assert.Single(NativeShare.Shares);
        Assert.EndsWith("screenshot.png", NativeShare.Shares[0]);
        Assert.False(Shown("Canvas/ShareBox"));
        // The social share adds 25 to the 50 from the solve, in both the event and profile totals.
        Assert.Equal(75L, Db("users/uPlayer/events/madhunt/userinfo/points"));
        Assert.Equal(75L, Db("users/uPlayer/profile/points"));
        Do("click RewardNativeShare", "wait 2");
        Assert.Equal(2, NativeShare.Shares.Count);
        Assert.False(Shown("Canvas/VoucherWon"));
        // The native share leaves the points at 75 and opens no voucher box.
        Assert.Equal(75L, Db("users/uPlayer/profile/points"));
    }

    // A name with a comma stays whole; a player without event points is only on the global board;
    // only friends and the player are on the friends board.
    [Fact]
    public void BoardsKeepCommaNamesAndTakeOnlyTheirOwnPlayers()
    {
        // The extra player has profile points only, so they appear on the global board alone.
        SignIn(before: () => Set("users/uLee/profile", "{\"name\":\"Lee, Jr\",\"points\":50}"));
        Do("click MenuButton", "click LeaderboardMenu", "wait 1");
        // The comma in the name does not split the row.
        Assert.Equal("Sara 75;Lee, Jr 50;Ali 40", Rows("GlobalRows"));
        Assert.Equal("Sara 60;Ali 40", Rows("EventRows"));
        Assert.Equal("Ali 40", Rows("FriendRows"));
    }

    // A player already connected is offered invites, not the connect button.
    [Fact]
    public void ConnectedPlayerIsOfferedInvites()
    {
        // A connection flag of 1 in the profile is enough for the friends tab to show invites
        // instead.
        SignIn(before: () => Set("users/uPlayer/profile/fbConnection", "1"));
        Do("click MenuButton", "click LeaderboardMenu", "wait 1", "click FriendsTab");
        Assert.True(Shown("Canvas/Leaderboard/FbInvite"));
        Assert.False(Shown("Canvas/Leaderboard/FbConnect"));
    }
}
