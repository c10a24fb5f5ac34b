/*
 * A dialog for editing an integer within a range, using a NumericUpDown and a selectable step
 * size; it reports values through the upDownValueChange event. While autoTransmit is set, each
 * value change is sent at once. Once the user types a digit, comma or dot, sending pauses, the box
 * turns yellow and the Ok button is enabled; pressing Ok sends the value and restores the normal
 * state. The step combo sets the control's Increment, and each value change is snapped down to a
 * multiple of that step.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;


namespace MelriNo.Forms {
    /// <summary>
    /// 
    /// <b>Properties</b><br />
    /// NumericUpDownBox: <br />
    /// IncrementComboListBox: <br />
    /// </summary>
    public class UpDownDialogClass : ManagedDialogClass {
        public event PageEventHandler upDownValueChange;
        protected virtual void OnUpDownValueChange() {
            // The delegate is copied first so the null check and the call use the same handler
            // list. The sender is the page, and the argument carries the box's current text.
            var tempEvent = upDownValueChange;
            if (tempEvent != null) {
                PageEventArgs args = new PageEventArgs(page.GetText("NumericUpDownBox"));
                tempEvent(page, args);
                }
            }

        PageClass page;
        NumericUpDown numericUpDown;

        /// <summary>
        /// Step sizes offered in the combo; the combo's selected index maps straight back into this
        /// list.
        /// </summary>
        List<string> incrementList = new List<string>() { "1", "2", "5", "10", "20", "50", "100", "200", "500", "1000", "2000", "5000" };

        int uRange;
        public UpDownDialogClass(string name, string caption, int currentValue, int lRange, int uRange) : base(name) {
            BaseDialog.Header.Caption = caption;
            this.uRange = uRange;

            page = new PageClass("UpDownPage", "", 6);

            page.InsertCaptionLabel("", Texts.UpDownBoxStepSize);
            page.InsertComboBox("IncrementComboListBox", "1", 10, incrementList);
            page.AddTextChangedEvent(IncrementComboListBoxTextChangeEvent);
            page.InsertCaptionLabel("", Texts.UpDownBoxValue);

            numericUpDown = new NumericUpDown();


            // The control is registered under the name NumericUpDownBox, which the text handlers
            // and the event use to read its text.
            page.AddControl(numericUpDown, "NumericUpDownBox", "1");
            numericUpDown.KeyPress += KeyPressEvent;




            // Minimum and Maximum are set before Value so currentValue is checked against the
            // final range; NumericUpDown throws when Value lies outside it.
            numericUpDown.Minimum = lRange;
            numericUpDown.Maximum = uRange;
            numericUpDown.Value = currentValue;

            page.AddTextChangedEvent(TextChangeEvent);

            page.InsertButton("OkButton", Texts.ButtonOk);
            page.SetEnabled("OkButton", false);
            page.AddClickEvent(ButtonClickEvent);
            BaseDialog.PageBox.Add(page);
            BaseDialog.TopMost = true;
            }

        void ButtonClickEvent(PageClass sender, PageEventArgs e) {
            OnUpDownValueChange();
            page.SetBackgroundColor("NumericUpDownBox", Color.White);
            page.SetEnabled("OkButton", false);
            autoTransmit = true;


            }

        bool autoTransmit = true;

        void TextChangeEvent(PageClass sender, PageEventArgs e) {
            int value = 0;
            ResultClass result = page.GetText(e.Name).TryParseInt32(out value);
            if (!result) {
                page.SetError(e.Name, "", Texts.ErrorInvalidEntry);
            } else {
                page.SetError(e.Name, "", "");
            }

            // Snaps the value down to a multiple of the step, provided the result is not below
            // Minimum. For example, step 5 and value 23 give 20. A step of 0 turns snapping off.
            int mod = numericUpDown.Increment == 0 ? 0 : (value % (int)numericUpDown.Increment);
            if (mod != 0 && value - mod >= numericUpDown.Minimum) {
                numericUpDown.Value = value - mod;
                }
            if (autoTransmit) {
                OnUpDownValueChange();
                page.SetBackgroundColor("NumericUpDownBox", Color.White);
                }

            }

        void KeyPressEvent(object sender, KeyPressEventArgs e) {
            // Typing marks the entry as pending, and automatic sending stops until Ok is pressed.
            if ((e.KeyChar >= '0' && e.KeyChar <= '9') || (e.KeyChar == ',') || e.KeyChar == '.') {
                autoTransmit = false;
                page.SetEnabled("OkButton", true);
                page.SetBackgroundColor("NumericUpDownBox", Color.Yellow);
                }
            }

        void IncrementComboListBoxTextChangeEvent(PageClass sender, PageEventArgs e) {
            int value = 1;
            ResultClass result = true;

            // A negative index means the text was typed rather than picked. Empty text selects the
            // first entry, step 1; any other text is parsed.
            int selectedIndex = page.GetSelectedIndex(e.Name);
            if (selectedIndex < 0) {
                string text = page.GetText(e.Name);
                if (text == "") {
                    page.SetSelectedIndex(e.Name, 0);
                    } else {
                    result = page.GetText(e.Name).TryParseInt32(out value);
                    }
                } else {
                value = incrementList[page.GetSelectedIndex(e.Name)].ParseInt32();
                }

            // A step above the upper range sets Increment to 0, which also disables snapping in
            // TextChangeEvent. A step that cannot be parsed leaves Increment as it was.
            if (value > uRange) {
                page.SetError(e.Name, "", Texts.ErrorValueGreaterMax);
                numericUpDown.Increment = 0;
                } else {
                if (!result) {
                    page.SetError(e.Name, "", Texts.ErrorInvalidEntry);
                    } else {
                    page.SetError(e.Name, "", "");
                    numericUpDown.Increment = value;
                    }

                }
            }
        }
}
