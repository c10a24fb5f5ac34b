using System;
using System.Collections.Generic;

namespace MelriNo.Hsi.Device.Forms
{
    /// <summary>
    /// Formats the features of a device for the sensor information dialog
    /// </summary>
    public static class FeaturesEnumFormatExtensions
    {
        /// <summary>
        /// Returns the names of all features which are set, one per line
        /// </summary>
        /// <param name="features">Features of the device</param>
        /// <returns>Names of the set features</returns>
        public static String[] Format(this FeaturesEnum features)
        {
            List<String> names = new List<String>();
            foreach (FeaturesEnum feature in Enum.GetValues(typeof(FeaturesEnum)))
            {
                if (feature != FeaturesEnum.None && (features & feature) == feature)
                {
                    names.Add(feature.ToString());
                }
            }
            return names.ToArray();
        }
    }
}
