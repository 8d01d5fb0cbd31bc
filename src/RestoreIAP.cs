/*
 * Links a button to restoring earlier purchases; if none is assigned, it is found on this object
 * or its children. The click listener is added on enable and removed on disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class RestoreIAP : MonoBehaviour
{
    public Button Button;

    private void OnEnable()
    {
        if (Button == null)
        {
            Button = GetComponent<Button>();
            if (Button == null)
            {
                Button = GetComponentInChildren<Button>();
            }
        }


        Button.onClick.AddListener(OnClick);
    }

    void OnClick()
    {
        PurchaseManager.Instance.RestorePurchases();
    }

    private void OnDisable()
    {
        Button.onClick.RemoveAllListeners();
    }


}
