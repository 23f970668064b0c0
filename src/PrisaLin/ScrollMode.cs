/*
 * Scroll orientation: Vertical is 0 and default, Horizontal is 1.
 */
using UnityEngine;

namespace PrisaLin
{
    public enum ScrollMode
    {
        Vertical,
        Horizontal
    }
}
