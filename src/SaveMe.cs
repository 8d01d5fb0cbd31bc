/*
 * Countdown that runs while the object is enabled. OnEnable resets the timer and fill, then starts
 * the animation over TimeToSkip seconds. A coroutine then shrinks the image each frame and updates
 * the seconds text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SaveMe : MonoBehaviour
{
    public float TimeToSkip = 10f;
    public Image Image;
    float _currentTime = 0f;

    public Button SkipButton;
    public Button SaveButton;

    public Text Text;

    public AnimationCurveBehaviour AnimationCurveBehaviour;

    private void OnEnable()
    {
        _currentTime = 0f;
        if (Image != null)
        {
            Image.fillAmount = 1f;
        }

        if (AnimationCurveBehaviour != null)
        {
            AnimationCurveBehaviour.Duration = TimeToSkip;
            AnimationCurveBehaviour.StartAnimate();
        }
        StartCoroutine(Timeout());

    }
    IEnumerator Timeout()
    {
        // Once the elapsed time reaches TimeToSkip, the skip button's click is invoked as if it
        // were pressed.
        if (_currentTime >= TimeToSkip)
        {
            SkipButton.onClick.Invoke();
        }
        yield return null;
        _currentTime += Time.deltaTime;
        if (Image != null)
        {
            // The fill is the remaining fraction: with TimeToSkip 10 and 2.5 seconds elapsed, (10
            // - 2.5) / 10 = 0.75.
            Image.fillAmount = (TimeToSkip - _currentTime) / TimeToSkip;
        }

        // Convert.ToInt32 rounds instead of truncating, so 7.7 seconds left shows 8.
        Text.text = Convert.ToInt32(TimeToSkip - _currentTime).ToString();
        // Each frame starts a fresh coroutine instead of looping.
        StartCoroutine(Timeout());
    }
}
