/*
 * Builds the controls for a section's elements on one dialog page, then moves values between those
 * elements and controls. Insertion walks the section's elements in order and picks a control
 * layout from each element's runtime type. WriteDataToDialog fills the controls,
 * ValidateDataFromDialog checks them and records page errors, and ReadDataFromDialog stores their
 * values back into each element's Data. Controls are looked up by element Id, so an insert method
 * must run before the data methods. A divider whose AdditionalInfo is positive opens a sub-panel,
 * and link elements close it again by counting down a shared counter.
 */
namespace MelriNo.Hsi.Device.Sections.Forms
{
    using System;
    using System.Text;
    using MelriNo.Forms;
    using MelriNo.Hsi.Device;

    /// <summary>
    /// Adapter class that renders a section onto a dialog page.
    /// </summary>
    public class AdapterClass
    {
        /// <summary>
        /// Section class of the sensors
        /// </summary>
        private SectionClass section;

        /// <summary>
        /// Dialog page
        /// </summary>
        private PageClass page;

        /// <summary>
        /// Number of horizontal Controls of the Page
        /// </summary>
        private int horizontalControlCount;

        /// <summary>
        /// Initializes a new instance of the AdapterClass class.
        /// </summary>
        /// <param name="section">Section class of the sensors</param>
        /// <param name="page">Dialog page</param>
        public AdapterClass(SectionClass section, PageClass page)
        {
            // Both references are kept for the adapter's lifetime; every other method reads
            // elements from this section and addresses controls on this page.
            this.section = section;
            this.page = page;
        }

        /// <summary>
        /// Insert standard Controls to the dialog page
        /// </summary>
        /// <param name="linkEventHandler">handles the LinkLabel click event</param>
        public void InsertControlsIntoDialog(PageEventHandler linkEventHandler)
        {
            // Elements are added in section order, and that order decides the layout, including
            // which link elements fall inside a divider's sub-panel.
            int elementCount = this.section.GetElementCount();

            for (int elementNo = 0; elementNo < elementCount; elementNo++)
            {
                ElementClass element = this.section.GetElement(elementNo);
                this.InsertControlIntoDialog(element, linkEventHandler);
            }
        }
        
        /// <summary>
        /// Insert standard Controls to the dialog  page of Group editor
        /// </summary>
        public void InsertGroupControlsIntoDialog()
        {
            // Unlike InsertControlsIntoDialog, no link handler is given here, so
            // InsertControlIntoDialog treats these controls as the name-showing tooltip case.
            int elementCount = this.section.GetElementCount();

            for (int elementNo = 0; elementNo < elementCount; elementNo++)
            {
                ElementClass element = this.section.GetElement(elementNo);

                // Elements flagged HiddenInGroup get no control at all on the group editor page.
                if (!element.HiddenInGroup)
                {
                    this.InsertControlIntoDialog(element, null);
                }
            }
        }

        /// <summary>
        /// Set the tooltip of the element control
        /// </summary>
        /// <param name="element">wanted element</param>
        /// <param name="productionUse">if true, element name will be shown in tooltip</param>
        private void SetTooltip(ElementClass element, bool productionUse)
        {
            // When true, the tooltip always exists and starts with the element name; when false, a
            // tooltip is set only if there is a hint.
            if (productionUse)
            {
                StringBuilder tooltipText = new StringBuilder("Name: ");
                tooltipText.Append(element.Name);

                if (!string.IsNullOrEmpty(element.Hint))
                {
                    tooltipText.AppendLine();
                    tooltipText.Append("Hint: ");
                    // The verbatim @"\\" is two backslash characters, and each such pair becomes a
                    // line break; for example a hint written as a\\b shows as two lines, a and b.
                    tooltipText.Append(element.Hint.Replace(@"\\", "\r\n"));
                }

                this.page.SetTooltip(element.Id, tooltipText.ToString());
            }
            else
            {
                if (!string.IsNullOrEmpty(element.Hint))
                {
                    this.page.SetTooltip(element.Id, element.Hint.Replace(@"\\", "\r\n"));
                }
            }
        }

        /// <summary>
        /// Insert standard Controls to the dialog page
        /// </summary>
        /// <param name="element">wanted element</param>
        /// <param name="linkEventHandler">handles the LinkLabel click event</param>
        private void InsertControlIntoDialog(
            ElementClass element,
            PageEventHandler linkEventHandler)
        {
            // A null handler, as passed by InsertGroupControlsIntoDialog, switches tooltips to the
            // form that includes the element name.
            bool isUsedProduction = linkEventHandler == null;

            // Hidden elements get no control; the read, validate and write loops skip Hidden too,
            // so they never look up an Id that was not inserted.
            if (!element.Hidden)
            {
                if (element is LinkElementClass)
                {
                    this.page.InsertLinkLabel(element.Id, element.Caption);
                    this.page.AddClickEvent(linkEventHandler);
                    this.SetTooltip(element, isUsedProduction);

                    // Inside a divider's sub-panel, each link counts down the remaining slots. For
                    // example, a divider with AdditionalInfo 3 lets three links in, and the third
                    // one ends the sub-panel. Only link elements count down, so other element
                    // types placed meanwhile also land inside the sub-panel.
                    if (this.horizontalControlCount > 0)
                    {
                        this.horizontalControlCount--;

                        if (this.horizontalControlCount == 0)
                        {
                            this.page.EndSubPanel();
                        }
                    }
                    else
                    {
                        // Outside a sub-panel, a link spans both columns of the row.
                        this.page.Span(2);
                        this.page.Fit();
                    }
                }
                else if ((element is NumberElementClass) ||
                    (element is DateTimeElementClass))
                {
                    // The caption uses Id plus "_caption" so its name stays distinct from the
                    // value control, which takes the bare Id that the data methods look up.
                    this.page.InsertCaptionLabel(element.Id + "_caption", element.Caption);

                    if (element.ReadOnly)
                    {
                        this.page.InsertReadOnlyTextBox(element.Id, element.Data, 32);
                    }
                    else
                    {
                        this.page.InsertTextBox(element.Id, element.Data, 32);
                    }

                    this.page.Fit();
                    this.SetTooltip(element, isUsedProduction);
                }
                else if (element is LabelElementClass)
                {
                    // A positive AdditionalInfo turns a label into a heading label; either kind
                    // spans both columns.
                    if (element.AdditionalInfo > 0)
                    {
                        this.page.InsertHeadLabel(element.Id, element.Caption);
                    }
                    else
                    {
                        this.page.InsertLabel(element.Id, element.Caption);
                    }

                    this.page.Span(2);
                    this.page.Fit();
                    this.SetTooltip(element, isUsedProduction);
                }
                else if (element is DividerElementClass)
                {
                    this.page.InsertDivider(element.Id, 16);
                    this.page.Stretch();
                    this.SetTooltip(element, isUsedProduction);

                    // The counter is shared state across calls and is only overwritten here, so
                    // the next divider replaces any count still left.
                    this.horizontalControlCount = element.AdditionalInfo;

                    if (this.horizontalControlCount > 0)
                    {
                        this.page.BeginSubpanel(string.Empty, 2, this.horizontalControlCount);
                    }
                }
                else if ((element is CheckBoxElementClass) ||
                    (element is CheckListItemElementClass))
                {
                    this.page.InsertCaptionLabel(element.Id + "_caption", element.Caption);

                    if (element.ReadOnly)
                    {
                        this.page.InsertReadOnlyTextBox(element.Id, element.GetPrintData(), 32);
                    }
                    else
                    {
                        // An editable check box gets an empty text and its checked state from Data
                        // parsed as a boolean; a read-only one shows the printable form instead.
                        this.page.InsertCheckBox(element.Id, string.Empty, element.Data.ParseBoolean());
                    }

                    this.page.Fit();
                    this.SetTooltip(element, isUsedProduction);
                }
                else if (element is StringElementClass)
                {
                    this.page.InsertCaptionLabel(element.Id + "_caption", element.Caption);

                    if (element.ReadOnly)
                    {
                        if (element is PasswordElementClass)
                        {
                            // A read-only password never shows its data, only a fixed mask.
                            this.page.InsertReadOnlyTextBox(element.Id, "***", 32);
                        }
                        else
                        {
                            this.page.InsertReadOnlyTextBox(element.Id, element.Data, 32);
                        }
                    }
                    else
                    {
                        if (element is PasswordElementClass)
                        {
                            this.page.InsertPasswordTextBox(element.Id, element.Data, 32);
                        }
                        else
                        {
                            this.page.InsertTextBox(element.Id, element.Data, 32);
                        }
                    }

                    // A string control is visible only when AdditionalInfo is positive; with 0 it
                    // is inserted but hidden.
                    this.page.SetVisibility(element.Id, element.AdditionalInfo > 0);
                    this.page.Fit();
                    this.SetTooltip(element, isUsedProduction);
                }
                else if (element is ListElementClass)
                {
                    this.page.InsertCaptionLabel(element.Id + "_caption", element.Caption);
                    // Data holds the selected position as an integer string, which indexes
                    // VisibleItems; it is parsed before the read-only check but used only by the
                    // combo box.
                    int selectedIndex = Convert.ToInt32(element.Data);

                    if (element.ReadOnly)
                    {
                        this.page.InsertReadOnlyTextBox(element.Id, element.GetPrintData(), 32);
                    }
                    else
                    {
                        this.page.InsertComboListBox<ListItemElementClass>(
                            element.Id,
                            selectedIndex,
                            32,
                            (element as ListElementClass).VisibleItems);
                    }

                    this.page.Fit();
                    this.SetTooltip(element, isUsedProduction);
                }
                else if (element is CheckListElementClass)
                {
                    // A check list gets only a caption across both columns, with no value control
                    // and no tooltip; the data methods skip this type for the same reason.
                    this.page.InsertCaptionLabel(element.Id + "_caption", element.Caption);
                    this.page.Span(2);
                    this.page.Fit();
                }
            }
        }

        /// <summary>
        /// Validate the Edit, ComboList and CompareControl data.
        /// </summary>
        public void ValidateDataFromDialog()
        {
            int elementCount = this.section.GetElementCount();

            for (int elementNo = 0; elementNo < elementCount; elementNo++)
            {
                ElementClass element = this.section.GetElement(elementNo);

                // These element types or states have no editable value control, so nothing is
                // validated for them.
                if (element.Hidden ||
                    element.ReadOnly ||
                    element is NoDataElementClass ||
                    element is FlashElementClass ||
                    element is CheckListElementClass)
                {
                    continue;
                }

                ResultClass result;

                if (element is ListElementClass)
                {
                    // A list is validated by its selected index as a string, which is the same
                    // form it is stored in Data.
                    result = element.ValidateData(this.page.GetSelectedIndex(element.Id).ToString());
                }
                else if ((element is CheckBoxElementClass) || (element is CheckListItemElementClass))
                {
                    result = element.ValidateData(this.page.GetChecked(element.Id).Format());
                }
                else
                {
                    result = element.ValidateData(this.page.GetText(element.Id));
                }

                // SetError is called for each validated element and receives the message even when
                // validation succeeds.
                this.page.SetError(element.Id, element.Caption, result.ErrorMessage);
            }
        }

        /// <summary>
        /// Read the Edit, ComboList and CompareControl data.
        /// </summary>
        public void ReadDataFromDialog()
        {
            int elementCount = this.section.GetElementCount();
            
            for (int elementNo = 0; elementNo < elementCount; elementNo++)
            {
                ElementClass element = this.section.GetElement(elementNo);

                // Read-only elements are skipped because their controls hold display text, not the
                // raw Data value.
                if (element.Hidden ||
                    element.ReadOnly ||
                    element is NoDataElementClass ||
                    element is FlashElementClass ||
                    element is CheckListElementClass)
                {
                    continue;
                }

                if (element is ListElementClass)
                {
                    // For example, selecting the third visible item stores "2" in Data, and
                    // WriteDataToDialog later maps that back to the same position.
                    element.Data = this.page.GetSelectedIndex(element.Id).ToString();
                }
                else if ((element is CheckBoxElementClass) || (element is CheckListItemElementClass))
                {
                    element.Data = this.page.GetChecked(element.Id).ToString();
                }
                else
                {
                    element.Data = this.page.GetText(element.Id);
                }
            }
        }

        /// <summary>
        /// Write the data to the Edit, ComboList and CompareControl.
        /// </summary>
        public void WriteDataToDialog()
        {
            int elementCount = this.section.GetElementCount();

            for (int elementNo = 0; elementNo < elementCount; elementNo++)
            {
                ElementClass element = this.section.GetElement(elementNo);

                // Unlike reading, read-only elements are written, because their text boxes need
                // the display form of the current Data.
                if (element.Hidden ||
                    element is NoDataElementClass ||
                    element is FlashElementClass ||
                    element is CheckListElementClass)
                {
                    continue;
                }

                if (element is ListElementClass)
                {
                    int index = Convert.ToInt32(element.Data);

                    if (element.ReadOnly)
                    {
                        // A read-only list shows the text of the visible item at the stored index
                        // rather than a selection.
                        this.page.SetText(
                            element.Id,
                            (element as ListElementClass).VisibleItems[index].ToString());
                    }
                    else
                    {
                        this.page.SetSelectedIndex(element.Id, index);
                    }
                }
                else if ((element is CheckBoxElementClass) || (element is CheckListItemElementClass))
                {
                    bool value = element.Data.ParseBoolean();

                    if (element.ReadOnly)
                    {
                        // A read-only check box shows the boolean formatted with the NoYes texts,
                        // matching the text box created at insert time.
                        this.page.SetText(element.Id, value.Format(Texts.NoYes));
                    }
                    else
                    {
                        this.page.SetChecked(element.Id, element.Data.ParseBoolean());
                    }
                }
                else
                {
                    this.page.SetText(element.Id, element.Data);
                }
            }
        }
    }
}
