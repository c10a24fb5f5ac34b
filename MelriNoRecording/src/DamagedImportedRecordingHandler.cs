/*
 * Declares a callback type that receives a sender and an error message and returns a bool.
 */
namespace MelriNo.Recording
{
    public delegate bool DamagedImportedRecordingHandler(object sender, string errorMessage);
}
