namespace MelriNo.Forms
{
    /// <summary>
    /// The buttons a footer can hold. Numbers below 22 are the standard buttons that
    /// InsertStandardButton captions from the Texts resources; 22 and up are application
    /// specific buttons that get their text from InsertApplicationSpecificButton.
    /// </summary>
    public enum FooterButtonEnum
    {
        None = 0,
        Ok = 1,
        Cancel = 2,
        Abort = 3,
        Retry = 4,
        Ignore = 5,
        Yes = 6,
        No = 7,
        Apply = 8,
        Refresh = 9,
        Close = 10,
        Next = 11,
        Back = 12,
        Begin = 13,
        Finish = 14,
        Open = 15,
        Save = 16,
        Load = 17,
        Transmit = 18,
        Receive = 19,
        Start = 20,
        Stop = 21,

        // Other spellings of standard buttons used by the applications.
        OK = Ok,
        Okay = Ok,
        Previous = Back,
        Send = Transmit,
        // The test bench's one-time synchronize beside Start and Stop.
        Diagram = Refresh,

        // Application specific buttons.
        Application1 = 22,
        Button1,
        Button2,
        Button3,
        Button4,
        Button5,
        Button6,
        User1,
        User2,
        User3,
        User4,
        Custom02,
        Details,
        Factory,
        FuncH,
        FuncI,
        Help,
        Reset,
        Select
    }
}
