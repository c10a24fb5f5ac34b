using System.Collections.Generic;
using MelriNo.Forms;
using MelriNo.Recording.View;

namespace MelriNo.Recording.Forms
{
    /// <summary>
    /// Dialog for the scaling settings (value scaling, time scaling, grid, common scale). The
    /// choices are written to the given configuration on Ok; the caller then scales the view with
    /// it.
    /// </summary>
    public class ScaleSettingsDialogClass : ManagedDialogClass
    {
        private RecordingViewClass recordingView;
        private RecordingViewConfigurationClass configuration;
        private PageClass page;

        public ScaleSettingsDialogClass(string name, RecordingViewClass recordingView, RecordingViewConfigurationClass configuration)
            : base(name)
        {
            this.recordingView = recordingView;
            this.configuration = configuration;

            BaseDialog.Header.Caption = Texts.SsdCaption;
            BaseDialog.Header.Icon = Icons.Scale_32;

            page = CreatePage();
            BaseDialog.PageBox.Add(page);

            BaseDialog.Footer.InsertMessageButtons(MessageButtonsEnum.OkCancel);
            BaseDialog.Footer.ButtonClick += new FooterEventHandler(FooterButtonClick);
        }

        private PageClass CreatePage()
        {
            PageClass page = new PageClass("ScaleSettingsPage", "", 2);

            // The list positions are the numbers of the Vs*, Ts*, Gd* and Cm* constants.
            page.InsertCaptionLabel("ValueScalingLabel", Texts.SsdValueScaling);
            page.SetWidthGroup("CaptionLabels");
            page.InsertComboListBox<string>("ValueScalingComboBox", configuration.ValueScaling, 30,
                new List<string> { Texts.SsdNone, Texts.SsdFit, Texts.SsdMax });

            page.InsertCaptionLabel("TimeScalingLabel", Texts.SsdTimeScaling);
            page.SetWidthGroup("CaptionLabels");
            page.InsertComboListBox<string>("TimeScalingComboBox", configuration.TimeScaling, 30,
                new List<string> { Texts.SsdNone, Texts.SsdFit });

            page.InsertCaptionLabel("GridLabel", Texts.SsdGrid);
            page.SetWidthGroup("CaptionLabels");
            page.InsertComboListBox<string>("GridComboBox", configuration.Grid, 30,
                new List<string> { Texts.SsdNone, Texts.SsdFine, Texts.SsdRoughly });

            page.InsertCaptionLabel("CommonModeLabel", Texts.SsdCommonMode);
            page.SetWidthGroup("CaptionLabels");
            page.InsertComboListBox<string>("CommonModeComboBox", configuration.CommonMode, 30,
                new List<string> { Texts.SsdSeparate, Texts.SsdAllByRange, Texts.SsdAllByUnit, Texts.SsdVisibleByRange, Texts.SsdVisibleByUnit });

            page.Stretch();
            return page;
        }

        private void FooterButtonClick(FooterClass sender, FooterEventArgs e)
        {
            if (e.Button == FooterButtonEnum.Ok)
            {
                configuration.ValueScaling = page.GetSelectedIndex("ValueScalingComboBox");
                configuration.TimeScaling = page.GetSelectedIndex("TimeScalingComboBox");
                configuration.Grid = page.GetSelectedIndex("GridComboBox");
                configuration.CommonMode = page.GetSelectedIndex("CommonModeComboBox");
            }
        }

        public MessageResultEnum ShowModal()
        {
            return BaseDialog.ShowModal();
        }
    }
}
