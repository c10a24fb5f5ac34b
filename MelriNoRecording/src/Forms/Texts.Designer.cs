namespace MelriNo.Recording.Forms
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Texts
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Texts()
        {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("MelriNo.Recording.Forms.Texts", typeof(Texts).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        ///   Looks up a localized string similar to View settings.
        /// </summary>
        internal static string RvdCaption
        {
            get { return ResourceManager.GetString("RvdCaption", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Common.
        /// </summary>
        internal static string RvdCommon
        {
            get { return ResourceManager.GetString("RvdCommon", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Time.
        /// </summary>
        internal static string RvdTime
        {
            get { return ResourceManager.GetString("RvdTime", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remarks.
        /// </summary>
        internal static string RvdRemarks
        {
            get { return ResourceManager.GetString("RvdRemarks", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to XY graphic.
        /// </summary>
        internal static string RvdXyGraphic
        {
            get { return ResourceManager.GetString("RvdXyGraphic", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to X channel.
        /// </summary>
        internal static string RvdXChannel
        {
            get { return ResourceManager.GetString("RvdXChannel", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Min/max values.
        /// </summary>
        internal static string RvdMinMax
        {
            get { return ResourceManager.GetString("RvdMinMax", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Values.
        /// </summary>
        internal static string RvdMinMaxCurrent
        {
            get { return ResourceManager.GetString("RvdMinMaxCurrent", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Minimum values.
        /// </summary>
        internal static string RvdMinMaxMin
        {
            get { return ResourceManager.GetString("RvdMinMaxMin", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Maximum values.
        /// </summary>
        internal static string RvdMinMaxMax
        {
            get { return ResourceManager.GetString("RvdMinMaxMax", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Per channel.
        /// </summary>
        internal static string RvdMinMaxSpecific
        {
            get { return ResourceManager.GetString("RvdMinMaxSpecific", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Absolute time.
        /// </summary>
        internal static string RvdAbsolute
        {
            get { return ResourceManager.GetString("RvdAbsolute", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Automatic time format.
        /// </summary>
        internal static string RvdAutomatic
        {
            get { return ResourceManager.GetString("RvdAutomatic", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Decimals.
        /// </summary>
        internal static string RvdDecimals
        {
            get { return ResourceManager.GetString("RvdDecimals", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Lower value.
        /// </summary>
        internal static string RvdLower
        {
            get { return ResourceManager.GetString("RvdLower", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Upper value.
        /// </summary>
        internal static string RvdUpper
        {
            get { return ResourceManager.GetString("RvdUpper", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Visible.
        /// </summary>
        internal static string RvdVisible
        {
            get { return ResourceManager.GetString("RvdVisible", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Color.
        /// </summary>
        internal static string RvdColor
        {
            get { return ResourceManager.GetString("RvdColor", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Left scale.
        /// </summary>
        internal static string RvdLeftScale
        {
            get { return ResourceManager.GetString("RvdLeftScale", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Right scale.
        /// </summary>
        internal static string RvdRightScale
        {
            get { return ResourceManager.GetString("RvdRightScale", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Show as text.
        /// </summary>
        internal static string RvdRemarkAsText
        {
            get { return ResourceManager.GetString("RvdRemarkAsText", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The recording has no remarks..
        /// </summary>
        internal static string RvdNoRemarks
        {
            get { return ResourceManager.GetString("RvdNoRemarks", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to The lower value must be less than the upper value..
        /// </summary>
        internal static string RvdRangeError
        {
            get { return ResourceManager.GetString("RvdRangeError", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enter a number..
        /// </summary>
        internal static string RvdNumberError
        {
            get { return ResourceManager.GetString("RvdNumberError", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Recording information.
        /// </summary>
        internal static string RidCaption
        {
            get { return ResourceManager.GetString("RidCaption", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Comment.
        /// </summary>
        internal static string RidComment
        {
            get { return ResourceManager.GetString("RidComment", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Table.
        /// </summary>
        internal static string TvdCaption
        {
            get { return ResourceManager.GetString("TvdCaption", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Scale.
        /// </summary>
        internal static string SsdCaption
        {
            get { return ResourceManager.GetString("SsdCaption", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Value scaling.
        /// </summary>
        internal static string SsdValueScaling
        {
            get { return ResourceManager.GetString("SsdValueScaling", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Time scaling.
        /// </summary>
        internal static string SsdTimeScaling
        {
            get { return ResourceManager.GetString("SsdTimeScaling", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Grid.
        /// </summary>
        internal static string SsdGrid
        {
            get { return ResourceManager.GetString("SsdGrid", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Common scale.
        /// </summary>
        internal static string SsdCommonMode
        {
            get { return ResourceManager.GetString("SsdCommonMode", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        internal static string SsdNone
        {
            get { return ResourceManager.GetString("SsdNone", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Fit.
        /// </summary>
        internal static string SsdFit
        {
            get { return ResourceManager.GetString("SsdFit", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Maximum.
        /// </summary>
        internal static string SsdMax
        {
            get { return ResourceManager.GetString("SsdMax", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Fine.
        /// </summary>
        internal static string SsdFine
        {
            get { return ResourceManager.GetString("SsdFine", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rough.
        /// </summary>
        internal static string SsdRoughly
        {
            get { return ResourceManager.GetString("SsdRoughly", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Each channel separately.
        /// </summary>
        internal static string SsdSeparate
        {
            get { return ResourceManager.GetString("SsdSeparate", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to All channels by range.
        /// </summary>
        internal static string SsdAllByRange
        {
            get { return ResourceManager.GetString("SsdAllByRange", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to All channels by unit.
        /// </summary>
        internal static string SsdAllByUnit
        {
            get { return ResourceManager.GetString("SsdAllByUnit", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Visible channels by range.
        /// </summary>
        internal static string SsdVisibleByRange
        {
            get { return ResourceManager.GetString("SsdVisibleByRange", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Visible channels by unit.
        /// </summary>
        internal static string SsdVisibleByUnit
        {
            get { return ResourceManager.GetString("SsdVisibleByUnit", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Comment.
        /// </summary>
        internal static string CdCaption
        {
            get { return ResourceManager.GetString("CdCaption", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Comment.
        /// </summary>
        internal static string CdComment
        {
            get { return ResourceManager.GetString("CdComment", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Picture.
        /// </summary>
        internal static string PdCaption
        {
            get { return ResourceManager.GetString("PdCaption", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to PNG image (*.png)|*.png|JPEG image (*.jpg)|*.jpg|Bitmap (*.bmp)|*.bmp.
        /// </summary>
        internal static string PdFilter
        {
            get { return ResourceManager.GetString("PdFilter", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Favorites.
        /// </summary>
        internal static string FmdCaption
        {
            get { return ResourceManager.GetString("FmdCaption", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Favorites.
        /// </summary>
        internal static string FmdFavorites
        {
            get { return ResourceManager.GetString("FmdFavorites", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        internal static string FmdName
        {
            get { return ResourceManager.GetString("FmdName", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add current view.
        /// </summary>
        internal static string FmdAdd
        {
            get { return ResourceManager.GetString("FmdAdd", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Apply.
        /// </summary>
        internal static string FmdApply
        {
            get { return ResourceManager.GetString("FmdApply", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        internal static string FmdDelete
        {
            get { return ResourceManager.GetString("FmdDelete", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enter a name of 1 to 63 characters..
        /// </summary>
        internal static string FmdNameError
        {
            get { return ResourceManager.GetString("FmdNameError", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Time.
        /// </summary>
        internal static string GvTime
        {
            get { return ResourceManager.GetString("GvTime", resourceCulture); }
        }
    }
}
