/*
 * Event data carrying one PageClass, set at construction and exposed read-only through Page.
 */
using System;

namespace MelriNo.Forms
{
    public class PageBoxEventArgs: EventArgs
    {
        private PageClass page;

        public PageBoxEventArgs(PageClass page) {
            this.page = page;
        }

        public PageClass Page {
            get {
                return page;
            }
        }
    }
}
