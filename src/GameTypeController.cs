/*
 * Holds the active game-type controller, which other components read globally.
 */
using UnityEngine;

public static class GameTypeController
{
    public static IGameTypeController CurrentController { get; set; }
}
