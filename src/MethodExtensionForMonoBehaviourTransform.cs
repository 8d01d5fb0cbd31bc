using UnityEngine;

public static class MethodExtensionForMonoBehaviourTransform
{
    /// <summary>
    /// Returns the existing component of type T, adding one only when none is present.
    /// </summary>
    public static T GetOrAddComponent<T>(this Component child) where T : Component
    {
        T result = child.GetComponent<T>();
        // Casting to object bypasses Unity's overloaded null check and tests the plain reference.
        if ((object)result == null)
        {
            result = child.gameObject.AddComponent<T>();
        }
        return result;
    }
}
