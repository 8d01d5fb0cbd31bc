/*
 * Plays the built scene forward with Scene.Run, in seconds, and checks menu transitions, switches
 * bound to bool events, the order in which a global event reaches its receivers, the SaveMe
 * countdown, the rate link, the save wipe at start and the singleton and component helpers. Menu
 * tests wait for a transition to end before reading IsBlockInput or visibility.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class UiTests : SceneTest
{
    bool Visible(MenuType type)
    {
        return Scene.MenuManager.Menus.Find(item => item.Type == type).Menu.activeSelf;
    }

    [Fact]
    public void AMenuClickShowsThatMenuAndClosesTheOthers()
    {
        Scene.Run(1f);

        Scene.Buttons["Shop"].onClick.Invoke();
        Scene.Run(1.5f);

        Assert.True(Visible(MenuType.Shop));
        Assert.False(Visible(MenuType.Main));
        Assert.False(Scene.MenuManager.IsBlockInput);
        // A scale of 1 shows that the show animation ran to its end.
        Assert.Equal(1f, Scene.MenuManager.Menus.Find(item => item.Type == MenuType.Shop).Menu.transform.localScale.x);

        Scene.MenuManager.HideAll();
        Scene.Run(0.5f);
        Assert.DoesNotContain(Scene.MenuManager.Menus, item => item.Menu.activeSelf);
    }

    [Fact]
    public void ClicksDuringATransitionAreIgnored()
    {
        Scene.Run(1f);

        Scene.MenuManager.OnShopClick();
        // Sent while the Shop transition still blocks input, so it is dropped rather than queued,
        // as the next asserts show.
        Scene.MenuManager.OnHintClick();
        Scene.Run(1.5f);
        Assert.True(Visible(MenuType.Shop));
        Assert.False(Visible(MenuType.Hint));

        // Once the transition has ended, the same click goes through and closes Shop.
        Scene.MenuManager.OnHintClick();
        Scene.Run(0.5f);
        Assert.True(Visible(MenuType.Hint));
        Assert.False(Visible(MenuType.Shop));
    }

    [Fact]
    public void AVisiblePauseMenuIsLeftAsItIs()
    {
        Scene.Run(1f);
        Scene.MenuManager.Open(MenuType.Pause);
        Scene.Run(1.5f);

        // No Run follows, so IsBlockInput being false shows that reopening a visible Pause menu
        // starts no transition.
        Scene.MenuManager.Open(MenuType.Pause);

        Assert.False(Scene.MenuManager.IsBlockInput);
        Assert.True(Visible(MenuType.Pause));
    }

    [Fact]
    public void ASwitchChangeAnimatesShowsItsImageAndRaisesItsEvent()
    {
        Scene.Run(1f);
        var toggle = Scene.Switches["Sound"];
        var onSwitch = toggle.GetComponent<Switch>();
        Assert.True(toggle.isOn);
        Assert.True(onSwitch.OnImage.enabled);

        toggle.isOn = false;
        Scene.Run(0.5f);

        Assert.False(onSwitch.Event.LastValue);
        Assert.False(onSwitch.OnImage.enabled);
        // A scale x of 0 after half a second shows that the off animation has finished.
        Assert.Equal(0f, toggle.transform.localScale.x);
    }

    [Fact]
    public void AnEnabledSwitchShowsItsEventsLastValue()
    {
        Scene.Run(1f);
        var toggle = Scene.Switches["Vibration"];
        var onSwitch = toggle.GetComponent<Switch>();
        toggle.gameObject.SetActive(false);

        // Raised while the toggle's object is inactive, so the toggle keeps its old value until
        // the object is enabled again and picks up the event's LastValue.
        onSwitch.Event.Raise(false);
        Assert.True(toggle.isOn);
        toggle.gameObject.SetActive(true);

        Assert.False(toggle.isOn);
        Assert.False(onSwitch.OnImage.enabled);
    }

    [Fact]
    public void GlobalEventsReachTypedCallbacksFirstThenEnabledListenersThenCallbacks()
    {
        var calls = new List<string>();
        var boolEvent = ScriptableObject.CreateInstance<BoolEvent>();
        boolEvent.DefaultValue = true;
        // Sets LastValue to DefaultValue, true, before anything is raised.
        boolEvent.OnAfterDeserialize();
        var listenerObject = new GameObject("Listener");
        listenerObject.SetActive(false);
        var listener = listenerObject.AddComponent<GlobalEventListener>();
        listener.Event = boolEvent;
        listener.Response = new UnityEvent();
        listener.Response.AddListener(() => calls.Add("listener " + boolEvent.LastValue));
        listenerObject.SetActive(true);
        boolEvent.RegisterListener(() => calls.Add("callback"));
        boolEvent.RegisterListener(value => calls.Add("typed " + value + " " + boolEvent.LastValue));

        boolEvent.Raise(false);
        // Typed callbacks see the new value while LastValue still holds the old one, True; the
        // listener's response runs after LastValue becomes False, and plain callbacks run last.
        Assert.Equal(new[] { "typed False True", "listener False", "callback" }, calls);

        calls.Clear();
        listenerObject.SetActive(false);
        boolEvent.Raise(true);
        // With the listener's object inactive only the two registered callbacks run, and LastValue
        // still reads False from the previous raise.
        Assert.Equal(new[] { "typed True False", "callback" }, calls);

        calls.Clear();
        listenerObject.SetActive(true);
        boolEvent.Raise(false);
        boolEvent.OnAfterDeserialize();
        Assert.True(boolEvent.LastValue);
        boolEvent.Raise(false);
        // The first raise here already accounts for all three calls, so after OnAfterDeserialize a
        // raise reaches no callback and no listener.
        Assert.Equal(3, calls.Count);
    }

    [Fact]
    public void SaveMeCountsDownAndPressesSkipWhenTheTimeIsUp()
    {
        Scene.Run(1f);
        var panel = Scene.SaveMe.gameObject;

        panel.SetActive(true);
        Scene.Run(2.4f);
        // 7.6 seconds left: the whole seconds shown are rounded.
        Assert.Equal("8", Scene.SaveMe.Text.text);
        // The fill is the remaining share of the countdown: 7.6 of 10 seconds gives 0.76.
        Assert.InRange(Scene.SaveMe.Image.fillAmount, 0.75f, 0.77f);

        // 2.4 + 7.4 = 9.8 seconds since the panel was enabled, so it is still up; 0.4 more passes
        // 10 seconds and Skip closes it.
        Scene.Run(7.4f);
        Assert.True(panel.activeSelf);
        Scene.Run(0.4f);
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void RateOpensTheStorePage()
    {
        // Clicked before any Run; only the start of the link is checked.
        Scene.Buttons["Rate"].onClick.Invoke();

        Assert.Contains("Open URL: market://details?id=", Output);
    }

    [Fact]
    public void ResetSavesWipesTheSavesAtStart()
    {
        // Set before the first frame, so the wipe at start is what brings Star back to 0.
        PlayerPrefs.SetInt("Star", 7);

        Scene.Run(0.1f);

        Assert.Equal(0, Stars);
    }

    [Fact]
    public void SingletonKeepsOneInstanceAndGetOrAddComponentAddsOnlyWhenMissing()
    {
        var second = new GameObject("SecondAdManager");
        second.AddComponent<AdManager>();

        // The duplicate AdManager's object is destroyed, and Unity's overloaded == reports it as
        // null.
        Assert.True(second == null);
        Assert.Same(Scene.AdManager, Singleton<AdManager>.Instance);
        Assert.Same(Scene.SaveMe.Image, Scene.SaveMe.GetOrAddComponent<Image>());
        // Whether added or found, GetComponent afterward returns this same Button.
        var button = Scene.SaveMe.GetOrAddComponent<Button>();
        Assert.Same(button, Scene.SaveMe.GetComponent<Button>());
    }
}
