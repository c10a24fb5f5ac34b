namespace MelriNo.Recording
{
    public delegate bool DamagedImportedRecordingHandler(object sender, string errorMessage);
}
