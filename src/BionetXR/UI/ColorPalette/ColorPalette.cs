/*
 * Turns colors into value-banded palettes. ColorListGenerator builds a color list, either by
 * sampling a two-key Unity Gradient at even steps or by parsing hex strings. ColorPalette splits
 * the span from minLimit to maxLimit into one equal band per color and stores each band's upper
 * boundary in a ColorRangeItem. GetColorOfValue walks those items in order to map a number to its
 * band's color, and GetPaletteAsDictionary returns the same color-to-boundary pairs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace BionetXR.UI.ColorPalette
{
    public static class ColorListGenerator
    {
        /// <summary>
        /// Samples at times 0, 1/n, 2/n up to (n-1)/n, so color2 itself is never returned: with n =
        /// 4 the times are 0, 0.25, 0.5 and 0.75. A numColor of 0 skips the loop and returns an
        /// empty list.
        /// </summary>
        public static List<Color> GetGradientColorList(Color color1, Color color2, int numColor)
        {
            List<Color> colorList = new List<Color>();

            Gradient gradient;
            GradientColorKey[] colorKey;
            GradientAlphaKey[] alphaKey;

            gradient = new Gradient();

            // Populate the color keys at the relative time 0 and 1 (0% and 100%)
            colorKey = new GradientColorKey[2];
            colorKey[0].color = color1;
            colorKey[0].time = 0.0f;
            colorKey[1].color = color2;
            colorKey[1].time = 1.0f;

            // Populate the alpha  keys at relative time 0 and 1  (0% and 100%)
            alphaKey = new GradientAlphaKey[2];
            alphaKey[0].alpha = 1.0f;
            alphaKey[0].time = 0.0f;
            alphaKey[1].alpha = 1.0f;
            alphaKey[1].time = 1.0f;

            gradient.SetKeys(colorKey, alphaKey);

            float step = 0;
            float stepSize = 1f / numColor;
            for (int i = 0; i < numColor; i++)
            {
                Color color = gradient.Evaluate(step);
                colorList.Add(color);
                step += stepSize;
            }

            return colorList;
        }

        /// <summary>
        /// Reads exactly the first ten entries, so the list must hold at least ten. Entries that
        /// fail to parse as HTML color strings are dropped, which leaves a shorter result.
        /// </summary>
        internal static List<Color> GetPredefinedGradientColorList(List<string> hexCodes)
        {
            List<Color> colorList = new List<Color>();
            for (int i = 0; i < 10; i++)
            {
                if (ColorUtility.TryParseHtmlString(hexCodes[i], out Color color))
                    colorList.Add(color);
            }
            return colorList;
        }
    }

    [Serializable]
    public class ColorPalette
    {
        private List<Color> colorList;
        private List<ColorRangeItem> colorRange;

        private readonly float maxLimit;

        private float minLimit;

        public ColorPalette(List<Color> colorlist, float minLimit, float maxLimit)
        {
            colorList = colorlist;
            this.minLimit = minLimit;
            this.maxLimit = maxLimit;
            CreateColorRangeList();
        }

        /// <summary>
        /// Each item's minLimit is the upper edge of its band, minLimit + colorStep * (i + 1). For
        /// 0..10 with 5 colors the step is 2 and the items hold 2, 4, 6, 8 and 10. The loop
        /// advances the minLimit field itself, so after construction the field equals the top
        /// boundary rather than the original minimum.
        /// </summary>
        private void CreateColorRangeList()
        {
            // calculate range per single color 
            float colorStep = (maxLimit - minLimit) / colorList.Count;

            colorRange = new List<ColorRangeItem>();

            // for each color in colorlist 
            // create color range and save into color range list
            for (int i = 0; i < colorList.Count; ++i)
            {
                Color color = colorList[i];

                minLimit = minLimit + colorStep;

                ColorRangeItem colorRangeItem = new ColorRangeItem(color, minLimit);

                colorRange.Add(colorRangeItem);
            }
        }

        public Color GetColorOfValue(float value)
        {
            // Values below 0 or above maxLimit match no band, and the method falls back to the
            // first color.
            Color color = colorList[0];
            // The first band is checked from 0, not from the palette minimum. With 0..10 and 5
            // colours, 1 gives the first colour, 5 the third, and 10, the maximum, the last.
            float minLimit = 0;
            foreach (ColorRangeItem colorRangeItem in colorRange)
            {
                // Bands are half-open, so a value equal to a boundary goes to the next band. The
                // extra clause lets exactly maxLimit land in the last band instead of falling
                // through.
                if (value >= minLimit && (value < colorRangeItem.minLimit || (value == maxLimit && colorRangeItem == colorRange[colorRange.Count - 1])))
                {
                    color = colorRangeItem.color;
                    break;
                }
                minLimit = colorRangeItem.minLimit;
            }

            return color;
        }

        /// <summary>
        /// Keys are colors, so a palette with two equal colors makes Dictionary.Add throw. Each
        /// value is that band's upper boundary.
        /// </summary>
        public Dictionary<Color, float> GetPaletteAsDictionary()
        {
            Dictionary<Color, float> colorRangeDict = new Dictionary<Color, float>();
            foreach(var colorRangeItem in colorRange)
            {
                colorRangeDict.Add(colorRangeItem.color, colorRangeItem.minLimit);
            }
            return colorRangeDict;
        }
    }

    /// <summary>
    /// One palette band: its color and the boundary value that ColorPalette compares against, which
    /// it fills with the band's upper edge.
    /// </summary>
    [Serializable]
    public class ColorRangeItem
    {
        public Color color;

        public float minLimit;

        public ColorRangeItem(Color color, float minLimit)
        {
            this.color = color;
            this.minLimit = minLimit;
        }
    }
}
