/*
 * Runs queued tasks one at a time on a single background thread, in the order they were added.
 * Start creates the worker thread if none exists. Start, Pause, Stop and Add only record a request
 * or enqueue an entry under one lock, then pulse the monitor. The worker applies the requested
 * state at the top of each loop and again after each wait. It waits while paused or while started
 * with an empty queue, and it clears its thread reference and exits once stopped.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace MelriNo
{
    public class AsyncLauncherClass : IDisposable
    {
        public delegate void Runner(object task);
        public enum StateEnum
        {
            Stopped,
            Paused,
            Started
        }

        /// <summary>
        /// Set together with requestedState by the public methods. The worker copies requestedState
        /// into state only while this flag is set and then clears it, so a request made between its
        /// checks is still applied.
        /// </summary>
        private volatile bool newStateRequested;
        private Thread thread;

        /// <summary>
        /// Holds the state the worker has actually applied, so State can lag behind the latest
        /// request.
        /// </summary>
        private volatile StateEnum state = StateEnum.Stopped;
        private volatile StateEnum requestedState = StateEnum.Stopped;

        /// <summary>
        /// FIFO queue: the worker always takes index 0, and Add appends.
        /// </summary>
        private List<EntryClass> list = new List<EntryClass>();

        /// <summary>
        /// Guards list, thread and the requested state, and is also the monitor the worker waits
        /// on.
        /// </summary>
        private object syncObject = new object();

        //--------------------------------------------------------------------------------------
        //---  public members  -------------------------------------------------------------
        //--------------------------------------------------------------------------------------

        public AsyncLauncherClass()
        {

        }

        public StateEnum State
        {
            get { return this.state; }
        }

        public void Start()
        {
            lock (this.syncObject)
            {
                this.requestedState = StateEnum.Started;
                this.newStateRequested = true;

                // Calling Stop then Start right away can still find the worker thread here, because
                // the worker has not yet applied the Stop. The running thread then picks up
                // Started, and no second thread is made.
                if (this.thread == null)
                {
                    this.thread = new Thread(this.Run);
                    this.thread.Start();
                }
                else
                {
                    Monitor.Pulse(this.syncObject);
                }
            }
        }

        /// <summary>
        /// With no worker thread, nothing applies this request, and the next Start overwrites it,
        /// so it has no lasting effect.
        /// </summary>
        public void Pause()
        {
            lock (this.syncObject)
            {
                // Try only change "state", when Thread is active!
                this.requestedState = StateEnum.Paused;
                this.newStateRequested = true;

                Monitor.Pulse(this.syncObject);
            }
        }

        /// <summary>
        /// Returns without waiting for the worker. A runner already executing finishes, and queued
        /// tasks stay in the list for a later Start.
        /// </summary>
        public void Stop()
        {
            lock (this.syncObject)
            {
                this.requestedState = StateEnum.Stopped;
                this.newStateRequested = true;

                Monitor.Pulse(this.syncObject);
            }
        }

        public void Add(object task, Runner runner)
        {
            lock (this.syncObject)
            {
                list.Add(new EntryClass(task, runner));
                Monitor.Pulse(this.syncObject);
            }
        }

        /// <summary>
        /// Removes only the first entry whose task is the same reference (object ==, not Equals). A
        /// task already dequeued by the worker is not found.
        /// </summary>
        public bool Remove(object task)
        {
            bool found = false;

            lock (this.syncObject)
            {
                for (int i = 0; i < this.list.Count; i++)
                {
                    if (this.list[i].Task == task)
                    {
                        this.list.RemoveAt(i);
                        found = true;
                        break;
                    }
                }
            }
            return found;
        }

        public void Clear()
        {
            lock (this.syncObject)
            {
                list.Clear();
            }
        }

        public bool HasTasks()
        {
            bool has = false ;

            lock (this.syncObject)
            {
                has = this.list.Count > 0;
            }

            return has ;
        }

        //--------------------------------------------------------------------------------------
        //---  internal members  -------------------------------------------------------------
        //--------------------------------------------------------------------------------------

        private class EntryClass
        {
            public object Task;
            public Runner Runner;

            public EntryClass(object task, Runner runner)
            {
                this.Task = task;
                this.Runner = runner;
            }
        }

        /// <summary>
        /// Each pass takes the lock to apply any pending state and pick one entry, then releases it
        /// before running that entry.
        /// </summary>
        private void Run()
        {
            bool stop = false;
            EntryClass entry = null;

            do
            {
                bool notify = false;

                lock (this.syncObject)
                {
                    if (this.newStateRequested)
                    {
                        this.state = this.requestedState;
                        this.newStateRequested = false;
                    }

                    if (this.state == StateEnum.Paused
                        || (this.state == StateEnum.Started
                            && this.list.Count == 0
                       ))
                    {
                        // Wait also returns on Add's pulse, so the state is re-read here and the
                        // queue is rechecked below rather than assumed non-empty.
                        Monitor.Wait(this.syncObject);

                        if (this.newStateRequested)
                        {
                            this.state = this.requestedState;
                            this.newStateRequested = false;
                        }
                    }

                    stop = this.state == StateEnum.Stopped;
                    if (stop)
                    {
                        // Clearing the reference under the lock lets a later Start create a fresh
                        // worker instead of only pulsing a thread that is exiting.
                        this.thread = null;
                    }

                    notify = this.state == AsyncLauncherClass.StateEnum.Started
                             && this.list.Count > 0;
                    if (notify)
                    {
                        // The entry is dequeued while still locked, so Remove and Clear can no
                        // longer reach it once it is picked.
                        entry = this.list[0];
                        this.list.RemoveAt(0);
                    }
                }

                if (notify)
                {
                    // An exception from the runner is caught here, so the worker thread keeps
                    // running the remaining tasks.
                    try
                    {
                        entry.Runner(entry.Task);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            while (!stop);
        }


        #region IDisposable Members

        /// <summary>
        /// Only requests Stop, as Stop does, and does not wait for the worker to exit.
        /// </summary>
        public void Dispose()
        {
            this.Stop() ;
        }

        #endregion
    }
}
