/*
 * Small static helpers: vector copies with one component replaced, colours built from 0–255
 * integers or HTML strings, an opacity extension for UI Images, and listing of enum values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace TorbeVan.MyUtils
{
    public static class Utils
    {
        public static Vector3 ChangeX(Vector3 v, float x)
        {
            return new Vector3(x, v.y, v.z);
        }

        public static Vector3 ChangeY(Vector3 v, float y)
        {
            return new Vector3(v.x, y, v.z);
        }

        public static Vector3 ChangeZ(Vector3 v, float z)
        {
            return new Vector3(v.x, v.y, z);
        }

        public static Color getColorInFloat(int r, int g, int b)
        {
            // getColorInFloat(255, 128, 0) gives about (1, 0.502, 0), with alpha 1 from the
            // constructor's default.
            return new Color(r / 255f, g / 255f, b / 255f);
        }

        public static Color getColorFromHtmlString(string htmlColor)
        {
            Color color = Color.white;
            bool isParsed = ColorUtility.TryParseHtmlString(htmlColor, out color);
            // On a failed parse the result is reset to opaque white rather than whatever
            // TryParseHtmlString left in color.
            if (!isParsed)
            {
                color = Color.white;
            }
            return color;
        }

        public static void setOpacity(this Image img, float opacityValue)
        {
            Color color = img.color;
            img.color = new Color(color.r, color.g, color.b, opacityValue);
        }

        public static IEnumerable<T> GetValues<T>()
        {
            // Enum.GetValues returns a non-generic Array, so Cast<T> is needed for a typed
            // sequence.
            return Enum.GetValues(typeof(T)).Cast<T>();
        }
    }
}
