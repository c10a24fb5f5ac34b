/*
 * A connection type that has no port. Reading Port always throws NotSupportedException, so callers
 * must not reach the port through this class.
 */
using System;
using MelriNo.Connection;
using MelriNo.Ports;

namespace MelriNo.Hsi.Connection
{
    //------------------------------------------------------------------------------------------------------------
    //  TpConnectionClass
    //------------------------------------------------------------------------------------------------------------
    public sealed class TpConnectionClass : ConnectionClass
    {
        public override PortClass Port
        {
            get { throw new NotSupportedException(); }
        }
    }

}
