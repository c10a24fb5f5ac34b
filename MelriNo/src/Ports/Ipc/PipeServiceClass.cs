/*
 * Hosts a RemoteClass singleton over a named IPC channel and, in the same object, gets a client
 * proxy to it, so GetPipeNames and GetApplicationNames are answered through the remoting channel.
 * The constructor does all the setup. The other members only read its results or forward calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;

namespace MelriNo.Ports.Ipc
{  
    public class PipeServiceClass
    {
        #region members

        IChannel channel;
        RemoteClass remote;
        string url;

        #endregion

        #region constants

        /// <summary>
        /// Name of the IPC service for port monitoring.
        /// </summary>
        public const string ServerName = "§HeIpcServer";

        /// <summary>
        /// Name of the IPC remote for port monitoring.
        /// </summary>
        public const string RemoteName = "§HeIpcObject";

        #endregion

        #region properties

        /// <summary>
        /// Returns the shared remote object.
        /// </summary>
        public RemoteClass Remote
        {
            get { return remote; }
        }

        /// <summary>
        /// Gets the url to to service remote object.
        /// </summary>
        public string Url
        {
            get { return url; }
        }

        #endregion

        #region methods

        public IList<String> GetPipeNames()
        {
            return remote.GetPipeNames();
        }

        public IList<String> GetApplicationNames(String pipeName)
        {
            return remote.GetApplicationNames(pipeName);
        }
        #endregion

        public PipeServiceClass()
        {
            IDictionary properties = GetProperties();
            IClientChannelSinkProvider cp = GetClientProvider();
            IServerChannelSinkProvider sp = GetServerProvider();

            // The properties give the channel its port name, which clients use as the host part of
            // the ipc URL.
            channel = new IpcChannel(properties, cp, sp);
            // Registration is process-wide in .NET Remoting. The second argument turns on channel
            // security.
            ChannelServices.RegisterChannel(channel, true);
            // Singleton mode makes one server-side RemoteClass serve every call to this name.
            System.Runtime.Remoting.RemotingConfiguration.RegisterWellKnownServiceType(
                typeof(RemoteClass),
                RemoteName,
                System.Runtime.Remoting.WellKnownObjectMode.Singleton);

            url = String.Format("ipc://{0}/{1}",
                ServerName, RemoteName);

            // GetObject returns a proxy without contacting the server. The first forwarded call
            // travels through the channel.
            remote = Activator.GetObject(typeof(RemoteClass), url) as RemoteClass;
        }

        IDictionary GetProperties()
        {
            IDictionary properties = new Hashtable();
            properties["portName"] = ServerName;
            return properties;
        }

        IServerChannelSinkProvider GetServerProvider()
        {
            var serverProvider = new BinaryServerFormatterSinkProvider();
            // Low limits which types the binary formatter deserializes from incoming calls, so
            // remote object references or delegates passed as arguments are rejected.
            serverProvider.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Low;
            return serverProvider;
        }

        IClientChannelSinkProvider GetClientProvider()
        {
            var clientProvider = new BinaryClientFormatterSinkProvider();
            return clientProvider;
        }

        public override string ToString()
        {
            return url;
        }
    }
}
