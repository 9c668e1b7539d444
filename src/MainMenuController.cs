/*
 * Empty base type that lets SwitchStateButton swap between menu panels.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour {
}
