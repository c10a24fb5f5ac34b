using MelriNo.Document;
using MelriNo.Forms;
using MelriNo.Recording.Reference;

namespace MelriNo.Hmg4k.Device.Forms
{
    public partial class MeasurementValuesDialogClass
    {
        /// <summary>
        /// The reference recording manager of the main window; the main window applies the
        /// reference to the recording handed to its document manager.
        /// </summary>
        private readonly ReferenceRecordingManagerClass referenceRecordingManager;

        /// <summary>
        /// Builds the dialog as the main window does, with its reference recording manager.
        /// </summary>
        public MeasurementValuesDialogClass(string caption, string name, Hmg4kDeviceClass device, DialogEventHandler closed, DocumentManagerClass documentManager, ReferenceRecordingManagerClass referenceRecordingManager)
            : this(caption, name, device, closed, documentManager)
        {
            this.referenceRecordingManager = referenceRecordingManager;
        }
    }
}
