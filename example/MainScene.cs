/*
 * Builds the main application scene: the map with the player and marker templates, the HUD and
 * profile, the event list, the activity, voucher and leaderboard panels, and the menu. Every
 * manager component goes on the one managers object that Common returns, and the helper methods
 * add theirs there too. This lets MainApplication fetch VoucherUI, LeaderboardUI and
 * FaceBookAPIManager with GetComponent afterwards, which only works because ActivityBox, Vouchers
 * and Leaderboard have already run. Panels start inactive and are opened and closed by button
 * listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using InfinityCode.OnlineMapsExamples;
using static Build;

public static partial class Scenes
{
    static void MainApplication()
    {
        GameObject canvas = Obj("Canvas");
        GameObject managers = Common(canvas);
        GameObject prefabs = Obj("Prefabs", null, false);
        GameObject clues = Obj("Clues");
        // CluesManager starts disabled; GameManager only gets the Clues object through clueScript.
        Add<CluesManager>(clues).enabled = false;
        // Game returns the GameManager whose startLoadingScreen object receives the loading
        // animation and the logo.
        GameManager game = Game(managers, canvas, true);
        game.clueScript = clues;
        Add<LoadingScreenAnimation>(game.startLoadingScreen, l => l.pside1 = Blank("loading"));
        Add<UIImageAlphaChange>(Img("Logo", game.startLoadingScreen).gameObject, a => a.alpha_value = 0.5f);

        // The map, the player on it and the marker prefabs.
        GameObject map = Obj("Map");
        // The map's centre (longitude, latitude) is saved on the play area: where the device is.
        Add<OnlineMaps>(map, m => m.position = new Vector2(Input.location.lastData.longitude, Input.location.lastData.latitude));
        Add<OnlineMapsTileSetControl>(map);
        Add<OnlineMapsLocationService>(map);
        Add<MapPanTest>(map);
        // The two offline marker template names end in EventManager.eventId as it is when the
        // scene is built, so a later change of the id does not rename them.
        GameObject solved = Obj("solvedmarker_" + EventManager.eventId, prefabs);
        Add<SolvedMarker>(solved);
        // Solved markers carry a MediaMarkerHandler as well as the SolvedMarker script.
        Add<MediaMarkerHandler>(solved);
        GameObject unsolved = Obj("unsolvedmarker_" + EventManager.eventId, prefabs);
        Add<UnsolvedMarker>(unsolved);
        GameObject arMarker = Obj("armarker", prefabs);
        Add<ArMarkerHandler>(arMarker);
        // MarkerBaseHandler is given the three templates, all of which sit under the inactive
        // Prefabs root.
        Add<MarkerBaseHandler>(Obj("Markers"), m =>
        {
            m.offlineSolvedMarker = solved;
            m.offlineUnSolvedMarker = unsolved;
            m.ARMarker = arMarker;
        });
        // One compass image is shared: PlayerManager3D gets it in two fields, and the camera
        // rotation script gets it as compassUI.
        GameObject compass = Img("CompassIcon", canvas).gameObject;
        Add<CompassMove>(compass);
        GameObject player = Obj("Player");
        Add<PlayerManager3D>(player, p =>
        {
            p.idle = Obj("PlayerIdle", prefabs);
            p.move = Obj("PlayerWalk", prefabs);
            p.compassMove = compass;
            p.compassobject = compass;
        });
        // The shadow's KeepPlace follows the Player object made just above.
        Add<KeepPlace>(Obj("PlayerShadow"), k => k.pos = player);
        // The rotation script is kept so that the CompassButton can bind its OnCompassClick.
        RotateCameraByCompassExample1 rotate = Add<RotateCameraByCompassExample1>(managers, r => r.compassUI = compass);
        Btn("CompassButton", canvas, rotate.OnCompassClick);
        Add<LocationManager>(managers);
        Add<QuestionManager>(managers);
        Add<ActivityBoxBaseHandler>(managers);
        Add<CheckingEmptyNode>(managers);
        Add<NotificationHandler>(managers);
        // loading is captured by the AR game menu entry and passed into ActivityBox.
        LoadingScene loading = Add<LoadingScene>(managers);

        // The HUD and the player's profile.
        GameObject hud = Obj("HUD", canvas);
        // The profile panel starts hidden; the profile picture panel, points, global points, event
        // name, solved clues and activity bar are all inside it.
        GameObject profile = Obj("Profile", canvas, false);
        Add<UserProfileManager>(managers, u =>
        {
            u.profilePic = Img("ProfilePic", hud);
            u.leaderboardPic = Img("LeaderboardPic", canvas);
            u.profilePicPanel = Img("ProfilePicPanel", profile);
            u.userPointsOnProfile = Label("ProfilePoints", profile);
        });
        // RangeText starts inactive and carries DeActiveGameObject with an endTime of 3; the same
        // Text becomes the HUD's markerRangeText.
        GameObject rangeText = Label("RangeText", canvas, string.Empty, false).gameObject;
        Add<DeActiveGameObject>(rangeText, d => d.endTime = 3f);
        UserHUDUI hudUI = Add<UserHUDUI>(managers, h =>
        {
            h.userDisplayName = Label("Name", hud);
            h.userDisplayPoints = Label("Points", hud);
            h.userGlobalDisplayPoints = Label("GlobalPoints", profile);
            h.userDisplayLevel = Label("Level", hud);
            h.vouchersDisplay = Label("Vouchers", hud);
            h.lifeLineDisplay = Label("LifeLines", hud);
            h.markerRangeText = rangeText.GetComponent<Text>();
            h.eventName = Label("EventName", hud);
            h.profileEventName = Label("ProfileEventName", profile);
            h.profileEventSolvedClues = Label("SolvedClues", profile);
            h.activityFillerLine = Img("ActivityBar", profile);
        });
        // The activity bar button sits inside the profile and calls the HUD script's
        // CalculatingActivityBar.
        Btn("ActivityBarButton", profile, hudUI.CalculatingActivityBar);
        Btn("CloseProfile", profile, () => profile.SetActive(false));

        // Events.
        GameObject eventList = Obj("EventList", canvas, false);
        // The event tile is an inactive template inside EventRows with an image, a name, a
        // description and a Button; PapulatingEvents gets it as eventTile.
        GameObject eventTile = Obj("EventTile", Obj("EventRows", eventList), false);
        Img("EventImage", eventTile);
        Label("EventName", eventTile);
        Label("EventDescription", eventTile);
        eventTile.AddComponent<Button>();
        // events is kept so that the Events menu entry can bind OpenEvents.
        EventManager events = Add<EventManager>(managers, e =>
        {
            e.eventListObject = eventList;
            e.i = Img("EventIcon", eventList);
        });
        Add<PapulatingEvents>(managers, p =>
        {
            p.eventTexture = Blank("event");
            p.eventTile = eventTile;
        });
        Btn("CloseEvents", eventList, () => eventList.SetActive(false));

        // These panels all start inactive and are passed on to the helper methods below; all of
        // them except the won-voucher panel also go to Escape at the end.
        GameObject activityBox = Obj("ActivityBox", canvas, false);
        GameObject arBox = Obj("ARBox", canvas, false);
        GameObject shareBox = Obj("ShareBox", canvas, false);
        GameObject leaderboard = Obj("Leaderboard", canvas, false);
        GameObject voucherList = Obj("VoucherList", canvas, false);
        GameObject allVoucherList = Obj("AllVoucherList", canvas, false);
        GameObject voucherDetail = Obj("VoucherDetail", canvas, false);
        GameObject voucherAnimation = Obj("VoucherWon", canvas, false);
        // The won-voucher panel's first child holds the animation.
        Obj("Animation", Obj("Box", voucherAnimation)).AddComponent<Animator>();
        // Vouchers and Leaderboard add VoucherUI, LeaderboardUI and FaceBookAPIManager to
        // managers, so these calls must come before the menu code fetches those components;
        // otherwise GetComponent would find nothing to bind to.
        ActivityBox(managers, canvas, activityBox, arBox, shareBox, voucherAnimation, loading);
        Vouchers(managers, voucherList, allVoucherList, voucherDetail, voucherAnimation);
        Leaderboard(managers, leaderboard);

        // The menu, the name form and sign-out.
        GameObject menu = Obj("Menu", canvas, false);
        // The menu starts hidden, and the canvas's MenuButton opens it.
        Add<menuUI>(menu);
        Btn("MenuButton", canvas, () => menu.SetActive(true));
        GameObject editName = Obj("EditNameBox", canvas, false);
        GameObject nameFields = Obj("EditNameFields", editName);
        // The new-name field sits in EditNameFields, and SaveName hands that container, not the
        // field, to ProfileSubmit.
        Field("NewName", nameFields);
        UserProfileUI nameForm = Add<UserProfileUI>(managers, u =>
        {
            u.profoleBox = editName;
            u.UILogText = Label("EditNameLog", editName).gameObject;
        });
        Btn("SaveName", editName, () => nameForm.ProfileSubmit(nameFields));
        GameObject signOut = Obj("SignOutConfirm", canvas, false);
        // UserProfileManager was added above with the profile fields; the sign-out button and the
        // sign-out menu entry bind to that instance.
        UserProfileManager profileManager = managers.GetComponent<UserProfileManager>();
        Btn("SignOutYes", signOut, profileManager.signout);
        Btn("SignOutNo", signOut, () => signOut.SetActive(false));
        // FaceBookAPIManager comes from the Leaderboard helper, which has already added it to
        // managers.
        FaceBookAPIManager facebook = managers.GetComponent<FaceBookAPIManager>();
        // Each entry closes the menu and then runs its action; Profile and EditName open their
        // panels directly, while the other entries call manager methods.
        MenuButton(menu, "ProfileMenu", () => profile.SetActive(true));
        MenuButton(menu, "EventsMenu", events.OpenEvents);
        MenuButton(menu, "VouchersMenu", managers.GetComponent<VoucherUI>().OpenVouchersList);
        MenuButton(menu, "AllVouchersMenu", managers.GetComponent<VoucherUI>().OpeneAllVoucherlist);
        MenuButton(menu, "LeaderboardMenu", managers.GetComponent<LeaderboardUI>().OpenLeaderboard);
        MenuButton(menu, "EditNameMenu", () => editName.SetActive(true));
        MenuButton(menu, "FacebookLoginMenu", facebook.FacebookLogin);
        // The AR game is loaded by name through LoadingScene.
        MenuButton(menu, "PlayARgameMenu", () => loading.LoadScene("ARgame"));
        MenuButton(menu, "SignOutMenu", () => profileManager.OpenSignOutConfirmationMessage(signOut));
        // CloseMenu has no action, so it only closes the menu.
        MenuButton(menu, "CloseMenu");
        Escape(managers, canvas, activityBox, arBox, shareBox, leaderboard, voucherList, allVoucherList, voucherDetail, eventList, menu, editName, signOut, profile);
    }

    // A menu entry closes the menu as it opens its panel.
    static void MenuButton(GameObject menu, string name, UnityEngine.Events.UnityAction action = null)
    {
        // The close listener is added first, so it comes before the entry's own action in the
        // onClick list.
        Button button = Btn(name, menu, () => menu.SetActive(false));
        if (action != null)
        {
            button.onClick.AddListener(action);
        }
    }

    /// <summary>
    /// Builds the answer box, the AR box, the share box with its preview and the reward share
    /// buttons, all driven by one ActivityBoxUI on managers.
    /// </summary>
    static void ActivityBox(GameObject managers, GameObject canvas, GameObject activityBox, GameObject arBox, GameObject shareBox, GameObject voucherAnimation, LoadingScene loading)
    {
        GameObject answerFields = Obj("AnswerFields", activityBox);
        // The answer field is a child of AnswerFields, and its line image is a child of the field.
        InputField answer = Field("Answer", answerFields);
        Img("lineimage", answer.gameObject);
        // The share preview is a separate inactive panel on the canvas, not inside the share box,
        // and it is not handed to Escape.
        GameObject preview = Obj("SharePreview", canvas, false);
        Add<ActivityBoxManager>(managers, a =>
        {
            // The media activity box is created hidden here, directly on the canvas.
            a.mediaActivityBox = Obj("MediaActivityBox", canvas, false);
            a.MainCanvas = canvas;
        });
        ActivityBoxUI ui = Add<ActivityBoxUI>(managers, a =>
        {
            a.questionText = Label("Question", activityBox);
            a.arActivityText = Label("Activity", arBox);
            a.activityBox = activityBox;
            a.logText = Label("ActivityLog", activityBox).gameObject;
            a.answerFields = answerFields;
            a.correctAnswerAnimation = Obj("CorrectAnswer", activityBox).AddComponent<Animator>();
            a.arActivityBox = arBox;
            a.activityShareBox = shareBox;
            a.activitySharePreview = preview;
            a.eventName1 = Label("ShareEventName", shareBox);
            a.eventname2 = Label("PreviewEventName", preview);
            a.questionText1 = Label("ShareQuestion", shareBox);
            a.ansText1 = Label("ShareAnswer", shareBox);
            a.sharePoints = Label("SharePoints", shareBox);
            a.questionText2 = Label("PreviewQuestion", preview);
            a.ansText2 = Label("PreviewAnswer", preview);
        });
        // SubmitAnswer passes the InputField itself rather than its text.
        Btn("SubmitAnswer", answerFields, () => ui.RiddleSubmitButton(answer));
        // There are two listeners: the UI script's CloseActivityBox receives the field first, and
        // then the box is hidden.
        Btn("CloseActivity", activityBox, () => ui.CloseActivityBox(answer), () => activityBox.SetActive(false));
        Btn("PlayAR", arBox, ui.ArButtonMethod);
        Btn("CloseAR", arBox, ui.closeArBox);
        // The share listener needs the button itself, so it is added after Btn returns the Button.
        Button share = Btn("ShareActivity", shareBox);
        share.onClick.AddListener(() => ui.ActivityShareButton(share));
        // The share goes through Facebook when the tapped button's name holds "fb".
        Button fbShare = Btn("fbShareActivity", shareBox);
        fbShare.onClick.AddListener(() => ui.ActivityShareButton(fbShare));
        Btn("CloseShare", shareBox, () => shareBox.SetActive(false));
        // The reward share buttons live inside the won-voucher panel and pass their own container
        // to the UI script.
        GameObject rewardButtons = Obj("RewardButtons", voucherAnimation);
        Btn("RewardFbShare", rewardButtons, () => ui.RewardfBShareButton(rewardButtons));
        Btn("RewardNativeShare", rewardButtons, () => ui.RewardNativeShareButton(rewardButtons));
    }

    /// <summary>
    /// Builds the voucher list, the all-vouchers list, the detail panel and the won-voucher panel's
    /// close button around one VoucherUI on managers.
    /// </summary>
    static void Vouchers(GameObject managers, GameObject voucherList, GameObject allVoucherList, GameObject voucherDetail, GameObject voucherAnimation)
    {
        Add<VoucherManager>(managers);
        // Both tiles are inactive templates, each inside its own rows object; the close buttons
        // pass those rows objects back to the UI script.
        GameObject voucherTile = Obj("VoucherTile", Obj("VoucherRows", voucherList), false);
        GameObject allVoucherTile = Obj("AllVoucherTile", Obj("AllVoucherRows", allVoucherList), false);
        VoucherUI ui = Add<VoucherUI>(managers, v =>
        {
            v.voucherImage = Blank("voucher");
            v._tempVoucher = Blank("voucher");
            v._qrcode = Blank("qr");
            v.heading = Label("Heading", voucherDetail);
            v.description = Label("Description", voucherDetail);
            v.qrcode = Label("QRCode", voucherDetail);
            v.qrimage = Img("QRImage", voucherDetail).gameObject;
            v.vimage = Img("VoucherImage", voucherDetail).gameObject;
            v.AllVoucherList = allVoucherList;
            v.voucherTile = voucherTile;
            v.vDetailBox = voucherDetail;
            v.allVoucherTile = allVoucherTile;
            v.allVDetailBox = Obj("AllVoucherDetail", allVoucherList, false);
            v.voucherList = voucherList;
            v.loadingText = Label("VoucherLoading", voucherList).gameObject;
            v.loadingText1 = Label("AllVoucherLoading", allVoucherList).gameObject;
            v.voucherAnimation = voucherAnimation;
            v.vDesc = Label("VoucherWonText", voucherAnimation).gameObject;
            v.vScroll = Obj("VoucherScroll", voucherList).AddComponent<Scrollbar>();
            v.vAllScrol = Obj("AllVoucherScroll", allVoucherList).AddComponent<Scrollbar>();
        });
        Img("TileImage", voucherTile);
        // Only this list's TileName gets a Button; the all-vouchers tile has no tap handler on its
        // name.
        Text name = Label("TileName", voucherTile);
        // The editor passes each tile's own name Text; a tap selects the tile that was hit.
        name.gameObject.AddComponent<Button>().onClick.AddListener(() => ui.OpenVoucherDetail(EventSystem.current.currentSelectedGameObject));
        Label("TileDescription", voucherTile);
        Img("TileImage", allVoucherTile);
        Label("TileName", allVoucherTile);
        Label("TileDescription", allVoucherTile);
        Btn("CloseVoucherWon", voucherAnimation, () => voucherAnimation.SetActive(false));
        // The rows object is reached as the tile's parent, VoucherRows for VoucherTile, and is
        // passed to CloseVocherlist before the list is hidden.
        Btn("CloseVouchers", voucherList, () => ui.CloseVocherlist(voucherTile.transform.parent.gameObject), () => voucherList.SetActive(false));
        Btn("CloseAllVouchers", allVoucherList, () => ui.CloseVocherlist(allVoucherTile.transform.parent.gameObject), () => allVoucherList.SetActive(false));
        Btn("CloseVoucherDetail", voucherDetail, () => voucherDetail.SetActive(false));
    }

    /// <summary>
    /// Builds the leaderboard panel: tabs, three row templates, the user header and the Facebook
    /// connect and invite panels, shared by LeaderBoard, LeaderboardUI and FaceBookAPIManager.
    /// </summary>
    static void Leaderboard(GameObject managers, GameObject leaderboard)
    {
        GameObject tabs = Obj("Tabs", leaderboard);
        // Each line also makes the rows parent for its template; LeaderBoard and LeaderboardUI
        // below get the same three templates and the same tabs.
        GameObject eventRow = Row("EventRow", Obj("EventRows", leaderboard));
        GameObject globalRow = Row("GlobalRow", Obj("GlobalRows", leaderboard));
        GameObject friendRow = Row("FriendRow", Obj("FriendRows", leaderboard));
        GameObject header = Obj("Header", leaderboard);
        GameObject fbConnect = Obj("FbConnect", leaderboard, false);
        GameObject fbInvite = Obj("FbInvite", leaderboard, false);
        Add<LeaderBoard>(managers, l =>
        {
            l.leaderboardTabs = tabs;
            l.leaderboardEventObject = eventRow;
            l.leaderboardGlobalObject = globalRow;
            l.leaderboardfriendsObject = friendRow;
            // The loading label starts visible with Loading... as its text.
            l._loading = Label("LeaderboardLoading", leaderboard, "Loading...").gameObject;
        });
        LeaderboardUI ui = Add<LeaderboardUI>(managers, l =>
        {
            l.leaderboardEventObject = eventRow;
            l.leaderboardGlobalObject = globalRow;
            l.leaderboardfriendsObject = friendRow;
            l.LeadeBoard = leaderboard;
            l.currentEventTab = Label("CurrentEvent", leaderboard);
            l.scrol1 = Obj("EventScroll", leaderboard).AddComponent<Scrollbar>();
            l.scrol2 = Obj("GlobalScroll", leaderboard).AddComponent<Scrollbar>();
            l.UserName = Label("UserName", header);
            l.points = Label("UserPoints", header);
            l.rank = Label("UserRank", header);
            l.leaderboardTabs = tabs;
            l.fbConnectionOb = fbConnect;
            l.fbInvitesOb = fbInvite;
        });
        // The event and global tabs also get a Toggle, while the Friends tab is a plain button.
        Btn("EventTab", tabs, ui.EventRank).gameObject.AddComponent<Toggle>();
        Btn("GlobalTab", tabs, ui.GlobalRank).gameObject.AddComponent<Toggle>();
        Btn("FriendsTab", tabs, ui.FaceBookConnectionUI);
        Btn("CloseLeaderboard", leaderboard, ui.CloseLeaderboard);
        // FaceBookAPIManager is shared with the menu's Facebook login entry, which finds it on
        // managers.
        FaceBookAPIManager facebook = Add<FaceBookAPIManager>(managers, f =>
        {
            f.fbConnectionOb = fbConnect;
            f.fbInvitesOb = fbInvite;
            // The friends loading text and the no-friends message both start hidden.
            f.loadingOb = Label("FbLoading", leaderboard, "Loading friends...", false).gameObject;
            f.noFriendMsg = Label("NoFriends", leaderboard, "None of your friends play yet", false).gameObject;
        });
        Btn("ConnectFacebook", fbConnect, facebook.GetFriendsFB);
        Btn("InviteFriends", fbInvite, facebook.FacebookInvite);
        Btn("ShareLink", fbInvite, facebook.FacebookShare);
        Btn("GameRequest", fbInvite, facebook.FacebookGameRequest);
        Btn("FacebookLogout", fbInvite, facebook.FacebookLogout);
    }

    // A leaderboard row template: rank, name and points.
    static GameObject Row(string name, GameObject parent)
    {
        // The row template starts inactive under the given rows parent, with labels named Heading,
        // name and points.
        GameObject row = Obj(name, parent, false);
        Label("Heading", row);
        Label("name", row);
        Label("points", row);
        return row;
    }
}
