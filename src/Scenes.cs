/*
 * Scene names the game loads, kept as static string fields.
 */
using UnityEngine;


public class Scenes : MonoBehaviour
{

    public static string MAIN = "main_beta";
    public static string MAIN_MENU = "main_menu";
    public static string CREDITS = "credits";
}
