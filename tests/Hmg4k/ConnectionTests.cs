// Connecting: HmgWin's ConnectionManagerClass classifies the id that MelriNoHsi's initialize job reads.
using System;
using System.Linq;
using System.Text;
using MelriNo.HmgWin.Connection;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Jobs;
using MelriNo.Tests.Hsi;
using Xunit;

namespace MelriNo.Tests.Hmg4k
{
    public class ConnectionTests
    {
        /// <summary>
        /// Connects as MultiConnectionDialogClass does (port held by the manager, initialize job on
        /// its generic device) to a peer that identifies with the given id.
        /// </summary>
        private static ConnectionManagerClass Connect(string id)
        {
            var manager = new ConnectionManagerClass();
            var port = new DevicePortClass();
            port.Answer = (a, n, d) =>
            {
                switch ((MessageNumberEnum)n)
                {
                    case MessageNumberEnum.DeviceId: return Encoding.ASCII.GetBytes(id);
                    case MessageNumberEnum.DeviceInfos:
                        return BitConverter.ToUInt16(d, 0) == 0 ? new byte[16] : new byte[] { 64 }.Concat(new byte[15]).ToArray();
                    case MessageNumberEnum.DeviceState: return new byte[] { 0, 0, 0 };
                }
                return null;
            };
            manager.Port = port;
            port.Connect(manager.HsiDevice);
            ResultClass result = new InitializeJobClass(manager.HsiDevice).Execute();
            Assert.True(result, result.ErrorMessage);
            return manager;
        }

        [Fact]
        public void ConnectingClassifiesAnHmg4000IdAndRefusesAnother()
        {
            ConnectionManagerClass manager = Connect("HMG4000 V01.02  ");
            Assert.Equal(ConnectedDeviceEnum.Hmg4k, manager.ConnectedDevice);
            Assert.Equal("HMG4000", manager.ConnectedDeviceId.Family);

            manager = Connect("HSI     P03*07  ");
            Assert.Equal(ConnectedDeviceEnum.SmartSensor, manager.ConnectedDevice);

            manager.Reset();
            Assert.Equal(ConnectedDeviceEnum.None, manager.ConnectedDevice);
        }
    }
}
