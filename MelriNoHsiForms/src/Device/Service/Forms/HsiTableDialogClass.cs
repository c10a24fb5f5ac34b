/*
 * Lets the user pick one of the device's tables, fetch it from the device, edit it in a grid, send
 * it back, or move it to and from a CSV file. The combo box sets the table manager's selected
 * index. Receive and send run as scheduled jobs, and OnSuccess reacts to whichever job finished.
 * Opening a file takes two steps: a select-table job runs first, and the file prompt appears only
 * after that job succeeds. The grid and the table manager hold the same values, copied into the
 * grid on refresh and back into the manager before sending.
 */
using System.Windows.Forms;
using MelriNo;
using MelriNo.Forms;
using MelriNo.Io;
using MelriNo.Hsi.Device.Forms;
using MelriNo.Hsi.Jobs;

namespace MelriNo.Hsi.Device.Service.Forms
{
    public class HsiTableDialogClass : DeviceDialogClass 
    {
        private PageClass page;
        private TableManagerClass tableManager;

        private DataGridView dataGridView;
        /// <summary>
        /// Set only by the Open button and cleared after any job ends, so a select-table job
        /// started some other way does not bring up the file prompt.
        /// </summary>
        private bool loadTableButtonClicked;

        public HsiTableDialogClass(string name, global::MelriNo.Hsi.Device.DeviceClass device)
            : base(name, device, true)
        {
            // The table manager is rebuilt from the section manager only when that reports at
            // least one table; otherwise it keeps whatever it already holds.
            if (device.SectionManager.TableCount > 0)
            {
                device.TableManager.InitFromSectionManager(device.SectionManager);
            }
            loadTableButtonClicked = false;
            tableManager = device.TableManager;
                    
            BaseDialog.Header.Caption = Texts.HsiTableCaption;
            BaseDialog.Form.Text = Texts.HsiTableCaption;
            page = new PageClass("TablePage", "", 2);
            page.InsertCaptionLabel("", Texts.SelectTable);
            page.InsertComboListBox("SelectTableComboListBox", 0, 25, tableManager.TableList);
            page.AddIndexChangedEvent(SelectTableComboListBoxIndexChanged);

            page.InsertDivider("", 40);
            page.Stretch();
            page.InsertButton("ReceiveTableButton", Texts.Receive, 20);
            page.AddClickEvent(ReceiveTableButtonClick);
            page.InsertButton("TransmitTableButton", Texts.Send, 20);
            page.AddClickEvent(TransmitTableButtonClick);
            page.InsertButton("LoadTableButton", Texts.Open, 20);
            page.AddClickEvent(LoadTableButtonClick);
            page.InsertButton("SaveTableButton", Texts.Save, 20);
            page.AddClickEvent(SaveTableButtonClick);

            dataGridView = page.InsertDataGridView("TableDataGridView", 55, 20);
            page.AnchorVertical();
            page.Stretch();
            BaseDialog.PageBox.Add(page);
            // Runs the selection handler once by hand, so the selected index and the button states
            // match the combo box before the user touches it.
            SelectTableComboListBoxIndexChanged(page, new PageEventArgs("SelectTableComboListBox"));
        }

        private void SelectTableComboListBoxIndexChanged(PageClass sender, PageEventArgs e)
        {
            device.TableManager.CurrentSelectedTableIndex = sender.GetSelectedIndex(e.Name);
            // Dropping the columns empties the grid, because its columns and values belong to the
            // previously selected table.
            dataGridView.Columns.Clear();
            SetControls();
        }

        protected override void OnSuccess()
        {
            if (CurrentJob is ReceiveCompleteTableJobClass)
            {
                RefreshTableDataGridView();
            }
            else if (CurrentJob is SelectTableJobClass)
            {
                if (loadTableButtonClicked)
                {
                    PathClass path = StandardWindows.PromptForSingleOpen("csv", Texts.CvsFilter);
                    if (!PathClass.IsNullOrEmpty(path))
                    {
                        ResultClass result = tableManager.LoadDataFromFile(path);
                        if (!result)
                        {
                            StandardWindows.ShowResultMessage(result);
                        }
                        else
                        {
                            RefreshTableDataGridView();
                        }
                    }   
                }
            }
            // Cleared after every successful job, not only the select-table one, so the prompt
            // appears at most once per click.
            loadTableButtonClicked = false;
            SetControls();
        }

        protected override void OnError()
        {
            loadTableButtonClicked = false;
        }

        /// <summary>
        /// Receive and Open need a selected table, where an index of -1 means none; Send and Save
        /// need data in the table manager.
        /// </summary>
        private void SetControls()
        {
            page.SetEnabled("ReceiveTableButton", tableManager.CurrentSelectedTableIndex != -1);
            page.SetEnabled("TransmitTableButton", tableManager.DataAvailable);
            page.SetEnabled("LoadTableButton", tableManager.CurrentSelectedTableIndex != -1);
            page.SetEnabled("SaveTableButton", tableManager.DataAvailable);
        }

        /// <summary>
        /// Checks every cell against its column's rules and marks a failing row with the
        /// validator's message. Within one column, checking stops at the first bad row. Returns
        /// false if any cell failed.
        /// </summary>
        private bool ValidateData()
        {
            bool dataOk = true;
            for (int row = 0; row < tableManager.RowCount; row++)
            {
                dataGridView.Rows[row].ErrorText = "";
            }
            for (int col = 0; col < tableManager.ColCount; col++)
            {
                for (int row = 0; row < tableManager.RowCount; row++)
                {
                    string stringValue = dataGridView.Rows[row].Cells[col].Value as string;
                    ResultClass result = tableManager.ValidateValue(stringValue, col);
                    if (!result)
                    {
                        dataOk = false;
                        dataGridView.Rows[row].ErrorText = result.ErrorMessage;
                        break;
                    }
                }
            }
            return dataOk;
        }
        public void TransmitTableButtonClick(PageClass sender, PageEventArgs e)
        {
            if (ValidateData())
            {
                for (int col = 0; col < tableManager.ColCount; col++)
                {
                    for (int row = 0; row < tableManager.RowCount; row++)
                    {
                        tableManager.SetStringValue(dataGridView.Rows[row].Cells[col].Value as string, col, row);
                    }
                }
                // The grid values are copied into the table manager before the job is scheduled,
                // since the job is given only the device.
                Schedule(new TransmitTableDataJobClass(Device), ProgressSequenceEnum.ContinueOnError);
            }
        }
        public void ReceiveTableButtonClick(PageClass sender, PageEventArgs e)
        {
            Schedule(new ReceiveCompleteTableJobClass(Device), ProgressSequenceEnum.ContinueOnError);
        }
        public void LoadTableButtonClick(PageClass sender, PageEventArgs e)
        {
            loadTableButtonClicked = true;
            // This job only selects the table on the device; the file is read in OnSuccess once
            // the job has succeeded.
            Schedule(new SelectTableJobClass(device), ProgressSequenceEnum.StopOnError);
        }
        public void SaveTableButtonClick(PageClass sender, PageEventArgs e)
        {
            // Needs no device job: the table manager's current values go straight to the file, so
            // grid edits that have not been sent are not included.
            PathClass path = StandardWindows.PromptForSave((PathClass)"\\", "csv", Texts.CvsFilter);
            if (!PathClass.IsNullOrEmpty(path))
            {
                ResultClass result = tableManager.SaveDataToFile(path);
                if (!result)
                {
                    StandardWindows.ShowResultMessage(result);
                }
            }
        }

        private void RefreshTableDataGridView()
        {
            dataGridView.Columns.Clear();
            // Columns are built by hand from the table manager's captions, and sorting is turned
            // off so that grid row order stays equal to the table's row index.
            dataGridView.AutoGenerateColumns = false;
            for (int col = 0; col < tableManager.ColCount; col++)
            {
                dataGridView.Columns.Add(string.Format("Column{0}", col), tableManager.GetCaption(col));
                dataGridView.Columns[col].SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            // The row the grid already holds is its new-row line, which Mono's grid keeps empty, so
            // RowCount rows are added for the fill loop (rows 0 to RowCount - 1).
            if (tableManager.RowCount > 0)
            {
                dataGridView.Rows.Add(tableManager.RowCount);
            }
            for (int col = 0; col < tableManager.ColCount; col++)
            {
                for (int row = 0; row < tableManager.RowCount; row++)
                {
                    dataGridView.Rows[row].Cells[col].Value = tableManager.GetStringValue(col, row);
                }
            }
        }
    }
 }
