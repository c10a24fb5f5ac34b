/*
 * Acts as a client endpoint of a named pipe hosted by a remote object. The constructor registers
 * an IPC channel and obtains a proxy. Open registers this application on the pipe with a buffer
 * capacity, and Write and Read pass bytes through the proxy keyed by both names. Close or Dispose
 * unregister. Dispose and the finalizer share CleanUpUnmanagedResources, which unregisters only
 * after Open succeeded and then removes the channel.
 */
using MelriNo.Io;
using System;
using System.Collections;
using System.Runtime.Remoting;         
using System.Runtime.Remoting.Channels;          
using System.Runtime.Remoting.Channels.Ipc;


namespace MelriNo.Ports.Ipc;

public class PipePortClass : IDisposable
{
	private string applicationName;

	private string pipeName;

	private IChannel channel;

	private IRemote remote;

	#region Атрибуты
	private bool registered;

	private bool disposed;
	#endregion

	public PipePortClass(string applicationName, string pipeName)
	{
		if (string.IsNullOrEmpty(applicationName))
		{
			throw new ArgumentException("applicationName");
		}
		if (pipeName == null || pipeName == string.Empty)
		{
			throw new ArgumentException("pipeName");
		}

		this.applicationName = applicationName;
		this.pipeName = pipeName;
		IDictionary channelProperties = new Hashtable();
		// Both the channel name and its port name are the two names concatenated, e.g. application
		// "Tool" and pipe "A" give "ToolA".
		channelProperties["name"] = applicationName + pipeName;
		channelProperties["portName"] = applicationName + pipeName;
		channel = new IpcChannel(channelProperties, null, null);
		ChannelServices.RegisterChannel(channel, true);
		// The URL uses a fixed server and object name rather than this instance's names; which
		// pipe is meant travels as arguments on every remote call.
		string connectionUrl = string.Format("ipc://{0}/{1}", "§HeIpcServer", "§HeIpcObject");
#pragma warning disable SYSLIB0011 // Тип или член устарел
        remote = Activator.GetObject(typeof(IRemote), connectionUrl) as IRemote;
#pragma warning restore SYSLIB0011 // Тип или член устарел
    }

    public string ApplicationName
	{
		get
		{
			return applicationName;
		}
	}

	public string PipeName
	{
		get
		{
			return pipeName;
		}
	}

	public void Open(int capacity)
	{
		if (disposed)
		{
			throw new ObjectDisposedException(this.GetType().FullName);
		}
		remote.Register(applicationName, pipeName, capacity);
		registered = true;
	}

	public void Close()
	{
		if (disposed)
		{
			throw new ObjectDisposedException(this.GetType().FullName);
		}
		remote.Unregister(applicationName, pipeName);
		registered = false;
	}

	public void Dispose()
	{
		if (disposed)
		{
			return;
		}
		CleanUpUnmanagedResources();
		GC.SuppressFinalize(this);
		// Set only after cleanup, so if cleanup throws, disposed stays false and a later Dispose
		// attempts the cleanup again.
		disposed = true;
	}

	protected virtual void CleanUpUnmanagedResources()
	{
		if (registered)
		{
			remote.Unregister(applicationName, pipeName);
			registered = false;
		}
		ChannelServices.UnregisterChannel(channel);
	}

	public void Write(byte[] data, int count)
	{
		if (disposed)
		{
			throw new ObjectDisposedException(this.GetType().FullName);
		}
		remote.Write(applicationName, pipeName, data, count);
	}

	public void Read(byte[] data, int count)
	{
		if (disposed)
		{
			throw new ObjectDisposedException(this.GetType().FullName);
		}
		remote.Read(applicationName, pipeName, data, count);
	}

	public override string ToString()
	{
		return string.Format("P{0}C{1}", applicationName, pipeName);
	}

	~PipePortClass()
	{
		CleanUpUnmanagedResources();
	}
}
