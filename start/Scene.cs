// Stands in for the game's Unity scene and prefabs: builds in code the objects, references and prefabs they hold.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Host;
using DalreTro.UI;
using DalreTro.UI.EditAvtar;
using com.zalrenix.dalretro.casino;
using com.zalrenix.dalretro.data;
using com.zalrenix.dalretro.fb;
using com.zalrenix.dalretro.network;
using com.zalrenix.dalretro.poker;
using com.zalrenix.dalretro.ui;
using com.zalrenix.dalretro.ui.clothesStore;
using com.zalrenix.dalretro.util;
using com.zalrenix.dalretro.utils;

public static class Scene
{
    /// <summary>
    /// Holds the parentless objects made by Go. They stay inactive until Build activates them all
    /// at its end, and the list is then emptied so a later Build starts fresh.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();

    public static void Build()
    {
        // Managers: GameInitManager brings AuthManager, MasterServer and GCServer; ScreenManager sits beside it.
        var init = Add<GameInitManager>("casino_managers", null, CUnityTags.CASINO_MANAGERS);
        // ScreenManager shares GameInitManager's object. Its three names are the resource paths
        // that Prefabs later registers templates under, so they must be set before Prefabs runs.
        var screens = init.gameObject.AddComponent<ScreenManager>();
        screens.casinoMirageOuter = "casino_mirage_outer";
        screens.casinoMirageInner = "casino_mirage_inner";
        screens.avatarMannequinName = "avatar_mannequins";
        init.gameObject.AddComponent<RebootServerScript>();
        screens.unityAdManager = Add<UnityADManager>("unity_ad_manager", null).gameObject;
        Add<NetworkManager>("network_manager", null);
        Add<FbManager>("fb_manager", null);
        Add<Loom>("loom", null);
        Add<FetchImages>("image_fetcher", null);

        // UI: UIManager (with UIZone) and one object per screen under it.
        var ui = Add<UIManager>("UIManager", null);
        // UIZone must already be on the UIManager object when Add returns, because the zone fields
        // below depend on it.
        var zone = ui.GetComponent<UIZone>();
        var canvas = (zone.interactableCanvas = Add<Canvas>("interactable_canvas", ui.transform)).transform;
        zone.nonInteractableCanvas = Add<Canvas>("non_interactable_canvas", ui.transform);
        (zone.background = Add<Image>("background", ui.transform)).gameObject.SetActive(false);
        Add<SplashScreen>("splash_screen", canvas);
        Add<SignupScreen>("sign_up_screen", canvas, active: false);
        Add<MainScreen>("main_screen", canvas, active: false);
        var settings = Add<SettingsManager>("settings_screen", canvas, active: false);
        var lb = Add<LeaderboardManager>("leaderboard_manager", canvas, active: false);
        // The cast holds because Go gives every object a RectTransform.
        zone.leaderBoard = (RectTransform)lb.transform;
        // Wire has already made rankTabTop and rankTabBottom into blank children; each one gets a
        // RankTab.
        foreach (var rank in new[] { lb.worlRank.rankTabTop, lb.worlRank.rankTabBottom }) Add<RankTab>("rank_tab", rank);
        Wire(lb.worlRank.rankTabPrefab.gameObject.AddComponent<RankTab>());
        var stakes = Add<StakesDialog>("stakes_dialog", canvas, active: false);
        zone.stakesDialog = (RectTransform)stakes.transform;
        // Listeners are added in code where a scene would set them in the inspector, and Steps
        // adds the slider's step buttons first.
        Steps(stakes.stakesSlider).onValueChanged.AddListener(stakes.onStakesValueChanged);
        Steps(stakes.buyInSlider).onValueChanged.AddListener(stakes.OnBuyInValueChanged);
        stakes.selectStakesButton.onClick.AddListener(stakes.onSelectStakes);
        stakes.playButton.onClick.AddListener(stakes.OnSelectBuyIn);

        // The hud is built with wire off so that HudZone and the other hand-set references exist
        // before Wire runs. Wire skips fields that already hold a value, so the hand-set ones are
        // kept.
        var hud = Add<HudManager>("hud", canvas, active: false, wire: false);
        zone.hud = (RectTransform)hud.transform;
        var hz = hud.gameObject.AddComponent<HudZone>();
        hz.settingManager = settings;
        // Creates one profile per seat, named from player_profile_0 up to one less than maxSeat.
        hz.playerProfiles = Many<PlayerProfile>("player_profile_", PokerData.Instance.maxSeat, hud.transform);
        foreach (var p in hz.playerProfiles)
        {
            p.cards = Many<Image>("card_", 2, p.transform);
            // Each iteration captures its own p, so every profile's button reports that profile.
            p.gameObject.AddComponent<Button>().onClick.AddListener(() => hud.OnClickPlayerProfile(p));
            p.gameObject.AddComponent<Press>();
        }
        // The number of controls is the value of PlayerAction.NONE, and all of them start hidden.
        hz.actionControls = Many<PokerActionManager>("action_", PlayerAction.NONE, hud.transform);
        foreach (var a in hz.actionControls) a.gameObject.SetActive(false);
        hz.potAmount = Go("pot_amount", hud.transform, false);
        Add<Text>("pot_money", hz.potAmount.transform);
        // HudZone is wired only after settingManager, playerProfiles and actionControls are set,
        // so only its remaining references get blank children.
        Wire(hz).myProfileToggler.gameObject.SetActive(false);
        Wire(hud);
        hud.sound = new[] { new Sprite(), new Sprite() }; hud.music = new[] { new Sprite(), new Sprite() };
        hud.soundToggle.gameObject.AddComponent<SoundToggle>();
        hud.musicToggle.gameObject.AddComponent<SoundToggle>().isMusic = true;
        // HudDialogZone is taken from the HudDialogManager object and wired; then the background
        // and the three dialogs start hidden.
        var dialogs = Wire(Add<HudDialogManager>("hud_dialogs", hud.transform).GetComponent<HudDialogZone>());
        foreach (var d in new Component[] { dialogs.background, dialogs.chatDialog, dialogs.helpDialog, dialogs.exitDialog }) d.gameObject.SetActive(false);
        var chat = Add<ChatManager>("chat", dialogs.chatDialog);
        chat.maxMessageLength = 40;
        // The message template gets Button and Press so typed input can click it, and the input
        // field gets Keys for typing.
        chat.messagePrefab.gameObject.AddComponent<Button>();
        chat.messagePrefab.gameObject.AddComponent<Press>();
        chat.chatInputField.gameObject.AddComponent<Keys>();
        Add<Text>("text", chat.messagePrefab);

        // One success dialog is shared by the store and the avatar editor, so it is assigned to
        // both before either is wired.
        var purchased = Add<PurchaseSuccessfulDialog>("purchase_successful", canvas, active: false);
        var store = Add<StoreManager>("store", canvas, active: false, wire: false);
        store.purchaseSuccessfulDialog = purchased;
        zone.store = (RectTransform)Wire(store).transform;
        var edit = Add<EditAvtarManager>("edit_avatar", canvas, active: false, wire: false);
        edit.purchaseSuccessfulDialog = purchased;
        Wire(edit);
        // Replaces the empty array that Wire left with two empty slots.
        edit.itemBase = new Sprite[2];
        ShopItem(edit.suitPrefab, "Suit");
        ShopItem(edit.accessoriesPrefab, "Accessory");
        edit.skinPrefab.AddComponent<Image>();
        edit.skinPrefab.AddComponent<Button>();
        edit.skinPrefab.AddComponent<Press>();
        Add<Image>("color", edit.skinPrefab.transform);
        var spin = Add<LevelUpController>("level_up", canvas, active: false);
        // Creates ten wheel values and ten colliders; the colliders are named circle 1 to circle
        // 10 but held at indices 0 to 9.
        spin.valuesOnWheel = Many<Text>("value_", 10, spin.transform);
        spin.starCount.text = "0";
        var wheel = spin.centralObj.AddComponent<CollisionDetection>();
        wheel.controller = spin;
        wheel.colliders = new Collider2D[10];
        for (int i = 0; i < 10; i++) wheel.colliders[i] = Add<Collider2D>("circle " + (i + 1), spin.wheel);
        var ach = Add<AchievementDialog>("achievement_dialog", canvas, active: false);
        ach.collectables = Many<Achievement>("collectable_", 10, ach.transform);
        ach.mileStones = Many<Achievement>("milestone_", 13, ach.transform);
        zone.achievementDialog = (RectTransform)ach.transform;
        var rejoin = Add<RejoinDialog>("rejoin_dialog", canvas, active: false);
        Steps(rejoin.buyInSlider).maxValue = 200;
        rejoin.playButton.onClick.AddListener(rejoin.OnClickPlay);
        Add<UserProfileDialog>("user_profile_dialog", canvas, active: false).mileStonePicPrefab.AddComponent<Image>();
        Add<WatchVedioDialog>("watch_video", canvas, active: false);
        Add<InsufficientChipsDialog>("insufficient_chips", canvas, active: false);
        Add<ChipsPurchaseDialog>("chips_purchased", canvas, active: false);
        Add<FacebookLoginBonusDialog>("facebook_bonus", canvas, active: false);
        Add<UpgradePopup>("upgrade_popup", canvas, active: false);
        Add<ServerMaintenece>("server_maintenance", canvas, active: false);
        var dealerMessage = Add<DealerMessage>("dealer_message", canvas);
        dealerMessage.container = (RectTransform)canvas;
        dealerMessage.maxStayTime = 3;
        Add<DropDown>("drop_down", zone.nonInteractableCanvas.transform, active: false);
        zone.exitDialog = Add<ExitDialog>("exit_dialog", canvas, active: false).gameObject;
        // The alert dialog is a template registered under CResrcPath.ALERT_SCREEN, so it stays out
        // of the scene; the zone keeps its RectTransform.
        zone.alertDialogPrefab = (RectTransform)Wire(Asset(CResrcPath.ALERT_SCREEN).AddComponent<AlertDialog>()).transform;

        // Runs after ScreenManager's names are set, since Prefabs registers templates under them.
        Prefabs(screens);
        // All wiring is done by this point, so every root wakes with its references in place.
        foreach (var root in roots) root.SetActive(true);
        roots.Clear();
    }

    // Prefabs loaded by path: the avatar models, the casino halls, the mannequins and the poker game.
    static void Prefabs(ScreenManager screens)
    {
        // Builds one avatar model template per avatar type, registered under that type's fbxPath.
        var avatars = AvatarData.Instance.avatarTypes;
        foreach (var type in avatars) Avatar(Asset(type.fbxPath), type);

        var outer = Asset(screens.casinoMirageOuter).transform;
        Go("mirage_outer", outer, tag: CUnityTags.CASINO_OUTER);
        // Wiring is held back until screenManager is set, so that reference is kept.
        var visit = Add<VisitCasino>("spider_camera", outer, CUnityTags.SPIDER_CAMERA, wire: false);
        visit.screenManager = screens;
        Wire(visit).gameObject.AddComponent<Animator>();
        Add<SmoothLookAt>("look_at", visit.transform);

        var hall = Asset(screens.casinoMirageInner).AddComponent<HallEventManager>();
        hall.tag = CUnityTags.CASINO_HALL;
        hall.fader = Add<Image>("fader", hall.transform).gameObject.AddComponent<SceenFader>();
        // Creates one inactive hall player per avatar type, in the same order as avatarTypes.
        hall.players = new UserPlayerCasinoHall[avatars.Count];
        for (int i = 0; i < avatars.Count; i++)
            hall.players[i] = Avatar(Go("hall_player_" + i, hall.transform, false), avatars[i]).AddComponent<UserPlayerCasinoHall>();
        // Wire(hall) runs first so that hallCamera exists to parent the camera controller, which
        // then points back at the hall.
        Add<CameraController>("camera", Wire(hall).hallCamera.transform, wire: false).hEventManager = hall;

        var mannequins = Asset(screens.avatarMannequinName).AddComponent<AvatarMannequinsManager>();
        // Mannequin i is built from avatar type i, so AvatarMannequinsManager's typeIndex lookup
        // finds the matching model.
        mannequins.mannequins = new AvatarMannequin[avatars.Count];
        for (int i = 0; i < avatars.Count; i++)
            mannequins.mannequins[i] = Avatar(Go("mannequin_" + i, mannequins.transform, false), avatars[i]).AddComponent<AvatarMannequin>();

        var data = PokerData.Instance;
        var game = Asset(data.pokerResourcePath).AddComponent<PokerManager>();
        game.tag = CUnityTags.POKER_GAME;
        game.gameObject.AddComponent<PokerInGameSound>();
        var table = game.tableZone = Add<TableZone>("table", game.transform, wire: false);
        table.gameObject.AddComponent<MeshRenderer>();
        // Seats are numbered 0 to maxSeat-1, and each seatId equals its array index.
        table.seatsZone = new SeatZone[data.maxSeat];
        for (int i = 0; i < data.maxSeat; i++)
        {
            var seat = table.seatsZone[i] = Add<SeatZone>("seat_" + i, table.transform, wire: false);
            seat.seatId = i;
            seat.gameObject.AddComponent<Animation>();
            // Each seat gets two inactive bent cards; avatarTargets puts on_chair at index 0 and
            // back_chair at index 1.
            seat.bendCards = new[] { Model(Go("bend_card_0", seat.transform, false)), Model(Go("bend_card_1", seat.transform, false)) };
            seat.avatarTargets = new[] { Go("on_chair", seat.transform).transform, Go("back_chair", seat.transform).transform };
            Wire(seat).popupManager.gameObject.SetActive(false);
            Stacks(seat.stackManager);
        }
        table.tablePotManager = Add<TablePotManager>("pot", table.transform, wire: false);
        // The back reference is set before Wire, which would otherwise fill this field with a new
        // blank child.
        table.tablePotManager.tableZone = table;
        Stacks(Wire(table.tablePotManager).stackManager);
        // Table and game are wired last, after every hand-set reference, so Wire fills only what
        // is still unset.
        Wire(table); Wire(game);
        // Card and coin models are separate templates, registered under the names deck,
        // plane_card, bend_card and stack_0 to stack_4.
        data.card.deck = Model(Asset("deck"));
        data.card.planeCard = Model(Asset("plane_card"));
        data.card.bendCard = Model(Asset("bend_card"));
        data.coin.stacks = new Transform[5];
        for (int i = 0; i < data.coin.stacks.Length; i++) data.coin.stacks[i] = Model(Asset("stack_" + i));
        data.coin.materials = new[] { Resources.Load<Material>("chip_stack") };
    }

    static Transform Model(GameObject go)
    {
        go.AddComponent<MeshRenderer>();
        return go.transform;
    }

    /// <summary>
    /// Fills a stack manager with six child points named stack_0 to stack_5, replacing whatever
    /// array Wire left.
    /// </summary>
    static void Stacks(StackManager stacks)
    {
        stacks.stacks = new Transform[6];
        for (int i = 0; i < 6; i++) stacks.stacks[i] = Go("stack_" + i, stacks.transform).transform;
    }

    // An avatar model placeholder: an Animator and an empty object at every path the avatar data names.
    static GameObject Avatar(GameObject root, AvatarType type)
    {
        root.AddComponent<Animator>();
        var f = type.avatarForm;
        // Path leaves the root as is for a null or empty entry, such as an unset extraOffRenderer,
        // and the head path is added for every avatar.
        foreach (var p in new[] { type.extraOffRenderer, f.leftWrist, f.rightWrist, "actor_grp/skin_hip/skin_back1/skin_back2/skin_back3/skin_Back4/skin_neck/skin_basehead" })
            Path(root.transform, p);
        foreach (var skin in f.avatarSkins)
            foreach (var p in skin.renderersPath)
                Path(root.transform, p).gameObject.AddComponent<MeshRenderer>();
        return root;
    }

    /// <summary>
    /// Walks a slash-separated path from t one name at a time, reusing a child found by that name
    /// or creating one. For example, "a/b" where only a exists creates b under a and returns b.
    /// </summary>
    static Transform Path(Transform t, string path)
    {
        if (string.IsNullOrEmpty(path)) return t;
        foreach (var part in path.Split('/'))
            t = t.Find(part) ?? Go(part, t).transform;
        return t;
    }

    // A slider with its up and down buttons.
    static Slider Steps(Slider slider)
    {
        // The slider is assigned before Wire, so only CustomSlider's other references get blank
        // children; the slider is returned for chaining.
        slider.gameObject.AddComponent<CustomSlider>().slider = slider;
        Wire(slider.GetComponent<CustomSlider>());
        return slider;
    }

    /// <summary>
    /// Builds a store item template: a clickable item, an image child named by the image argument,
    /// a clickable buy_btn whose text reads BUY, and a price_tag whose text reads 0.
    /// </summary>
    static void ShopItem(GameObject item, string image)
    {
        item.AddComponent<Image>();
        item.AddComponent<Button>();
        item.AddComponent<Press>();
        Add<Image>(image, item.transform);
        Add<Text>("buy_txt", Add<Press>("buy_btn", item.transform).gameObject.AddComponent<Button>().transform).text = "BUY";
        Add<Text>("price", Go("price_tag", item.transform).transform).text = "0";
    }

    // A prefab: a template kept out of the scene, returned by Resources.Load(path).
    static GameObject Asset(string path)
    {
        // The object is left unparented and outside roots, so Build never activates it; the path
        // doubles as the object's name.
        var go = new GameObject(path);
        go.AddComponent<RectTransform>();
        Host.RegisterPrefab(path, go);
        return go;
    }

    // A reference named *Prefab holds a template out of the scene; any other holds a child.
    static GameObject Slot(string name, Component c) { return name.EndsWith("Prefab") ? Asset(name) : Go(name, c.transform); }

    /// <summary>
    /// Creates n active, wired children named prefix plus index, for example card_0 and card_1 for
    /// n = 2; an n of 0 gives an empty array.
    /// </summary>
    static T[] Many<T>(string prefix, int n, Transform parent) where T : Component
    {
        var a = new T[n];
        for (int i = 0; i < n; i++) a[i] = Add<T>(prefix + i, parent);
        return a;
    }

    // Scene roots stay inactive while they are built and wake together at the end, as a loaded scene does.
    static GameObject Go(string name, Transform parent, bool active = true, string tag = null)
    {
        var go = new GameObject(name);
        go.AddComponent<RectTransform>();
        if (parent != null) go.transform.SetParent(parent, false);
        else roots.Add(go);
        if (tag != null) go.tag = tag;
        // A root is always created inactive, even when active is true, while a child follows the
        // flag.
        go.SetActive(active && parent != null);
        return go;
    }

    /// <summary>
    /// Pass wire as false when references must be set by hand first; otherwise Wire fills the
    /// component before it is returned.
    /// </summary>
    static T Add<T>(string name, Transform parent, string tag = null, bool active = true, bool wire = true) where T : Component
    {
        var c = Go(name, parent, active, tag).AddComponent<T>();
        return wire ? Wire(c) : c;
    }

    // What the inspector holds: a blank child for each unset public reference, empty arrays, strings and events.
    static T Wire<T>(T c, int depth = 0) where T : Component
    {
        // Only components from UIManager's assembly are filled; any other component comes back
        // untouched.
        if (c.GetType().Assembly != typeof(UIManager).Assembly) return c;
        // Only public instance fields are seen, so private serialized fields stay unset.
        foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            var t = f.FieldType;
            var v = f.GetValue(c);
            // Fields that are already set are skipped. A Unity object is tested with its own !=
            // operator, so one that compares equal to null counts as unset.
            if (v is UnityEngine.Object o ? o != null : v != null) continue;
            if (t == typeof(GameObject)) f.SetValue(c, Slot(f.Name, c));
            else if (t == typeof(Transform) || t == typeof(RectTransform)) f.SetValue(c, Slot(f.Name, c).transform);
            else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && depth < 3)
                f.SetValue(c, Wire(Go(f.Name, c.transform).AddComponent(t), depth + 1));
            else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
            else if (t == typeof(string)) f.SetValue(c, "");
            else if (!typeof(UnityEngine.Object).IsAssignableFrom(t) && t.IsClass && t.GetConstructor(Type.EmptyTypes) != null)
                f.SetValue(c, Activator.CreateInstance(t));
        }
        return c;
    }
}

// A pointer click on the button beside it, as typed input: tap <object>/Press Click.
public class Press : MonoBehaviour
{
    public void Click() { GetComponent<Button>().onClick.Invoke(); }
}

// Typing into the input field beside it, as typed input: tap <object>/Keys Type "<text>".
public class Keys : MonoBehaviour
{
    public void Type(string text) { GetComponent<InputField>().text = text; }
}
