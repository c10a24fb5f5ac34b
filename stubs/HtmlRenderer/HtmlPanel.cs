// Stand-in for an HTML renderer panel: the renderer is not rebuilt. This is a plain scrollable
// Panel that shows its Text as plain text; BaseStylesheet is kept but not applied.
using System.Windows.Forms;

namespace MelriNo.HtmlRenderer.Forms
{
    public class HtmlPanel : Panel
    {
        private readonly Label label = new Label();

        public HtmlPanel()
        {
            label.AutoSize = true;
            label.Parent = this;
        }

        /// <summary>
        /// The style sheet the HTML is rendered with; not applied by this stand-in.
        /// </summary>
        public string BaseStylesheet { get; set; }

        /// <summary>
        /// The HTML to show; this stand-in shows it as plain text.
        /// </summary>
        public override string Text
        {
            get { return label.Text; }
            set { label.Text = value; }
        }
    }
}
