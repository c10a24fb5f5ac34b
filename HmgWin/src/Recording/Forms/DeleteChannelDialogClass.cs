/*
 * Lets the user tick channels of the recording and deletes them when the dialog closes after Ok.
 * The checked list is built from the view's channels, and each item keeps its caption and channel
 * index. Ok checks that not every channel is ticked, sets deleteChannelsAfterClosing and closes
 * the dialog. The Closing handler deletes the channels only when that flag is set.
 */
using System.Collections.Generic;
using MelriNo.Forms;
using MelriNo.HmgWin.Properties;
using MelriNo.Recording.View;
using MelriNo.Recording;

namespace MelriNo.HmgWin.Recording.Forms
{
    public class DeleteChannelDialogClass : ManagedDialogClass
    {
        private RecordingViewClass recordingView;
        private PageClass page;
        /// <summary>
        /// Set only by a successful Ok. Any other way of closing leaves it false, so nothing is
        /// deleted.
        /// </summary>
        private bool deleteChannelsAfterClosing;

        public DeleteChannelDialogClass(string name, RecordingViewClass recordingView)
            : base(name)
        {
            this.recordingView = recordingView;
            
            BaseDialog.Header.Caption = Texts.DcdCaption;
            BaseDialog.Header.Icon = Resources.DeleteChannel_32;

            BaseDialog.Closing += OnClosing;

            page = CreatePage();
            BaseDialog.PageBox.Add(page);

            BaseDialog.Footer.InsertMessageButtons(MessageButtonsEnum.Ok);
            BaseDialog.Footer.ButtonClick += new FooterEventHandler(FooterButtonClick);

            deleteChannelsAfterClosing = false;
        }

        private void OnClosing(DialogClass sender, DialogCancelEventArgs e)
        {
            if (deleteChannelsAfterClosing)
            {
                IList<DeleteChannelItemClass> channels = page.GetCheckedItems<DeleteChannelItemClass>("ChannelListCheckedListBox");

                List<int> channelsToRemove = new List<int>();

                // Walks the checked items backwards, so DeleteChannels receives their numbers in
                // the reverse of the list's order.
                for (int i = channels.Count - 1; i >= 0; i--)
                {
                    channelsToRemove.Add(channels[i].ChannelNumber);
                }

                recordingView.Recording.DeleteChannels(channelsToRemove);
            }
        }

        private void FooterButtonClick(FooterClass sender, FooterEventArgs e)
        {
            // Reset on every click, so a failed Ok cannot leave a stale true behind.
            deleteChannelsAfterClosing = false;
            if (e.Button == FooterButtonEnum.Ok)
            {
                ValidateData();

                if (BaseDialog.PageBox.HasError())
                {
                    BaseDialog.PageBox.ShowErrorMessages();
                    // Keeps the dialog open so the user can change the selection.
                    e.CloseDialog = false;
                }
                else
                {
                    deleteChannelsAfterClosing = true;
                    BaseDialog.CloseModal(MessageResultEnum.Ok);
                }                
            }
        }

        private void ValidateData()
        {
            page.ClearAllErrors();
            // Ticking every channel is an error, so at least one channel always remains. Ticking
            // none is not an error.
            if (page.GetCheckedItems<DeleteChannelItemClass>("ChannelListCheckedListBox").Count == recordingView.Common.MetaData.ChannelCount)
            {
                page.SetError("ChannelListCheckedListBox", "", Texts.DcdDeleteChannelError);
            }
        }

        private PageClass CreatePage()
        {
            PageClass page = new PageClass("ChannelFilterPage", "", 2);

            page.InsertCaptionLabel("ChannelLabel", Texts.DcdChannels);
            page.SetWidthGroup("CaptionLabels");

            List<DeleteChannelItemClass> items = new List<DeleteChannelItemClass>();
            for (int i = 0; i < recordingView.Common.MetaData.ChannelCount; i++)
            {
                ChannelViewClass channelView = recordingView.GetChannel(i);
                // The item keeps index i, so the number later handed to DeleteChannels is the
                // channel's position at the time the page was built.
                items.Add(new DeleteChannelItemClass(channelView.Caption, i));
            }
            page.InsertCheckedListBox<DeleteChannelItemClass>("ChannelListCheckedListBox", 20, 8, items);

            page.Stretch();
            return page;
        }

        public MessageResultEnum ShowModal()
        {
            return BaseDialog.ShowModal();
        }

        private class DeleteChannelItemClass
        {
            public DeleteChannelItemClass(string caption, int channelNumber)
            {
                Caption = caption;
                ChannelNumber = channelNumber;
            }

            public string Caption { get; private set; }

            public int ChannelNumber { get; private set; }

            /// <summary>
            /// Returns only the caption, so that is the text an item yields when turned into a
            /// string.
            /// </summary>
            public override string ToString()
            {
                return Caption;
            }
        }
    }

}
