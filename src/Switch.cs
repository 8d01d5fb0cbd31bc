/*
 * Toggle that mirrors a BoolEvent. Turning it on plays the animation and shows the on image,
 * turning it off reverts both, and each change raises the event. On enable it syncs to the event's
 * last value.
 */
using UnityEngine;
using UnityEngine.UI;

public class Switch : MonoBehaviour
{
    public Toggle Toggle;

    public Image OnImage;

    public Image OffImage;

    public AnimationCurveBehaviour AnimationCurveBehaviour;

    public BoolEvent Event;

    private void Awake()
    {
        // Always takes the Toggle on this object, replacing any inspector assignment.
        Toggle = GetComponent<Toggle>();
        Toggle.onValueChanged.AddListener(OnValueChanged);
    }
    private void OnEnable()
    {
        if (Toggle.isOn != Event.LastValue)
        {
            OnValueChanged(Event.LastValue);
        }

        // The toggle is set afterwards without firing onValueChanged, so the event is raised once.
        Toggle.SetIsOnWithoutNotify(Event.LastValue);
    }

    void OnValueChanged(bool value)
    {
        if (value)
        {
            AnimationCurveBehaviour.StartAnimate();
        }
        else
        {
            AnimationCurveBehaviour.Revert();
        }

        ChangeImage(value);

        Event.Raise(value);

    }



    void ChangeImage(bool value)
    {
        // Only the on image is switched; OffImage is not changed.
        OnImage.enabled = value;
    }
}
