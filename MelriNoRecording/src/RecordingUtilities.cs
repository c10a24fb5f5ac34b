using System;

namespace MelriNo.Recording
{
    /// <summary>
    /// Provides simple utilities for Recording
    /// </summary>
    public static class RecordingUtilities
    {
        /// <summary>
        /// Default color list for channels in different recording applications.
        /// </summary>
        public const int DefaultChannelColorCount = 10;
        public static uint[] DefaultChannelColors = {
            0xFF0000, 0x0000A0, 0x008000, 0xFFAA00, 0xD000D0, 
            0x6060FF, 0x00FFFF, 0xE0E000, 0xB0B0B0, 0x000000
        };

        /// <summary>
        /// Returns the default channel color for a given channel number.
        /// If more than 10 colors are requested, the same successions of 10 colors is repeated.
        /// See <see cref="DefaultChannelColors"/> for the color list.
        /// </summary>
        /// <param name="channelNumber">Zero based channel number</param>
        /// <returns>24 Bit RGB value</returns>
        public static uint GetDefaultChannelColor(int channelNumber) {
            return DefaultChannelColors[channelNumber % DefaultChannelColorCount];
        }

        public static bool IsRecordingExtension(string extension) {
            bool result = false;
            extension = extension.ToLower().Trim();
            if (extension.StartsWith(".")) extension = extension.Substring(1);

            if (extension == "herf4" ||
                extension == "herf" ||
                extension == "hrf" ||
                extension == "hmg") {
                result = true;
            }
            return result;
        }

        // Groups csv files and text files under
        // the generic label of import files
        public static bool IsImportFileExtension(string extension) {
            bool result = false;
            extension = extension.ToLower().Trim();
            if (extension.StartsWith(".")) extension = extension.Substring(1);

            if (extension == "csv" ||
                extension == "txt") {
                result = true;
            }
            return result;
        }
    }
}
