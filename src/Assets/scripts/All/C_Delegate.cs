/*
 * Declares a parameterless, void-returning click callback type for this namespace.
 */
using UnityEngine;

namespace Assets.scripts.All
{
    public delegate void OnClick();
}
