namespace MelriNo.Hsi.Device.Sections.Forms
{
    using System;
    using System.Collections.Generic;
    using MelriNo.Plugin;

    /// <summary>
    /// One conversion of a parameter group: from the group id of an old configuration to the group id of a new one.
    /// </summary>
    public struct GroupConvertionStruct
    {
        /// <summary>
        /// Group id of the old configuration
        /// </summary>
        public UInt16 From;

        /// <summary>
        /// Group id of the new configuration
        /// </summary>
        public UInt16 To;
    }

    /// <summary>
    /// Interface of a plugin which converts the values of a group of an old configuration into a group of a new configuration.
    /// </summary>
    [PluginInterface("Section converter")]
    public interface ISectionConvert : IPlugin
    {
        /// <summary>
        /// Returns the conversions this plugin can do
        /// </summary>
        IList<GroupConvertionStruct> GetAvailableConvertions();

        /// <summary>
        /// Converts the values of the source group into the destination group
        /// </summary>
        void Convert(SectionManagerClass source, SectionManagerClass destination, GroupConvertionStruct convertion);
    }
}
