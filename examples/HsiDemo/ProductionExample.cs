/*
 * HSI demo, production: started with the arguments "production <port>", the demo runs MelriNoHsi's
 * production facade against a sensor on that serial port (or the stand-in stubs/HsiSensor) and
 * prints what it reads: DeviceApplicationTestClass (connection and quality check), then
 * DeviceUnderTestClass on an opened ComPortClass (id, state, test state, I2C tunnel, clock,
 * configuration groups read, written, saved to and loaded from HTML in the temporary directory).
 * The device's structure file ConfigGroup-1-2.xml is read from the demo's Xml directory.
 */
using System;
using System.Collections.Generic;
using System.IO;

using MelriNo;
using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Production;
using MelriNo.Io;
using MelriNo.Ports;

namespace Examples.HsiDemo
{
    internal static class ProductionExample
    {
        public static void Run(string portName, string xmlDirectory)
        {
            var application = new DeviceApplicationTestClass();
            application.Connection.Protocol = ProtocolEnum.Hsi;
            application.Connection.Port = portName;
            application.Connection.Baudrate = 115200;
            application.Connection.Connect();
            Console.WriteLine("Connected: " + application.Connection);
            IQs qs = application.Qs;
            qs.ReceiveDeviceInformation();
            Console.WriteLine("QS: material {0}, serial {1}{2}, software {3}, mode {4}, state {5}",
                qs.MaterialNumber, qs.SerialNumber, qs.SerialAddition, qs.SoftwareVersion, qs.DeviceMode, qs.StateCode);
            Console.WriteLine("QS measured values: " + string.Join("; ", qs.GetMeasurementValues()));
            Console.WriteLine("QS restore delivery status: " + qs.RestoreDeliveryStatus());
            application.Connection.Disconnect();

            var port = PortManager.CreatePort<ComPortClass>();
            ResultClass result = port.Open(new PortSettingsClass { Kind = PortSettingsClass.KindEnum.Com, PortName = portName, BaudRate = 115200 });
            if (!result)
            {
                Console.WriteLine(result);
                return;
            }
            try
            {
                var device = new DeviceUnderTestClass(new BpConnectionClass(port));
                device.Id.Receive();
                device.ExternalId.Receive();
                Console.WriteLine("Id: {0} (external {1}, family {2}, version {3}.{4})", device.Id.Text, device.ExternalId.Text, device.ExternalId.Family, device.ExternalId.Version, device.ExternalId.Release);
                device.State.Receive();
                Console.WriteLine("State: " + device.State.Mode + ", code " + device.State.Code);
                device.TestState.Transmit(true);
                Console.WriteLine("Test state: " + device.TestState.Receive());
                Console.WriteLine("I2C tunnel: " + string.Join(" ", device.I2cTunnel.Transfer(0x50, new byte[] { 0x12, 0x34 }, 4, 0)) + ", bus ok " + (bool)device.I2cTunnel.I2cTransferResult);
                device.DeviceDateTime.Transmit(new DateTime(2030, 1, 1, 12, 0, 0));
                Console.WriteLine("Device clock: " + device.DeviceDateTime.Receive());
                IConfiguration configuration = device.Configuration;
                IList<int> groupIds = configuration.ReceiveConfigGroupIds();
                Console.WriteLine("Configuration groups: " + string.Join(", ", groupIds) + ", structure " + configuration.GetXmlFilePath(groupIds, xmlDirectory));
                configuration.LoadXml(groupIds, xmlDirectory);
                configuration.ReceiveGroup("MeasurementSettings");
                Console.WriteLine("Filter time {0}, unit {1}, upper limit {2}", configuration.GetNumber("Measurement", "FilterTime"),
                    configuration.GetListEntry("Measurement", "PressureUnit"), configuration.GetNumber("Limits", "UpperLimit"));
                configuration.SetNumber("Measurement", "FilterTime", 3);
                configuration.TransmitGroup("MeasurementSettings");
                string file = Path.Combine(Path.GetTempPath(), "hsidemo-production.html");
                configuration.SaveGroup("MeasurementSettings", file, "Production example");
                configuration.SetNumber("Measurement", "FilterTime", 0);
                Console.WriteLine("Group saved to {0} and loaded ({1}), filter time {2}", file,
                    configuration.LoadGroup("MeasurementSettings", file), configuration.GetNumber("Measurement", "FilterTime"));
            }
            finally
            {
                port.Close();
            }
        }
    }
}
