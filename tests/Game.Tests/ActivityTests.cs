using Xunit;
using static Play;

public class ActivityTests
{
    [Fact]
    public void RiddleSolvedSwapsMarkerAddsPointsAndServesTheNextQuestion()
    {
        SignIn();
        Do("click c1", "wait 2");
        Assert.Equal("I have keys but open no locks. What am I?\n", Text("Canvas/ActivityBox/Question"));
        Do("type Answer a pianno", "click SubmitAnswer", "wait 4");
        Assert.Equal("completed", Db("users/uPlayer/events/madhunt/backpack/questions/q1/action"));
        Assert.Equal(true, Db("users/uPlayer/profile/solvedClues/madhunt/clues/c1"));
        Assert.Equal(50L, Db("users/uPlayer/events/madhunt/userinfo/points"));
        Assert.Equal("50", Text("Canvas/HUD/Points"));
        Assert.Contains("solvedmarker", Host.Find("c1").name);
        Assert.True(Shown("Canvas/ShareBox"));
        Do("click CloseShare", "click c2", "wait 2");
        Assert.Equal("What has hands but cannot clap?\n", Text("Canvas/ActivityBox/Question"));
    }
}
