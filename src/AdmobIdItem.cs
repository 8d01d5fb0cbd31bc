/*
 * Serializable set of ad unit ids, one per mobile platform, plus an editor entry.
 */
using System;
using UnityEngine;

[Serializable]
public class AdmobIdItem
{
    public string AdnroidId;
    public string IosId;
    public string Editor = "unused";
}
