/*
 * Shows menus by type from a list of entries, each with its own show and hide animations. Open
 * activates entries of the requested type and deactivates all others. Both transitions run as
 * coroutines started on the manager, so Start must assign each entry's Manager first. While a
 * transition runs, IsBlockInput is set and the click handlers ignore input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuManager : MonoBehaviour
{
    public List<MenuItem> Menus;
    public bool IsBlockInput;
    public ParticleSystem SnowParticles;
    public GameObject FacebookButton;

    private bool _isFirstTime = true;

    [Serializable]
    public class MenuItem
    {
        public MenuType Type;
        public GameObject Menu;
        public AnimationCurveBehaviour[] AnimationCurveBehaviours;
        [HideInInspector]
        public MenuManager Manager;
        /// <summary>
        /// IsFirstTime and IsSecondTime are static, so every menu entry in the app shares them
        /// instead of each menu keeping its own.
        /// </summary>
        public static bool IsSecondTime = false;

        public void Activate()
        {
            Manager.StartCoroutine(_Activate());
        }

        private IEnumerator _Activate()
        {
            Manager.IsBlockInput = true;
            yield return new WaitForSeconds(.1f);
            Menu.gameObject.SetActive(true);
            // Only the first activation in the app run waits an extra second, and it clears
            // IsFirstTime before the loop below.
            if (IsFirstTime)
            {
                yield return new WaitForSeconds(1f);
                IsFirstTime = false;
            }
            foreach (var item in AnimationCurveBehaviours)
            {
                // When set, each flag skips one behaviour and is then cleared, so each skip
                // happens at most once.
                if (IsFirstTime)
                {
                    IsFirstTime = false;
                    IsSecondTime = true;
                    continue;
                }
                if (IsSecondTime)
                {
                    IsSecondTime = false;
                    continue;
                }
                item.StartAnimate();
            }
            Manager.IsBlockInput = false;
        }

        /// <summary>
        /// Menus that are already hidden are left alone, so Open starts no hide coroutines for
        /// them.
        /// </summary>
        public void Deactivate()
        {
            if (Menu.activeSelf)
            {
                Manager.StartCoroutine(_Deactivate());
            }
        }

        private IEnumerator _Deactivate()
        {
            Manager.IsBlockInput = true;

            // Animations are reverted before the 0.1 second wait, and only then is the menu object
            // hidden.
            foreach (var item in AnimationCurveBehaviours)
            {
                item.Revert();
            }
            yield return new WaitForSeconds(.1f);
            Menu.gameObject.SetActive(false);
            Manager.IsBlockInput = false;

        }

        public static bool IsFirstTime = true;
    }

    private void Start()
    {
        foreach (var item in Menus)
        {
            item.Manager = this;
        }
    }

    public void Open(MenuType type)
    {
        foreach (var item in Menus)
        {
            if (item.Type == type)
            {
                // A Pause menu that is already open is not activated again.
                if (item.Type == MenuType.Pause && item.Menu.activeInHierarchy)
                {
                    continue;
                }
                item.Activate();
            }
            else
            {
                item.Deactivate();
            }
        }
    }

    /// <summary>
    /// Restarts the snow. The root is disabled and re-enabled one frame apart, played if it is not
    /// playing, and emission is switched on for every particle system under it.
    /// </summary>
    IEnumerator ShowParticles()
    {
        SnowParticles.gameObject.SetActive(false);
        yield return new WaitForEndOfFrame();
        SnowParticles.gameObject.SetActive(true);

        var systems = SnowParticles.GetComponentsInChildren<ParticleSystem>();
        if (SnowParticles.isStopped || SnowParticles.isPaused || !SnowParticles.isPlaying)
        {
            SnowParticles.Play(true);
        }
        foreach (var item in systems)
        {
            var emission = item.emission;

            emission.enabled = true;
        }
        var rootEmission = SnowParticles.emission;
        rootEmission.enabled = true;
    }

    public void HideAll()
    {
        foreach (var item in Menus)
        {
            item.Deactivate();
        }
    }

    public void OnShopClick()
    {
        // Clicks made while a transition blocks input are dropped; the other handlers follow the
        // same pattern.
        if (IsBlockInput)
        {
            return;
        }
        Open(MenuType.Shop);
        _isFirstTime = false;

    }

    public void OnMainMenuClick()
    {
        if (IsBlockInput)
        {
            return;
        }
        Open(MenuType.Main);

    }
    public void OnHintClick()
    {
        if (IsBlockInput)
        {
            return;
        }
        Open(MenuType.Hint);
        _isFirstTime = false;

    }

    public void OnSoundClick()
    {
        if (IsBlockInput)
        {
            return;
        }
        Open(MenuType.Sound);
        _isFirstTime = false;


    }

    public void OnSettingsClick()
    {
        if (IsBlockInput)
        {
            return;
        }
        Open(MenuType.Settings);
        _isFirstTime = false;

    }
}
