using System.Collections.Generic;
using MelriNo.Forms;
using MelriNo.Recording;
using Texts = MelriNo.Recording.Forms.Texts;
using Icons = MelriNo.Recording.Forms.Icons;

namespace MelriNo.Io.Forms
{
    /// <summary>
    /// Modeless dialog over the favourites (FavoritesClass) of a recording: stores the recording's
    /// first view under a name, deletes favourites, and leaves the favourite to apply in Entry,
    /// which the owner polls, applies to its view and sets back to null.
    /// </summary>
    public class FavoritesManagerDialogClass : ManagedDialogClass
    {
        private RecordingClass recording;
        private PageClass page;

        public FavoritesManagerDialogClass(string name, RecordingClass recording)
            : base(name)
        {
            BaseDialog.Header.Caption = Texts.FmdCaption;
            BaseDialog.Header.Icon = Icons.Favorites_32;

            page = new PageClass("FavoritesPage", "", 2);
            page.InsertCaptionLabel("FavoritesLabel", Texts.FmdFavorites);
            page.Span(2);
            page.InsertListBox<FavoritesClass.EntryClass>("FavoritesListBox", 40, 10, null, false);
            page.AddDoubleClickEvent(ApplyClick);
            page.Span(2);
            page.InsertButton("ApplyButton", Texts.FmdApply, 20);
            page.AddClickEvent(ApplyClick);
            page.InsertButton("DeleteButton", Texts.FmdDelete, 20);
            page.AddClickEvent(DeleteClick);
            page.InsertTextBox("NameTextBox", "", 30);
            page.SetMaxInputLength("NameTextBox", FavoritesClass.MaxNameLength);
            page.InsertButton("AddButton", Texts.FmdAdd, 20);
            page.AddClickEvent(AddClick);
            BaseDialog.PageBox.Add(page);

            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Close);

            Refresh(recording);
        }

        /// <summary>
        /// The favourite chosen to be applied, or null.
        /// </summary>
        public FavoritesClass.EntryClass Entry { get; set; }

        /// <summary>
        /// Shows the favourites of another (or the same) recording.
        /// </summary>
        public void Refresh(RecordingClass recording)
        {
            this.recording = recording;
            Entry = null;
            List<FavoritesClass.EntryClass> entries = new List<FavoritesClass.EntryClass>();
            if (recording != null)
            {
                entries.AddRange(recording.Favorites.Entries);
            }
            page.SetListItems<FavoritesClass.EntryClass>("FavoritesListBox", entries);
        }

        private void ApplyClick(PageClass sender, PageEventArgs e)
        {
            FavoritesClass.EntryClass entry = page.GetSelectedItem<FavoritesClass.EntryClass>("FavoritesListBox");
            if (entry != null)
            {
                Entry = entry;
            }
        }

        private void DeleteClick(PageClass sender, PageEventArgs e)
        {
            FavoritesClass.EntryClass entry = page.GetSelectedItem<FavoritesClass.EntryClass>("FavoritesListBox");
            if (entry != null && recording != null)
            {
                recording.Favorites.Remove(entry.Number);
                Refresh(recording);
            }
        }

        private void AddClick(PageClass sender, PageEventArgs e)
        {
            if (recording == null)
            {
                return;
            }
            page.ClearAllErrors();
            string name = page.GetText("NameTextBox").Trim();
            if (!Validator.ValidateInputLength(name, FavoritesClass.MinNameLength, FavoritesClass.MaxNameLength))
            {
                page.SetError("NameTextBox", "", Texts.FmdNameError);
                BaseDialog.PageBox.ShowErrorMessages();
                return;
            }
            recording.Favorites.Add(name, recording.ViewManager[0].GetMemoryStream());
            page.SetText("NameTextBox", "");
            Refresh(recording);
        }
    }
}
