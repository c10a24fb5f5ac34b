/*
 * Runs the application's message loop across several MainForm windows rather than a single main
 * form. The constructor sets up visual styles and opens the first window, and each window it
 * creates is tracked in a list and hooked to FormClosed. Closing a window removes it and renumbers
 * the rest, and closing the last one ends the loop. Other windows can take a document over from a
 * sibling window, and new command-line arguments are sent to the first window.
 */
using MelriNo.Document;
using MelriNo.Io;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MelriNo.HmgWin
{
    public class HmgWinContextClass : ApplicationContext
    {
        private List<MainForm> mainForms = new List<MainForm>();

        public HmgWinContextClass()
        {
            Application.EnableVisualStyles();
            // Both settings have to be applied before any window exists, so they come before
            // CreateNewMainForm; WinForms throws once a window has been created.
            Application.SetCompatibleTextRenderingDefault(false);

            CreateNewMainForm();
        }

        private void OnFormClosed(object sender, EventArgs e)
        {
            if (sender is MainForm)
            {
                mainForms.Remove(sender as MainForm);

                if (mainForms.Count == 0)
                {
                    // With no windows left, ExitThread ends the message loop that this context
                    // keeps alive.
                    ExitThread();
                }
                else
                {
                    // Keeps instance numbers equal to list positions: closing window 1 of 0, 1, 2
                    // makes the former window 2 number 1.
                    UpdateMainFormInstanceNumbers();
                }
            }
        }

        private void UpdateMainFormInstanceNumbers()
        {
            for (int formIndex = 0; formIndex < mainForms.Count; formIndex++)
            {
                mainForms[formIndex].SetInstanceNumber(formIndex);
            }
        }
       
        public void SetNewArgs(string[] args)
        {
            if ((args.Length > 0) &&
                (mainForms.Count > 0))
            {
                // With two or more arguments the second one is used, otherwise the first; only the
                // first window opens the file.
                if (args.Length > 1)
                {
                    mainForms[0].OpenFile((PathClass)args[1]);
                }
                else
                {
                    mainForms[0].OpenFile((PathClass)args[0]);
                }
            }
        }

        public void CreateNewMainForm()
        {
            // The count taken before Add becomes the new window's index in the list, which matches
            // the numbering in UpdateMainFormInstanceNumbers.
            MainForm mainForm = new MainForm(this, mainForms.Count);

            mainForm.FormClosed += OnFormClosed;
            mainForms.Add(mainForm);
            mainForm.Show();
        }

        public IDocument GetOpenedDocument(MainForm sender, PathClass filePath)
        {
            // The sender's own manager is skipped, and null is returned when no other window has
            // the path open.
            foreach (MainForm mainForm in mainForms)
            {
                if (sender != mainForm)
                {
                    DocumentManagerClass documentManager = (DocumentManagerClass)mainForm.DocumentManager;

                    if (documentManager.DocumentExists(filePath))
                    {
                        IDocument document = documentManager[documentManager.IndexOf(filePath)];
                        // The document is taken out of the other window's manager before it is
                        // returned, so only the caller's window holds it afterwards.
                        documentManager.RemoveDocument(document);

                        return document;
                    }
                }
            }

            return null;
        }
    }
}
