/*
 * Extends the page event data with a Cancel flag that starts false and that any handler may set.
 */
namespace MelriNo.Forms
{
    public class PageBoxCancelEventArgs: PageBoxEventArgs
    {
        private bool cancel;

        public PageBoxCancelEventArgs(PageClass page):base (page) {
            cancel = false;
        }

        public bool Cancel {
            get {
                return cancel;
            }
            set {
                cancel = value;
            }
        }
    }
}
