/*
 * Builds each scene's object tree in code for the console host. Build picks a scene method by
 * name, and each scene method starts from a Canvas object and the Managers object that Common
 * returns. The scene then adds GameManager through Game and its own managers, and the start-up
 * scene also adds back-key handling through Escape. Panels are built first and handed to
 * components in Add's initialisers. Buttons are then wired to methods of the components that Add
 * returns.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// What the editor's scenes hold: for each scene the scripts load by name, its objects with the
/// project's components, their inspector fields and the buttons' wiring. No game logic lives here.
/// </summary>
public static partial class Scenes
{
    public static void Build(string name)
    {
        // Names must match exactly, case included: any other name, such as "startupscene", throws
        // an ArgumentException instead of building an empty scene.
        switch (name)
        {
            case "StartUpScene": StartUpScene(); break;
            case "ProfileAndTagging": ProfileAndTagging(); break;
            case "MainApplication": MainApplication(); break;
            case "ARgame": ARgame(); break;
            case "FindTheFigure": FindTheFigure(); break;
            case "CameraActivity": CameraActivity(); break;
            default: throw new ArgumentException("no scene named " + name);
        }
    }

    /// <summary>
    /// The pieces every scene has: the shared message panels (UIHelper) and the connection monitor.
    /// </summary>
    static GameObject Common(GameObject canvas)
    {
        // Every component a scene manages goes on this one object; Game, the scene methods and
        // Escape add theirs to it after Common returns it.
        GameObject managers = Obj("Managers");
        Add<UIHelper>(managers, u =>
        {
            u.textLog = Panel("TextLog", canvas);
            u.message = Panel("Message", canvas);
            u.messageHard = Panel("MessageHard", canvas);
            u.clickBlocker = Obj("ClickBlocker", canvas, false);
        });
        Add<NetworkConnection>(managers);
        return managers;
    }

    /// <summary>
    /// The scene controller with its loading and completion panels.
    /// </summary>
    static GameManager Game(GameObject managers, GameObject canvas, bool loading)
    {
        // The loading flag is passed to the loading screen's panel; both scenes here pass false.
        return Add<GameManager>(managers, g =>
        {
            g.startLoadingScreen = Panel("LoadingScreen", canvas, loading, "Loading...");
            g.staticCluesCompleted = Panel("StaticCluesCompleted", canvas, false, "Congratulations! All the clues of this event are solved.");
            g.teamWIn = Panel("TeamWin", canvas);
            g.LogText = Label("LogText", canvas);
        });
    }

    /// <summary>
    /// The back key's popups: the exit question, and what it closes first.
    /// </summary>
    static void Escape(GameObject managers, GameObject canvas, params GameObject[] popUps)
    {
        GameObject exit = Panel("ExitPopUp", canvas, false, "Press back again to exit");
        Add<EscapeBack>(managers, e =>
        {
            e.hidePopUps = popUps;
            // An empty array rather than null, so no popup is listed to be shown again.
            e.unhidePopUps = new GameObject[0];
            e.appExitPopUp = exit;
            e.appExitPopUp1 = Obj("ExitPopUpShade", canvas, false);
            Btn("ExitYes", exit, e.ApplicationQuitMethod);
        });
    }

    static void StartUpScene()
    {
        GameObject canvas = Obj("Canvas");
        GameObject managers = Common(canvas);
        Game(managers, canvas, false);
        GameObject splash = Panel("Splash", canvas, true, "Treasure Hunt");
        Add<SplashScreen>(splash);
        Add<DeActiveGameObject>(splash, d => d.endTime = 3f);
        Add<UIImageAlphaChange>(Img("Logo", splash).gameObject, a => a.alpha_value = 0.5f);
        Add<Move_obj>(Label("Title", canvas, "Sign in to play").gameObject, m => { m.start_pos = new Vector3(0, -50, 0); m.time = 0.5f; });

        GameObject form = Obj("SignInForm", canvas);
        Add<InputFieldOnScreenManager>(form);
        GameObject signInPopUp = Panel("SignInPopUp", canvas);
        GameObject signInPopUp2 = Panel("SignInPopUp2", canvas);
        SignInManager signIn = Add<SignInManager>(managers, s =>
        {
            s.userNameField = Field("Email", form);
            s.passWordField = Field("Password", form);
            s.signInPopUp = signInPopUp;
            s.signInPopUp2 = signInPopUp2;
        });
        // The button calls SignIn on this SignInManager, which holds the Email and Password fields
        // set just above.
        Btn("SignInButton", form, signIn.SignIn);
        Add<Scale_object>(Btn("PlayButton", form).gameObject, s => { s.local_sc = new Vector3(1, 1, 1); s.scale_ob = new Vector3(1.1f, 1.1f, 1); s.time = 0.3f; });

        GameObject signUpForm = Obj("SignUpForm", canvas);
        // The tab button is made inside the initialiser so that its lambda can call
        // SetSignUpAnim(true) on this very AnimatioManager.
        Add<AnimatioManager>(managers, a => Btn("SignUpTab", canvas, () => a.SetSignUpAnim(true)));
        GameObject signUpPopUp = Panel("SignUpPopUp", canvas);
        Add<SignUpManager>(managers, s =>
        {
            s.signUpPopUp = signUpPopUp;
            s.signUpPopUpHard = Panel("SignUpPopUpHard", canvas);
        });
        Text dialCode = Label("DialCode", signUpForm);
        Dropdown country = Obj("Country", signUpForm).AddComponent<Dropdown>();
        GettingCoutryCode codes = Add<GettingCoutryCode>(managers, g => g._dropDownCountryName = country);
        // Each change of the dropdown asks codes for the dial code and passes the DialCode label;
        // codes holds the same dropdown in _dropDownCountryName.
        country.onValueChanged.AddListener(() => codes.GetCountryPhoneCode(dialCode));
        GameObject codeBox = Obj("CodeBox", canvas, false);
        SignUpUI signUp = Add<SignUpUI>(managers, s =>
        {
            s.phoneNumberField = Field("PhoneNumber", signUpForm);
            s.codeField = Field("Code", codeBox);
            s.codeBox = codeBox;
        });
        // Sending the number and verifying the code are two steps on one SignUpUI: the first
        // button sits on the sign-up form, the second inside CodeBox.
        Btn("SendCodeButton", signUpForm, signUp.SendPhoneNumber);
        Btn("VerifyButton", codeBox, signUp.SendCode);
        // The two sign-in popups, the sign-up popup and the code box are handed over, in this
        // order, as hidePopUps.
        Escape(managers, canvas, signInPopUp, signInPopUp2, signUpPopUp, codeBox);
    }

    static void ProfileAndTagging()
    {
        GameObject canvas = Obj("Canvas");
        GameObject managers = Common(canvas);
        Game(managers, canvas, false);
        GameObject profileBox = Obj("ProfileBox", canvas, false);
        GameObject fields = Obj("ProfileFields", profileBox);
        Field("Name", fields);
        Field("EmailAddress", fields);
        Add<InputFieldOnScreenManager>(profileBox);
        GameObject taggingBox = Obj("TaggingBox", canvas, false);
        GameObject tiles = Obj("Tiles", taggingBox);
        UserProfileUI ui = Add<UserProfileUI>(managers, u =>
        {
            u.profoleBox = profileBox;
            u.taggingBox = taggingBox;
            u.taggingTiles = tiles;
            u.UILogText = Label("ProfileLog", canvas, string.Empty, false).gameObject;
            u.taggingWait = Panel("TaggingWait", canvas, false, "Please wait...");
        });
        // The button passes the ProfileFields object, the parent of the Name and EmailAddress
        // fields, not the fields themselves.
        Btn("SubmitProfile", profileBox, () => ui.ProfileSubmit(fields));
        string[] tags = { "History", "Food", "Art", "Sports", "Nature", "Shopping" };
        for (int i = 0; i < tags.Length; i++)
        {
            // Tiles are named by index, "0" to "5" for the six tags, in the order of the tags
            // array.
            GameObject tile = Img(i.ToString(), tiles).gameObject;
            tile.GetComponent<Image>().color = new Color(0.9f, 0.9f, 0.9f);
            Label("TagName", tile, tags[i]);
            // tile is declared inside the loop body, so each listener gets its own tile; the for
            // variable i is one variable shared by every iteration and would read 6 in every
            // listener.
            tile.AddComponent<Button>().onClick.AddListener(() => ui.OnTagValueChange(tile));
        }
        // The submit button is the tiles' last child, so the vector has a slot per tag.
        Btn("SubmitTags", tiles, ui.OnTagSubmit);
    }
}
