using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Text;

using MelriNo.HtmlRenderer.Forms;

namespace MelriNo.Forms
{
    /// <summary>
    /// stellt eine Seite einer Seitenbox mit den sichtbaren Elementen (Controls) dar
    /// </summary>
    public class PageClass
    {
        /// <summary>
        /// der eindeutige Name der Seite
        /// </summary>
        private string name;

        /// <summary>
        /// der angezeigte Text der Seite
        /// </summary>
        private string text;

        /// <summary>
        /// das Tragepanel, für das Layouting der Polities
        /// </summary>
        private LayoutPanelClass panel;

        /// <summary>
        /// gefixt d.h., alle Controls sind schon hinzugefügt worden
        /// </summary>
        protected bool isFixed;

        /// <summary>
        /// das Panel, welches für das Layouting von Polities verwendet wird
        /// das aktuelle Layout-Panel (entweder panel oder ein Subpanel)
        /// </summary>
        private LayoutPanelClass currentLayout;

        /// <summary>
        /// Länge eines Zeichens
        /// </summary>
        private int charWidth;

        /// <summary>
        /// Höhe einer Textbox
        /// </summary>
        private int textBoxHeight;

        /// <summary>
        /// zuletzt hinzugefügtes Control
        /// </summary>
        private Control lastControl;

        private LayoutDataClass lastLayoutData;

        /// <summary>
        /// der Fehlerbereitstellungstanzer der Form
        /// </summary>
        private ErrorProvider errorProvider;

        /// <summary>
        /// der Tooltip der Form
        /// </summary>
        private ToolTip toolTip;

        /// <summary>
        /// Liste mit allen Controls als ein Dictionary
        /// </summary>
        private Dictionary<string, Control> subControls = new Dictionary<string, Control>();

        /// <summary>
        /// Liste der Events des Tables
        /// </summary>
        private List<ControlEventEntryClass> clickEvents;
        
        /// <summary>
        /// Liste der Doppelklick-Events des Tables
        /// </summary>
        private List<ControlEventEntryClass> doubleClickEvents;

        private List<ControlEventEntryClass> checkedChangedEvents;

        private List<ControlEventEntryClass> valueChangedEvents;

        private List<ControlEventEntryClass> indexChangedEvents;

        private List<ControlEventEntryClass> selectionChangedEvents;

        private List<ControlEventEntryClass> textChangedEvents;

        private List<ControlEventEntryClass> textBoxLeaveEvents;

        /// <summary>
        /// Liste der Events des Tables
        /// </summary>
        private List<ControlPaintEventEntryClass> paintEvents;

        /// <summary>
        /// Liste der Events des Tables
        /// </summary>
        private List<ControlEventEntryClass> resizeEvents;

        /// <summary>
        /// minimale Breite der Seite (wenn keine gegeben ist, dann wird die Größe des Panels genommen
        /// </summary>
        private int minWidth;

        /// <summary>
        /// minimale Höhe der Seite (wenn keine gegeben ist, dann wird die Größe des Panels genommen
        /// </summary>
        private int minHeight;

        /// <summary>
        /// layoutete Breite (Breite, die durch das Layouting bedingt ist) 
        /// </summary>
        private int layoutedWidth;

        /// <summary>
        /// layoutete Höhe (Höhe, die durch das Layouting bedingt ist)
        /// </summary>
        private int layoutedHeight;

        /// <summary>
        /// für beliebige zusätzliche Informationen
        /// </summary>
        private object tag;

        /// <summary>
        /// gibt die zusätzlichen Informationen der Seite zurück
        /// </summary>
        public object Tag
        {
            get
            {
                return tag;
            }
        }

        /// <summary>
        /// gibt das Tragepanel der Seite zurück, wird für die Anordnung im Parentpanel benötigt
        /// </summary>
        public LayoutPanelClass Panel
        {
            get
            {
                return panel;
            }
        }

        /// <summary>
        /// Referenz auf die Seitenbox (wird von der PageBox gesetzt)
        /// </summary>
        public PageBoxClass Box
        {
            get; set;
        }

        /// <summary>
        /// gibt den eindeutigen Namen der Seite zurück
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
        }

        /// <summary>
        /// gibt den Text der Seite zurück
        /// </summary>
        public string Text
        {
            get { return text; }
        }

        /// <summary>
        /// ersetzt den Text der aktuellen Seite
        /// </summary>
        /// <param name="text"></param>
        public void ReplaceText(string text)
        {
            this.text = text;
        }



        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="name">der eindeutige Name der Seite</param>
        /// <param name="text">der anzuzeigende Text der Seite</param>
        public PageClass(string name, string text, int columnCount):this(name,text,columnCount,null)
        {
        }



        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="name">der eindeutige Name der Seite</param>
        /// <param name="text">der anzuzeigende Text der Seite</param>
        public PageClass(string name, string text, int columnCount, object tag)
        {
            // The column count must be at least 1. Zero or a negative value throws before any
            // panel is created.
            if (!(columnCount > 0)) throw new ArgumentOutOfRangeException("columnCount", "columnCount is <= 0");

            this.name = name;
            this.text = text;
            panel = new LayoutPanelClass();
            // Average character width is estimated from the panel font as half its line height
            // plus one pixel. A font height of 13 gives 13 / 2 + 1 = 7 pixels. Every
            // "widthInChars" size on this page is a multiple of this value.
            charWidth = (panel.Font.Height / 2) + 1; //Avergage Character Width for this font
            // A throwaway TextBox is created only to read its default height. Captions, LEDs,
            // check boxes, radio buttons, link labels and progress bars use this height so that
            // they line up with text boxes in the same row.
            textBoxHeight = new TextBox().Height;
                        
            // Layout starts on the carrying panel itself. BeginSubpanel and EndSubPanel later move
            // this pointer down into a sub-panel and back up again.
            currentLayout = panel;
            panel.ColumnCount = columnCount;
            // The carrying panel starts hidden. Controls added later are made visible one by one
            // in AddControl, so the panel's own visibility controls when the page as a whole is
            // shown.
            panel.Visible = false;


            this.tag = tag;
        }

        /// <summary>
        /// gibt die minimale Breite der Seite an (die minimale Breite wird festgelegt, wenn die Breite der
        /// Seite größer gemacht werden soll (zum Beispiel bei Hinzufügung weiterer Controls.
        /// Gleichzeitig wird CurrentPage am Parent neugesetzt
        /// </summary>
        public int MinWidth
        {
            get
            {
                return minWidth;
            }

            set
            {
                // The minimum only ever rises above the width the layout produced. A value at or
                // below layoutedWidth is ignored and the old minimum stays. Before Fix has run,
                // layoutedWidth is 0, so any positive value is accepted.
                if (value > layoutedWidth)
                {
                    minWidth = value;
                }
                // The box is asked to re-adjust only when this page is the one on display. This
                // happens even when the new value was ignored above.
                if (Box != null)
                {
                    if (Box.CurrentPage == this)
                    {
                        Box.AdjustCurrentPage();
                    }
                }
            }
        }


        /// <summary>
        /// gibt die minimale Höhe der Seite an (die minimale Höhe wird festgelegt, wenn die Breite der
        /// Seite größer gemacht werden soll (zum Beispiel bei Hinzufügung weiterer Controls.
        /// Gleichzeitig wird CurrentPage am Parent neugesetzt
        /// </summary>
        public int MinHeight
        {
            get
            {
                return minHeight;
            }

            set
            {
                // Same rule as MinWidth: only a value above the layouted height replaces the
                // minimum.
                if (value > layoutedHeight)
                {
                    minHeight = value;
                }
                // Only the page currently on display triggers a re-adjustment of the box.
                if (Box != null)
                {
                    if (Box.CurrentPage == this)
                    {
                        Box.AdjustCurrentPage();
                    }
                }
            }
        }


        /// <summary>
        /// Fertigungsblock beim Erstellen der Seite
        /// </summary>
        internal void Fix()
        {
            // Fix runs at most once. Further calls do nothing, so controls added after it are not
            // measured into the page size.
            if (!isFixed)
            {
                // Group widths are set before the panel sizes are computed. The shared width of a
                // width group must be known first, so the computed sizes include it.
                panel.SetGroupWidths();

                panel.SetPanelSizes();

                // The measured layout size becomes the lower bound for the minimum size. A larger
                // minimum set earlier by the caller is kept.
                layoutedWidth = panel.Width;
                if (minWidth < layoutedWidth)
                {
                    minWidth = layoutedWidth;
                }

                layoutedHeight = panel.Height;
                if (minHeight < layoutedHeight)
                {
                    minHeight = layoutedHeight;
                }

                // The panel is fixed only after its size has been read out above.
                panel.Fix();
                isFixed = true;
            }
        }

        /// <summary>
        /// fügt innerhalb des Panels ein Subpanel hinzu und beginnt das Layouting des Subpanels
        /// alle folgenden Layoutfunktionen beziehen sich nun auf das Subpanel bis ein EndSubPanel() aufgerufen wird
        /// </summary>
        /// <param name="name">der eindeutige Name des Subpanels</param>
        /// <param name="columnSpan">die Anzahl der Spalten, welche der Parentpanel für das Subpanel benutzt</param>
        /// <param name="columnCount">die maximale Anzahl der Spalten im Subpanel</param>
        public Panel BeginSubpanel(string name, int columnSpan, int columnCount)
        {
            // Both counts must be at least 1. A span of 1 means the sub-panel takes just the
            // current cell.
            if (!(columnCount > 0)) throw new ArgumentOutOfRangeException("columnCount", "columnCount is <=0");
            if (!(columnSpan > 0)) throw new ArgumentOutOfRangeException("columnSpan", "columnSpan is <=0");
            var subPanel = new LayoutPanelClass();
            subPanel.ColumnCount = columnCount;

            // The extension counts the extra columns beyond the first. A span of 3 gives an
            // extension of 2.
            subPanel.GetLayoutData().ColumnExtension = columnSpan - 1;
            // The sub-panel is added while currentLayout still points at the parent. That places
            // it in the parent's grid and registers it under its name.
            AddControl(subPanel, name, "");
            // The sub-panel is fitted both ways so that it takes on the size of its cell rather
            // than a fixed size.
            lastLayoutData.HorizontalFitted = true;
            lastLayoutData.VerticalFitted = true;

            // The parent's cursor moves past the extra columns the sub-panel covers. This must
            // happen before currentLayout is switched, or the skip would land in the sub-panel.
            currentLayout.Skip(columnSpan - 1);
            // From here on, every Insert call and layout call goes into the sub-panel until
            // EndSubPanel is called.
            currentLayout = subPanel;

            

            return subPanel;
        }

        /// <summary>
        /// fügt ein Subpanel hinzu und überlagert den vorhandenen Inhalt des letzten Elementes
        /// alle folgenden Layoutfunktionen beziehen sich nun auf das Subpanel bis ein EndSubPanel() aufgerufen wird
        /// </summary>
        /// <param name="name">der eindeutige Name des Subpanels</param>
        /// <param name="columnSpan">die Anzahl der Spalten, die das Subpanel im Parentpanel einnimmt</param>
        /// <param name="columnCount">die maximale Anzahl der Splaten im Subpanel</param>
        public Panel BeginCoveredSubpanel(string name, int columnSpan, int columnCount)
        {
            // A covered sub-panel must have a non-empty name. Without one it would not be
            // registered and could not be found through Get or the name-based methods.
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("A covered Subpanel needs a name", "name");

            // BeginSubpanel has already switched currentLayout to the new sub-panel. Its Parent is
            // therefore the layout the sub-panel was placed in.
            var subPanel = BeginSubpanel(name, columnSpan, columnCount);
            // After BeginSubpanel, lastControl is the new sub-panel itself.
            lastControl.Visible = false;
            
            (currentLayout.Parent as LayoutPanelClass).RestorePositionsBeforeAdd(); //back to position before last control was added


            return subPanel;
        }

        /// <summary>
        /// beendet das Layouting des Subpabels (das Layouting im Parentpanel wird fortgesetzt
        /// </summary>
        public void EndSubPanel()
        {
            // This steps back up exactly one level. Nested sub-panels need one EndSubPanel per
            // BeginSubpanel.
            var subPanel = currentLayout;
            // The parent is taken from the control tree, not from a stack. It is therefore
            // whatever panel the sub-panel was actually added to.
            currentLayout = subPanel.Parent as LayoutPanelClass;
        }


        /// <summary>
        /// ein Control über mehrere Spalten erstrecken
        /// </summary>
        /// <param name="columns">die Anzahl der Spalten, welche das Controls verwendet</param>
        public void Span(int columns)
        {
            // Span, Fit, Anchor, AnchorVertical, Stretch, SetWidthGroup and all Add...Event
            // methods act on the most recently inserted control. They throw if nothing has been
            // inserted on this page yet.
            if (lastControl == null) throw new InvalidOperationException("No Control inserted");

            // A span of 1 gives an extension of 0 and skips nothing. A span of 4 skips 3 columns
            // in the current layout.
            var columnExtension = columns - 1;
            currentLayout.Skip(columnExtension);
            lastLayoutData.ColumnExtension = columnExtension;
        }

        /// <summary>
        /// ein Control soll sich über die Spalte erstrecken, für dessen Name, Description, ... angegeben wurde
        /// (dies gilt gewöhnlich nur für das erste Control im jeweiligen Panel, für die weiteren Controls gilt 1)
        /// </summary>
        public void Fit()
        {
            if (lastControl == null) throw new InvalidOperationException("No Control inserted");
            
            // Fitting only affects the width. The height is left as the control set it.
            lastLayoutData.HorizontalFitted = true;
        }


        /// <summary>
        /// das Control soll beim Ändern der Größe der Form seine Proportionen behalten, bzw rechts/links rangehängt bleiben
        /// </summary>
        public void Anchor()
        {
            if (lastControl == null) throw new InvalidOperationException("No Control inserted");

            // Anchoring always fits the control horizontally as well.
            lastLayoutData.HorizontalAnchored = true;
            lastLayoutData.HorizontalFitted = true;

            // Every enclosing layout panel up to the top is marked as anchored, starting with the
            // current one. Otherwise an outer panel would not grow, and the inner control could
            // not stretch. The loop ends at the first parent that is not a LayoutPanelClass.
            for (var p = currentLayout; p != null; p = p.Parent as LayoutPanelClass) 
            {
                var parentLayoutData = p.GetLayoutData();

                parentLayoutData.HorizontalAnchored = true;

            }

        }

        /// <summary>
        /// vertikales Anchoring
        /// </summary>
        public void AnchorVertical()
        {
            if (lastControl == null) throw new InvalidOperationException("No Control inserted");

            // The vertical counterpart of Anchor. The control is fitted and anchored vertically,
            // and every enclosing layout panel is marked the same way.
            lastLayoutData.VerticalFitted = true;
            lastLayoutData.VerticalAnchored = true;

            for (var p = currentLayout; p != null; p = p.Parent as LayoutPanelClass)
            {
                var parentLayoutData = p.GetLayoutData();

                parentLayoutData.VerticalAnchored = true;

            }

        }

        /// <summary>
        /// das Control schöpft den verfügbaren Platz aus indem er sich über den Rest der Spalten ausdehnt
        /// und mit der rechten Kante über das Ende der Form reicht (anchored)
        /// </summary>
        public void Stretch()
        {
            if (lastControl == null) throw new InvalidOperationException("No Control inserted");

            // RemainingColumns + 1 makes the control cover its own cell plus all the cells left in
            // the row. With 4 columns and the control in column 1, if 2 remain, the span is 3.
            Span(currentLayout.RemainingColumns + 1);
            // The stretched control is then anchored, so it follows the form's right edge when the
            // form is resized.
            Anchor();
        }


        /// <summary>
        /// alle Controls innherhalb des group weden auf gleiche Breite gesetzt
        /// </summary>
        /// <param name="groupName">der Name der Gruppe</param>
        public void SetWidthGroup(string groupName)
        {
            if (lastControl == null) throw new InvalidOperationException("No Control inserted");

            // Controls with the same group name get the same width when Fix calls SetGroupWidths.
            lastLayoutData.WidthGroup = groupName;
        }

        /// <summary>
        /// zweite Spalte bis zum Ende des Panels überspringen, in die nächste Zeile gehen
        /// </summary>
        public void NextRow()
        {
            // Both methods act on the current layout, which is the open sub-panel if one has been
            // begun.
            currentLayout.NextRow();
        }

        /// <summary>
        /// überspringt die angegebene Anzahl der Spalten
        /// wenn Spalten an Zeilenende übersprungen werden, geht es in der nächsten Zeile weiter
        /// (z.B. aktueller Position 5 Spalten  überspringen bei ColumnCount = 10 -> neuer Position 0, aber um 1 Zeile tiefer gelegen)
        /// </summary>
        /// <param name="columns">die Anzahl der zu überspringenden Spalten</param>
        public void Skip(int columns)
        {
            currentLayout.Skip(columns);
        }

        /// <summary>
        /// fügt das angegebene Control dem Panel hinzu
        /// </summary>
        /// <param name="control">das hinzuzufügende Control</param>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="text">der anzuzeigende Text des Controls</param>
        public void AddControl(Control control, string name, string text)
        {
            // The control is placed at the current cursor position of the current layout.
            currentLayout.AddControl(control);
            // Added controls are shown explicitly. Visibility of the page as a whole is controlled
            // by the carrying panel.
            control.Visible = true;
            control.Name = name;
            control.Text = text;

            // lastControl and lastLayoutData are what the follow-up calls such as Span, Fit,
            // Anchor and Add...Event act on. They therefore always refer to the control added
            // last.
            lastControl = control;
            lastLayoutData = lastControl.GetLayoutData();
            // Controls with a null or empty name are placed but not registered. They cannot be
            // found by Get or any of the name-based methods.
            if(!string.IsNullOrEmpty(name))
            {
                // Names must be unique within the page. Adding a second control with the same name
                // throws from Dictionary.Add, after the control has already been placed in the
                // layout.
                subControls.Add(name, control);
            }

         }

        /// <summary>
        /// gibt das Control mit den angegebenen Namen zurück
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="name">der Name des zu findenden Controls</param>
        /// <returns>gibt das gefundene Control zurück oder null wenn das Control nicht existiert</returns>
        public T Get<T>(string name) where T:Control
        {
            Control foundControl;
            // Get returns null both when no control has the name and when the control is not of
            // type T. A null name throws from the dictionary lookup.
            bool success = subControls.TryGetValue(name, out foundControl);
            if (!success)
            {
                foundControl = null;
            }
            return foundControl as T;
        }


        /// <summary>
        /// fügt das PictureBox-Control dem Panel hinzu und positioniert es
        /// </summary>
        /// <param name="name"> der eindeutige Name des Picture-Controls</param>
        /// <param name="width">die Breite des Picture-Controls</param>
        /// <param name="height">die Höhe des Picture-Controls</param>
        /// <returns>das Picture-Control</returns>
        public PictureBox InsertPictureBox(string name, int width, int height)
        {
            return InsertPictureBox(name, width, height, false);
        }

        /// <summary>
        /// fügt das PictureBox-Control dem Panel hinzu und positioniert es
        /// </summary>
        /// <param name="name"> der eindeutige Name des Picture-Controls</param>
        /// <param name="width">die Breite des Picture-Controls</param>
        /// <param name="height">die Höhe des Picture-Controls</param>
        /// <param name="doubleBuffered">mit Doublebuffered läuft es smoother</param>
        /// <returns>das Picture-Control</returns>
        public PictureBox InsertPictureBox(string name, int width, int height, bool doubleBuffered)
        {
            PictureBox pictureBox;
            if (doubleBuffered)
            {
                pictureBox = new DoubleBufferedPictureBox();
            }
            else
            {
                pictureBox = new PictureBox();
            }
            // PictureBox and Panel have no text parameter of their own; this passes the page's
            // text field.
            AddControl(pictureBox, name, text);

            // The size is set after AddControl, once the control has been placed in the layout.
            pictureBox.Size = new Size(width, height);
            
            return pictureBox;
        }

        /// <summary>
        /// fügt das Panel-Control dem Panel hinzu und positioniert es
        /// </summary>
        /// <param name="name"> der eindeutige Name des Panel-Controls</param>
        /// <param name="width">die Breite des Panel-Controls</param>
        /// <param name="height">die Höhe des Panel-Controls</param>
        /// <returns>das Panel-Control</returns>
        public Panel InsertPanel(string name, int width, int height)
        {
            Panel p = new Panel();
            AddControl(p, name, text);
            p.Size = new Size(width, height);
           
            return p;
        }

        /// <summary>
        /// fügt das Label zum Panel hinzu
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="text">der anzuzeigende Text</param>
        /// <returns>das Control zurück</returns>
        public Label InsertLabel(string name, string text)
        {
            var label = new Label();
            AddControl(label, name, text);
            // The label takes the size its text needs, so it is sized after the text has been set
            // in AddControl.
            label.Size = label.PreferredSize;
            return label;
        }


        /// <summary>
        /// fügt das fett geschriebene Label zum Panel hinzu
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="text">der anzuzeigende Text</param>
        /// <returns>das Control zurück</returns>
        public Label InsertHeadLabel(string name, string text)
        {
            var label = InsertLabel(name, text);
            // The bold font is derived from the label's current font. The size is then computed
            // again, because bold text is wider.
            var font = new Font(label.Font, FontStyle.Bold);
            label.Font = font;
            label.Size = label.PreferredSize;
            return label;
        }


        /// <summary>
        /// fuegt das Label zum Panel hinzu
        /// Schrift an dem TextPicture anlehnen
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="text">der anzuzeigende Text</param>
        /// /// <param name="widthInChars">die Breite des Controls in "konstanter Zeichenbreite" (eingeführt für vernünftiges Layout in Präsentationszwecken)</param>
        /// <returns>das Control zurück</returns>
        public Label InsertCaptionLabel(string name, string text, int widthInChars)
        {
            var label = InsertLabel(name, text);
            // Caption labels take the height of a text box and center their text vertically, so
            // they line up with the text box next to them.
            label.Height = textBoxHeight;
            label.TextAlign = ContentAlignment.MiddleLeft;
            // Width in characters times charWidth: 20 characters at a charWidth of 7 gives 140
            // pixels.
            label.Width = widthInChars * charWidth;
            
            return label;

        }

        /// <summary>
        /// fuegt das Label zum Panel hinzu
        /// Schrift an dem TextPicture anlehnen
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="text">der anzuzeigende Text</param>
        /// <returns>das Control zurück</returns>
        public Label InsertCaptionLabel(string name, string text)
        {
            var label = InsertLabel(name, text);
            label.Height = textBoxHeight;
            label.TextAlign = ContentAlignment.MiddleLeft;

            return label;
        }


        /// <summary>
        /// fügt die LinkLabel zum Panel hinzu
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="text">der anzuzeigende Text</param>
        /// <returns>das Control zurück</returns>
        public LinkLabel InsertLinkLabel(string name, string text)
        {
            var linkLabel = new LinkLabel();
            AddControl(linkLabel, name, text);
            // The preferred size is taken first for the width. The height is then replaced by the
            // text box height.
            linkLabel.Size = linkLabel.PreferredSize;
            linkLabel.Height = textBoxHeight;
            linkLabel.TextAlign = ContentAlignment.MiddleLeft;

            return linkLabel;
        }

        /// <summary>
        /// fügt einen schlichten Trenner zum Panel hinzu
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="widthInChars">die Breite des Controls in Zeichen</param>
        /// <returns>das Divider-Control</returns>
        public DividerClass InsertDivider(string name, int widthInChars)
        {
            var divider = new DividerClass();
            // The divider's visible line is just its background color.
            divider.BackColor = SystemColors.ControlDark;
            divider.Width = widthInChars * charWidth;
            AddControl(divider, name, "");

            return divider;
        }

        /// <summary>
        /// fügt einen schlichten Trenner zum Panel hinzu
        /// </summary>
        /// <returns>das Divider-Control</returns>
        public DividerClass InsertStretchedDivider()
        {
            var divider = new DividerClass();
            divider.BackColor = SystemColors.ControlDark;
            // The starting width of 10 is only a start value. Stretch then spans the divider over
            // the rest of the row and anchors it.
            divider.Width = 10;
            // The stretched divider has no name, so it is never registered and cannot be found
            // later.
            AddControl(divider, "", "");
            Stretch();
            return divider;
        }

        /// <summary>
        /// fügt die LED-Control zum Panel hinzu
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="onState">die Anfangsstellung des Controls</param>
        /// <param name="ledColor">der Ledcolor</param>
        /// <returns>das Led-Control</returns>
        public LedClass InsertLed(string name, bool onState, LedColorEnum ledColor)
        {
            var Led = new LedClass();
            Led.ForeColor = ledColor.GetColor();
            Led.On = onState;
            
            // The LED is a square the height of a text box.
            Led.Width = textBoxHeight;
            Led.Height = textBoxHeight;

            AddControl(Led, name, "");
            return Led;
        }

        /// <summary>
        /// fügt die Button zum Panel hinzu
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="text">der anzuzeigende Text</param>
        /// /// <returns>das Control zurück</returns>
        public Button InsertButton(String name, String text)
        {
            var button = new Button();
            AddControl(button, name, text);
            button.Width = 10; //Fix: makes TableLayoutPanel work every time
            // The preferred size, computed after the text has been set, replaces the starting
            // width. Mono computes it from the text only for an auto-sized button.
            button.AutoSize = true;
            button.Size = button.PreferredSize;
            button.AutoSize = false;
            return button;
        }

        /// <summary>
        /// fügt die Button zum Panel hinzu
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="text">der anzuzeigende Text</param>
        /// <param name="widthInChars">die Breite des Controls in "konstanter Zeichenbreite" (eingeführt für vernünftiges Layout in Präsentationszwecken)</param>
        /// <returns>das Control zurück</returns>
        public Button InsertButton(String name, String text, int widthInChars)
        {
            return InsertButton(name, text, widthInChars, false);
        }

        /// <summary>
        /// fügt die Button zum Panel hinzu
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="text">der anzuzeigende Text</param>
        /// <param name="widthInChars">die Breite des Controls in "konstanter Zeichenbreite" (eingeführt für vernünftiges Layout in Präsentationszwecken)</param>
        /// <param name="leftAlign">ausrichtung linksbündig</param>
        /// <returns>das Control zurück</returns>
        public Button InsertButton(String name, String text, int widthInChars, bool leftAlign)
        {
            var button = new Button();
            AddControl(button, name, text);
            // This overload takes a fixed width from the character count and keeps the default
            // button height. It does not use the preferred size.
            button.Width = widthInChars*charWidth;
            if (leftAlign) button.TextAlign = ContentAlignment.MiddleLeft;
            return button;
        }


        /// <summary>
        /// fügt die Texbox zum Panel hinzu
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="text">der anzuzeigende Text</param>
        /// <param name="widthInChars">die Breite des Controls in "konstanter Zeichenbreite" (eingeführt für vernünftiges Layout in Präsentationszwecken)</param>
        /// <returns>das Control zurück</returns>
        public TextBox InsertTextBox(string name, string text, int widthInChars)
        {
            return InsertTextBox(name, text, widthInChars, false);
        }

        /// <summary>
        /// fügt die Nummericupdoown Control zum Panel hinzu, welche wie ein Textbox verwendet wird (verwendet properties minimum und maximum)
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="text">der anzuzeigende Text</param>
        /// <returns>das Control zurück</returns>
        public NumericUpDown InsertNumericUpDownBox(string name, string text)
        {
            var numericUpDown = new NumericUpDown();
            AddControl(numericUpDown, name, text);
            return numericUpDown;
        }

        /// <summary>
        /// fügt die TrackBar zum Panel hinzu
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="minimum">der kleinste Wert</param>
        /// <param name="maximum">der größte Wert</param>
        /// <param name="value">der Anfangswert</param>
        /// <returns>das Control zurück</returns>
        public TrackBar InsertTrackBar(string name, int minimum, int maximum, int value)
        {
            var trackBar = new TrackBar();
            AddControl(trackBar, name, "");
            trackBar.Minimum = minimum;
            trackBar.Maximum = maximum;
            trackBar.Value = value;
            return trackBar;
        }

        /// <summary>
        /// fügt die horizontale ScrollBar zum Panel hinzu
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="minimum">der kleinste Wert</param>
        /// <param name="maximum">der größte Wert</param>
        /// <param name="value">der Anfangswert</param>
        /// <returns>das Control zurück</returns>
        public ScrollBar InsertScrollBar(string name, int minimum, int maximum, int value)
        {
            var scrollBar = new HScrollBar();
            AddControl(scrollBar, name, "");
            scrollBar.Minimum = minimum;
            scrollBar.Maximum = maximum;
            scrollBar.Value = value;
            return scrollBar;
        }


        /// <summary>
        /// fügt die Texbox zum Panel hinzu
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="text">der anzuzeigende Text</param>
        /// <param name="widthInChars">die Breite des Controls in "konstanter Zeichenbreite" (eingeführt für vernünftiges Layout in Präsentationszwecken)</param>
        /// <param name="readOnly">nur anzeigend, nicht editierbar</param>
        /// <returns>das Control zurück</returns>
        public TextBox InsertTextBox(string name, string text, int widthInChars, bool readOnly)
        {
            var textBox = new TextBox();
            AddControl(textBox, name, text);
            // Width in characters times charWidth, as for the other width-based controls.
            textBox.Width = widthInChars * charWidth;
            textBox.SelectionLength = 0;
            textBox.ReadOnly = readOnly;
            return textBox;
        }


        /// <summary>
        /// fügt die HTML Panel zum Panel hinzu
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="text">der anzuzeigende Text</param>
        /// <param name="widthInChars">die Breite des Controls in "konstanter Zeichenbreite" (eingeführt für vernünftiges Layout in Präsentationszwecken)</param>
        /// <returns>das Control zurück</returns>
        public HtmlPanel InsertHtmlPanel(string name, string text, int widthInChars, int lineCount)
        {
            var htmlPanel = new HtmlPanel();
            AddControl(htmlPanel, name, text);
            htmlPanel.Width = widthInChars * charWidth;
            // Height is (lineCount + 1) times two character widths. 5 lines at a charWidth of 7
            // give 6 * 7 * 2 = 84 pixels. The same formula is used for multiline text boxes, list
            // boxes, list views, checked list boxes and grids.
            htmlPanel.Height = (lineCount + 1) * charWidth * 2;
            htmlPanel.AutoScroll = true;
            // The HTML panel is given no base stylesheet.
            htmlPanel.BaseStylesheet = null;
            return htmlPanel;
        }



        /// <summary>
        /// fügt die nur anzeigende Textbox zum Panel hinzu
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="text">der anzuzeigende Text</param>
        /// <param name="widthInChars">die Breite des Controls in "konstanter Zeichenbreite" (eingeführt für vernünftiges Layout in Präsentationszwecken)</param>
        /// <returns>das Control zurück</returns>
        public TextBox InsertReadOnlyTextBox(string name, string text, int widthInChars)
        {
            return InsertTextBox(name, text, widthInChars, true);
        }

        public TextBox InsertPasswordTextBox(String name, String text, int widthInChars)
        {
            var textBox = InsertTextBox(name, text, widthInChars);
            textBox.UseSystemPasswordChar = true;
            return textBox;
        }


        /// <summary>
        /// fügt die Texbox zum Panel hinzu
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="text">der anzuzeigende Text</param>
        /// <param name="widthInChars">die Breite des Controls in "konstanter Zeichenbreite" (eingeführt für vernünftiges Layout in Präsentationszwecken)</param>
        /// <param name="lineCount">die Anzahl der anzuzeigenden Zeilen</param>
        /// <returns>das Control zurück</returns>
        public TextBox InsertMultilineTextBox(String name, String text, int widthInChars, int lineCount)
        {
            return InsertMultilineTextBox(name, text, widthInChars, lineCount, false);
        }

        /// <summary>
        /// fügt die Texbox zum Panel hinzu
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="text">der anzuzeigende Text</param>
        /// <param name="widthInChars">die Breite des Controls in "konstanter Zeichenbreite" (eingeführt für vernünftiges Layout in Präsentationszwecken)</param>
        /// <param name="lineCount">die Anzahl der anzuzeigenden Zeilen</param>
        /// <param name="readOnly">nur anzeigend, nicht editierbar</param>
        /// <returns>das Control zurück</returns>
        public TextBox InsertMultilineTextBox(String name, String text, int widthInChars, int lineCount, bool readOnly)
        {
            // This builds on a normal text box, then switches it to multiline and sets the
            // read-only flag itself.
            var textBox = InsertTextBox(name, text, widthInChars);
            textBox.Multiline = true;
            // Same height formula as the HTML panel: 3 lines at a charWidth of 7 give 4 * 7 * 2 =
            // 56 pixels.
            textBox.Height = (lineCount + 1) * charWidth * 2;
            textBox.AcceptsReturn = true;
            textBox.ScrollBars = ScrollBars.Vertical;
            textBox.ReadOnly = readOnly;
            return textBox;
        }

        /// <summary>
        /// fügt die nur anzeigende Texbox zum Panel hinzu
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="text">der anzuzeigende Text</param>
        /// <param name="widthInChars">die Breite des Controls in "konstanter Zeichenbreite" (eingeführt für vernünftiges Layout in Präsentationszwecken)</param>
        /// <param name="lineCount">die Anzahl der anzuzeigenden Zeilen</param>
        /// <returns>das Control zurück</returns>
        public TextBox InsertReadOnlyMultilineTextBox(String name, String text, int widthInChars, int lineCount)
        {
            return InsertMultilineTextBox(name, text, widthInChars, lineCount, true);
        }

                
        /// <summary>
        /// fügt die Checkbox zum Panel hinzu
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="text">der anzuzeigende Text</param>
        /// <param name="isChecked">angeben, ob die Checkbox angekreuzt sein soll</param>
        /// <returns>das Control zurück</returns>
        public CheckBox InsertCheckBox(string name, string text, bool isChecked)
        {
            var checkbox = new CheckBox();
            AddControl(checkbox, name, text);
            // Only the width comes from the preferred size. The height is the text box height, so
            // the check box lines up with text boxes in the same row.
            checkbox.Width = checkbox.PreferredSize.Width;
            checkbox.Height = textBoxHeight;
            checkbox.Checked = isChecked;
            checkbox.TextAlign = ContentAlignment.MiddleLeft;
            checkbox.CheckAlign = ContentAlignment.MiddleLeft;
            return checkbox;
        }

        /// <summary>
        /// fügt die Radiobutton zum Panel hinzu
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="text">der anzuzeigende Text</param>
        /// <param name="isChecked">angeben, ob die Checkbox angekreuzt sein soll</param>
        /// <returns>das Control zurück</returns>
        public RadioButton InsertRadioButton(string name, string text, bool isChecked)
        {
           var radioButton = new RadioButton();
            AddControl(radioButton, name, text);
            radioButton.Width = radioButton.PreferredSize.Width;
            radioButton.Height = textBoxHeight;
            radioButton.Checked = isChecked;
            return radioButton;
        }


        /// <summary>
        /// fügt die Comboboxbox zum Panel hinzu (der Text ist editierbar)
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="text">der anzuzeigende Text</param>
        /// <param name="widthInChars">die Breite des Controls in "konstanter Zeichenbreite" (eingeführt für vernünftiges Layout in Präsentationszwecken)</param>
        /// /// <param name="items">die Itms im Control</param>
        /// <returns>das Control zurück</returns>
        public ComboBox InsertComboBox(string name, string text, int widthInChars, IList<string> items)
        {
            var combo = new ComboBox();
            AddControl(combo, name, text);
            // The items are filled in by name, so this must happen after AddControl. With items
            // given, an unnamed combo box makes SetListItems throw.
            if (items != null)
            {
                SetListItems<string>(name, items);
            }
            combo.Width = widthInChars * charWidth;
            combo.DropDownStyle = ComboBoxStyle.DropDown;
            // The text is set again after the items are filled in, because SetListItems changes
            // the selected index and with it the displayed text.
            combo.Text = text;
            return combo;
        }

        /// <summary>
        /// fügt die Comboboxbox zum Panel hinzu
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="index">der auszuwählende Index</param>
        /// <param name="widthInChars">die Breite des Controls in "konstanter Zeichenbreite" (eingeführt für vernünftiges Layout in Präsentationszwecken)</param>
        /// /// <param name="items">die Itms im Control</param>
        /// <returns>das Control zurück</returns>
        public ComboBox InsertComboListBox<T>(string name, int index, int widthInChars, IList<T> items)
        {
            var combo = new ComboBox();
            // No text parameter exists here, so the page's text field is passed. The DropDownList
            // style then shows only the selected item.
            AddControl(combo, name, text);
            if (items != null)
            {
                SetListItems<T>(name, items);
            }
            combo.Width = widthInChars * charWidth;
            combo.DropDownStyle = ComboBoxStyle.DropDownList;
            // The index must be valid for the item list. -1 selects nothing, and a value past the
            // end throws from the ComboBox.
            combo.SelectedIndex = index;
            return combo;
        }

        public ColorComboBox InsertColorComboBox(string name, uint color, int widthInChars)
        {
            var colorComboBox = new ColorComboBox();
            AddControl(colorComboBox, name, "");
            // The unsigned ARGB value is reinterpreted as a signed int, without a range check in
            // the default unchecked context. A value with the top bit set, such as an alpha of
            // 0xFF, becomes negative, and Color.FromArgb still reads the same four bytes.
            colorComboBox.SelectedColor = Color.FromArgb((int)color);
            colorComboBox.Width = widthInChars * charWidth;
            return colorComboBox;
        }

        /// <summary>
        /// fügt den ProgressBar zum Panel hinzu
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="widthInChars">die Breite des Controls in "konstanter Zeichenbreite" (eingeführt für vernünftiges Layout in Präsentationszwecken)</param>
        /// <returns>das Control zurück</returns>
        public ProgressBarClass InsertProgressBar(string name, int widthInChars)
        {
            var bar = new ProgressBarClass();
            AddControl(bar, name, "");
            bar.Width = widthInChars * charWidth;
            bar.Height = textBoxHeight;
            return bar;
        }

        /// <summary>
        /// fügt die Listbox zum Panel hinzu
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="widthInChars">die Breite des Controls in "konstanter Zeichenbreite" (eingeführt für vernünftiges Layout in Präsentationszwecken)</param>
        /// <param name="lineCount">die Anzahl der anzuzeigenden Zeilen</param>
        /// <param name="items">die Items in der Listbox</param>
        /// <param name="useMultiselect">true, wenn mehrere Items ausgewählt werden sollen</param>
        /// <returns>das Control zurück</returns>
        public ListBoxClass InsertListBox<T>(string name, int widthInChars, int lineCount, IList<T> items, bool useMultiselect)
        {
            var list = new ListBoxClass();
            AddControl(list, name, "");
            if (items != null)
            {
                SetListItems<T>(name, items);
            }
            
            // Nothing is selected to begin with, whatever SetListItems picked.
            list.SelectedIndex = -1;
            list.Size = new Size(widthInChars * charWidth, (lineCount + 1) * charWidth * 2);
            // IntegralHeight is turned off, so the computed height is kept exactly instead of
            // being rounded down to whole rows.
            list.IntegralHeight = false;
            if (useMultiselect)
            {
                list.SelectionMode = SelectionMode.MultiExtended;
            }
            else
            {
                list.SelectionMode = SelectionMode.One;
            }
            return list;
        }



        public TableControl InsertTableControl(string name)
        {
            var tableControl = new TableControl();
            AddControl(tableControl, name, "");
            return tableControl;
        }

        /// <summary>
        /// fügt die ListView zum Panel hinzu
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="widthInChars">die Breite des Controls in "konstanter Zeichenbreite" (eingeführt für vernünftiges Layout in Präsentationszwecken)</param>
        /// <param name="lineCount">die Anzahl der anzuzeigenden Zeilen</param>
        /// <param name="useMultiselect">true, wenn mehrere Items ausgewählt werden sollen</param>
        /// <returns>das Control zurück</returns>
        public ListView InsertListView(string name, int widthInChars, int lineCount, bool useMultiselect)
        {
            var list = new ListView();
            AddControl(list, name, "");
            // The useMultiselect argument is passed on to the ListView together with the size.
            list.Size = new Size(widthInChars * charWidth, (lineCount + 1) * charWidth * 2);
            list.MultiSelect = useMultiselect;
            
            return list;
        }

        /// <summary>
        /// fügt die CheckedListBox zum Panel hinzu
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="widthInChars">die Breite des Controls in "konstanter Zeichenbreite" (eingeführt für vernünftiges Layout in Präsentationszwecken)</param>
        /// <param name="lineCount">die Anzahl der anzuzeigenden Zeilen</param>
        /// <param name="items">die Items in der Listbox</param>
        /// <returns>das Control zurück</returns>
        public CheckedListBox InsertCheckedListBox<T>(string name, int widthInChars, int lineCount, IList<T> items)
        {
            var list = new CheckedListBox();
            AddControl(list, name, "");
            if (items != null)
            {
                SetListItems<T>(name, items);
            }

            list.Size = new Size(widthInChars * charWidth, (lineCount + 1) * charWidth * 2);
            list.IntegralHeight = false;
            // A single click toggles the check mark instead of first selecting the row.
            list.CheckOnClick = true;
            return list;
        }


        /// <summary>
        /// fügt die Datagridview zum Panel hinzu
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="widthInChars">die Breite des Controls in "konstanter Zeichenbreite" (eingeführt für vernünftiges Layout in Präsentationszwecken)</param>
        /// <param name="heightInRows">die Anzahl der anzuzeigenden Zeilen</param>
        /// <returns>das Control zurück</returns>
        public DataGridView InsertDataGridView(string name, int widthInChars, int heightInRows)
        {
            var grid = new DataGridView();
            AddControl(grid, name, "");
            // heightInRows uses the same formula as lineCount elsewhere: (rows + 1) * charWidth *
            // 2.
            grid.Size = new Size(widthInChars * charWidth, (heightInRows + 1) * charWidth * 2);
            return grid;

        }


        /// <summary>
        /// setzt das Format-Property für die Auflistung in einem Listbox, im Format String kann im Property der anzuzeigende Name im Listensatzobjekt angegeben werden
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="format">das anzugebende Format, z.B. "{0} kmh" oder "{0:C2} "</param>
        public void SetListFormatString(string name, string format)
        {
            // Only list controls (ComboBox, ListBox, CheckedListBox and derived types) have a
            // FormatString. Any other type is treated like a missing control.
            var control = Get<ListControl>(name);
            if (control == null) throw new ArgumentException("Control not exists or has no ListFormatString-property", "name");

            control.FormatString = format;
            // FormatString has an effect only while formatting is enabled.
            control.FormattingEnabled = true;

        }

        /// <summary>
        /// setzt die AutoComplete-Möglichkeit für ein Control
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="items">die Items im Control</param>
        public void SetAutoComplete(string name, IList<string> items)
        {
            var control = Get<TextBox>(name);
            if (control == null) throw new ArgumentException("Control not exists or has no AutoComplete-property", "name");

            // A null list turns auto-completion off. Any list, including an empty one, turns on
            // suggest-and-append over a custom source.
            if (items != null)
            {
                control.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                control.AutoCompleteSource = AutoCompleteSource.CustomSource;
                

                // The custom source is emptied first, so repeated calls replace the entries
                // instead of adding to them.
                control.AutoCompleteCustomSource.Clear();

                foreach (string item in items)
                {
                    control.AutoCompleteCustomSource.Add(item); 
                }
            }
            else
            {
                control.AutoCompleteMode = AutoCompleteMode.None;
                control.AutoCompleteSource = AutoCompleteSource.None;
            }

        }

        /// <summary>
        /// setzt die MaximalLength für ein Control
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="value">die maximale Länge</param>
        public void SetMaxInputLength(string name, int value)
        {
            var textBox = Get<TextBox>(name);
            if(textBox == null) throw new ArgumentException("Control not exists or has no MaxInputLength-property", "name");

            textBox.MaxLength = value;
        }

        public void SetMinimum(string name, int value)
        {
            // Minimum and Maximum apply only to NumericUpDown controls.
            var control = Get<NumericUpDown>(name);
            if (control == null) throw new ArgumentException("Control not exists or has no MaxInputLength-property", "name");
            control.Minimum = value;
        }

        public void SetMaximum(string name, int value)
        {
            var control = Get<NumericUpDown>(name);
            if (control == null) throw new ArgumentException("Control not exists or has no MaxInputLength-property", "name");

            control.Maximum = value;
        }

        /// <summary>
        /// setzt den Text des Controls
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="value">der anzuzeigende Text</param>
        public void SetText(string name, string value)
        {
            var control = Get<Control>(name);
            if (control == null) throw new ArgumentException("Control not exists", "name");

            control.Text = value;
        }
        
        public void AppendText(string name, string value)
        {
            var control = Get<TextBox>(name);
            if (control == null) throw new ArgumentException("Control not exists", "name");

            // Unlike SetText, this only works on a TextBox, because it uses TextBox.AppendText.
            control.AppendText(value);
        }

        /// <summary>
        /// gibt den Text des Controls zurück
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <returns>der von den Textboxen angezeigte Text</returns>
        public string GetText(string name)
        {
            var control = Get<Control>(name);
            if (control == null) throw new ArgumentException("Control not exists", "name");

            return control.Text;
        }

        /// <summary>
        /// setzt den LED-Status im Control
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="value">der Status der Led</param>
        public void SetLedState(string name, bool value)
        {
            var led = Get<LedClass>(name);
            if (led == null) throw new ArgumentException("Control not exists or has no LedState-property", "name");
            led.On = value;
        }

        /// <summary>
        /// setzt die LED-Farbe im Control
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="color">der LEDColor</param>
        public void SetLedColor(string name, LedColorEnum color)
        {
            var led = Get<LedClass>(name);
            if (led == null) throw new ArgumentException("Control not exists or has no LedState-property", "name");
            led.ForeColor = color.GetColor(); 
        }

        /// <summary>
        /// setzt die angekreuzten Later
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="value">die Angekreuztheit</param>
        public void SetChecked(string name, bool value)
        {
            // Both lookups are done, and the check box wins. A name can only point to one control,
            // so at most one of the two is non-null.
            var checkBox = Get<CheckBox>(name);
            var radioButton = Get<RadioButton>(name);
            
            if(checkBox!=null)
                checkBox.Checked = value;
            else if (radioButton != null)
                radioButton.Checked = value;
            else
                throw new ArgumentException("Control not exists or has no checked-property", "name");
        }


        /// <summary>
        /// gibt die Angekreuztheit des Controls zurück
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <returns>true, wenn angekreuzt</returns>
        public bool GetChecked(string name)
        {
            var checkBox = Get<CheckBox>(name);
            var radioButton = Get<RadioButton>(name);

            if (checkBox != null)
                return checkBox.Checked;
            
            if (radioButton != null)
            return radioButton.Checked;

            throw new ArgumentException("Control not exists or has no checked-property", "name");
        }

        /// <summary>
        /// gibt den ausgewählten Eintrag des Controls zurück
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <returns>die Auswahl</returns>
        public Color GetSelectedColor(string name)
        {
            var colorComboBox = Get<ColorComboBox>(name);
            if (colorComboBox == null) throw new ArgumentException("Control not exists or has no Color-property", "name");

            Color color = colorComboBox.SelectedColor;
            return color;
        }

        public UInt32 GetSelectedColorAsUint32(string name)
        {
            // The reverse of SetSelectedColorFromUint32: the signed ARGB int is reinterpreted as
            // unsigned, so an alpha of 0xFF gives a value of 0xFF000000 or above.
            return (uint)GetSelectedColor(name).ToArgb();
        }

        /// <summary>
        /// setzt die Auswahl des Controls
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="value">die Auswahl</param>
        public void SetSelectedColor(string name, Color value)
        {
            var colorComboBox = Get<ColorComboBox>(name);
            if (colorComboBox == null) throw new ArgumentException("Control not exists or has no Color-property", "name");
            colorComboBox.SelectedColor = value;
        }


        public void SetSelectedColorFromUint32(string name, uint value)
        {
            SetSelectedColor(name, Color.FromArgb((int)value));
        }


        /// <summary>
        /// setzt das Itemsatz im Control
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="items">der Itemsatz für das Control</param>
        public void SetListItems<T>(string name, IList<T> items)
        {
            var comboBox = Get<ComboBox>(name);
            var listBox = Get<ListBox>(name);
            // A null list is treated as empty. The control is then cleared and its selection goes
            // to -1.
            int count = items != null ? items.Count : 0;

            // A ComboBox is checked before a ListBox. Controls of neither kind throw.
            if (comboBox != null)
            {
                // The old selection is remembered, so that it can be kept across the refill where
                // the new list is long enough.
                int index = comboBox.SelectedIndex;
                comboBox.Items.Clear();
                if (items != null)
                {
                    foreach (T item in items)
                    {
                        comboBox.Items.Add(item);
                    }
                }
                // If the old index is past the new end, it is pulled back to the last item. Old
                // index 5 with 3 new items gives 2. With 0 items it gives -1, meaning no
                // selection. An old index of -1 stays -1.
                if (!(index < count)) index = count - 1; //runden des Index, wenn der alte Index nicht mehr im Satz vorhanden ist
                comboBox.SelectedIndex = index;
            }
            else if (listBox != null)
            {
                int index = listBox.SelectedIndex;
                listBox.Items.Clear();
                if (items != null)
                {
                    foreach (T item in items)
                    {
                        listBox.Items.Add(item);
                    }
                }
                if (!(index < count)) index = count - 1; //runden des Index, wenn der alte Index nicht mehr im Satz vorhanden ist
                listBox.SelectedIndex = index;
            }
            else
                throw new ArgumentException("Control not exists or has no list-property", "name");
        }

        public void AddListItem<T>(string name, T item)
        {
            var comboBox = Get<ComboBox>(name);
            var listBox = Get<ListBox>(name);

            // The item is appended at the end. The selection is not changed.
            if (comboBox != null)
                comboBox.Items.Add(item);
            else if (listBox != null)
                listBox.Items.Add(item);
            else
                throw new ArgumentException("Control not exists or has no list-property", "name");
        }

        public void RemoveAllListItems(string name)
        {
            var comboBox = Get<ComboBox>(name);
            var listBox = Get<ListBox>(name);

            if (listBox != null)
                listBox.Items.Clear();
            else if (comboBox != null)
                comboBox.Items.Clear();
            else
                throw new ArgumentException("Control not exists or has no list-property", "name");
        }

        public void RemoveListItem<T>(string name, T item)
        {
            var comboBox = Get<ComboBox>(name);
            var listBox = Get<ListBox>(name);
            // The selection is read before removal and then restored through SetSelectedIndex.
            // That call clamps it, so if the list has become shorter, the last item is selected.
            // Old index 4 with 4 items left selects index 3.
            int index = GetSelectedIndex(name);

            if (listBox != null)
                listBox.Items.Remove(item);
            else if (comboBox != null)
                comboBox.Items.Remove(item);
            else
                throw new ArgumentException("Control not exists or has no list-property", "name");

            SetSelectedIndex(name, index);
        }

        public void RemoveListItemAt(string name, int index)
        {
            var comboBox = Get<ComboBox>(name);
            var listBox = Get<ListBox>(name);

            // Same as RemoveListItem: the old position is kept and clamped to the shorter list. An
            // invalid index throws from Items.RemoveAt.
            int selectedIndex = GetSelectedIndex(name);

            if (listBox != null)
                listBox.Items.RemoveAt(index);
            else if (comboBox != null)
                comboBox.Items.RemoveAt(index);
            else
                throw new ArgumentException("Control not exists or has no list-property", "name");

            SetSelectedIndex(name, selectedIndex);
        }

        /// <summary>
        /// gibt die ausgewählten Items im Control zurück
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <returns>die ausgewählten Items</returns>
        public List<T> GetSelectedItems<T>(string name)
        {
            // Only ListBox types have SelectedItems here. Each entry is cast to T, which throws
            // InvalidCastException when an item is of another type.
            var listBox = Get<ListBox>(name);
            if (listBox == null) throw new ArgumentException("Control not exists or has no SelectedItems-property", "name");
            int count = listBox.SelectedItems.Count;
            List<T> itemList = new List<T>(count);
            for (int i = 0; i < count; i++)
            {
                itemList.Add((T)listBox.SelectedItems[i]);
            }
            return itemList;
        }

        /// <summary>
        /// gibt die ausgewählten Item im Control zurück
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <returns>das ausgewählte Item</returns>
        public T GetSelectedItem<T>(string name)
        {
            // With nothing selected, the result is default(T): null for reference types and zero
            // or false for value types.
            T result = default(T);
            var comboBox = Get<ComboBox>(name);
            var listBox = Get<ListBox>(name);
            object foundItem = null;
            if (listBox != null)
            {
                foundItem = listBox.SelectedItem;
            }
            else if(comboBox != null)
            {
                    foundItem = comboBox.SelectedItem;
            }
            else
                throw new ArgumentException("Control not exists or has no SelectedItem-property", "name");

            if (foundItem != null)
            {
                // The unboxing cast throws InvalidCastException if the selected item is not a T.
                result = (T) foundItem;
            }
            return result;
        }

        /// <summary>
        /// setzt das ausgewählte Item im Control
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="item">das auszuwählende Item</param>
        public void SetSelectedItem<T>(string name, T item)
        {
            var comboBox = Get<ComboBox>(name);
            var listBox = Get<ListBox>(name);

            if (listBox != null)
                listBox.SelectedItem = item;
            else if(comboBox != null)
                    comboBox.SelectedItem = item;
            else
                throw new ArgumentException("Control not exists or has no SelectedItem-property", "name");
        }

        /// <summary>
        /// gibt den ausgewählten Index im Control
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <returns>der ausgewählte Index</returns>
        public int GetSelectedIndex(string name)
        {
            var comboBox = Get<ComboBox>(name);
            var listBox = Get<ListBox>(name);
            // ListBox comes before ComboBox here. A name can only map to one control, so the order
            // does not change the result.
            if (listBox != null)
                return listBox.SelectedIndex;
            if (comboBox != null)
                return comboBox.SelectedIndex; 
            throw new ArgumentException("Control not exists or has no SelectedIndex-property", "name");
        }

        /// <summary>
        /// setzt den ausgewählten Index im Control
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="index">der auszuwählende Index</param>
        public void SetSelectedIndex(string name, int index)
        {
            var comboBox = Get<ComboBox>(name);
            var listBox = Get<ListBox>(name);
            if (listBox != null)
            {
                // Out-of-range indexes are clamped instead of throwing. Anything at or past the
                // end selects the last item, and anything negative selects nothing. With 3 items,
                // 7 becomes 2 and -5 becomes -1.
                if (index >= listBox.Items.Count)
                    listBox.SelectedIndex = listBox.Items.Count - 1;
                else if (index < 0)
                    listBox.SelectedIndex = -1;
                else
                    listBox.SelectedIndex = index;
            }
            else if (comboBox != null)
            {
                    // Same clamping as for the list box: at or past the end gives the last item,
                    // and a negative index gives -1.
                    if (index >= comboBox.Items.Count)
                        comboBox.SelectedIndex = comboBox.Items.Count - 1;
                    else if (index < 0)
                        comboBox.SelectedIndex = -1;
                    else
                        comboBox.SelectedIndex = index;
            }
            else
                throw new ArgumentException("Control not exists or has no SelectedIndex-property", "name");
        }


        /// <summary>
        /// setzt den Status des Items im Control
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="index">der Index des Eintrags im Control</param>
        /// <param name="value">true, wenn angekreuzt</param>
        public void SetItemChecked(string name, int index, bool value)
        {
            var listBox = Get<CheckedListBox>(name);
            if (listBox == null) throw new ArgumentException("Control not exists or has no ItemChecked-property", "name");

            // An index outside the item list throws from CheckedListBox.
            listBox.SetItemChecked(index, value);
        }

        /// <summary>
        /// gibt den Status des Items im Control
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="index">der Index des Eintrags im Control</param>
        /// <returns>true, wenn angekreuzt</returns>
        public bool GetItemChecked(string name, int index)
        {
            var listBox = Get<CheckedListBox>(name);
            if (listBox == null) throw new ArgumentException("Control not exists or has no ItemChecked-property", "name");
            bool result = listBox.GetItemChecked(index);
            return result;
        }

        /// <summary>
        /// gibt die angekreuzten Items im Control zurück
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <returns>die angekreuzten Items</returns>
        public List<T> GetCheckedItems<T>(string name)
        {
            var checkedListBox = Get<CheckedListBox>(name);
            if (checkedListBox == null) throw new ArgumentException("Control not exists or has no CheckedItems-property", "name");
            int count = checkedListBox.CheckedItems.Count;
            
            List<T> itemList = new List<T>(count);

            

            for (int i = 0; i < count; i++)
            {
                // The checked entries are cast to T. An item of another type throws
                // InvalidCastException.
                itemList.Add((T)checkedListBox.CheckedItems[i]);
            }
            return itemList;
        }


        /// <summary>
        /// holt das angesprochene Control innerhalb der Seite
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <returns>das angeforderte Control</returns>
        public Control GetControl(string name)
        {
            var control = Get<Control>(name);
            if (control == null) throw new ArgumentException("Control not exists", "name");

            return control;
        }

        /// <summary>
        /// setzt den Progress des ProgressBar-Controls
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="value">der neue Fortschrittswert zwsichen 0 und 1</param>
        public void SetProgress(string name, double value)
        {

            var bar = Get<ProgressBarClass>(name);
            if (bar == null) throw new ArgumentException("Control not exists or has no Progress-property", "name");
            // The value is clamped to the range 0 to 1. 1.5 becomes 1, and -0.2 becomes 0.
            if (value > 1) value = 1;
            if (value < 0) value = 0;
            bar.Progress = value;
        }

        /// <summary>
        /// teilt dem Control mit, dass neugezeichnet werden soll
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        public void Refresh(string name)
        {
            var control = Get<Control>(name);
            if (control == null) throw new ArgumentException("Control not exists", "name");

            // A ListBoxClass gets its own refresh first. A CheckedListBox is refreshed directly.
            // Every control is then invalidated for repainting.
            var listBox = Get<ListBoxClass>(name);
            if (listBox != null)
            {
                listBox.InternalRefresh();
            }

            var checkedListBox = Get<CheckedListBox>(name);
            if (checkedListBox != null)
            {
                checkedListBox.Refresh();
            }

            control.Invalidate();
        }

        /// <summary>
        /// aktiviert oder deaktiviert das Control
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="isEnabled">true determiniert Aktivität, sonst Gegenteil</param>
        public void SetEnabled(string name, bool isEnabled)
        {
            var control = Get<Control>(name);
            if (control == null) throw new ArgumentException("Control not exists", "name");

            control.Enabled = isEnabled;
        }

        /// <summary>
        /// setzt die sichtbarkeit des Controls
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="isVisible">true determiniert Sichtbarkeit, sonst nicht</param>
        public void SetVisibility(string name, bool isVisible)
        {
            var control = Get<Control>(name);
            if (control == null) throw new ArgumentException("Control not exists", "name");

            control.Visible = isVisible;
        }

        /// <summary>
        /// setzt die Hintergrundfarbe des Controls
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="color">die Farbe</param>
        public void SetBackgroundColor(string name, Color color)
        {
            var control = Get<Control>(name);
            if (control == null) throw new ArgumentException("Control not exists", "name");

            control.BackColor = color;
        }

        /// <summary>
        /// setzt die Text-Ausrichtung des Textboxes
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="alignment">die Ausrichtung</param>
        public void SetTextAlignment(string name, HorizontalAlignment alignment)
        {
            var textBox = Get<TextBox>(name);
            if (textBox == null) throw new ArgumentException("Control not exists or not support TextAlignment", "name");

            textBox.TextAlign = alignment;
        }


        /// <summary>
        /// setzt den Fehlerstatus eines Controls
        /// im Falle eines Fehlers wird das Control rot markiert und eine Fehlermeldung angeteut
        /// </summary>
        /// <param name="name">der eindeutige name des Controls</param>
        /// <param name="message">eine Fehlernachricht, null oder String.Empty wenn kein Fehler vorliegt</param>
        public void SetError(string name, string caption, string message)
        {
            var control = Get<Control>(name);
            if (control == null) throw new ArgumentException("Control not exists", "name");

            // The error provider is created on the first error request and then shared by all
            // controls of the page. It never blinks.
            if (errorProvider == null)
            {
                errorProvider = new ErrorProvider();
                errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            }

            // An empty or null message clears both the icon and the stored message for this
            // control.
            if (string.IsNullOrEmpty(message))
            {
                errorProvider.SetError(control, null);
                errorDictionary.Remove(name);
            }
            else
            {
                // The icon sits to the left of the control, pulled 2 pixels toward it.
                errorProvider.SetIconAlignment(control, ErrorIconAlignment.MiddleLeft);
                errorProvider.SetIconPadding(control, -2);
                errorProvider.SetError(control, message);
                // Only one message is kept per control name. A later error on the same control
                // replaces the earlier one. A caption is put in front as "caption: message".
                if (string.IsNullOrEmpty(caption))
                {
                    errorDictionary[name] = message;
                }
                else
                {
                    errorDictionary[name] = caption + ": " + message;
                }
            }

        }

        /// <summary>
        /// setzt den Fehlerstatus eines Controls oder löscht den Fehlerstatus (state=false)
        /// im Falle eines Fehlers wird das Control rot markiert und eine Fehlermeldung angeteut
        /// </summary>
        /// <param name="name">der eindeutige name des Controls</param>
        /// <param name="message">eine Fehlernachricht, wenn state ist true</param>
        /// <param name="state">true, wenn der Fehlerstrustaus gesetzt werden soll</param>
        public void SetError(string name, string caption, string message, bool state)
        {
            if (state)
            {
                SetError(name, caption, message);
            }
            else
            {
                // With state false, the caption and message are ignored and the error is cleared.
                SetError(name, null, null);
            }
        }

        /// <summary>
        /// löscht den Fehlerstatus eines Controls
        /// </summary>
        /// <param name="name">der eindeutige name des Controls</param>
        public void ClearError(string name)
        {
            SetError(name, null, null);
        }

        /// <summary>
        /// löscht den Fehlerstatus aller Controls
        /// </summary>
        public void ClearAllErrors()
        {
            // Only registered, that is named, controls are cleared. Each call also removes that
            // name from the stored messages.
            foreach (KeyValuePair<string, Control> subControlPair in subControls)
            {
                ClearError(subControlPair.Key);
            }
        }

        /// <summary>
        /// prüft, ob die Seite einen nicht quittierten Fehlerzustand besteht oder nicht
        /// </summary>
        /// <returns>true im Falle eines Fehlers, wenn alles ok ist wird automatisch false zurückgegeben</returns>
        public bool HasError()
        {
            // The page counts as having an error as long as at least one message is stored through
            // SetError and not yet cleared.
            bool result = errorDictionary.Count > 0;

            return result;
        }

        /// <summary>
        /// gibt alle Fehlermeldungen der Seite zurück
        /// </summary>
        /// <returns>ein String mit den Fehlermeldungen (jede in einer eigenen Zeile)</returns>
        public string GetErrorMessages()
        {
            StringBuilder errorMessageSb = new StringBuilder();
            // Each message becomes its own line, starting with a bullet and a space. An empty page
            // gives an empty string. The order is the dictionary's enumeration order.
            foreach (string errorMessage in errorDictionary.Values)
            {
                errorMessageSb.Append('\u2022');
                errorMessageSb.Append(' ');
                errorMessageSb.AppendLine(errorMessage);
            }
            return errorMessageSb.ToString();
        }





        /// <summary>
        /// setzt den Kontextwort im Control
        /// </summary>
        /// <param name="name">der eindeutige Name des Controls</param>
        /// <param name="text">der anzuzeigende Kontextwort</param>
        public void SetTooltip(string name, string text)
        {
            var control = Get<Control>(name);
            if (control == null) throw new ArgumentException("Control not exists", "name");

            // Like the error provider, the tooltip is created on first use and shared by all
            // controls of the page.
            if (toolTip == null)
            {
                toolTip = new ToolTip();
                toolTip.UseFading = true;
                toolTip.ToolTipIcon = ToolTipIcon.None;
            }

            // An empty or null text removes the tooltip from the control.
            toolTip.SetToolTip(control, text);

        }


        /// <summary>
        /// One shared handler serves all controls for click events. The entry list is searched for
        /// the control that raised the event, and each matching page handler is called with that
        /// control's name.
        /// </summary>
        private void OnClick(object sender, EventArgs e)
        {
            if (clickEvents != null)
            {
                foreach (ControlEventEntryClass eventEntry in clickEvents)
                {
                    if (eventEntry.Control == sender)
                    {
                        eventEntry.Handler(this, new PageEventArgs(eventEntry.Control.Name));
                    }
                }
            }
        }

        public void AddClickEvent(PageEventHandler handler)
        {
            if (lastControl == null) throw new InvalidOperationException("No Control inserted");

            // The shared dispatcher is subscribed to this control, and the page handler is stored
            // next to the control. A second call for the same control keeps a single subscription
            // and stores a second entry.
            lastControl.Click -= OnClick;
            lastControl.Click += OnClick;
            // The entry lists are created lazily, so pages without handlers of a kind never
            // allocate a list for it.
            if (clickEvents == null) clickEvents = new List<ControlEventEntryClass>();
            clickEvents.Add(new ControlEventEntryClass(lastControl, handler));
        }

        /// <summary>
        /// The same dispatch by sender as OnClick, for double clicks.
        /// </summary>
        private void OnDoubleClick(object sender, EventArgs e)
        {
            if (doubleClickEvents != null)
            {
                foreach (ControlEventEntryClass eventEntry in doubleClickEvents)
                {
                    if (eventEntry.Control == sender)
                    {
                        eventEntry.Handler(this, new PageEventArgs(eventEntry.Control.Name));
                    }
                }
            }
        }

        public void AddDoubleClickEvent(PageEventHandler handler)
        {
            if (lastControl == null) throw new InvalidOperationException("No Control inserted");

            lastControl.DoubleClick += OnDoubleClick;
            if (doubleClickEvents == null) doubleClickEvents = new List<ControlEventEntryClass>();
            doubleClickEvents.Add(new ControlEventEntryClass(lastControl, handler));
        }



        /// <summary>
        /// Dispatches "checked changed" from check boxes, radio buttons and checked list boxes by
        /// sender.
        /// </summary>
        private void OnCheckedChanged(object sender, EventArgs e)
        {
            if (checkedChangedEvents != null)
            {
                foreach (ControlEventEntryClass eventEntry in checkedChangedEvents)
                {
                    if (eventEntry.Control == sender)
                    {
                        eventEntry.Handler(this, new PageEventArgs(eventEntry.Control.Name));
                    }
                }
            }
        }

        private void OnItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck is raised before the new state is stored, so the dispatch is deferred.
            var control = (Control)sender;
            if (control.IsHandleCreated)
                control.BeginInvoke(new EventHandler(OnCheckedChanged), sender, EventArgs.Empty);
            else
                OnCheckedChanged(sender, e);
        }

        public void AddCheckedChangedEvent(PageEventHandler handler)
        {
            if (lastControl == null) throw new InvalidOperationException("No Control inserted");

            // Only these three control types are accepted. Any other control throws
            // NotSupportedException before anything is subscribed or stored.
            var checkBox = lastControl as CheckBox;
            var checkedListbox = lastControl as CheckedListBox;
            var radioButton = lastControl as RadioButton;

            if (checkBox != null)
            {
                checkBox.CheckedChanged += OnCheckedChanged;
            }
            else if (checkedListbox != null)
            {
                // A checked list box is wired through ItemCheck, so the handler fires when the
                // check state of an item changes.
                checkedListbox.ItemCheck += OnItemCheck;

            }
            else if (radioButton != null)
            {
                radioButton.CheckedChanged += OnCheckedChanged;
                
            }

            else
            {
                throw new NotSupportedException("Control has no CheckedChanged Event");
            }

            if (checkedChangedEvents == null) checkedChangedEvents = new List<ControlEventEntryClass>();
            checkedChangedEvents.Add(new ControlEventEntryClass(lastControl, handler));
        }


        private void OnValueChanged(object sender, EventArgs e)
        {
            if (valueChangedEvents != null)
            {
                foreach (ControlEventEntryClass eventEntry in valueChangedEvents)
                {
                    if (eventEntry.Control == sender)
                    {
                        eventEntry.Handler(this, new PageEventArgs(eventEntry.Control.Name));
                    }
                }
            }
        }
        public void AddValueChangedEvent(PageEventHandler handler)
        {
            if (lastControl == null) throw new InvalidOperationException("No Control inserted");

            // Only TrackBar and HScrollBar are accepted for value-changed handlers.
            var hscrollBar = lastControl as HScrollBar;
            var trackBar = lastControl as TrackBar;

            if (trackBar != null)
            {
                trackBar.ValueChanged += OnValueChanged;
            }
            else
                if (hscrollBar != null)
                {
                    hscrollBar.ValueChanged += OnValueChanged;
                }

                else
                {
                    throw new NotSupportedException("Control has no ValueChanged Event");
                }

            if (valueChangedEvents == null) valueChangedEvents = new List<ControlEventEntryClass>();
            valueChangedEvents.Add(new ControlEventEntryClass(lastControl, handler));
        }

        private void OnIndexChanged(object sender, EventArgs e)
        {
            if (indexChangedEvents != null)
            {
                foreach (ControlEventEntryClass eventEntry in indexChangedEvents)
                {
                    if (eventEntry.Control == sender)
                    {
                        eventEntry.Handler(this, new PageEventArgs(eventEntry.Control.Name));
                    }
                }

            }
        }

        public void AddIndexChangedEvent(PageEventHandler handler)
        {
            if (lastControl == null) throw new InvalidOperationException("No Control inserted");

            // ComboBox and ListBox types are accepted. Other controls throw before anything is
            // stored.
            var comboBox = lastControl as ComboBox;
            var listBox = lastControl as ListBox;
            var checkedListBox = lastControl as CheckedListBox;

            if (comboBox != null)
            {
                comboBox.SelectedIndexChanged += OnIndexChanged;
            }
            else if (listBox != null)
            {
                listBox.SelectedIndexChanged += OnIndexChanged;
            }
            else if (checkedListBox != null)
            {
                checkedListBox.SelectedIndexChanged += OnIndexChanged;

            }
            else
            {
                throw new NotSupportedException("Control has no IndexChanged Event");
            }

            if (indexChangedEvents == null) indexChangedEvents = new List<ControlEventEntryClass>();
            indexChangedEvents.Add(new ControlEventEntryClass(lastControl, handler));
        }


        private void OnSelcectionChanged(object sender, EventArgs e)
        {
            if (selectionChangedEvents != null)
            {
                foreach (ControlEventEntryClass eventEntry in selectionChangedEvents)
                {
                    if (eventEntry.Control == sender)
                    {
                        eventEntry.Handler(this, new PageEventArgs(eventEntry.Control.Name));
                    }
                }

            }
        }
        public void AddSelectionChangedEvent(PageEventHandler handler)
        {
            if (lastControl == null) throw new InvalidOperationException("No Control inserted");

            // Any ListControl is accepted, and the handler fires on SelectedValueChanged.
            var listControl = lastControl as ListControl;
          
            if (listControl != null)
            {
                listControl.SelectedValueChanged += OnSelcectionChanged;
            }
            else
            {
                throw new NotSupportedException("Control has no SelectionChanged Event");
            }

            if (selectionChangedEvents == null) selectionChangedEvents = new List<ControlEventEntryClass>();
            selectionChangedEvents.Add(new ControlEventEntryClass(lastControl, handler));
        }

        private void OnTextChanged(object sender, EventArgs e)
        {
            if (textChangedEvents != null)
            {
                foreach (ControlEventEntryClass eventEntry in textChangedEvents)
                {
                    if (eventEntry.Control == sender)
                    {
                        eventEntry.Handler(this, new PageEventArgs(eventEntry.Control.Name));
                    }
                }

            }

        }

        public void AddTextChangedEvent(PageEventHandler handler)
        {
            if (lastControl == null) throw new InvalidOperationException("No Control inserted");

            // TextBox, ComboBox and NumericUpDown are accepted for text-changed handlers.
            var textBox = lastControl as TextBox;
            var comboBox = lastControl as ComboBox;
            var numberUpDownBox = lastControl as NumericUpDown;

           
            if (textBox != null)
            {
                textBox.TextChanged += OnTextChanged;
            }
            else if (comboBox != null)
            {
                comboBox.TextChanged += OnTextChanged;
                
            }
            else if (numberUpDownBox != null)
            {
                numberUpDownBox.TextChanged += OnTextChanged;

            }
            else
            {
                throw new NotSupportedException("Control has no TextChanged Event");
            }

            if (textChangedEvents == null) textChangedEvents = new List<ControlEventEntryClass>();
            textChangedEvents.Add(new ControlEventEntryClass(lastControl, handler));
        }


        private void OnTextBoxLeave(object sender, EventArgs e)
        {
            if (textBoxLeaveEvents != null)
            {
                foreach (ControlEventEntryClass eventEntry in textBoxLeaveEvents)
                {
                    if (eventEntry.Control == sender)
                    {
                        eventEntry.Handler(this, new PageEventArgs(eventEntry.Control.Name));
                    }
                }
            }
        }

        public void AddTextBoxLeaveEvent(PageEventHandler handler)
        {
            if (lastControl == null) throw new InvalidOperationException("No Control inserted");

            // Only a TextBox is accepted. The handler fires when the focus leaves the box.
            var textBox = lastControl as TextBox;

            if (textBox != null)
            {
                textBox.Leave += OnTextBoxLeave;
            }

            else
            {
                throw new NotSupportedException("Control has no TextChanged Event");
            }

            if (textBoxLeaveEvents == null) textBoxLeaveEvents = new List<ControlEventEntryClass>();
            textBoxLeaveEvents.Add(new ControlEventEntryClass(lastControl, handler));
        }

        /// <summary>
        /// A pairing of a control with its paint handler. The paint dispatcher uses it to find the
        /// handler for the control that is repainting.
        /// </summary>
        class ControlPaintEventEntryClass
        {
            public Control Control;

            public PagePaintEventHandler Handler;

            public ControlPaintEventEntryClass(Control control, PagePaintEventHandler handler)
            {
                Control = control;
                Handler = handler;
            }
        }


        private void OnPaint(object sender, PaintEventArgs e)
        {
            if (paintEvents != null)
            {
                foreach (ControlPaintEventEntryClass eventEntry in paintEvents)
                {
                    if (eventEntry.Control == sender)
                    {
                        // The page handler gets the control's name, the Graphics of this paint
                        // pass, the control's font and its current size. The Graphics is only
                        // valid during this call.
                        eventEntry.Handler(this, new PagePaintEventArgs(eventEntry.Control.Name, e.Graphics, eventEntry.Control.Font, eventEntry.Control.Size));
                    }
                }

            }

        }

        public void AddPaintEvent(PagePaintEventHandler handler)
        {
            if (lastControl == null) throw new InvalidOperationException("No Control inserted");

            // Paint handlers can only be attached to picture boxes, including the double-buffered
            // kind.
            var pictureBox = lastControl as PictureBox;

            if (pictureBox != null)
            {
                pictureBox.Paint += OnPaint;
            }
            else
            {
                throw new NotSupportedException("Control has no Paint Event");
            }

            if (paintEvents == null) paintEvents = new List<ControlPaintEventEntryClass>();
            paintEvents.Add(new ControlPaintEventEntryClass(lastControl, handler));
        }


        private void OnResize(object sender, EventArgs e)
        {
            if (resizeEvents != null)
            {
                foreach (ControlEventEntryClass eventEntry in resizeEvents)
                {
                    if (eventEntry.Control == sender)
                    {
                        eventEntry.Handler(this, new PageEventArgs(eventEntry.Control.Name));
                    }
                }

            }

        }

        public void AddResizeEvent(PageEventHandler handler)
        {
            if (lastControl == null) throw new InvalidOperationException("No Control inserted");

            // Resize works on any control type, so there is no type check here.
            lastControl.Resize += OnResize;

            if (resizeEvents == null) resizeEvents = new List<ControlEventEntryClass>();
            resizeEvents.Add(new ControlEventEntryClass(lastControl, handler));
        }


        /// <summary>
        /// Hidden data is stored per page, apart from the controls and keyed by any string. It is
        /// never shown.
        /// </summary>
        private Dictionary<string, object> hiddenDataDictionary = new Dictionary<string, object>();

        public void SetHiddenData<T>(string name, T data) 
        {
            // Setting the same name again overwrites the earlier value.
            hiddenDataDictionary[name] = data;
        }

        public T GetHiddenData<T>(string name)
        {
            // A missing name throws KeyNotFoundException. A stored value of another type throws
            // InvalidCastException.
            return (T)hiddenDataDictionary[name];
        }

        /// <summary>
        /// Error messages stored by control name. This dictionary is what HasError and
        /// GetErrorMessages read.
        /// </summary>
        private Dictionary<string, string> errorDictionary = new Dictionary<string, string>();

        public override string ToString()
        {
            // The page text is what a list or combo box shows when it displays this page.
            return Text;
        }

        /// <summary>
        /// A pairing of a control with its page handler. The shared dispatchers match the event
        /// sender against Control.
        /// </summary>
        private class ControlEventEntryClass
        {
            public Control Control;

            public PageEventHandler Handler;

            public ControlEventEntryClass(Control control, PageEventHandler handler)
            {
                Control = control;
                Handler = handler;
            }
        }
    }
}
