using System;
using System.Text;

using MelriNo.Io;

using MelriNo.Hsi.Connection;
using MelriNo.Hsi.Device;
using MelriNo.Hsi.Device.Service;


namespace MelriNo.Hsi.Jobs
{
    /// <summary>
    /// This class executes the jobs of the interface "Command".
    /// </summary>
    [Obsolete("Use ManualEntryJobs instead")]
    public class TransmitCommandJobClass : JobClass
    {
        private CommandDataClass commandData;
        
        
        
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="device">Device on which this job is to be executed.</param>
        /// <param name="commandData">Command and optional response via command.</param>
        public TransmitCommandJobClass(DeviceClass device, CommandDataClass commandData)
            : base(device)
        {
            this.commandData = commandData;
        }
        
        
        
        /// <summary>
        /// Overridden. Executes this job.
        /// </summary>
        /// <param name="connection">Device communication</param>
        public override void ExecuteEmbeddedBp(BpConnectionClass connection)
        {
            progressValue = 0.0f;
            progressText = Texts.TransmittingCommand;
			
            connection.Prepare(device, MessageNumberEnum.Command);
			connection.Writer.WriteString(commandData.Command, StringStreamingEnum.Ascii, commandData.Command.Length);
            
            connection.Transfer();
			int length = connection.Reader.UnreadBytes;
            if (length > 0)
            {
                string resultText = connection.Reader.ReadString(StringStreamingEnum.Bcd, length);

                ushort textId;
                if (TextManagerClass.TryParseId(resultText, out textId) == true)
                {
                    commandData.HasTextId = true;
                    commandData.TextId = textId;
                    commandData.ResultText = "";
                }
                else
                {
                    commandData.HasTextId = false;
                    commandData.TextId = 0;
                    commandData.ResultText = resultText;
                }
            }
            else
            {
                commandData.HasTextId = false;
                commandData.ResultText = Texts.NoResponse;
            }
            
            this.ProvideText(connection, commandData);

            progressValue = 1.0f;
			progressText = Texts.CommandTransmitted;
        }
    }
}
