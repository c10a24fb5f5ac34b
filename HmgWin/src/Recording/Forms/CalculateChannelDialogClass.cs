/*
 * Lets the user define a new channel from a formula, add it to the open recording on trial, and
 * then keep or discard it. Calculate validates the page, removes any channel this dialog added
 * earlier, appends a new channel with the entered id, name, colour, range, unit and decimals, and
 * fills it from the formula. Ok is enabled only after a valid calculation and is disabled again
 * when page text changes. Ok writes a remark for the added channel and Cancel deletes it.
 * ChannelAdded and InvalidValues carry state between clicks, and each branch finds the trial
 * channel as the last channel, at ChannelCount - 1.
 */
using MelriNo.Forms;
using MelriNo.HmgWin.Recording;
using MelriNo.HmgWin.Properties;
using MelriNo.Recording;
using MelriNo.Recording.View;
using MelriNo.Recording.Presentation;
using System.Collections.Generic;
using System;

namespace MelriNo.HmgWin.Recording.Forms
{
    public class CalculateChannelDialogClass : ManagedDialogClass
    {
        private PageClass page;
        private RecordingViewClass recordingView;
        private GraphicClass graphic;
        private List<string> decimalsList;

        /// <summary>
        /// Created once from the recording. Each Calculate click loads the current formula into it
        /// with Initialize, CheckFormula validates that formula, and Calculate fills the added
        /// channel's data.
        /// </summary>
        private CalculateChannelClass calcChannel;

        /// <summary>
        /// True while a channel added by Calculate is still in the recording and has not been
        /// finalized by Ok. Calculate and Cancel use it to decide whether to delete that channel
        /// first.
        /// </summary>
        private bool ChannelAdded { get; set; }

        /// <summary>
        /// Holds the negated return of Calculate. When true, Ok appends a note about invalid values
        /// to the remark, and Calculate shows a message.
        /// </summary>
        private bool InvalidValues { get; set; }

        public CalculateChannelDialogClass(string name, RecordingViewClass recordingView, GraphicClass graphic)
            : base(name)
        {
            // Must be assigned before CreatePage runs, because the colour box takes its default
            // from the recording's channel count.
            this.recordingView = recordingView;
            this.graphic = graphic;

            BaseDialog.Header.Caption = Texts.CalcChannelCaption;
            BaseDialog.Header.Icon = Resources.Calculate_32;

            // Item n reads as n decimal places, so the selected index is used directly as the
            // decimal count.
            decimalsList = new List<string>();
            decimalsList.Add("0 (0)"); 
            decimalsList.Add("1 (0.0)"); 
            decimalsList.Add("2 (0.00)");
            decimalsList.Add("3 (0.000)");
            decimalsList.Add("4 (0.0000)"); 
            decimalsList.Add("5 (0.00000)"); 
            decimalsList.Add("6 (0.000000)"); 
            decimalsList.Add("7 (0.0000000)"); 
            decimalsList.Add("8 (0.00000000)");

            page = CreatePage();
            BaseDialog.PageBox.Add(page);

            // Footer slots 3 to 6 carry Ok, Calculate, Cancel and Help. FooterButtonClick
            // dispatches on these slot numbers, so the two must stay in step.
            BaseDialog.Footer.InsertApplicationSpecificButton(Texts.CalcChannelOk, FooterButtonEnum.Button3);
            BaseDialog.Footer.InsertApplicationSpecificButton(Texts.CalcChannelCalculate, FooterButtonEnum.Button4);
            BaseDialog.Footer.InsertApplicationSpecificButton(Texts.CalcChannelCancel, FooterButtonEnum.Button5);
            BaseDialog.Footer.InsertApplicationSpecificButton(Texts.CalcChannelHelp, FooterButtonEnum.Button6);
            BaseDialog.Footer.ButtonClick += new FooterEventHandler(FooterButtonClick);
            // Ok starts disabled, so nothing can be accepted until Calculate has validated the
            // input and added a channel.
            BaseDialog.Footer.SetEnabled(FooterButtonEnum.Button3, false);


            calcChannel = new CalculateChannelClass(recordingView.Recording);

            ChannelAdded = false;
        }

        /// <summary>
        /// Called only from Calculate after ValidateData has succeeded, so both range texts have
        /// already passed the float check and lower is not above upper.
        /// </summary>
        private RangeStruct GetRange()
        {
            double lowerRange = 0.0;
            double upperRange = 1.0;

            ParseExtensions.TryParseDouble(page.GetText("LowerRangeTextBox"), out lowerRange);
            ParseExtensions.TryParseDouble(page.GetText("UpperRangeTextBox"), out upperRange);

            return new RangeStruct(lowerRange, upperRange);
        }

        private void FooterButtonClick(FooterClass sender, FooterEventArgs e)
        {
            switch (e.Button)
            {
                case FooterButtonEnum.Button3: //Ok
                    {
                        // only create remark if channel has been added
                        if (ChannelAdded)
                        {
                            // The formula in the box matches the calculated channel, because
                            // FormulaChanged disables Ok whenever text changes, until Calculate
                            // runs again.
                            string remarkText = String.Format(Texts.CcdInfoCalcChannel, page.GetText("FormulaTextBox"));
                            if (InvalidValues)
                            {
                                remarkText += " " + Texts.CcdInfoCalcChannelInvalidValues;
                            }
                            // The trial channel is the last one, so ChannelCount - 1 addresses it.
                            // FinishChannelAdded attaches the remark to it.
                            recordingView.Recording.FinishChannelAdded(recordingView.Recording.MetaData.Common.ChannelCount - 1, remarkText);
                        }

                        graphic.Refresh();
                        this.BaseDialog.CloseModal(MessageResultEnum.Ok);
                    }
                    break;
                case FooterButtonEnum.Button4: //calculate
                    {
                        // if channel has been added before, delete it
                        if (ChannelAdded)
                        {
                            // Cleared before deleting, so that if validation below fails, the
                            // dialog no longer refers to a channel that is gone.
                            ChannelAdded = false;
                            recordingView.Recording.DeleteChannel(recordingView.Recording.MetaData.Common.ChannelCount - 1);
                            graphic.Refresh();
                        }

                        // Initialize runs before ValidateData, which calls CheckFormula on the
                        // same calcChannel.
                        calcChannel.Initialize(page.GetText("FormulaTextBox"));

                        // validate lower range, upper range, decimals, id
                        bool dataValid = ValidateData();
                        // Ok follows the validation result. For example, an id of "ln" leaves Ok
                        // disabled and adds no channel.
                        sender.SetEnabled(FooterButtonEnum.Button3, dataValid);

                        if (dataValid)
                        {
                            // AddChannel appends, so the new channel becomes index ChannelCount -
                            // 1. The next line and the later Ok or Cancel rely on that position.
                            recordingView.Recording.AddChannel(GetId(), GetName(), GetColor(), GetRange(), GetUnit(), GetDecimals());
                            // Calculate writes into the new channel's data within its measuring
                            // range. A false result means some values were invalid, but the
                            // channel is still kept and ChannelAdded is still set.
                            InvalidValues = !calcChannel.Calculate(recordingView.Recording.Data.GetChannel(recordingView.Recording.MetaData.Common.ChannelCount - 1), recordingView.Recording.MetaData.GetChannel(recordingView.Recording.MetaData.Common.ChannelCount - 1).MeasuringRange);
                            ChannelAdded = true;
                            graphic.Refresh();
                        

                            // show message, if values are invalid
                            if (InvalidValues)
                            {
                                StandardWindows.ShowResultMessage(new ResultClass(Texts.CalcChannelErrorInvalidValue));
                            }
                        }
                    } break;
                case FooterButtonEnum.Button5: //Cancel
                    {
                        // if channel has been added before, delete it
                        if (ChannelAdded)
                        {
                            recordingView.Recording.DeleteChannel(recordingView.MetaData.Common.ChannelCount - 1);
                            graphic.Refresh();
                        }

                        this.BaseDialog.CloseModal(MessageResultEnum.Cancel);
                    } break;
                // Reached for any other footer button, which here is the Help slot.
                default: //Help
                    {
                        // An open help dialog is reused by its name rather than a second one being
                        // opened.
                        if (MelriNo.Forms.DialogManager.IsOpen("FormulaHelpDialog"))
                        {
                            MelriNo.Forms.DialogManager.Show("FormulaHelpDialog");
                        }
                        else
                        {
                            new CalculateChannelHelpDialogClass("FormulaHelpDialog").Show();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// The combo index equals the decimal count. For example, index 3 ("3 (0.000)") gives 3.
        /// </summary>
        private int GetDecimals()
        {
            return page.GetSelectedIndex("DecimalsComboListBox");
        }

        private string GetUnit()
        {
            return page.GetText("UnitTextBox");
        }

        private PageClass CreatePage()
        {
            PageClass page = new PageClass("CalculateChannelPage", string.Empty, 4);

            page.InsertLabel(string.Empty, Texts.CalcChannelFormular);
            page.InsertTextBox("FormulaTextBox", string.Empty, 20);
            // Registered right after the formula box is inserted. FormulaChanged disables Ok, so
            // changed input must be calculated again before it can be accepted.
            page.AddTextChangedEvent(new PageEventHandler(FormulaChanged));
            page.Stretch();

            page.InsertLabel(string.Empty, Texts.CalcChannelLowerRange);
            page.InsertTextBox("LowerRangeTextBox", string.Empty, 20);

            page.InsertLabel(string.Empty, Texts.CalcChannelUpperRange);
            page.InsertTextBox("UpperRangeTextBox", string.Empty, 20);

            page.InsertLabel(string.Empty, Texts.CalcChannelUnit);
            page.InsertTextBox("UnitTextBox", string.Empty, 20);

            page.InsertLabel(string.Empty, Texts.CalcChannelDecimals);
            page.InsertComboListBox<string>("DecimalsComboListBox", 0, 20, decimalsList); ;

            page.InsertLabel(string.Empty, Texts.CalcChannelId);
            page.InsertTextBox("IdTextBox", string.Empty, 20);

            page.InsertLabel(string.Empty, Texts.CalcChannelName);
            page.InsertTextBox("NameTextBox", string.Empty, 20);

            page.InsertLabel(string.Empty, Texts.CalcChannelColor);
            // The default colour is picked for index ChannelCount, which is the position the new
            // channel will take.
            page.InsertColorComboBox("ChannelColorComboBox", RecordingUtilities.GetDefaultChannelColor(recordingView.Recording.MetaData.Common.ChannelCount), 20);
  
            return page;
        }

        private void FormulaChanged(PageClass sender, PageEventArgs e)
        {
            BaseDialog.Footer.SetEnabled(FooterButtonEnum.Button3, false);
        }

        public MessageResultEnum ShowModal()
        {
            return BaseDialog.ShowModal();
        }

        /// <summary>
        /// Validates the entered data.
        /// </summary>
        /// <returns>Returns true if the entered data is valid, otherwise false.</returns>
        public bool ValidateData()
        {
            // Errors from an earlier validation are cleared first, because the result is read back
            // from page.HasError() at the end.
            page.ClearAllErrors();
            string formula = page.GetText("FormulaTextBox");
            // The formula length must be 0 to 127 characters. CheckFormula runs only when the
            // length check has passed.
            ResultClass result = Validator.ValidateInputLength(formula, 0, 127);
            page.SetError("FormulaTextBox", "", result.ErrorMessage);
            if (result)
            {
                result = calcChannel.CheckFormula(formula);
                if (!result)
                {
                    page.SetError("FormulaTextBox", "", result.ErrorMessage);
                }
            }

            // The unit may be empty and at most 13 characters long. The name below needs 1 to 31
            // characters.
            result = Validator.ValidateInputLength(page.GetText("UnitTextBox"), 0, 13);
            page.SetError("UnitTextBox", "", result.ErrorMessage);


            ValidateId(page);


            result = Validator.ValidateInputLength(GetName(), 1, 31);
            page.SetError("NameTextBox", "", result.ErrorMessage);

            // The decimals control is passed by name, because the range bounds depend on the
            // selected decimal count.
            ValidateRange(page, "LowerRangeTextBox", "UpperRangeTextBox", "DecimalsComboListBox");

            // Every field is checked even after an earlier one fails, so all errors show at once.
            // The return value is only whether any error remains on the page.
            return !page.HasError();
        }

        /// <summary>
        /// Validates the input of the id. 
        /// </summary>
        private void ValidateId(PageClass page)
        {
            // Three checks run in turn, each only if the previous one passed: the length is 1 to
            // 7, the id holds only ASCII letters and digits, and it is not one of the five names
            // listed below.
            string id = GetId();
            // id length [1;7]
            ResultClass result = Validator.ValidateInputLength(id, 1, 7);

            page.SetError("IdTextBox", "", result.ErrorMessage);

            if (result)
            {
                //regular expression which return false if the id contains a character not in the alphabet
                System.Text.RegularExpressions.Regex regEx = new System.Text.RegularExpressions.Regex("^[A-Za-z0-9]+$");
                // The anchored pattern rejects any character outside ASCII letters and digits. For
                // example, "T_1" and "Tä" fail, while "T1" passes.
                if (!regEx.IsMatch(id))
                {
                    result.ErrorMessage = Texts.CcdValidateIdError1;
                }

                page.SetError("IdTextBox", "", result.ErrorMessage);
            }

            if (result)
            {
                // The comparison is exact and case-sensitive, so "log" is rejected but "Log" and
                // "log2" pass.
                if (id == "sqrt" || id == "sqr" || id == "ln" || id == "log" || id == "abs")
                {
                    result.ErrorMessage = Texts.CcdValidateIdError2;
                }

                page.SetError("IdTextBox", "", result.ErrorMessage);
            }
        }

        /// <summary>
        /// Validates the input of the lower and upper range.
        /// </summary>
        private void ValidateRange(PageClass page, string lowerName, string upperName, string decimalsName)
        {
            int decimals = page.GetSelectedIndex(decimalsName);

            string lowerRange = page.GetText(lowerName);
            ResultClass result = Validator.ValidateFloatInput(lowerRange, (-9999999999L).ToDouble(decimals), 9999999999L.ToDouble(decimals));
            page.SetError(lowerName, "", result.ErrorMessage);

            string upperRange = page.GetText(upperName);
            ResultClass upperResult = Validator.ValidateFloatInput(upperRange, (-9999999999L).ToDouble(decimals), 9999999999L.ToDouble(decimals));
            page.SetError(upperName, "", upperResult.ErrorMessage);

            // The order check runs only when both texts have passed as valid numbers.
            if (result && upperResult)
            {
                double lowerDouble = lowerRange.ParseDouble();
                double upperDouble = upperRange.ParseDouble();

                // Equal bounds pass. For example, lower 5 and upper 2 put the error on the upper
                // box, while lower 2 and upper 2 raise no error.
                if (lowerDouble > upperDouble)
                {
                    page.SetError(upperName, "", Texts.CalcChannelRangeErrorUpperSmallerLower);
                }
            }
        }

        private string GetId() 
        {
            return page.GetText("IdTextBox");
        }

        private string GetName()
        {
            return page.GetText("NameTextBox");
        }

        private uint GetColor()
        {
            return page.GetSelectedColorAsUint32("ChannelColorComboBox");
        }
    }
}
