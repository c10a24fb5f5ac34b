namespace MelriNo.Hmg4k.Connection.Forms
{
    /// <summary>
    /// The trace dialog of an HMG 4000 connection: the HSI trace dialog, bound through its
    /// Connection property to the connection whose frames it shows.
    /// </summary>
    public class TraceDialogClass : MelriNo.Hsi.Forms.TraceDialogClass
    {
        public TraceDialogClass(string name)
            : base(name)
        {
        }
    }
}
