/*
 * Typed global event that carries a bool and can be created as an asset from the Events menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewBoolEvent", menuName = "Events/BoolEvent")]
public class BoolEvent : GlobalEvent<bool>
{
}
