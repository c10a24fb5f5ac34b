using MelriNo.Recording;
using MelriNo.Recording.VirtualChannel;

namespace MelriNo.Hmg4k.Device.Configurations.VirtualChannel
{
    /// <summary>
    /// Gives a virtual-channel expression the value of a recorded channel at the sample position
    /// held in Index.
    /// </summary>
    public class RecordingVariableClass : VariableProviderClass
    {
        private RecordingClass recording;

        public RecordingVariableClass(RecordingClass recording)
        {
            this.recording = recording;
        }

        /// <summary>
        /// Index selects the sample and has to be set before GetVariableValue is called.
        /// </summary>
        public int Index { get; set; }

        public override double GetVariableValue(VariableStruct var)
        {
            var value = 0.0;

            // An out-of-range index gives 0.0: with 100 stored values, Index 100 reads nothing and
            // returns 0.0.
            if (Index < recording.Data.GetChannel((int)var.Channel).Values.Count)
            {
                value = recording.Data.GetChannel((int)var.Channel).Values.GetValue(Index);
            }

            return value;
        }
    }
}
