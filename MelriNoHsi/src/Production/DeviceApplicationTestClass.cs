/*
 * Entry object for an application test: it owns one DeviceClass and creates the QS and connection
 * helpers around that same device on first use. Because both share the device, a connection opened
 * through Connection is the one the Qs helper reads through.
 */
using MelriNo.Hsi.Device;
using MelriNo.Ports;

namespace MelriNo.Hsi.Production
{
    public class DeviceApplicationTestClass
    {
        #region Fields
        /// <summary>
        /// Protected so derived test classes work on the same device instance as the helpers
        /// created here.
        /// </summary>
        protected DeviceClass device;

        private ConnectionClass connection;
        private QsClass qs;
        #endregion Fields

        #region Constructors

        public DeviceApplicationTestClass()
        {
            this.device = new DeviceClass();
        }

        #endregion Constructors

        #region Properties

        public IQs Qs
        {
            get
            {
                // Created on first access and reused afterwards, so every caller gets the same
                // QsClass.
                if (this.qs == null)
                    this.qs = new QsClass(this.device);
                return this.qs;
            }
        }

        public IConnection Connection
        {
            get
            {
                // Created on first access and reused, so settings made on it persist between reads
                // of this property.
                if (this.connection == null)
                    this.connection = new ConnectionClass(this.device);
                return this.connection;
            }
        }

        #endregion Properties
    }
}
