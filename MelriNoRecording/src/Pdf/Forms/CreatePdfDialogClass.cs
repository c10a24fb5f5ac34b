using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ComponentPro.Pdf;
using MelriNo.Forms;
using MelriNo.Graphic;
using MelriNo.Io;
using MelriNo.Pdf;
using MelriNo.Recording.Data;
using MelriNo.Recording.Presentation;
using MelriNo.Recording.Presentation.Pdf;
using MelriNo.Recording.View;
using PdfTexts = MelriNo.Recording.Presentation.Pdf.Jobs.Texts;

namespace MelriNo.Recording.Pdf.Forms
{
    /// <summary>
    /// Creates a PDF of a recording: page size, orientation and margins, the header and footer
    /// parts, which parts of the recording (recording information, comment, graph with legend,
    /// table, favourites, remarks) and the target file. The choices are kept in the settings
    /// file; Ok writes the PDF through PdfCanvasClass and PdfGraphicClass.
    /// </summary>
    public class CreatePdfDialogClass : ManagedDialogClass
    {
        private const string SectionName = "CreatePdfDialog";
        private const float HeaderHeight = 28f;
        private const float LineHeight = 14f;

        private static readonly SizeF[] pageSizes = new SizeF[] { PdfPageSize.A4, PdfPageSize.A3, PdfPageSize.A5, PdfPageSize.Letter, PdfPageSize.Legal };
        private static readonly string[] sideNames = new string[] { "Left", "Middle", "Right" };

        private RecordingClass recording;
        private TrackerClass tracker;
        private PageClass page;
        private PageSettingsClass pageSettings = new PageSettingsClass();
        private HeaderFooterSettingsClass headerFooterSettings = new HeaderFooterSettingsClass();
        private PdfPageOrientation orientation;
        private RecordingPdfPartEnum parts;

        public CreatePdfDialogClass(string name, RecordingClass recording, TrackerClass tracker)
            : base(name)
        {
            this.recording = recording;
            this.tracker = tracker;

            pageSettings.ReadFromApplicationSettings(SectionName, "");
            headerFooterSettings.ReadFromApplicationSettings(SectionName, "");
            orientation = ApplicationSettings.Ini.ReadEnum("Orientation", PdfPageOrientation.Portrait);
            parts = ApplicationSettings.Ini.ReadEnum("Parts", RecordingPdfPartEnum.Summary | RecordingPdfPartEnum.Graph);

            BaseDialog.Header.Caption = Texts.CpdCaption;

            page = CreatePage();
            BaseDialog.PageBox.Add(page);

            BaseDialog.Footer.InsertMessageButtons(MessageButtonsEnum.OkCancel);
            BaseDialog.Footer.ButtonClick += new FooterEventHandler(FooterButtonClick);
        }

        private PageClass CreatePage()
        {
            PageClass page = new PageClass("CreatePdfPage", "", 4);

            page.InsertCaptionLabel("SizeLabel", Texts.CpdSize);
            page.SetWidthGroup("CaptionLabels");
            page.InsertComboListBox<string>("SizeComboBox", (int)pageSettings.Size, 14, Enum.GetNames(typeof(SizeEnum)));
            page.InsertCaptionLabel("OrientationLabel", Texts.CpdOrientation);
            page.InsertComboListBox<string>("OrientationComboBox", (int)orientation, 14, new List<string> { Texts.CpdPortrait, Texts.CpdLandscape });

            page.InsertCaptionLabel("MarginUnitLabel", Texts.CpdMarginUnit);
            page.SetWidthGroup("CaptionLabels");
            page.InsertComboListBox<string>("MarginUnitComboBox", (int)pageSettings.MarginUnit, 14, new List<string> { "mm", "inch" });
            page.NextRow();
            InsertMargin(page, "Left", Texts.CpdMarginLeft, pageSettings.MarginLeft);
            InsertMargin(page, "Right", Texts.CpdMarginRight, pageSettings.MarginRight);
            InsertMargin(page, "Top", Texts.CpdMarginTop, pageSettings.MarginTop);
            InsertMargin(page, "Bottom", Texts.CpdMarginBottom, pageSettings.MarginBottom);

            InsertHeaderFooter(page, "Header", Texts.CpdHeader, headerFooterSettings.Header);
            InsertHeaderFooter(page, "Footer", Texts.CpdFooter, headerFooterSettings.Footer);

            page.InsertCaptionLabel("PartsLabel", Texts.CpdParts);
            page.SetWidthGroup("CaptionLabels");
            string[] partTexts = new string[] { PdfTexts.PdfSummary, PdfTexts.PdfInfo, PdfTexts.PdfComment, PdfTexts.PdfOverviewGraphic, PdfTexts.PdfTable, PdfTexts.PdfFavorites, PdfTexts.PdfRemarks };
            for (int i = 0; i < partTexts.Length; i++)
            {
                if (i % 3 == 0 && i > 0)
                {
                    page.InsertLabel("Parts" + i + "SpaceLabel", "");
                }
                page.InsertCheckBox("Part" + i + "CheckBox", partTexts[i], (parts & (RecordingPdfPartEnum)(1 << i)) != 0);
            }
            page.NextRow();

            page.InsertCaptionLabel("FileLabel", Texts.CpdFile);
            page.SetWidthGroup("CaptionLabels");
            page.InsertTextBox("FileTextBox", (string)recording.FilePath.ReplaceExtension("pdf"), 40);
            page.Span(2);
            page.InsertButton("FileButton", "...", 4);
            page.AddClickEvent(PageClick);

            page.Stretch();
            return page;
        }

        private void InsertMargin(PageClass page, string side, string caption, float value)
        {
            page.InsertCaptionLabel("Margin" + side + "Label", caption);
            page.InsertTextBox("Margin" + side + "TextBox", value.ToString(), 14);
        }

        private void InsertHeaderFooter(PageClass page, string name, string caption, HeaderFooterPartSettingsClass settings)
        {
            List<string> partTypes = new List<string> { Texts.CpdPartNone, Texts.CpdPartUserGraphic, Texts.CpdPartUserText, Texts.CpdPartPageCaption,
                Texts.CpdPartFileName, Texts.CpdPartStartTime, Texts.CpdPartCurrentDateTime, Texts.CpdPartPageNumber, Texts.CpdPartFirstCommentLine };
            HeaderFooterPartClass[] sides = new HeaderFooterPartClass[] { settings.Left, settings.Middle, settings.Right };
            page.InsertCaptionLabel(name + "Label", caption);
            page.SetWidthGroup("CaptionLabels");
            for (int i = 0; i < 3; i++)
            {
                page.InsertComboListBox<string>(name + sideNames[i] + "ComboBox", (int)sides[i].PartType, 14, partTypes);
            }
            page.InsertCaptionLabel(name + "TextLabel", Texts.CpdUserText);
            page.SetWidthGroup("CaptionLabels");
            page.InsertTextBox(name + "TextBox", settings.Left.UserText ?? "", 40);
            page.Span(3);
        }

        private void PageClick(PageClass sender, PageEventArgs e)
        {
            if (e.Name == "FileButton")
            {
                PathClass filePath = StandardWindows.PromptForSave((PathClass)page.GetText("FileTextBox"), "pdf", Texts.CpdFilter);
                if (!PathClass.IsNullOrEmpty(filePath))
                {
                    page.SetText("FileTextBox", (string)filePath);
                }
            }
        }

        private void ApplySettings()
        {
            pageSettings.Size = (SizeEnum)page.GetSelectedIndex("SizeComboBox");
            orientation = (PdfPageOrientation)page.GetSelectedIndex("OrientationComboBox");
            pageSettings.MarginUnit = (MarginUnitEnum)page.GetSelectedIndex("MarginUnitComboBox");
            float max = PageSettingsClass.GetMaxMarginValue(pageSettings.MarginUnit);
            pageSettings.MarginLeft = GetMargin("Left", max);
            pageSettings.MarginRight = GetMargin("Right", max);
            pageSettings.MarginTop = GetMargin("Top", max);
            pageSettings.MarginBottom = GetMargin("Bottom", max);
            ApplyHeaderFooter("Header", headerFooterSettings.Header);
            ApplyHeaderFooter("Footer", headerFooterSettings.Footer);
            parts = RecordingPdfPartEnum.None;
            for (int i = 0; i < 7; i++)
            {
                if (page.GetChecked("Part" + i + "CheckBox"))
                {
                    parts |= (RecordingPdfPartEnum)(1 << i);
                }
            }

            pageSettings.WriteToApplicationSettings(SectionName, "");
            headerFooterSettings.WriteToApplicationSettings(SectionName, "");
            ApplicationSettings.Ini.WriteEnum("Orientation", orientation);
            ApplicationSettings.Ini.WriteEnum("Parts", parts);
        }

        private float GetMargin(string side, float max)
        {
            double value;
            if (!page.GetText("Margin" + side + "TextBox").TryParseDouble(out value) || value < 0 || value > max)
            {
                page.SetError("Margin" + side + "TextBox", "", string.Format(Texts.CpdMarginError, max));
            }
            return (float)value;
        }

        private void ApplyHeaderFooter(string name, HeaderFooterPartSettingsClass settings)
        {
            HeaderFooterPartClass[] sides = new HeaderFooterPartClass[] { settings.Left, settings.Middle, settings.Right };
            for (int i = 0; i < 3; i++)
            {
                sides[i].PartType = (HeaderFooterPartTypeEnum)page.GetSelectedIndex(name + sideNames[i] + "ComboBox");
                sides[i].UserText = page.GetText(name + "TextBox");
            }
        }

        /// <summary>
        /// Takes the page's choices into the settings and writes the PDF to the target file.
        /// </summary>
        public ResultClass CreatePdf()
        {
            page.ClearAllErrors();
            ApplySettings();
            if (page.HasError())
            {
                return new ResultClass(page.GetErrorMessages());
            }
            PathClass filePath = (PathClass)page.GetText("FileTextBox");

            // Each section gives its pages; every page is drawn below the header and above the
            // footer, whose page numbers need the page count first.
            List<KeyValuePair<string, Action<PdfCanvasClass, PdfPage>>> pages = new List<KeyValuePair<string, Action<PdfCanvasClass, PdfPage>>>();
            using (PdfDocument document = new PdfDocument())
            {
                document.PageSettings.Size = pageSizes[(int)pageSettings.Size];
                document.PageSettings.Orientation = orientation;
                document.DocumentInformation.Title = recording.FilePath.FileNameWithoutExtension;
                document.DocumentInformation.Creator = PdfTexts.PdfCreator;

                PdfPage probe = document.Pages.Add();
                SizeF pageSize = probe.Size;
                float width = pageSize.Width - pageSettings.MarginLeftPixel - pageSettings.MarginRightPixel;
                float height = pageSize.Height - pageSettings.MarginTopPixel - pageSettings.MarginBottomPixel;
                float bodyHeight = height - 2 * HeaderHeight;
                int linesPerPage = Math.Max(1, (int)(bodyHeight / LineHeight));

                if ((parts & (RecordingPdfPartEnum.Summary | RecordingPdfPartEnum.Info)) != 0)
                {
                    AddLinePages(pages, PdfTexts.PdfOverviewRecordingInfo, GetInformationLines(), linesPerPage, width);
                }
                if ((parts & RecordingPdfPartEnum.Comment) != 0)
                {
                    string comment = recording.MetaData.Common.Comment;
                    AddLinePages(pages, PdfTexts.PdfOverviewComment, (string.IsNullOrEmpty(comment) ? PdfTexts.PdfNoComment : comment)
                        .Replace("\r", "").Split('\n').Select(l => new string[] { l }).ToList(), linesPerPage, width);
                }
                if ((parts & RecordingPdfPartEnum.Graph) != 0)
                {
                    pages.Add(new KeyValuePair<string, Action<PdfCanvasClass, PdfPage>>(PdfTexts.PdfOverviewGraphic, (canvas, pdfPage) =>
                    {
                        Font font = new Font("Arial", 7f);
                        float top = pageSettings.MarginTopPixel + HeaderHeight;
                        float graphHeight = bodyHeight * 0.7f;
                        PdfCanvasClass graphCanvas = new PdfCanvasClass(pdfPage.Graphics, font, new Size((int)width, (int)graphHeight), pageSettings.MarginLeftPixel, top);
                        PdfCanvasClass legendCanvas = new PdfCanvasClass(pdfPage.Graphics, font, new Size((int)width, (int)(bodyHeight - graphHeight - 4)), pageSettings.MarginLeftPixel, top + graphHeight + 4);
                        new PdfGraphicClass(graphCanvas, legendCanvas, recording.ViewManager.SelectedView, tracker).DrawGraphic();
                    }));
                }
                if ((parts & RecordingPdfPartEnum.Table) != 0)
                {
                    TableClass table = new TableClass(recording.ViewManager.SelectedView, false);
                    List<string[]> rows = new List<string[]>();
                    rows.Add(Enumerable.Range(0, table.ColumnCount).Select(c => table.GetCaptionAndUnit(c)).ToArray());
                    for (int row = 0; row < table.RowCount; row++)
                    {
                        rows.Add(Enumerable.Range(0, table.ColumnCount).Select(c => table.GetCellAsText(row, c)).ToArray());
                    }
                    AddLinePages(pages, PdfTexts.PdfOverviewTable, rows, linesPerPage, width);
                }
                if ((parts & RecordingPdfPartEnum.Favorites) != 0)
                {
                    AddLinePages(pages, PdfTexts.PdfOverviewFavorites, recording.Favorites.Entries.Select(f => new string[] { f.Name }).ToList(), linesPerPage, width);
                }
                if ((parts & RecordingPdfPartEnum.Remarks) != 0)
                {
                    List<string[]> lines = new List<string[]>();
                    for (int i = 0; i < recording.Remarks.Count; i++)
                    {
                        RemarkClass remark = recording.Remarks[i];
                        lines.Add(new string[] { string.Format("{0} {1}", PdfTexts.PdfDataset, remark.RecordNumber1), remark.Text });
                    }
                    if (lines.Count == 0)
                    {
                        lines.Add(new string[] { PdfTexts.PdfNoRemarks });
                    }
                    AddLinePages(pages, PdfTexts.PdfOverviewRemarks, lines, linesPerPage, width);
                }

                for (int index = 0; index < pages.Count; index++)
                {
                    PdfPage pdfPage = index == 0 ? probe : document.Pages.Add();
                    PdfCanvasClass canvas = new PdfCanvasClass(pdfPage.Graphics, new Font("Arial", 9f), new Size((int)width, (int)height),
                        pageSettings.MarginLeftPixel, pageSettings.MarginTopPixel);
                    DrawHeaderFooter(canvas, headerFooterSettings.Header, 0, pages[index].Key, index, pages.Count);
                    DrawHeaderFooter(canvas, headerFooterSettings.Footer, height - HeaderHeight, pages[index].Key, index, pages.Count);
                    canvas.DrawLine(0, HeaderHeight - 2, width, HeaderHeight - 2);
                    canvas.DrawLine(0, height - HeaderHeight + 2, width, height - HeaderHeight + 2);
                    pages[index].Value(canvas, pdfPage);
                }

                try
                {
                    document.Save((string)filePath);
                }
                catch (Exception exception)
                {
                    ResultClass result = false;
                    result.AssignException(PdfTexts.PdfSaveError, exception);
                    return result;
                }
            }
            return true;
        }

        /// <summary>
        /// Recording, time and channel information, one row per line.
        /// </summary>
        private List<string[]> GetInformationLines()
        {
            RecordingMetaDataClass metaData = recording.MetaData;
            List<string[]> lines = new List<string[]>();
            if ((parts & RecordingPdfPartEnum.Summary) != 0)
            {
                lines.Add(new string[] { PdfTexts.PdfCaption, recording.FilePath.FileName });
                lines.Add(new string[] { PdfTexts.PdfStartTime, metaData.Common.StartTime.Format() });
                lines.Add(new string[] { PdfTexts.PdfDatasets, metaData.Common.RecordCount.ToString() });
                lines.Add(new string[] { "" });
                lines.Add(new string[] { PdfTexts.PdfMeasurementChannel, PdfTexts.PdfMeasuringRange });
                for (int channel = 0; channel < metaData.Common.ChannelCount; channel++)
                {
                    ChannelMetaDataClass channelMetaData = metaData.GetChannel(channel);
                    lines.Add(new string[] { channelMetaData.Name, string.Format("{0} {1}", channelMetaData.MeasuringRange, channelMetaData.Unit) });
                }
            }
            if ((parts & RecordingPdfPartEnum.Info) != 0)
            {
                lines.Add(new string[] { "" });
                lines.Add(new string[] { PdfTexts.PdfInfo });
                lines.AddRange((metaData.Common.Info ?? "").Replace("\r", "").Split('\n').Select(l => new string[] { l }));
            }
            return lines;
        }

        /// <summary>
        /// Adds as many pages as the rows need; the columns share the width equally.
        /// </summary>
        private void AddLinePages(List<KeyValuePair<string, Action<PdfCanvasClass, PdfPage>>> pages, string caption, List<string[]> lines, int linesPerPage, float width)
        {
            for (int first = 0; first == 0 || first < lines.Count; first += linesPerPage)
            {
                List<string[]> pageLines = lines.Skip(first).Take(linesPerPage).ToList();
                pages.Add(new KeyValuePair<string, Action<PdfCanvasClass, PdfPage>>(caption, (canvas, pdfPage) =>
                {
                    canvas.TextAlignment = AlignmentEnum.LeftTop;
                    for (int line = 0; line < pageLines.Count; line++)
                    {
                        float columnWidth = width / Math.Max(2, pageLines[line].Length);
                        for (int column = 0; column < pageLines[line].Length; column++)
                        {
                            canvas.DrawText(column * columnWidth, HeaderHeight + line * LineHeight, pageLines[line].Length == 1 ? width : columnWidth, LineHeight, pageLines[line][column]);
                        }
                    }
                }));
            }
        }

        private void DrawHeaderFooter(PdfCanvasClass canvas, HeaderFooterPartSettingsClass settings, float top, string caption, int pageIndex, int pageCount)
        {
            HeaderFooterPartClass[] sides = new HeaderFooterPartClass[] { settings.Left, settings.Middle, settings.Right };
            AlignmentEnum[] alignments = new AlignmentEnum[] { AlignmentEnum.Left | AlignmentEnum.VerticalCenter, AlignmentEnum.Center | AlignmentEnum.VerticalCenter, AlignmentEnum.RightCenter };
            float width = canvas.Width / 3;
            for (int i = 0; i < 3; i++)
            {
                string text = "";
                switch (sides[i].PartType)
                {
                    case HeaderFooterPartTypeEnum.UserGraphic:
                        sides[i].LoadUserGraphic();
                        Image image = sides[i].UserGraphicImage;
                        if (image != null)
                        {
                            float imageHeight = HeaderHeight - 6;
                            float imageWidth = Math.Min(width, imageHeight * image.Width / image.Height);
                            float left = i * width + (i == 0 ? 0 : i == 1 ? (width - imageWidth) / 2 : width - imageWidth);
                            canvas.DrawBitmap(image, left, top + 2, imageWidth, imageHeight);
                        }
                        break;
                    case HeaderFooterPartTypeEnum.UserText:
                        text = sides[i].UserText;
                        break;
                    case HeaderFooterPartTypeEnum.PageCaption:
                        text = caption;
                        break;
                    case HeaderFooterPartTypeEnum.FileName:
                        text = recording.FilePath.FileName;
                        break;
                    case HeaderFooterPartTypeEnum.StartTime:
                        text = recording.MetaData.Common.StartTime.Format();
                        break;
                    case HeaderFooterPartTypeEnum.CurrentDateTime:
                        text = DateTime.Now.Format();
                        break;
                    case HeaderFooterPartTypeEnum.PageNumber:
                        text = string.Format(PdfTexts.PdfPage, pageIndex + 1, pageCount);
                        break;
                    case HeaderFooterPartTypeEnum.FirstCommentLine:
                        text = (recording.MetaData.Common.Comment ?? "").Split('\n')[0].Trim();
                        break;
                }
                if (!string.IsNullOrEmpty(text))
                {
                    canvas.TextAlignment = alignments[i];
                    canvas.DrawText(i * width, top, width, HeaderHeight, text);
                }
            }
        }

        private void FooterButtonClick(FooterClass sender, FooterEventArgs e)
        {
            if (e.Button == FooterButtonEnum.Ok)
            {
                ResultClass result = CreatePdf();
                if (!result)
                {
                    e.CloseDialog = false;
                    if (page.HasError())
                    {
                        BaseDialog.PageBox.ShowErrorMessages();
                    }
                    else
                    {
                        StandardWindows.ShowResultMessage(result);
                    }
                }
                else
                {
                    BaseDialog.CloseModal(MessageResultEnum.Ok);
                }
            }
        }

        public MessageResultEnum ShowModal()
        {
            return BaseDialog.ShowModal();
        }
    }
}
