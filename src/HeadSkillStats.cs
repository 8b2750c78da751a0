/*
 * Static lookup tables, indexed by head number, that hold skill display names.
 */
using UnityEngine;

public class HeadSkillStats : MonoBehaviour {

    public static string[] _headName =
    {
        "",
        "",
        "",
        "",
        "",
        "",
        "",
        "",
        "",
        "",
        "",
        "" };

    /// <summary>
    /// Entries 6 to 11 repeat entries 0 to 5 in the same order, so index i and i + 6 name the same
    /// skill.
    /// </summary>
    public static string[] _skillName =
    {
        "Damage Wave",
        "8 bullets",
        "Time Bomb",
        "ATK Up",
        "Speed Up",
        "Shield",
        "Damage Wave",
        "8 bullets",
        "Time Bomb",
        "ATK Up",
        "Speed Up",
        "Shield"
    };

    /// <summary>
    /// Parallel to _skillName at every index, in uppercase for the lobby.
    /// </summary>
    public static string[] _skillNameLobby =
    {
        "DAMAGE WAVE",
        "8 BULLETS",
        "TIME BOMB",
        "ATK UP",
        "SPEED UP",
        "SHIELD",
        "DAMAGE WAVE",
        "8 BULLETS",
        "TIME BOMB",
        "ATK UP",
        "SPEED UP",
        "SHIELD"
    };
}
