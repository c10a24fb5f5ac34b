/*
 * Hosts pipes for remoting clients in a two-level map from pipe name to application name, with one
 * circular buffer for each registered application. Write copies data into the buffers of the other
 * applications on the same pipe, and Read drains the caller's own buffer, so each application
 * receives what its peers wrote. Map access happens under one lock, and events fire after that
 * lock is released.
 */
using MelriNo.Io;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
namespace MelriNo.Ports.Ipc;

public sealed class RemoteClass : MarshalByRefObject, IRemote
{
    public event ConnectionEventHandler? Registered;
    public event ConnectionEventHandler? Unregistered;
    private Dictionary<string, Dictionary<string, CircularBufferClass>> pipes;
    private readonly object sync = new object();
    public RemoteClass()
    {
        pipes = new Dictionary<string, Dictionary<string, CircularBufferClass>>();
    }
    public IList<string> GetPipeNames()
    {
        List<string> names = new();
        lock (sync)
        {
            if (pipes.Count > 0)
            {
                names.AddRange(pipes.Keys);
            }
        }
        return names;
    }
    public IList<string> GetApplicationNames(string pipeName)
    {
        List<string> names = new();
        lock (sync)
        {
            if (pipes.Count > 0)
            {
                if (pipes.ContainsKey(pipeName))
                {
                    names.AddRange(pipes[pipeName].Keys);
                }
            }
        }
        return names;
    }
    public void Register(string applicationName, string pipeName, int capacity)
    {
        lock (sync)
        {
            if (!pipes.ContainsKey(pipeName))
            {
                pipes[pipeName] = new Dictionary<string, CircularBufferClass>();
            }

            // Dictionary.Add throws ArgumentException when an application registers twice on one
            // pipe, and the existing buffer is kept.
            pipes[pipeName].Add(applicationName, new CircularBufferClass(capacity));
        }

        OnRegistered(new ConnectionEventArgs(pipeName, applicationName));
    }

    private void OnRegistered(ConnectionEventArgs e)
    {
        Registered?.Invoke(this, e);
    }
    public void Unregister(string applicationName, string pipeName)
    {
        bool removed = false;
        lock (sync)
        {
            if (pipes.ContainsKey(pipeName))
            {
                if (pipes[pipeName].Remove(applicationName))
                {
                    if (pipes[pipeName].Count == 0)
                    {
                        // Dropping an empty pipe means GetPipeNames lists only pipes with at least
                        // one application.
                        pipes.Remove(pipeName);
                    }
                    removed = true;
                }
            }
        }
        if (removed)
        {
            // Raised only when an entry was actually removed, so unregistering an unknown name is
            // silent.
            OnUnregistered(new ConnectionEventArgs(pipeName, applicationName));
        }
    }
    private void OnUnregistered(ConnectionEventArgs e)
    {
        Unregistered?.Invoke(this, e);
    }
    /// <summary>
    /// Input.
    /// </summary>
    public void Write(string applicationName, string pipeName, [In] byte[] data, int count)
    {
        lock (sync)
        {
            if (pipes.ContainsKey(pipeName))
            {
                // A writer not registered on the pipe delivers nothing, and the writer's own
                // buffer is skipped: with A, B and C registered, a write by A goes to B and C.
                if (pipes[pipeName].ContainsKey(applicationName))
                {
                    foreach (string key in pipes[pipeName].Keys)
                    {
                        if (applicationName != key)
                        {
                            pipes[pipeName][key].Write(data, count);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Output.
    /// </summary>
    public void Read(string applicationName, string pipeName, [In][Out] byte[] data, int count)
    {
        CircularBufferClass? buffer = null;
        lock (sync)
        {
            if (pipes.ContainsKey(pipeName))
            {
                if (pipes[pipeName].ContainsKey(applicationName))
                {
                    buffer = pipes[pipeName][applicationName];
                }
            }
        }
        // The buffer is looked up under the lock but read outside it; a caller with no
        // registration leaves data untouched.
        buffer?.Read(data, count);
    }
}
