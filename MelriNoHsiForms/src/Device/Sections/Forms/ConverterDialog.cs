/*
 * Runs a two-page modal wizard that converts saved HTML data files from one configuration group id
 * to another through installed plugins. The first page collects an old and a new configuration XML
 * file and an id from each; those ids are parsed from the dash-separated parts of the file names.
 * The second page collects an input directory, the data files in it that end in the old id, and an
 * output directory. Footer buttons validate the current page into the fields before moving on. OK
 * then loads both configurations and rewrites each chosen file under the new id.
 */
namespace MelriNo.Hsi.Device.Sections.Forms
{
    using System;
    using System.Collections.Generic;
    using MelriNo.Forms;
    using System.Text;
    using MelriNo.Io;
    using MelriNo.Plugin;

    /// <summary>
    /// Its instance state is filled page by page by ValidateAndUpadateData, and StartConvert reads
    /// that state once OK passes validation.
    /// </summary>
    public class ConverterDialog
    {
        private DialogClass dialog;
        private List<PathClass> selectedDataList;
        private PluginManagerClass pluginManager;
        /// <summary>
        /// Holds the From and To group ids; it is compared with each plugin's available conversions
        /// and used to name the files that are searched for and written.
        /// </summary>
        private GroupConvertionStruct convertion;
        private PathClass oldConfig;
        private PathClass newConfig;
        private PathClass outputDirectory;
        private PathClass inputDirectory;

        /// <summary>
        /// Only Execute creates an instance. Both ids start at 0, which page validation rejects
        /// because it requires ids of at least 1.
        /// </summary>
        private ConverterDialog(PluginManagerClass manager)
        {
            this.pluginManager = manager;
            this.dialog = new DialogClass();
            convertion.From = 0;
            convertion.To = 0;
            this.selectedDataList = new List<PathClass>();
        }

        private void LinkClicked(object sender, PageEventArgs e)
        {
            PathClass path;
            PathClass result = null;
            string resultBoxName = string.Empty;

            // Each "..." link label fills the disabled text box next to it; a file dialog is used
            // for the two configuration files and a folder dialog for the two directories.
            if (e.Name == "OldConfigDataLinkLabel")
            {
                result = StandardWindows.PromptForSingleOpen("xml", Texts.CdXmlFilter);
                resultBoxName = "OldConfigDataTextBox";
            }
            else if (e.Name == "NewConfigDataLinkLabel")
            {
                result = StandardWindows.PromptForSingleOpen("xml", Texts.CdXmlFilter);
                resultBoxName = "NewConfigDataTextBox";
            }
            else if (e.Name == "InputDataDirectoryLinkLabel")
            {
                // Folder prompts start in the process's current directory, which is set to each
                // accepted choice below, so the next prompt opens where the last one ended.
                DirectoryUtilities.GetCurrentDirectory(out path);
                result = StandardWindows.PromptForFolder((string)path, Texts.CdPleasEnterDataDirectory);
                resultBoxName = "InputDataDirectoryTextBox";
            }
            else if (e.Name == "OutputDirectoryLinkLabel")
            {
                DirectoryUtilities.GetCurrentDirectory(out path);
                result = StandardWindows.PromptForFolder((string)path, Texts.CdPleasEnterOutputDirectory);
                resultBoxName = "OutputDirectoryTextBox";
            }

            if (result.IsEmpty == false && resultBoxName != string.Empty)
            {
                // The text boxes are disabled, so this is how their text is filled.
                this.dialog.PageBox.CurrentPage.SetText(resultBoxName, (string)result);
                DirectoryUtilities.SetCurrentDirectory(result);
            }
        }

        /// <summary>
        /// Both pages are added up front. Hiding the page list leaves the footer buttons as the
        /// only way to navigate. Previous and OK start disabled because the wizard opens on the
        /// first page.
        /// </summary>
        private void CreateDialog()
        {
            this.dialog.Header.Caption = Texts.GroupDialogCaption;
            this.dialog.PageBox.Add(this.GetFirstPage());
            this.dialog.PageBox.Add(this.GetSecondPage());
            this.dialog.PageBox.ListVisibility = PageBoxClass.ListVisibilityEnum.None;
            this.dialog.Footer.InsertStandardButton(FooterButtonEnum.Previous);
            this.dialog.Footer.InsertStandardButton(FooterButtonEnum.Next);
            this.dialog.Footer.InsertStandardButton(FooterButtonEnum.OK);
            this.dialog.Footer.InsertStandardButton(FooterButtonEnum.Close);
            this.dialog.Footer.ButtonClick += new FooterEventHandler(this.FooterButonClick);
            this.dialog.Footer.SetEnabled(FooterButtonEnum.Previous, false);
            this.dialog.Footer.SetEnabled(FooterButtonEnum.OK, false);
        }

        private void FooterButonClick(object sender, FooterEventArgs e)
        {
            FooterClass footer = (FooterClass)sender;
            PageClass activePage = footer.Dialog.PageBox.CurrentPage;

            switch (e.Button)
            {
                case FooterButtonEnum.Next:
                    // Next is enabled only on the first page, so this validates the configuration
                    // choices and stores them before switching pages.
                    this.ValidateAndUpadateData(footer.Dialog.PageBox.CurrentPage);

                    if (!activePage.HasError())
                    {
                        footer.Dialog.PageBox.Select("SecondPage");
                        footer.SetEnabled(FooterButtonEnum.Previous, true);
                        footer.SetEnabled(FooterButtonEnum.OK, true);
                        footer.SetEnabled(FooterButtonEnum.Next, false);
                    }
                    break;

                // Going back does not validate; the first page's values are read again on the next
                // Next.
                case FooterButtonEnum.Previous:
                    footer.Dialog.PageBox.Select("FirstPage");
                    footer.SetEnabled(FooterButtonEnum.Previous, false);
                    footer.SetEnabled(FooterButtonEnum.OK, false);
                    footer.SetEnabled(FooterButtonEnum.Next, true);
                    break;

                case FooterButtonEnum.OK:
                    // OK is enabled only on the second page; conversion starts only if that page's
                    // directories and file selection pass validation.
                    this.ValidateAndUpadateData(activePage);

                    if (!activePage.HasError())
                    {
                        this.StartConvert();
                    }
                    break;

                default:
                    break;
            }
        }

        private void StartConvert()
        {
            Hsi.Device.DeviceClass deviceCopy = new Hsi.Device.DeviceClass();
            Hsi.Device.DeviceClass deviceOriginal = new Hsi.Device.DeviceClass();
            SectionManagerClass sectionConvert = deviceOriginal.SectionManager;
            SectionManagerClass sectionSource = deviceCopy.SectionManager;
            CommonXmlReaderClass reader = new CommonXmlReaderClass();
            // The new configuration fills the target section manager and the old one fills the
            // source; each device instance owns its own manager.
            reader.LoadFromFile(this.newConfig, sectionConvert.ReadFromXml);
            reader.LoadFromFile(this.oldConfig, sectionSource.ReadFromXml); 
            // This local shadows the field of the same name; the field holding the From and To ids
            // is always reached through this.
            ISectionConvert convertion;
            StringBuilder destinationFile = new StringBuilder();
            bool overwriteExit = false;

            foreach (PathClass file in this.selectedDataList)
            {
                destinationFile.Append((string)this.outputDirectory);
                // The output name is the input file name up to its first dash, then "-", the To id
                // and the HTML extension, appended after the output directory string as it is. For
                // example, Sensor-3.html converted to id 5 becomes Sensor-5 plus the extension.
                // The input needs a dash, which the *-id.html mask used for listing provides.
                destinationFile.Append(file.ReplaceFileName(file.FileName.Substring(0, file.FileName.IndexOf('-'))).FileNameWithoutExtension);
                destinationFile.Append("-");
                destinationFile.Append(this.convertion.To);
                destinationFile.Append(FileExtensions.WithDot(HtmlFileNames.Extension));
                PathClass destination = (PathClass)destinationFile.ToString();
                overwriteExit = FileUtilities.Exists(destination);

                if (overwriteExit)
                {
                    MessageResultEnum result = StandardWindows.ShowMessage(
                        MessageIconEnum.Warning,
                        Texts.CdFileAlreadyExists,
                        string.Format(Texts.OverwriteFileText, destination.FileName),
                        MessageButtonsEnum.YesNoCancel);

                    // Yes overwrites, No skips only this file, and Cancel stops the loop; the
                    // completion message below is shown in every case.
                    if (result == MessageResultEnum.Yes)
                    {
                        overwriteExit = false;
                    }
                    else if (result == MessageResultEnum.Cancel)
                    {
                        break;
                    }
                }

                if (!overwriteExit)
                {
                    // The source file is loaded into the old configuration's group with the From
                    // id; conversion runs only if the load reports success.
                    ResultClass loadResult = HtmlReader.LoadFromFile(file, sectionSource, sectionSource.GetGroupById(this.convertion.From));

                    if (loadResult)
                    {
                        foreach (PluginClass plugin in this.pluginManager.InstalledPlugins)
                        {
                            // Each installed plugin of the converter type whose list contains this
                            // From and To pair converts and saves to the same destination in turn.
                            if (plugin.PluginType == typeof(ISectionConvert))
                            {
                                convertion = (ISectionConvert)plugin.Instance;
                                IList<GroupConvertionStruct> conerterdList = convertion.GetAvailableConvertions();

                                if (conerterdList.Contains(this.convertion))
                                {
                                    convertion.Convert(sectionSource, sectionConvert, this.convertion);
                                    HtmlWriter.SaveToFile((PathClass)destinationFile.ToString(), sectionConvert, sectionConvert.GetGroupById(this.convertion.To), Texts.CdHsiConfig);
                                }
                            }
                        }
                    }
                }

                // The builder is reused for each file, so it is emptied here.
                destinationFile.Length = 0;
                overwriteExit = false;
            }

            StandardWindows.ShowMessage(MessageIconEnum.Information, Texts.ConversionCompleted, Texts.ConversionCompleted, MessageButtonsEnum.Ok);
        }

        private PageClass GetFirstPage()
        {
            // The page uses three columns: caption, value and "..." link. The Span calls let
            // headings, combo boxes and dividers cover the rest of a row.
            PageClass firstPage = new PageClass("FirstPage", string.Empty, 3);
            firstPage.InsertHeadLabel("OldConfigLabel", Texts.CdOldConfigurations);
            firstPage.Span(3);
            firstPage.NextRow();
            firstPage.InsertCaptionLabel("OldConfigDataLabel", Texts.CdFile + ":");
            firstPage.InsertTextBox("OldConfigDataTextBox", string.Empty, 30);
            // Path text boxes are disabled so a path can only come from the link label's dialog.
            firstPage.SetEnabled("OldConfigDataTextBox", false);
            // The handler and click registrations take no control name and follow the control they
            // serve; keep them next to that control when reordering.
            firstPage.AddTextChangedEvent(this.DataDirectoryChanged);
            firstPage.InsertLinkLabel("OldConfigDataLinkLabel", "...");
            firstPage.AddClickEvent(this.LinkClicked);
            firstPage.NextRow();
            firstPage.InsertCaptionLabel("OldConfigIdLabel", Texts.CdId + ":");
            // The id combo boxes start empty and unselected; DataDirectoryChanged fills them once
            // a configuration file is chosen.
            firstPage.InsertComboListBox<UInt16>("OldConfigIds", -1, 30, new List<UInt16>());
            firstPage.Span(2);
            firstPage.NextRow();
            firstPage.InsertDivider("Divider", 30);
            firstPage.Span(3);
            firstPage.Fit();

            firstPage.NextRow();
            firstPage.InsertHeadLabel("NewConfigLabel", Texts.CdNewConfiguration);
            firstPage.Span(3);
            firstPage.NextRow();
            firstPage.InsertCaptionLabel("NewConfigDataLabel", Texts.CdFile + ":");
            firstPage.InsertTextBox("NewConfigDataTextBox", string.Empty, 30);
            firstPage.AddTextChangedEvent(this.DataDirectoryChanged);
            firstPage.SetEnabled("NewConfigDataTextBox", false);
            firstPage.InsertLinkLabel("NewConfigDataLinkLabel", "...");
            firstPage.AddClickEvent(this.LinkClicked);
            firstPage.NextRow();
            firstPage.InsertCaptionLabel("NewConfigIdLabel", Texts.CdId + ":");
            firstPage.InsertComboListBox<UInt16>("NewConfigIds", -1, 30, new List<UInt16>());
            firstPage.Span(2);
            return firstPage;
        }

        private PageClass GetSecondPage()
        {
            PageClass secondPage = new PageClass("SecondPage", string.Empty, 3);
            secondPage.InsertHeadLabel("DataHeaderLabel", Texts.CdFiles);
            secondPage.Span(3);
            secondPage.NextRow();
            secondPage.InsertCaptionLabel("InputDataDirectoryLabel", Texts.CdDirectory + ":");
            secondPage.InsertTextBox("InputDataDirectoryTextBox", string.Empty, 30);
            secondPage.AddTextChangedEvent(this.DataDirectoryChanged);
            secondPage.SetEnabled("InputDataDirectoryTextBox", false);
            secondPage.InsertLinkLabel("InputDataDirectoryLinkLabel", "...");
            secondPage.AddClickEvent(this.LinkClicked);
            secondPage.NextRow();
            secondPage.InsertCaptionLabel("BlankLabel", string.Empty);
            // The check list starts empty. It is filled with matching file names when the input
            // directory changes, or when the From id changes while a directory is already set.
            secondPage.InsertCheckedListBox<string>("DataCheckListBox", 30, 8, new List<string>());
            secondPage.Span(2);
            secondPage.NextRow();
            secondPage.InsertDivider("InputDataDivider", 40);
            secondPage.Span(3);
            secondPage.Fit();
            secondPage.NextRow();
            secondPage.InsertCaptionLabel("OutputDirectoryLabel", Texts.CdDirectory + ":");
            secondPage.InsertTextBox("OutputDirectoryTextBox", string.Empty, 30);
            secondPage.SetEnabled("OutputDirectoryTextBox", false);
            secondPage.InsertLinkLabel("OutputDirectoryLinkLabel", "...");
            secondPage.AddClickEvent(this.LinkClicked);
            return secondPage;
        }

        private void ValidateAndUpadateData(PageClass page)
        {
            bool fromChanged = false;
            // Only the page whose name matches is read, so each footer action validates just the
            // page it is leaving or finishing.
            if (page.Name == "FirstPage")
            {
                UInt16 from = page.GetSelectedItem<UInt16>("OldConfigIds");

                // Knowing whether From changed lets the second page's file list be rebuilt only
                // when the file mask it was built with is stale.
                if (from != this.convertion.From)
                {
                    this.convertion.From = from;
                    fromChanged = true;
                }

                this.convertion.To = page.GetSelectedItem<UInt16>("NewConfigIds");
                // Both paths are stored even when the id checks below fail; the Next and OK
                // handlers use HasError to stop progress.
                this.oldConfig = (PathClass)page.GetText("OldConfigDataTextBox");
                this.newConfig = (PathClass)page.GetText("NewConfigDataTextBox");

                // Ids below 1 count as no selection, which includes the initial 0.
                if (this.convertion.From < 1)
                {
                    page.SetError("OldConfigIds", Texts.CdSelectOfConfiguration, " " + Texts.CdSelectValidConfiguration);
                }
                else
                {
                    page.ClearError("OldConfigIds");
                }

                if (this.convertion.To < 1)
                {
                    page.SetError("NewConfigIds", Texts.CdSelectOfConfiguration, " " + Texts.CdSelectValidConfiguration);
                }
                else
                {
                    page.ClearError("NewConfigIds");
                }

                if (page.HasError() == false && fromChanged)
                {
                    PageClass nextPage = this.dialog.PageBox["SecondPage"];
                    PathClass dir = (PathClass)nextPage.GetText("InputDataDirectoryTextBox");

                    // The list is rebuilt only if a directory was already chosen; otherwise
                    // DataDirectoryChanged builds it later with the current From.
                    if (dir.IsEmpty == false)
                    {
                        List<string> data = this.GetDataList(this.convertion.From, dir);
                        nextPage.SetListItems("DataCheckListBox", data);
                        for (int index = 0; index < data.Count; index++)
                        {
                            nextPage.SetItemChecked("DataCheckListBox", index, true);
                        }
                    }
                }

            }
            else if (page.Name == "SecondPage")
            {
                this.inputDirectory = (PathClass)page.GetText("InputDataDirectoryTextBox");
                // The selection is rebuilt on each validation so it always matches the check list
                // at the time OK is pressed.
                this.selectedDataList.Clear();
                List<string> checkedList = page.GetCheckedItems<string>("DataCheckListBox");

                for (int index = 0; index < checkedList.Count; index++)
                {
                    // The full path is the directory text joined directly with the listed file
                    // name, since GetDataList returns names only.
                    this.selectedDataList.Add((PathClass)((string)this.inputDirectory + checkedList[index]));
                }
                
                this.outputDirectory = (PathClass)page.GetText("OutputDirectoryTextBox");

                if (this.inputDirectory.IsEmpty)
                {
                    page.SetError("InputDataDirectoryTextBox", Texts.CdFileDirectorySelection, " " + Texts.CdPleaseSelectValidDirectory);
                }
                else
                {
                    page.ClearError("InputDataDirectoryTextBox");
                }

                if (this.selectedDataList.Count < 1)
                {
                    page.SetError("DataCheckListBox", Texts.CdFileSelectionError, Texts.CdSelectOneOrMoreFiles);
                }
                else
                {
                    page.ClearError("DataCheckListBox");
                }

                if (this.outputDirectory.IsEmpty)
                {
                    page.SetError("OutputDirectoryTextBox", Texts.CdOutputDirectorySelection, " " + Texts.CdPleaseSelectValidOutputDirectory);
                }
                else
                {
                    page.ClearError("OutputDirectoryTextBox");
                }
            }
        }

        private List<string> GetDataList(ushort id, PathClass dir)
        {
            List<string> data = new List<string>();
            PathClass[] files;
            // The mask matches files whose names end in a dash and the id; for id 3 it is
            // *-3.html. All matching files are returned by name only.
            string mask = "*-" + id.ToString() + ".html";
            DirectoryUtilities.GetFiles(dir, mask, out files);

            foreach (PathClass path in files)
            {
                data.Add(path.FileName);
            }

            return data;
        }

        private void DataDirectoryChanged(object sender, PageEventArgs e)
        {
            PageClass page = (PageClass)sender;
            PathClass dir = (PathClass)page.GetText(e.Name);

            if (e.Name == "OldConfigDataTextBox")
            {
                page.SetListItems("OldConfigIds", this.GetIdsFormConfigFile(dir));
                // The first parsed id is preselected so a valid id is chosen by default.
                page.SetSelectedIndex("OldConfigIds", 0);
            }
            else if (e.Name == "NewConfigDataTextBox")
            {
                page.SetListItems("NewConfigIds", this.GetIdsFormConfigFile(dir));
                page.SetSelectedIndex("NewConfigIds", 0);
            }
            else if (e.Name == "InputDataDirectoryTextBox")
            {
                // The input directory is scanned with the From id held at this moment, which is
                // why ValidateAndUpadateData refreshes the list when From changes.
                List<string> data = this.GetDataList(this.convertion.From, dir);
                page.SetListItems("DataCheckListBox", data);
                for (int index = 0; index < data.Count; index++)
                {
                    // Every listed file starts checked, so by default all matching files are
                    // converted.
                    page.SetItemChecked("DataCheckListBox", index, true);
                }
            }
        }

        private List<ushort> GetIdsFormConfigFile(PathClass configFile)
        {
            List<ushort> list = new List<ushort>();
            char[] separator = new char[] { '-' };
            string sectionNameId = configFile.FileNameWithoutExtension;
            int startPos = sectionNameId.IndexOf('-');

            // Ids are taken after the first dash of the name without its extension; a name without
            // a dash, or one starting with a dash, gives an empty list.
            if (startPos > 0)
            {
                sectionNameId = sectionNameId.Substring(startPos);
                // For example, Sensor-3-7 becomes -3-7 and splits into 3 and 7, giving ids [3, 7];
                // the empty entry before the leading dash is dropped.
                string[] items = sectionNameId.Split(separator, StringSplitOptions.RemoveEmptyEntries);

                foreach (string value in items)
                {
                    ushort id;

                    // Parts that are not numbers within the ushort range are skipped.
                    if (ushort.TryParse(value, out id))
                    {
                        list.Add(id);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Builds the wizard for the given plugin manager and blocks until the modal dialog is
        /// closed.
        /// </summary>
        public static void Execute(PluginManagerClass manager)
        {
            ConverterDialog convertWizzard = new ConverterDialog(manager);
            convertWizzard.CreateDialog();
            convertWizzard.dialog.ShowModal();
        }
    }
}
