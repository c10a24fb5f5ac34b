using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace MelriNo.Ports.Ipc
{
    /// <summary>
    /// The pipe broker that PipeServiceClass publishes and PipePortClass calls by remoting.
    /// Read's buffer is [In, Out] so remoting copies the data back to the caller.
    /// </summary>
    public interface IRemote
    {
        IList<string> GetPipeNames();

        IList<string> GetApplicationNames(string pipeName);

        void Register(string applicationName, string pipeName, int capacity);

        void Unregister(string applicationName, string pipeName);

        void Write(string applicationName, string pipeName, [In] byte[] data, int count);

        void Read(string applicationName, string pipeName, [In, Out] byte[] data, int count);
    }

    public delegate void ConnectionEventHandler(object sender, ConnectionEventArgs e);
}
