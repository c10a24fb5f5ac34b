/*
 * Maps each LedColorEnum value, by its integer, to one of four fixed colours in ColorTable order.
 */
using System.Runtime.CompilerServices;
using System.Drawing;

namespace MelriNo.Forms
{
    public static class LedColorExtension
    {
        private static Color[] ColorTable = new Color[] { Color.Chartreuse, Color.Tomato, Color.Gold, Color.DeepSkyBlue };

        public static Color GetColor(this LedColorEnum ledColor) {
            return ColorTable[(int)ledColor];
        }
    }
}
