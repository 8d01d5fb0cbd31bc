/*
 * Button that starts the no-ads purchase and hides itself once NoAds is on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class NoAdsButton : MonoBehaviour
{
    public Button Button;

    /// <summary>
    /// Polls every frame until NoAds turns true, then deactivates this object.
    /// </summary>
    IEnumerator CheckNoAds()
    {
        while (GeneralSettings.NoAds == false)
        {
            yield return null;
        }
        if (GeneralSettings.NoAds)
        {
            gameObject.SetActive(false);
        }
    }
    private void OnEnable()
    {
        // If no Button is assigned, uses one on this object, then one in its children.
        if (Button == null)
        {
            Button = GetComponent<Button>();
            if (Button == null)
            {
                Button = GetComponentInChildren<Button>();
            }
        }


        Button.onClick.AddListener(OnClick);

        StartCoroutine(CheckNoAds());
    }

    void OnClick()
    {
        PurchaseManager.Instance.BuyNoAds();
    }

    private void OnDisable()
    {
        // Removes every runtime listener, so re-enabling does not add OnClick twice.
        Button.onClick.RemoveAllListeners();
    }
}
