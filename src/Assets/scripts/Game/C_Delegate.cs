/*
 * Declares a parameterless, void-returning click callback type for the game namespace.
 */
using UnityEngine;

namespace Assets.scripts.Game
{
    public delegate void OnClick();
}
