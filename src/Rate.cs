/*
 * Opens the game's store listing through a market URL when RateUs runs.
 */
using UnityEngine;

public class Rate : MonoBehaviour
{
    public void RateUs()
    {
        Application.OpenURL("market://details?id=com.talbenor.slithercolors");
    }
}
