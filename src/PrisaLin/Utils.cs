/*
 * Small conversions: a DateTime to whole Unix seconds, and a world position to a canvas position
 * measured from the canvas pivot.
 */
using System;
using UnityEngine;

namespace PrisaLin
{
    public static class Utils
    {
        public static int ConvertToUnixTimestamp(DateTime date)
        {
            // The date's Kind is ignored, so a local time is counted as if it were UTC; fractions
            // of a second are truncated.
            var origin = new DateTime(1970, 01, 01, 0, 0, 0, 0);
            var diff = date - origin;
            return (int)diff.TotalSeconds;
        }

        public static Vector2 WorldToCanvasPosition(RectTransform canvas, Camera camera, Vector3 position)
        {
            var temp = (Vector2) camera.WorldToViewportPoint(position);

            temp.x *= (canvas.sizeDelta.x);
            temp.y *= (canvas.sizeDelta.y);

            // Example: an 800 by 600 canvas with pivot 0.5, 0.5 and viewport point 0.75, 0.5 gives
            // 600, 300 after scaling and 200, 0 after the pivot shift.
            temp.x -= canvas.sizeDelta.x * canvas.pivot.x;
            temp.y -= canvas.sizeDelta.y * canvas.pivot.y;

            return temp;
        }
    }
}
