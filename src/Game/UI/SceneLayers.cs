/*
 * Resolves layer indices, not bitmasks, by name once at static initialization; an undefined layer
 * name yields -1.
 */
using UnityEngine;

namespace Game.UI
{
    public class SceneLayers
    {
        public static readonly int Default = LayerMask.NameToLayer("Default");
        public static readonly int UI = LayerMask.NameToLayer("UI");
        public static readonly int IGNORE_RAYCAST = LayerMask.NameToLayer("Ignore Raycast");
    }
}
