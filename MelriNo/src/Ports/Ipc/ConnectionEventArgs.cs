/*
 * Carries a connection's pipe and application names, fixed at construction and read-only;
 * RemoteClass sends it with its Registered and Unregistered events.
 */
using System;
namespace MelriNo.Ports.Ipc;

public class ConnectionEventArgs : System.EventArgs
{
	private string pipeName;

	private string applicationName;

	public ConnectionEventArgs(string pipeName, string applicationName)
	{
		this.pipeName = pipeName;
		this.applicationName = applicationName;
	}

	public string PipeName
	{
		get
		{
			return this.pipeName;
		}
	}

	public string ApplicationName
	{
		get
		{
			return this.applicationName;
		}
	}
}
