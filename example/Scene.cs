// The engine's part for the scripts of src/: lays out their scene as a scene file would, runs its
// frames on the engine stand-in and presses its buttons on typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Holds the built objects so that Execute and Status can reach them after Build returns.
/// </summary>
public class Scene
{
    /// <summary>
    /// Each simulated frame advances time by this much, so the default second after a command runs
    /// 20 frames.
    /// </summary>
    public const float FrameSeconds = 0.05f;
    const string Usage = "commands: click NAME | toggle NAME | score N | open MENU|SaveMe | wait SECONDS | net on|off | debug | quit";

    public AdManager AdManager;
    public ServiceManager ServiceManager;
    public GooglePlayManager GooglePlayManager;
    public MenuManager MenuManager;
    public SaveMe SaveMe;
    public Text StarsText;
    /// <summary>
    /// Keys ignore case, so "click shop" presses the Shop button; AddButton overwrites an earlier
    /// entry with the same name.
    /// </summary>
    public readonly Dictionary<string, Button> Buttons = new Dictionary<string, Button>(StringComparer.OrdinalIgnoreCase);
    public readonly Dictionary<string, Toggle> Switches = new Dictionary<string, Toggle>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Each object is filled in while inactive, then activated, so Awake and OnEnable see its fields.
    /// </summary>
    public static Scene Build()
    {
        var scene = new Scene();
        // Services is a root object and stays inactive until the end of Build, so no service
        // script gets Awake or OnEnable before all of its references below are set.
        var services = Inactive("Services", null);
        // First, so that the saves are wiped before any other script reads or writes them.
        services.AddComponent<ResetSaves>().IsResetOnStart = true;
        var adManager = scene.AdManager = services.AddComponent<AdManager>();
        adManager.AdmobManager = services.AddComponent<AdmobManager>();
        adManager.UnityAddsManager = services.AddComponent<UnityAddsManager>();
        adManager.AdmobProperties = new AdmobProperties
        {
            AppIdAndroid = "ca-app-pub-0000000000000000~android",
            AppIdIOS = "ca-app-pub-0000000000000000~ios",
            Interstitials = new List<AdmobIdItem> { new AdmobIdItem { AdnroidId = "android-interstitial", IosId = "ios-interstitial" } },
            Banners = new List<AdmobIdItem> { new AdmobIdItem { AdnroidId = "android-banner", IosId = "ios-banner" } },
            RewardVideos = new List<AdmobIdItem> { new AdmobIdItem { AdnroidId = "android-rewarded", IosId = "ios-rewarded" } }
        };
        adManager.UnityAdsProperties = new UnityAdsProperties { GameIdAndroid = "1000001", GameIdIOS = "1000002" };
        services.AddComponent<ConnectionUtils>();
        services.AddComponent<UnityMainThreadDispatcher>();
        var purchaseManager = services.AddComponent<PurchaseManager>();
        purchaseManager.AdManager = adManager;
        scene.ServiceManager = services.AddComponent<ServiceManager>();
        // Created with no fields filled; the Stars listener below subscribes to this same
        // instance, so raising it refreshes the star text.
        scene.ServiceManager.UpdateStarTextEvent = Asset<GlobalEvent>(null);
        scene.GooglePlayManager = services.AddComponent<GooglePlayManager>();
        services.AddComponent<IosGameManager>();
        var rate = services.AddComponent<Rate>();

        // The canvas also stays inactive until the very end, after Services, so the UI scripts
        // wake only once every service is awake.
        var canvas = Inactive("Canvas", null);
        scene.MenuManager = canvas.AddComponent<MenuManager>();
        // One child panel for each MenuType value, in enum order; Main is marked active, but it
        // stays inactive in the hierarchy while the canvas is off.
        scene.MenuManager.Menus = Enum.GetValues(typeof(MenuType)).Cast<MenuType>().Select(type =>
        {
            var menu = Inactive(type.ToString(), canvas.transform);
            menu.SetActive(type == MenuType.Main);
            return new MenuManager.MenuItem { Type = type, Menu = menu, AnimationCurveBehaviours = new[] { menu.transform.GetOrAddComponent<AnimationCurveBehaviour>() } };
        }).ToList();
        var menuManager = scene.MenuManager;
        var gamesManager = scene.GooglePlayManager;
        var serviceManager = scene.ServiceManager;
        scene.AddButton("Shop", canvas, menuManager.OnShopClick);
        scene.AddButton("MainMenu", canvas, menuManager.OnMainMenuClick);
        scene.AddButton("Hint", canvas, menuManager.OnHintClick);
        scene.AddButton("Sound", canvas, menuManager.OnSoundClick);
        scene.AddButton("Settings", canvas, menuManager.OnSettingsClick);
        scene.AddButton("Stars", canvas, () => serviceManager.ShowAds(5));
        scene.AddButton("Ad", canvas, adManager.ShowAdd);
        scene.AddButton("Banner", canvas, adManager.ShowBanner);
        scene.AddButton("Leaderboard", canvas, gamesManager.ShowLeaderboard);
        scene.AddButton("LogOut", canvas, gamesManager.OnLogOut);
        scene.AddButton("Rate", canvas, rate.RateUs);
        // NoAds and Restore get no click listener here; only the components added to them can
        // react to a press.
        purchaseManager.NoAdsButton = scene.AddButton("NoAds", canvas, null);
        purchaseManager.NoAdsButton.gameObject.AddComponent<NoAdsButton>();
        scene.AddButton("Restore", canvas, null).gameObject.AddComponent<RestoreIAP>();

        // Each switch pairs a Toggle, which the toggle command flips, with a Switch script that
        // gets an On image, a scale animation and a bool event.
        foreach (var name in new[] { "Sound", "SFX", "Vibration" })
        {
            var item = Inactive(name + "Switch", canvas.transform);
            scene.Switches[name] = item.AddComponent<Toggle>();
            var onSwitch = item.AddComponent<Switch>();
            // The On image is activated on its own but only counts as active once its switch and
            // the canvas are.
            onSwitch.OnImage = Inactive("On", item.transform).AddComponent<Image>();
            onSwitch.OnImage.gameObject.SetActive(true);
            onSwitch.AnimationCurveBehaviour = item.AddComponent<AnimationCurveBehaviour>();
            // DefaultValue is set before OnAfterDeserialize runs in Asset, so the event starts
            // from true.
            onSwitch.Event = Asset<BoolEvent>(asset => asset.DefaultValue = true);
            item.SetActive(true);
        }

        // The SaveMe panel is never activated here; only "open SaveMe" shows it, and its Skip
        // button hides it again.
        var panel = Inactive("SaveMe", canvas.transform);
        scene.SaveMe = panel.AddComponent<SaveMe>();
        scene.SaveMe.Image = panel.AddComponent<Image>();
        scene.SaveMe.AnimationCurveBehaviour = panel.AddComponent<AnimationCurveBehaviour>();
        scene.SaveMe.Text = panel.AddComponent<Text>();
        // Skip is a child of the panel, so hiding the panel hides the button too.
        scene.SaveMe.SkipButton = scene.AddButton("Skip", panel, () => panel.SetActive(false));

        var stars = Inactive("Stars", canvas.transform);
        var starsText = scene.StarsText = stars.AddComponent<Text>();
        // This first value is read before any script has run; later values arrive only through the
        // listener below.
        starsText.text = PlayerPrefs.GetInt("Star").ToString();
        var listener = stars.AddComponent<GlobalEventListener>();
        listener.Event = scene.ServiceManager.UpdateStarTextEvent;
        listener.Response = new UnityEvent();
        // Re-reads the saved count each time UpdateStarTextEvent is raised rather than taking a
        // value from the event.
        listener.Response.AddPersistentListener(() => starsText.text = PlayerPrefs.GetInt("Star").ToString());
        stars.SetActive(true);

        // Services is activated before the canvas, and its components wake in the order they were
        // added, so ResetSaves acts first.
        services.SetActive(true);
        canvas.SetActive(true);
        return scene;
    }

    /// <summary>
    /// The object is deactivated before any component is added, so AddComponent registers
    /// behaviours without waking them; the GameObject constructor has already put it in the loop's
    /// list.
    /// </summary>
    static GameObject Inactive(string name, Transform parent)
    {
        var item = new GameObject(name);
        item.SetActive(false);
        item.transform.parent = parent;
        return item;
    }

    /// <summary>
    /// An event asset, loaded as the engine loads it: fields set, then deserialized.
    /// </summary>
    static T Asset<T>(Action<T> fill) where T : GlobalEventBase
    {
        var asset = ScriptableObject.CreateInstance<T>();
        // fill may be null; then only the type's own defaults reach OnAfterDeserialize.
        fill?.Invoke(asset);
        asset.OnAfterDeserialize();
        return asset;
    }

    /// <summary>
    /// Registers the button under its name, replacing any earlier one; click may be null, in which
    /// case no listener is added.
    /// </summary>
    Button AddButton(string name, GameObject parent, UnityAction click)
    {
        var item = Inactive(name, parent.transform);
        var button = Buttons[name] = item.AddComponent<Button>();
        if (click != null)
        {
            button.onClick.AddPersistentListener(click);
        }
        // The button is active itself but stays inactive in the hierarchy while its parent is.
        item.SetActive(true);
        return button;
    }

    public void Run(float seconds)
    {
        // Half a frame of slack keeps float drift from adding a frame: for 1 second the loop runs
        // at 0, 0.05 … 0.95 (20 frames) and stops near 1.0, while 0.01 seconds runs none and 0.03
        // runs one.
        for (float time = 0f; time < seconds - FrameSeconds / 2; time += FrameSeconds)
        {
            PlayerLoop.RunFrame(FrameSeconds);
        }
    }

    /// <summary>
    /// Carries out one typed command, runs its frames and prints the status; false on quit.
    /// </summary>
    public bool Execute(string line)
    {
        // Empty entries are dropped, so repeated spaces are allowed; three or more words leave
        // argument null, and the line falls through to the usage text.
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank line gives an empty command, which matches nothing and prints the usage text.
        string command = words.FirstOrDefault() ?? "";
        string argument = words.Length == 2 ? words[1] : null;
        // Every accepted command is followed by one second of frames; only wait replaces this, and
        // a failed or negative wait reaches the usage branch before Run.
        float seconds = 1f;
        if (command == "quit")
        {
            return false;
        }
        if (command == "click" && argument != null && Buttons.TryGetValue(argument, out var button))
        {
            button.onClick.Invoke();
        }
        else if (command == "toggle" && argument != null && Switches.TryGetValue(argument, out var toggle))
        {
            toggle.isOn = !toggle.isOn;
        }
        else if (command == "score" && int.TryParse(argument, out int score))
        {
            // int.TryParse fails on a missing argument, so a bare "score" prints the usage text.
            GooglePlayManager.OnAddScoreToLeaderBoard(score);
        }
        else if (command == "open" && string.Equals(argument, "SaveMe", StringComparison.OrdinalIgnoreCase))
        {
            SaveMe.gameObject.SetActive(true);
        }
        else if (command == "open" && Enum.TryParse(argument, true, out MenuType type) && !int.TryParse(argument, out _))
        {
            MenuManager.Open(type);
        }
        else if (command == "wait" && float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds >= 0)
        {
        }
        else if (command == "net" && (argument == "on" || argument == "off"))
        {
            // Only these two states are set, and the SDK stubs read them for ad loads and
            // readiness.
            Application.internetReachability = argument == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        }
        else if (command == "debug" && argument == null)
        {
            AdManager.ShowDebugInfo = !AdManager.ShowDebugInfo;
        }
        else
        {
            // Unknown or malformed input runs no frames and keeps the loop going.
            Console.WriteLine(Usage);
            return true;
        }
        Run(seconds);
        // These are the labels drawn by OnGUI during the last frame that Run executed.
        foreach (var label in GUI.LastFrameLabels)
        {
            Console.WriteLine("label: " + label);
        }
        Console.WriteLine(Status());
        return true;
    }

    public string Status()
    {
        // activeSelf is used, so a panel counts as open by its own flag even if its parent is off.
        var menus = MenuManager.Menus.Where(item => item.Menu.activeSelf).Select(item => item.Type.ToString()).ToList();
        if (SaveMe.gameObject.activeSelf)
        {
            menus.Add("SaveMe " + SaveMe.Text.text);
        }
        // Example: "[stars 0 | no ads False | menus Main | Sound on, SFX on, Vibration on | top
        // player none]".
        return string.Format("[stars {0} | no ads {1} | menus {2} | {3} | top player {4}]", StarsText.text, GeneralSettings.NoAds,
            menus.Count == 0 ? "none" : string.Join(", ", menus), string.Join(", ", Switches.Select(pair => pair.Key + (pair.Value.isOn ? " on" : " off"))),
            GooglePlayManager.TopPlayerName ?? "none");
    }
}
