namespace MelriNo.Plugin
{
    /// <summary>
    /// Base interface of every plugin (see PluginClass).
    /// </summary>
    public interface IPlugin
    {
        string Description { get; }

        string DisplayName { get; }
    }

    public delegate void SetupEventHandler(object sender, SetupEventArgs e);
}
