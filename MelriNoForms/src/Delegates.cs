using System;

namespace MelriNo.Forms
{
    /// <summary>
    /// Handles Load, Closed and TimerTick of a DialogClass.
    /// </summary>
    public delegate void DialogEventHandler(DialogClass sender, EventArgs e);

    /// <summary>
    /// Handles Closing of a DialogClass; setting Cancel keeps the dialog open.
    /// </summary>
    public delegate void DialogCancelEventHandler(DialogClass sender, DialogCancelEventArgs e);

    /// <summary>
    /// Handles a footer button click.
    /// </summary>
    public delegate void FooterEventHandler(FooterClass sender, FooterEventArgs e);

    /// <summary>
    /// Handles the control events a page passes on.
    /// </summary>
    public delegate void PageEventHandler(PageClass sender, PageEventArgs e);

    /// <summary>
    /// Handles the paint event of a page control.
    /// </summary>
    public delegate void PagePaintEventHandler(PageClass sender, PagePaintEventArgs e);

    /// <summary>
    /// Handles the selection of a page in a page box.
    /// </summary>
    public delegate void PageBoxEventHandler(PageBoxClass sender, PageBoxEventArgs e);

    /// <summary>
    /// Handles the deselection of a page in a page box; setting Cancel keeps the page.
    /// </summary>
    public delegate void PageBoxCancelEventHandler(PageBoxClass sender, PageBoxCancelEventArgs e);

    /// <summary>
    /// Handles a progress step of a message header.
    /// </summary>
    public delegate void ProgressEventHandler(object sender, ProgressEventArgs e);

    /// <summary>
    /// Event data for DialogClass.Closing; Cancel starts as false.
    /// </summary>
    public class DialogCancelEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }
}
