using UnityEngine;

/// <summary>
/// Tells whether the device can reach the internet.
/// </summary>
public class ConnectionUtils : Singleton<ConnectionUtils>
{
    public bool IsConnected
    {
        get { return Application.internetReachability != NetworkReachability.NotReachable; }
    }
}
