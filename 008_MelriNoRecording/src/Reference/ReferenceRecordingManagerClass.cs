using System;
using MelriNo.Io;
using MelriNo.Recording.Data;
using MelriNo.Recording.View;

namespace MelriNo.Recording.Reference
{
    /// <summary>
    /// Lays the channels of the reference recording over a recording: each becomes an added
    /// channel "Ref. name" with the reference's values record by record, so the graph shows it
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
            int recordCount = Math.Min(recording.MetaData.Common.RecordCount, referenceRecording.MetaData.Common.RecordCount);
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
                for (int record = 0; record < recordCount; record++)
                {
                    target.SetValue(record, source.GetValue(record));
                }
                recording.FinishChannelAdded(recording.MetaData.Common.ChannelCount - 1, (string)Settings.ReferenceRecordingPath);
            }
            return true;
        }
    }
}
