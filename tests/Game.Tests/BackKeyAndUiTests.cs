/*
 * Checks the back key in the start-up and AR scenes, then timed and layout UI behaviour. The key
 * is simulated through Play's commands, and Engine records whether the app asked to quit. In the
 * AR game, a back exit spends a chance and can take one or two presses.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

public class BackKeyAndUiTests
{
    [Fact]
    public void BackClosesTheOpenPopupThenAsksThenQuits()
    {
        Start();
        // A wrong password opens the sign-in popup; the first Escape closes it without asking to
        // exit.
        Do("type Email player@example.com", "type Password wrong", "click SignInButton", "wait 1", "key Escape");
        Assert.False(Shown("Canvas/SignInPopUp"));
        Assert.False(Shown("Canvas/ExitPopUp"));
        // Three more presses are needed before the exit popup shows, and quitting is not yet
        // called.
        Do("key Escape", "key Escape", "key Escape");
        Assert.True(Shown("Canvas/ExitPopUp"));
        Assert.False(Engine.QuitCalled);
        // With the exit popup open, two more presses lead to a quit.
        Do("key Escape", "key Escape");
        Assert.True(Engine.QuitCalled);
    }

    [Fact]
    public void BackInTheArGameReturnsToMainSpendingAChance()
    {
        SignIn();
        // In the planes game two presses return to the main scene, and one chance is spent: 3 down
        // to 2.
        Do("click c5", "wait 1", "click PlayAR", "wait 1", "key Escape", "key Escape", "wait 1");
        Assert.Equal("MainApplication", SceneManager.GetActiveScene().name);
        Assert.Equal(2L, Db("users/uPlayer/events/madhunt/backpack/ARcoins"));
        // In the figures game a single press is enough, spending another chance: down to 1.
        Do("click c6", "wait 1", "click PlayAR", "wait 1", "key Escape", "wait 1");
        Assert.Equal("MainApplication", SceneManager.GetActiveScene().name);
        Assert.Equal(1L, Db("users/uPlayer/events/madhunt/backpack/ARcoins"));
    }

    [Fact]
    public void RangeMessageHidesAfterItsTimeAndAFocusedFieldLiftsItsPanel()
    {
        SignIn();
        // The range message is still up 2.5 seconds after the tap.
        Do("click c7", "wait 2.5");
        Assert.True(Shown("Canvas/RangeText"));
        Do("wait 1");
        // By 3.5 seconds it has hidden itself.
        Assert.False(Shown("Canvas/RangeText"));

        // A fresh start puts the sign-in form back in its resting place before the field test.
        Start();
        Transform form = GameObject.Find("Canvas/SignInForm").transform;
        Do("type Email player@example.com", "wait 0.5");
        // Typing into a field moves the form off its resting height.
        Assert.NotEqual(0f, form.localPosition.y);
        Do("click Title", "wait 0.5");
        // Clicking outside the fields puts the form back at a world height of 0.
        Assert.Equal(0f, form.position.y);
    }
}
