using System;
using MelriNo.Io;
using MelriNo.Recording.Data;
using MelriNo.Recording.View;

namespace MelriNo.Recording.Reference
{
    /// <summary>
    /// Lays the channels of the reference recording over a recording: each becomes an added
    /// channel "Ref. name" with the reference's values at the same times, so the graph shows it
    /// with the recording's own curves.
    /// </summary>
    public class ReferenceRecordingManagerClass
    {
        private const string IdSuffix = "_Ref";

        private RecordingClass referenceRecording;

        public ReferenceRecordingManagerClass(ReferenceRecordingSettingsClass settings)
        {
            Settings = settings;
        }

        public ReferenceRecordingSettingsClass Settings { get; private set; }

        /// <summary>
        /// Adds the reference recording's channels to the recording; a recording that already
        /// holds them, or is the reference itself, is left as it is.
        /// </summary>
        public ResultClass ApplyReference(RecordingClass recording)
        {
            if (PathClass.IsNullOrEmpty(Settings.ReferenceRecordingPath) || recording.FilePath == Settings.ReferenceRecordingPath)
            {
                return true;
            }
            if (referenceRecording == null || referenceRecording.FilePath != Settings.ReferenceRecordingPath)
            {
                RecordingClass loaded = new RecordingClass();
                loaded.FilePath = Settings.ReferenceRecordingPath;
                ResultClass result = loaded.LoadFromFile();
                if (!result)
                {
                    return result;
                }
                referenceRecording = loaded;
            }

            RecordingViewClass referenceView = referenceRecording.ViewManager.SelectedView;
            TimeDataClass referenceTime = referenceRecording.Data.Time;
            int referenceCount = referenceRecording.MetaData.Common.RecordCount;
            // Half a time tick (1/10000 s) absorbs the rounding of times computed from record numbers.
            double endTime = referenceTime.GetValue(referenceCount - 1) + 0.00005;
            for (int channel = 0; channel < referenceRecording.MetaData.Common.ChannelCount; channel++)
            {
                ChannelMetaDataClass metaData = referenceRecording.MetaData.GetChannel(channel);
                string channelId = metaData.ChannelId + IdSuffix;
                if (recording.MetaData.ChannelExists(channelId))
                {
                    continue;
                }
                recording.AddChannel(channelId, string.Format(Texts.ReferenceChannelName, metaData.Name), referenceView.GetChannel(channel).Color,
                    metaData.MeasuringRange, metaData.Unit, metaData.Decimals);
                ValueDataClass source = referenceRecording.Data.GetChannel(channel).Values;
                ValueDataClass target = recording.Data.GetChannel(recording.MetaData.Common.ChannelCount - 1).Values;
                // Each record takes the reference value valid at its time; records before or past
                // the reference stay unset.
                int referenceRecord = -1;
                for (int record = 0; record < recording.MetaData.Common.RecordCount && recording.Data.Time.GetValue(record) <= endTime; record++)
                {
                    while (referenceRecord + 1 < referenceCount && referenceTime.GetValue(referenceRecord + 1) <= recording.Data.Time.GetValue(record) + 0.00005)
                    {
                        referenceRecord++;
                    }
                    if (referenceRecord >= 0)
                    {
                        target.SetValue(record, source.GetValue(referenceRecord));
                    }
                }
                recording.FinishChannelAdded(recording.MetaData.Common.ChannelCount - 1, (string)Settings.ReferenceRecordingPath);
            }
            return true;
        }
    }
}
