/*
 * Runs an export job in one of three modes: the selected recording, every open recording, or every
 * recording file found in a folder. For each recording it picks the selected view or, for a
 * complete export, a newly created view, then builds an ExportClass and calls Export. Progress
 * text and value are updated between recordings. An abort request is honoured only before the next
 * recording starts, never during an Export call.
 */
namespace MelriNo.Recording.Export.Jobs {
    using System;
    using MelriNo.Jobs;
    using MelriNo.Io;
    using MelriNo.Recording.View;
    using MelriNo.Document;
    
    
    public class ExportJobClass : JobClass {
        
        private ExportSettingsClass exportSettings;
        
        /// <summary>
        /// Set by RequestAbort and read only at the top of each loop pass; a request made before
        /// InternalExecute starts is cleared at its start.
        /// </summary>
        private bool requestAbort;
        
        public ExportJobClass(ExportSettingsClass exportSettings) {
            this.exportSettings = exportSettings;
        }
        
        public override void RequestAbort() {
            this.requestAbort = true;
        }
        
        protected override void InternalExecute() {
            this.requestAbort = false;
            this.progressValue = 0F;
            if ((this.exportSettings.Mode == ModeEnum.CurrentRecording)) {
                RecordingClass recording = this.exportSettings.DocumentManager.SelectedDocument as RecordingClass;
                this.progressText = string.Format(Texts.StartRecordingExportProgress, recording.FilePath.FileNameWithoutExtension);
                RecordingViewClass view = recording.ViewManager.SelectedView;
                if ((this.exportSettings.ExportRange == ExportRangeEnum.CompleteRecording)) {
                    // CompleteRecording replaces the selected view with a newly created one.
                    view = recording.ViewManager.CreateView();
                }
                ExportClass export = new ExportClass(this.exportSettings, view);
                // Only this mode keeps the stored file name unless FromRecording is chosen; the
                // loop modes always name the file after the recording.
                if ((this.exportSettings.FileNameSettings == FileNameEnum.FromRecording)) {
                    this.exportSettings.Path = this.exportSettings.Path.ReplaceFileName((recording.FilePath.FileNameWithoutExtension + FileExtensions.WithDot(this.exportSettings.Extension)));
                }
                export.Export();
                this.progressText = string.Format(Texts.FinishRecordingExportProgress, recording.FilePath.FileNameWithoutExtension);
            }
            else {
                if ((this.exportSettings.Mode == ModeEnum.OpenRecordings)) {
                    // Divides by all open documents, recordings or not, so progress can stay below
                    // 1 until the final assignment. With no documents, the float division gives
                    // infinity without throwing, and the loop does nothing.
                    float progressFactor = (1F / this.exportSettings.DocumentManager.OpenDocuments.Count);
                    foreach (IDocument document in this.exportSettings.DocumentManager.OpenDocuments) {
                        if ((document is RecordingClass)) {
                            // Returns at once, skipping the final progress value of 1.
                            if (this.requestAbort) {
                                return;
                            }
                            RecordingClass recording = (document as RecordingClass);
                            this.progressText = string.Format(Texts.StartRecordingExportProgress, recording.FilePath.FileNameWithoutExtension);
                            RecordingViewClass view = recording.ViewManager.SelectedView;
                            if ((this.exportSettings.ExportRange == ExportRangeEnum.CompleteRecording)) {
                                view = recording.ViewManager.CreateView();
                            }
                            ExportClass export = new ExportClass(this.exportSettings, view);
                            // Changes Path on the shared settings object, so after the job it
                            // holds the last file written.
                            this.exportSettings.Path = this.exportSettings.Path.ReplaceFileName((recording.FilePath.FileNameWithoutExtension + FileExtensions.WithDot(this.exportSettings.Extension)));
                            export.Export();
                            this.progressText = string.Format(Texts.FinishRecordingExportProgress, recording.FilePath.FileNameWithoutExtension);
                            this.progressValue = (this.progressValue + progressFactor);
                        }
                    }
                }
                else {
                    PathClass[] paths;
                    // The pattern becomes "*.herf4". If the listing fails or finds nothing,
                    // nothing is exported.
                    ResultClass result = DirectoryUtilities.GetFiles(this.exportSettings.ExportFolder, string.Format("*.{0}", "herf4"), out paths);
                    if (result) {
                        if ((paths.Length != 0)) {
                            float progressFactor = (1F / paths.Length);
                            for (int pathIndex = 0; (pathIndex < paths.Length); pathIndex = (pathIndex + 1)) {
                                if (this.requestAbort) {
                                    return;
                                }
                                RecordingClass recording = new RecordingClass();
                                recording.FilePath = paths[pathIndex];
                                // A file that fails to load is skipped and adds no progress.
                                result = recording.LoadFromFile();
                                if (result) {
                                    this.progressText = string.Format(Texts.StartRecordingExportProgress, recording.FilePath.FileNameWithoutExtension);
                                    RecordingViewClass view = recording.ViewManager.SelectedView;
                                    if ((this.exportSettings.ExportRange == ExportRangeEnum.CompleteRecording)) {
                                        view = recording.ViewManager.CreateView();
                                    }
                                    ExportClass export = new ExportClass(this.exportSettings, view);
                                    this.exportSettings.Path = this.exportSettings.Path.ReplaceFileName((recording.FilePath.FileNameWithoutExtension + FileExtensions.WithDot(this.exportSettings.Extension)));
                                    export.Export();
                                    this.progressText = string.Format(Texts.FinishRecordingExportProgress, recording.FilePath.FileNameWithoutExtension);
                                    this.progressValue = (this.progressValue + progressFactor);
                                }
                            }
                        }
                    }
                }
            }
            // Reached only when the job was not aborted.
            this.progressValue = 1F;
        }
    }
}
