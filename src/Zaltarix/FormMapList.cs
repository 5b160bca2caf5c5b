/*
 * Runs a dialog that lists the stored maps of a shared TMapList in a data grid and lets the user
 * add, remove, recalibrate, import and export them, or pick one and close with OK. The caller must
 * assign Maps before the form is used, because every handler reads FMaps and the Maps setter binds
 * it to the grid. After each change the handlers save FMaps, rebind the grid and call
 * SetComponents, so the menu state follows the current selection. SelectedItem turns the grid's
 * current row into a map item and drives most actions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Imaging;

namespace Zaltarix
{
    public partial class FormMapList : Form
    {
        /// <summary>
        /// Message texts and file-dialog filters; String.Format fills each {0} placeholder with a
        /// map name or a package path.
        /// </summary>
        private string cDeleteMessage = "Delete map {0}?";
        private string cMapSizeError = "Image is too big.";
        private string cFileExists = "File '{0}' exists.";
        private string cAddOpenDialogTitle = "Map file";
        private string cImpExpDialogTitle = "Package file";
        private string cMapFileType = "*.jpg";
        private string cDapFileType = "*.dap";
        public FormMapList()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Sets the table style's MappingName to the list's type name, then binds the list to the
        /// grid. A DataGrid applies a table style only when that name matches the bound list type,
        /// and picks it when the source is set, so without it the Order, Callibrated and Name column
        /// layout would not be used.
        /// </summary>
        public TMapList Maps
        {
            set
            {
                FMaps = value;
                DataGridMaps.TableStyles[0].MappingName = FMaps.GetType().Name;
                DataGridMaps.DataSource = FMaps;
            }
            get
            {
                return FMaps;
            }
        }

        /// <summary>
        /// Reloads the list from storage, writes it straight back and rebinds the grid.
        /// </summary>
        private void buttonRefresh_Click(object sender, EventArgs e)
        {
            FMaps.Load();
            FMaps.Save();
            DataGridMaps.DataSource = null;
            DataGridMaps.DataSource = FMaps;
            SetComponents();
        }

        /// <summary>
        /// FormCallibrate gets the live item, not a copy, so on OK the item is already changed.
        /// This handler then re-sorts by order, saves, and rebinds.
        /// </summary>
        private void menuItemCallibrate_Click(object sender, EventArgs e)
        {
            TMapItem mapItem = SelectedItem;
            if (mapItem != null)
            {
                FormCallibrate form = new FormCallibrate();

                form.Dir = FMaps.Dir;
                form.MapItem = mapItem;

                if (form.ShowDialog() == DialogResult.OK)
                {
                    FMaps.Sort(FMaps.CompareByOrder);
                    FMaps.Save();
                    // Setting the source to null and back makes the grid re-read the list, which
                    // it would not do on its own after in-place changes.
                    DataGridMaps.DataSource = null;
                    DataGridMaps.DataSource = FMaps;
                    SetComponents();
                };
                form.Dispose();
            }
        }

        /// <summary>
        /// Use map is enabled only for a selected item that is calibrated. Export, Remove and
        /// Calibrate need only a selection, and Add is never touched here.
        /// </summary>
        private void SetComponents()
        {
            TMapItem mapItem = SelectedItem;
            if (mapItem == null)
            {
                menuItemUse.Enabled = false;
            }
            else
            {
                menuItemUse.Enabled = mapItem.Callibrated;
            }
            menuItemExport.Enabled = mapItem != null;
            menuItemRemove.Enabled = mapItem != null;
            menuItemCallibrate.Enabled = mapItem != null;
        }

        private void listBoxMaps_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetComponents();
        }

        /// <summary>
        /// CurrentRowIndex is -1 when the grid has no current row, and the upper bound guards
        /// against a stale index after removal. Both cases return null, which every caller checks.
        /// </summary>
        public TMapItem SelectedItem
        {
            get
            {
                TMapItem result = null;
                if (DataGridMaps.CurrentRowIndex >= 0 && 
                    DataGridMaps.CurrentRowIndex <= FMaps.Count - 1)
                {
                    result = FMaps[DataGridMaps.CurrentRowIndex];
                };
                return result;
            }
        }

        /// <summary>
        /// Enter and double-click also route here and bypass the menu, so the Enabled check is what
        /// keeps an uncalibrated map from being chosen.
        /// </summary>
        private void menuItemUse_Click(object sender, EventArgs e)
        {
            if (menuItemUse.Enabled)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            };
        }

        /// <summary>
        /// Appends "_B" until the name is free in FMaps.Dir and returns only the file name, not a
        /// path. For example, if map.jpg and map_B.jpg exist, it returns map_B_B.jpg.
        /// </summary>
        private string GetUniqueFileName(string ADir, string AFileName)
        {
            string startName = Path.GetFileNameWithoutExtension(AFileName);
            string extName = Path.GetExtension(AFileName);
            string tailName = "";
            while (File.Exists(Path.Combine(FMaps.Dir, startName + tailName + extName)))
            {
                tailName += "_B";
            }
            return startName + tailName + extName;
        }

        private void menuItemAdd_Click(object sender, EventArgs e)
        {
            welraRio.WindowsMobile.FileDialogEx.FileDialogEx FileDlg = new welraRio.WindowsMobile.FileDialogEx.FileDialogEx();
            FileDlg.DialogMode = welraRio.WindowsMobile.FileDialogEx.FileDialogExMode.FileOpenDialog;
            FileDlg.Text = cAddOpenDialogTitle;
            FileDlg.Filter = cMapFileType;

            if (FileDlg.ShowDialog() == DialogResult.OK && File.Exists(FileDlg.FileName))
            {
                Boolean isLoaded = true;
                string fileNameDir = Path.GetDirectoryName(FileDlg.FileName);
                string fileName = Path.GetFileName(FileDlg.FileName);
                string fileNameWithOutExt = Path.GetFileNameWithoutExtension(FileDlg.FileName);

                // The target name is fixed before the calibration dialog runs, so the check
                // reflects the store as it is at this moment.
                string uniqueFileName = GetUniqueFileName(FMaps.Dir, fileName);

                TMapItem mapItem = new TMapItem(fileNameDir);

                // The size check assumes 3 bytes per pixel. A 1000×800 image needs 2,400,000 bytes
                // and is accepted only if MaxByteSize is at least that. Bitmap creation can throw
                // OutOfMemoryException when the image cannot be loaded, and that is also treated
                // as too big.
                try
                {
                    Bitmap loadingMap = new Bitmap(Path.Combine(fileNameDir, fileName));
                    isLoaded = (loadingMap.Width * loadingMap.Height * 3) <= mapItem.MaxByteSize;
                    loadingMap.Dispose();
                }
                catch (OutOfMemoryException)
                {
                    isLoaded = false;
                };

                if (!isLoaded)
                {
                    MessageBox.Show(cMapSizeError, "", MessageBoxButtons.OK, MessageBoxIcon.Hand,
                        MessageBoxDefaultButton.Button1);
                };

                if (isLoaded)
                {
                    mapItem.FileName = fileName;
                    mapItem.Order = FMaps.GetNewOrder();
                    mapItem.Name = fileNameWithOutExt;
                    // The calibration corners default to the image's opposite corners: Corner1 at
                    // x 0 and the full height, Corner2 at the full width and y 0.
                    mapItem.Corner1.X = 0;
                    mapItem.Corner1.Y = mapItem.ImageSize.Height;
                    mapItem.Corner2.X = mapItem.ImageSize.Width;
                    mapItem.Corner2.Y = 0;

                    FormCallibrate form = new FormCallibrate();

                    // The picture is calibrated where it lies. It is copied into the store only
                    // after OK, so a cancel leaves FMaps.Dir and the list untouched.
                    form.Dir = fileNameDir;
                    form.MapItem = mapItem;

                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        File.Copy(FileDlg.FileName, Path.Combine(FMaps.Dir, uniqueFileName));
                        TMapItem newMapItem;
                        // The stored item is a clone rooted at FMaps.Dir and renamed to the unique
                        // file name. The calibrated item itself still points at the source folder.
                        newMapItem = mapItem.Clone(FMaps.Dir);
                        newMapItem.FileName = uniqueFileName;
                        FMaps.Add(newMapItem);
                        FMaps.Sort(FMaps.CompareByOrder);
                        FMaps.Save();
                        DataGridMaps.DataSource = null;
                        DataGridMaps.DataSource = FMaps;
                        SetComponents();
                    };
                    form.Dispose();
                }
            }
        }

        private void menuItemRemove_Click(object sender, EventArgs e)
        {
            TMapItem mapItem;

            mapItem = SelectedItem;
            if (mapItem != null)
            {
                // A map whose file is already missing from FMaps.Dir cannot be removed here;
                // nothing happens.
                if (File.Exists(Path.Combine(FMaps.Dir, mapItem.FileName)))
                {
                    // The second button, No, is the default, so a stray confirm key does not
                    // delete.
                    if (MessageBox.Show(String.Format(cDeleteMessage, mapItem.Name), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        Cursor cr = Cursor.Current;
                        Cursor.Current = Cursors.WaitCursor;
                        try
                        {
                            // The file is deleted before the list entry, and the finally block
                            // restores the cursor even if the delete throws.
                            File.Delete(Path.Combine(FMaps.Dir, mapItem.FileName));
                            // While the entry is still listed, the grid lets go of its row: the
                            // rebind below keeps the grid's current position and selection, so
                            // after removing the last row they would point past the list.
                            DataGridMaps.UnSelect(DataGridMaps.CurrentRowIndex);
                            if (DataGridMaps.CurrentRowIndex > 0 && DataGridMaps.CurrentRowIndex == FMaps.Count - 1)
                            {
                                DataGridMaps.CurrentRowIndex--;
                            };
                            FMaps.Remove(mapItem);
                            FMaps.Save();
                            DataGridMaps.DataSource = null;
                            DataGridMaps.DataSource = FMaps;
                            SetComponents();
                        }
                        finally
                        {
                            Cursor.Current = cr;
                        }
                    }
                }
            }
        }

        private void FormMapList_Load(object sender, EventArgs e)
        {
            SetComponents();
        }

        private void menuItemCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Enter acts like Use map; the designer sets KeyPreview, so the form sees the key before
        /// the grid does.
        /// </summary>
        private void FormMapList_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Enter: menuItemUse_Click(this, e);
                    break;
            }
        }

        private void DataGridMaps_CurrentCellChanged(object sender, EventArgs e)
        {
            SetComponents();
        }

        private void DataGridMaps_DoubleClick(object sender, EventArgs e)
        {
            menuItemUse_Click(this, e);
        }

        private void menuItemImport_Click(object sender, EventArgs e)
        {
            welraRio.WindowsMobile.FileDialogEx.FileDialogEx FileDlg = new welraRio.WindowsMobile.FileDialogEx.FileDialogEx();
            FileDlg.DialogMode = welraRio.WindowsMobile.FileDialogEx.FileDialogExMode.FileOpenDialog;
            FileDlg.Text = cImpExpDialogTitle;
            FileDlg.Filter = cDapFileType;

            if (FileDlg.ShowDialog() == DialogResult.OK && File.Exists(FileDlg.FileName))
            {
                Cursor cr = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    // FMaps.Import reads the chosen package, and the list is then saved and the
                    // grid rebound so the new maps appear.
                    FMaps.Import(FileDlg.FileName);
                    FMaps.Save();
                    DataGridMaps.DataSource = null;
                    DataGridMaps.DataSource = FMaps;
                    SetComponents();
                }
                finally
                {
                    Cursor.Current = cr;
                }
            }
        }

        private void menuItemAllMaps_Click(object sender, EventArgs e)
        {
            // With an empty list no dialog is shown at all.
            if (FMaps.Count > 0)
            {
                welraRio.WindowsMobile.FileDialogEx.FileDialogEx FileDlg = new welraRio.WindowsMobile.FileDialogEx.FileDialogEx();
                FileDlg.DialogMode = welraRio.WindowsMobile.FileDialogEx.FileDialogExMode.FileSaveDialog;
                FileDlg.Text = cImpExpDialogTitle;
                FileDlg.Filter = cDapFileType;

                // If the chosen file already exists, nothing is exported and no message is shown,
                // unlike the single-map export.
                if (FileDlg.ShowDialog() == DialogResult.OK && !File.Exists(FileDlg.FileName))
                {
                    Cursor cr = Cursor.Current;
                    Cursor.Current = Cursors.WaitCursor;
                    try
                    {
                        // Export takes positions in the list, so all maps means every index from 0
                        // to Count-1, for example [0, 1, 2] for three maps.
                        List<int> indexes = new List<int>();
                        
                        for (int i = 0; i <= FMaps.Count - 1; i++)
                        {
                            indexes.Add(i);
                        };

                        FMaps.Export(indexes, FileDlg.FileName);
                    }
                    finally
                    {
                        Cursor.Current = cr;
                    }
                }
            }
        }

        private void menuItemExportMap_Click(object sender, EventArgs e)
        {
            TMapItem mapItem = SelectedItem;

            if (mapItem != null)
            {
                welraRio.WindowsMobile.FileDialogEx.FileDialogEx FileDlg = new welraRio.WindowsMobile.FileDialogEx.FileDialogEx();
                FileDlg.DialogMode = welraRio.WindowsMobile.FileDialogEx.FileDialogExMode.FileSaveDialog;
                FileDlg.Text = cImpExpDialogTitle;
                FileDlg.Filter = cDapFileType;

                if (FileDlg.ShowDialog() == DialogResult.OK)
                {
                    // An existing package is never overwritten; the user sees the path and must
                    // choose again.
                    if (File.Exists(FileDlg.FileName))
                    {
                        MessageBox.Show(String.Format(cFileExists, FileDlg.FileName), "", MessageBoxButtons.OK, MessageBoxIcon.Hand,
                            MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        Cursor cr = Cursor.Current;
                        Cursor.Current = Cursors.WaitCursor;
                        try
                        {
                            List<int> indexes = new List<int>();

                            // The export gets the selected item's current position in FMaps, which
                            // may differ from its Order value.
                            indexes.Add(FMaps.IndexOf(mapItem));

                            FMaps.Export(indexes, FileDlg.FileName);
                        }
                        finally
                        {
                            Cursor.Current = cr;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The Name column takes whatever width Order and Callibrated leave, minus 20 pixels. At a
        /// width of 240 that gives 240 − (40 + 40 + 20) = 140.
        /// </summary>
        private void DataGridMaps_Resize(object sender, EventArgs e)
        {
            int newWidth = DataGridMaps.ClientRectangle.Width;
            dataGridTextBoxColumnName.Width = newWidth - (dataGridTextBoxColumnOrder.Width + 
                dataGridTextBoxColumnCallibrated.Width + 20);
        }
    }
}
