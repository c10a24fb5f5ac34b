using System.Collections;

namespace MelriNo.Globalization
{
    /// <summary>
    /// An object whose components are localized from a registered resource (see
    /// ComponentResources.Localize).
    /// </summary>
    public interface ILocalizable
    {
        /// <summary>
        /// Name of the registered resource.
        /// </summary>
        string ResourceName { get; }

        /// <summary>
        /// Prefix of the resource keys of this object.
        /// </summary>
        string Id { get; }

        IList GetComponents();
    }
}
