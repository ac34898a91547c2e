// Stand-in for the maker's balance platform (a device these machines lack): its current axes,
// which the host or a test sets.
using UnityEngine;

namespace LorreNix.PlatformPackage.StaticVR
{
    public static class StaticVR_Manager
    {
        public static class Input
        {
            /// <summary>
            /// Each axis from -1 to 1.
            /// </summary>
            public static Vector2 Axes;

            /// <summary>
            /// The stand-in has one set of axes, whatever is asked.
            /// </summary>
            public static Vector2 GetAxis(bool head) => Axes;
        }
    }
}
