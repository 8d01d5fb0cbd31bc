/*
 * When IsResetOnStart is set, Start deletes every saved PlayerPrefs key.
 */
using UnityEngine;

public class ResetSaves : MonoBehaviour
{
    public bool IsResetOnStart;
    string[] IntProp = new string[] { "Star", "Star" };

    private void Start()
    {
        if (IsResetOnStart)
        {
            PlayerPrefs.DeleteAll();
        }
    }
}
