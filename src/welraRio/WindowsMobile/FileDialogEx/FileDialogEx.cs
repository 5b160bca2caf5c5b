/*
 * A file open or save dialog set through plain properties. It wraps the Windows Forms dialogs and
 * takes a bare pattern such as "*.jpg" as its filter. The save mode never asks about overwriting:
 * the callers check for an existing file themselves.
 */
using System.Windows.Forms;

namespace welraRio.WindowsMobile.FileDialogEx
{
    public enum FileDialogExMode { FileOpenDialog, FileSaveDialog }

    public class FileDialogEx
    {
        private FileDialogExMode FDialogMode;
        private string FText;
        private string FFilter;
        private string FFileName;

        public FileDialogExMode DialogMode { get { return FDialogMode; } set { FDialogMode = value; } }
        public string Text { get { return FText; } set { FText = value; } }
        public string Filter { get { return FFilter; } set { FFilter = value; } }
        public string FileName { get { return FFileName; } set { FFileName = value; } }

        public DialogResult ShowDialog()
        {
            FileDialog LDialog;
            if (FDialogMode == FileDialogExMode.FileSaveDialog)
            {
                SaveFileDialog LSaveDialog = new SaveFileDialog();
                LSaveDialog.OverwritePrompt = false;
                LDialog = LSaveDialog;
            }
            else
            {
                LDialog = new OpenFileDialog();
            }

            using (LDialog)
            {
                LDialog.Title = FText;
                LDialog.Filter = FFilter + "|" + FFilter;
                LDialog.FileName = FFileName;
                DialogResult LResult = LDialog.ShowDialog();
                FFileName = LDialog.FileName;
                return LResult;
            }
        }
    }
}
