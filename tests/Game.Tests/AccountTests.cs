/*
 * Drives the account flows end to end: email sign-in, phone sign-up with an SMS code, the profile
 * and tagging forms, renaming, sign-out and the refusal messages. Each test plays scripted steps
 * through Do, then checks the active scene, texts on the forms and HUD, and values stored under
 * the player's record path in the database. The phone steps read the code from
 * PhoneAuthProvider.SentCodes, so a send step must come before each verify step.
 */
using System.Linq;
using Firebase.Auth;
using Firebase.Database;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

public class AccountTests
{
    /// <summary>
    /// Record path of the phone player: the dial code 92 followed by the number PhoneSignUp types,
    /// without the plus that profile/phoneNumber keeps.
    /// </summary>
    const string Phone = "users/phone923001234567/";

    static string Scene() => SceneManager.GetActiveScene().name;

    // A new player signs up by phone: the code from the SMS goes into the code box.
    static void PhoneSignUp(string code = null)
    {
        Start();
        Do("type Country Pakistan", "type PhoneNumber 3001234567", "click SendCodeButton", "wait 1");
        // With no code given, the last value in SentCodes is typed, which the SendCodeButton click
        // just added; PhoneRefusalsShowTheirMessages passes "000000" to try a wrong code.
        Do("type Code " + (code ?? PhoneAuthProvider.SentCodes.Values.Last()), "click VerifyButton", "wait 2");
    }

    static void Profile(string name, string email)
    {
        // Assumes the profile form is open, as it is right after PhoneSignUp.
        Do("type Name " + name, "type EmailAddress " + email, "click SubmitProfile", "wait 2");
    }

    [Fact]
    public void EmailSignInReachesMainWithTheRecordsIdAndCreatesAFirstRecord()
    {
        SignIn();
        Assert.Equal("MainApplication", Scene());
        Assert.Equal("Ali", Text("Canvas/HUD/Name"));
        Assert.NotNull(Db("users/uPlayer/events/madhunt/backpack/availableClues"));
        // A second sign-in, with an address that has no record yet, must make one with the default
        // name Buddy! and 0 points, shown on the HUD as the text "0".
        SignIn("newbie@example.com");
        Assert.Equal("MainApplication", Scene());
        Assert.Equal("Buddy!", Db("users/uNewbie/profile/name"));
        Assert.Equal(0L, Db("users/uNewbie/events/madhunt/userinfo/points"));
        Assert.Equal("0", Text("Canvas/HUD/Points"));
    }

    // A first record keeps no password (the sign-in service holds it) and takes no name stored by another player.
    [Fact]
    public void FirstRecordKeepsNoPasswordNorAnotherPlayersStoredName()
    {
        // The username Zed is stored before the sign-in runs, so a first record built from the
        // stored prefs would take it; the test expects the default name instead.
        SignIn("newbie@example.com", before: () => PlayerPrefs.SetString("username", "Zed"));
        Assert.Equal("Buddy!", Db("users/uNewbie/profile/name"));
        Assert.Null(Db("users/uNewbie/profile/password"));
    }

    // No globalLogin node keeps the login; a player not yet in the event still gets the profile on the HUD.
    [Fact]
    public void MissingLoginFlagOrEventRecordStillLoadsTheProfile()
    {
        // Setting the globalLogin node to null deletes it before sign-in;
        // GameManager.checkingGlobalLogin must still end up true.
        SignIn(before: () => FirebaseDatabase.DefaultInstance.GetReference("users/uPlayer/profile/globalLogin").SetValueAsync(null));
        Assert.True(GameManager.checkingGlobalLogin);
        // With the event's userinfo deleted, the HUD must still show the name and 0 points.
        SignIn(before: () => FirebaseDatabase.DefaultInstance.GetReference("users/uPlayer/events/madhunt/userinfo").SetValueAsync(null));
        Assert.Equal("Ali", Text("Canvas/HUD/Name"));
        Assert.Equal("0", Text("Canvas/HUD/Points"));
    }

    [Fact]
    public void PhoneSignUpCreatesTheRecordAndOpensTheProfileForm()
    {
        PhoneSignUp();
        Assert.Equal("ProfileAndTagging", Scene());
        Assert.Equal("+923001234567", Db(Phone + "profile/phoneNumber"));
        Assert.True(Shown("Canvas/ProfileBox"));
    }

    [Fact]
    public void CountryPickerPreselectsPakistanAndGivesTheDialCodeWithoutSpaces()
    {
        Start();
        Assert.Equal("+92", Text("Canvas/SignUpForm/DialCode"));
        // The dial code must come out as +1684 with no space, both on the form and in
        // SignUpManager.countryCode.
        Do("type Country American Samoa");
        Assert.Equal("+1684", Text("Canvas/SignUpForm/DialCode"));
        Assert.Equal("+1684", SignUpManager.countryCode);
    }

    [Fact]
    public void ProfileFormWritesNameAndEmailThenOpensTaggingAndTheNameFormRenames()
    {
        PhoneSignUp();
        Profile("Bob", "bob@example.com");
        Assert.Equal("Bob", Db(Phone + "profile/uname"));
        Assert.Equal("bob@example.com", Db(Phone + "profile/emails/primaryEmail"));
        Assert.True(Shown("Canvas/TaggingBox"));
        Assert.False(Shown("Canvas/ProfileBox"));
        // A separate email sign-in as the player Ali, then a rename through the menu, which must
        // close the name form.
        SignIn();
        Do("click MenuButton", "click EditNameMenu", "type NewName Zed", "click SaveName", "wait 1");
        Assert.Equal("Zed", Db("users/uPlayer/profile/name"));
        Assert.False(Shown("Canvas/EditNameBox"));
    }

    [Fact]
    public void TaggingWritesTheVectorAndUserinfoAndLoadsMain()
    {
        PhoneSignUp();
        Profile("Bob", "bob@example.com");
        // Tag 3 is clicked twice and must end with a count of 0 while tag 1 counts 1, so a second
        // click is expected to undo the first; userVector/4 must then hold 0.25.
        Do("click 1", "click 3", "click 3", "click 4", "click SubmitTags", "wait 3");
        Assert.Equal(1.0, System.Convert.ToDouble(Db(Phone + "profile/tagsoccurrences/1")));
        Assert.Equal(0.0, System.Convert.ToDouble(Db(Phone + "profile/tagsoccurrences/3")));
        Assert.Equal(0.25, System.Convert.ToDouble(Db(Phone + "profile/userVector/4")));
        Assert.Equal(0L, Db(Phone + "events/madhunt/userinfo/points"));
        Assert.NotNull(Db(Phone + "events/madhunt/backpack/availableQuestionObject/q1/question"));
        Assert.Equal("MainApplication", Scene());
        Assert.Equal("Bob", Text("Canvas/HUD/Name"));
    }

    [Fact]
    public void SignOutGoesToStartUpAndClearsThePrefs()
    {
        SignIn();
        // Sign-out goes through a confirmation; afterwards the stored user id must read "" and the
        // sign-in service must hold no current user.
        Do("click MenuButton", "click SignOutMenu", "click SignOutYes", "wait 1");
        Assert.Equal("StartUpScene", Scene());
        Assert.False(Shown("Canvas/Splash"));
        Assert.Equal("", PlayerPrefsManager.GetUserDBId());
        Assert.Null(FirebaseAuth.DefaultInstance.CurrentUser);
    }

    [Fact]
    public void SignInRefusalsShowTheirMessagesAndStay()
    {
        Start();
        Do("type Email player@example.com", "type Password wrong", "click SignInButton", "wait 1");
        Assert.Contains("password is wrong", Text("Canvas/SignInPopUp/SignInPopUpText"));
        SignIn("unverified@example.com");
        // Equal rather than Contains, so the trailing space in the message is part of what is
        // checked.
        Assert.Equal("the email is not verified ", Text("Canvas/SignInPopUp/SignInPopUpText"));
        Assert.Equal("StartUpScene", Scene());
    }

    [Fact]
    public void PhoneRefusalsShowTheirMessages()
    {
        PhoneSignUp("000000");
        Assert.Equal("Error: Invalid code, Try again!", Text("Canvas/SignUpPopUp/SignUpPopUpText"));
        Assert.Equal("StartUpScene", Scene());
        // After the wrong code the player stays on StartUpScene, so the same form takes a
        // two-digit number, which must be refused.
        Do("type PhoneNumber 12", "click SendCodeButton", "wait 1");
        Assert.Equal("Invalid phone number, Please try again!", Text("Canvas/SignUpPopUp/SignUpPopUpText"));
    }

    [Fact]
    public void ProfileFormRefusesAnEmptyFieldAndAnInvalidEmail()
    {
        PhoneSignUp();
        Profile("", "bob@example.com");
        Assert.Equal("Please fill empty fields!", Text("Canvas/ProfileLog"));
        Profile("Bob", "bob@");
        Assert.Equal("Invalid Email!", Text("Canvas/ProfileLog"));
        // profile/name still holds Buddy! from sign-up; the form writes profile/uname, so this
        // checks that neither refusal wrote anything.
        Assert.Equal("Buddy!", Db(Phone + "profile/name"));
        Assert.True(Shown("Canvas/ProfileBox"));
    }

    [Fact]
    public void ReturningPhonePlayerWithTagsSkipsTaggingAndARevokedLoginSignsOutAtMainStart()
    {
        PhoneSignUp();
        Profile("Bob", "bob@example.com");
        // Picks a single tag, then signs out so the next phone sign-in can find a record that
        // already has tags.
        Do("click 2", "click SubmitTags", "wait 3", "click MenuButton", "click SignOutMenu", "click SignOutYes", "wait 1");
        Do("type PhoneNumber 3001234567", "click SendCodeButton", "wait 1");
        Do("type Code " + PhoneAuthProvider.SentCodes.Values.Last(), "click VerifyButton", "wait 2");
        Assert.Equal("MainApplication", Scene());
        // Turning globalLogin off and reloading MainApplication must send the player back to
        // StartUpScene.
        FirebaseDatabase.DefaultInstance.GetReference(Phone + "profile/globalLogin").SetValueAsync(false);
        SceneManager.LoadScene("MainApplication");
        Do("wait 1");
        Assert.Equal("StartUpScene", Scene());
    }
}
