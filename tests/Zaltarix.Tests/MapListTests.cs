/*
 * Tests of the map list: the stored index, the .dap packages and the map list window with its
 * Use map, Add, Remove, Callibrate, Import, Export and Cancel items.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using Xunit;

namespace Zaltarix.Tests
{
   /// <summary>
   /// Each fact starts from its own store in a new temporary directory, with maps.xml already
   /// saved. It works on the list directly or through the map list window, whose dialogs are
   /// answered in advance through TTestHelper.
   /// </summary>
   public class MapListTests
   {
      /// <summary>
      /// A store with a calibrated map "north" (order 1) and an uncalibrated one "south" (order 2).
      /// </summary>
      private static TMapList NewStore()
      {
         // south is added first with order 2, then north with order 1, so sorting by order puts
         // north at index 0.
         string VDir = TTestHelper.NewTempDir();
         TMapList VMaps = new TMapList(VDir, Path.Combine(VDir, "TMP"));
         VMaps.Add(TTestHelper.MakeMap(VDir, "south.jpg", 2));
         // Before the sort, index 0 is south, and a second corner longitude of 10 leaves it
         // uncalibrated.
         VMaps[0].Corner2.GeoX.Value = 10;
         VMaps.Add(TTestHelper.MakeMap(VDir, "north.jpg", 1));
         VMaps.Sort(VMaps.CompareByOrder);
         // Saving here writes maps.xml, so every fact can reload the store.
         VMaps.Save();
         return VMaps;
      }

      private static FormMapList ShowForm(TMapList AMaps)
      {
         FormMapList VForm = new FormMapList();
         VForm.Maps = AMaps;
         VForm.Show();
         return VForm;
      }

      [Fact]
      public void SaveAndLoad_KeepOrderNameAndCornersAndSkipAMissingImage()
      {
         TMapList VMaps = NewStore();
         // Nine decimals check that a corner's longitude survives saving and loading at full
         // precision.
         VMaps[0].Corner1.GeoX.Value = 10.123456789;
         VMaps.Save();
         TTestHelper.MakeJpeg(VMaps.Dir, "gone.jpg", 800, 600);
         // gone is saved with order 7 and then loses its image, so Load skips it and only two maps
         // return.
         VMaps.Add(TTestHelper.MakeMap(VMaps.Dir, "gone.jpg", 7));
         VMaps.Save();
         File.Delete(Path.Combine(VMaps.Dir, "gone.jpg"));

         TMapList VLoaded = new TMapList(VMaps.Dir, Path.Combine(VMaps.Dir, "TMP"));
         VLoaded.Load();
         Assert.Equal(2, VLoaded.Count);
         Assert.Equal("north", VLoaded[0].Name);
         Assert.Equal(1, VLoaded[0].Order);
         Assert.Equal("north.jpg", VLoaded[0].FileName);
         Assert.Equal(10.123456789, VLoaded[0].Corner1.GeoX.Value);
         Assert.Equal(600, VLoaded[0].Corner1.Y);
         Assert.Equal(800, VLoaded[0].Corner2.X);
         Assert.Equal(50, VLoaded[0].Corner2.GeoY.Value);
         Assert.True(VLoaded[0].Callibrated);
         Assert.False(VLoaded[1].Callibrated);
         // With orders 1 and 2 in use, the next order is 3; an empty list starts at 1.
         Assert.Equal(3, VLoaded.GetNewOrder());

         TMapList VEmpty = new TMapList(TTestHelper.NewTempDir(), TTestHelper.NewTempDir());
         VEmpty.Load();
         Assert.Empty(VEmpty);
         Assert.Equal(1, VEmpty.GetNewOrder());
      }

      [Fact]
      public void ExportThenImport_AddsRenamedMapsWithNewOrdersAndTheirCorners()
      {
         TMapList VSource = NewStore();
         string VPackage = Path.Combine(TTestHelper.NewTempDir(), "maps.dap");
         // Export takes list indexes, and the TMP folder it works in is empty again afterwards.
         VSource.Export(new List<int> { 0, 1 }, VPackage);
         Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(VSource.Dir, "TMP")));

         TMapList VTarget = NewStore();
         // The target already holds north.jpg and south.jpg, so the imported images get _B before
         // the extension. They keep their names and corners and take the next orders, 3 and 4.
         VTarget.Import(VPackage);
         Assert.Equal(4, VTarget.Count);
         Assert.Equal("north", VTarget[2].Name);
         Assert.Equal(3, VTarget[2].Order);
         Assert.Equal("north_B.jpg", VTarget[2].FileName);
         Assert.True(VTarget[2].Callibrated);
         Assert.Equal(20, VTarget[2].Corner2.GeoX.Value);
         Assert.Equal("south_B.jpg", VTarget[3].FileName);
         Assert.Equal(4, VTarget[3].Order);
         Assert.False(VTarget[3].Callibrated);
         Assert.True(File.Exists(Path.Combine(VTarget.Dir, "south_B.jpg")));
         Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(VTarget.Dir, "TMP")));

         // A second import finds north_B.jpg taken too and adds another _B.
         VTarget.Import(VPackage);
         Assert.Equal("north_B_B.jpg", VTarget[4].FileName);
      }

      [Fact]
      public void Grid_UseMapOnlyForACalibratedSelection()
      {
         TMapList VMaps = NewStore();
         using (FormMapList VForm = ShowForm(VMaps))
         {
            DataGrid VGrid = TTestHelper.Field<DataGrid>(VForm, "DataGridMaps");
            // The grid is bound through a table style named TMapList and indexed as [row, column].
            // Column 2 holds the name and column 1 the calibrated flag.
            Assert.Equal("TMapList", VGrid.TableStyles[0].MappingName);
            Assert.Equal("north", VGrid[0, 2]);
            Assert.Equal(true, VGrid[0, 1]);
            VGrid.CurrentRowIndex = 0;
            // SelectedItem follows the grid's current row.
            Assert.Same(VMaps[0], VForm.SelectedItem);
            Assert.True(TTestHelper.Field<MenuItem>(VForm, "menuItemUse").Enabled);
            VGrid.CurrentRowIndex = 1;
            Assert.False(TTestHelper.Field<MenuItem>(VForm, "menuItemUse").Enabled);
            // Enter on the uncalibrated row leaves the list open; on the calibrated row it closes
            // the list with OK.
            TTestHelper.Key(VForm, Keys.Enter);
            Assert.True(VForm.Visible);
            VGrid.CurrentRowIndex = 0;
            TTestHelper.Key(VForm, Keys.Enter);
            Assert.Equal(DialogResult.OK, VForm.DialogResult);
         }
         using (FormMapList VForm = ShowForm(new TMapList(TTestHelper.NewTempDir(), TTestHelper.NewTempDir())))
         {
            // With no maps there is no selection, and neither Use map nor Remove is enabled.
            Assert.Null(VForm.SelectedItem);
            Assert.False(TTestHelper.Field<MenuItem>(VForm, "menuItemUse").Enabled);
            Assert.False(TTestHelper.Field<MenuItem>(VForm, "menuItemRemove").Enabled);
            TTestHelper.Click(VForm, "menuItemCancel");
            Assert.Equal(DialogResult.Cancel, VForm.DialogResult);
         }
      }

      [Fact]
      public void Add_CopiesACalibratedImageUnderAFreeNameAndRefusesOneTooBig()
      {
         TMapList VMaps = NewStore();
         string VOutside = TTestHelper.NewTempDir();
         TTestHelper.MakeJpeg(VOutside, "north.jpg", 800, 600);
         TTestHelper.MakeJpeg(VOutside, "huge.jpg", 1100, 1000);
         using (FormMapList VForm = ShowForm(VMaps))
         {
            // The file dialog and the message box are answered before the click that opens them.
            // The message text is read back from the returned array.
            TTestHelper.AnswerFileDialog(Path.Combine(VOutside, "huge.jpg"));
            string[] VMessage = TTestHelper.AnswerMessageBox("OK");
            TTestHelper.Click(VForm, "menuItemAdd");
            Assert.Equal("Image is too big.", VMessage[0]);
            Assert.Equal(2, VMaps.Count);

            // north.jpg from outside clashes with the stored north.jpg, so it is copied as
            // north_B.jpg and gets the next order, 3. It becomes calibrated by the 20° longitude
            // and 50° latitude entered for the second corner in the dialog.
            TTestHelper.AnswerFileDialog(Path.Combine(VOutside, "north.jpg"));
            TTestHelper.Answer<FormCallibrate>(delegate(FormCallibrate ACallibrate)
            {
               TTestHelper.Field<TextBox>(ACallibrate, "textBoxC2Lo").Text = "20";
               TTestHelper.Field<TextBox>(ACallibrate, "textBoxC2La").Text = "50";
               TTestHelper.Click(ACallibrate, "menuItemOK");
            });
            TTestHelper.Click(VForm, "menuItemAdd");
         }
         Assert.Equal(3, VMaps.Count);
         Assert.Equal("north_B.jpg", VMaps[2].FileName);
         Assert.Equal(3, VMaps[2].Order);
         Assert.True(VMaps[2].Callibrated);
         Assert.True(File.Exists(Path.Combine(VMaps.Dir, "north_B.jpg")));
         // Add saves the list itself, so maps.xml already names the new file.
         Assert.Contains("north_B.jpg", File.ReadAllText(Path.Combine(VMaps.Dir, "maps.xml")));
      }

      [Fact]
      public void Remove_AsksAndDeletesOnlyOnYes()
      {
         TMapList VMaps = NewStore();
         using (FormMapList VForm = ShowForm(VMaps))
         {
            TTestHelper.Field<DataGrid>(VForm, "DataGridMaps").CurrentRowIndex = 1;
            // The question names the map, and No leaves both the list and the file alone.
            string[] VMessage = TTestHelper.AnswerMessageBox("No");
            TTestHelper.Click(VForm, "menuItemRemove");
            Assert.Equal("Delete map south?", VMessage[0]);
            Assert.Equal(2, VMaps.Count);

            // Yes removes the item, deletes its image and saves the list without it.
            TTestHelper.AnswerMessageBox("Yes");
            TTestHelper.Click(VForm, "menuItemRemove");
         }
         Assert.Single(VMaps);
         Assert.False(File.Exists(Path.Combine(VMaps.Dir, "south.jpg")));
         Assert.DoesNotContain("south", File.ReadAllText(Path.Combine(VMaps.Dir, "maps.xml")));
      }

      [Fact]
      public void Remove_OfTheLastSelectedRowLeavesTheGridUsable()
      {
         TMapList VMaps = NewStore();
         VMaps.Add(TTestHelper.MakeMap(VMaps.Dir, "west.jpg", 3));
         using (FormMapList VForm = ShowForm(VMaps))
         {
            DataGrid VGrid = TTestHelper.Field<DataGrid>(VForm, "DataGridMaps");
            // The third row, west, is both current and selected when it is removed, which leaves
            // two rows.
            VGrid.CurrentRowIndex = 2;
            VGrid.Select(2);
            TTestHelper.AnswerMessageBox("Yes");
            TTestHelper.Click(VForm, "menuItemRemove");
            Assert.Equal(2, VMaps.Count);

            Rectangle VCell = VGrid.GetCellBounds(0, 0);
            // A press and release on the first cell must still select row 0 and let Use map close
            // with OK.
            TTestHelper.Mouse(VGrid, "OnMouseDown", MouseButtons.Left, VCell.X + 2, VCell.Y + 2);
            TTestHelper.Mouse(VGrid, "OnMouseUp", MouseButtons.Left, VCell.X + 2, VCell.Y + 2);
            Assert.Same(VMaps[0], VForm.SelectedItem);
            TTestHelper.Click(VForm, "menuItemUse");
            Assert.Equal(DialogResult.OK, VForm.DialogResult);
         }
      }

      [Fact]
      public void Callibrate_EditsTheSelectedMapThenSortsAndSaves()
      {
         TMapList VMaps = NewStore();
         using (FormMapList VForm = ShowForm(VMaps))
         {
            // The grid's current row is still 0, north, so Callibrate edits it, and order 9 sorts
            // it after south.
            TTestHelper.Answer<FormCallibrate>(delegate(FormCallibrate ACallibrate)
            {
               TTestHelper.Field<TextBox>(ACallibrate, "textBoxOrder").Text = "9";
               TTestHelper.Click(ACallibrate, "menuItemOK");
            });
            TTestHelper.Click(VForm, "menuItemCallibrate");
         }
         Assert.Equal("south", VMaps[0].Name);
         Assert.Equal(9, VMaps[1].Order);
         // Reloading shows that the new order was saved as well.
         TMapList VLoaded = new TMapList(VMaps.Dir, Path.Combine(VMaps.Dir, "TMP"));
         VLoaded.Load();
         Assert.Equal("north", VLoaded[1].Name);
      }

      [Fact]
      public void ImportAndExport_ThroughTheMenu()
      {
         TMapList VMaps = NewStore();
         string VDir = TTestHelper.NewTempDir();
         string VAll = Path.Combine(VDir, "a.dap");
         string VOne = Path.Combine(VDir, "b.dap");
         using (FormMapList VForm = ShowForm(VMaps))
         {
            TTestHelper.AnswerFileDialog(VAll);
            // All maps writes one package with three entries for the two maps.
            TTestHelper.Click(VForm, "menuItemAllMaps");
            using (ZipArchive VArchive = ZipFile.OpenRead(VAll))
               Assert.Equal(3, VArchive.Entries.Count);

            // An existing file: Export > All maps does nothing, Export > Map says so.
            long VSize = new FileInfo(VAll).Length;
            TTestHelper.AnswerFileDialog(VAll);
            TTestHelper.Click(VForm, "menuItemAllMaps");
            // An existing target is left untouched by All maps, so its size is unchanged.
            Assert.Equal(VSize, new FileInfo(VAll).Length);
            TTestHelper.AnswerFileDialog(VAll);
            string[] VMessage = TTestHelper.AnswerMessageBox("OK");
            TTestHelper.Click(VForm, "menuItemExportMap");
            Assert.Equal("File '" + VAll + "' exists.", VMessage[0]);

            // Row 1 is south, and its package holds south.jpg.
            TTestHelper.Field<DataGrid>(VForm, "DataGridMaps").CurrentRowIndex = 1;
            TTestHelper.AnswerFileDialog(VOne);
            TTestHelper.Click(VForm, "menuItemExportMap");
            using (ZipArchive VArchive = ZipFile.OpenRead(VOne))
               Assert.NotNull(VArchive.GetEntry("south.jpg"));

            // Importing the whole package into the store it came from renames both maps with _B,
            // which makes four.
            TTestHelper.AnswerFileDialog(VAll);
            TTestHelper.Click(VForm, "menuItemImport");
         }
         Assert.Equal(4, VMaps.Count);
         Assert.Equal("north_B.jpg", VMaps[2].FileName);
         Assert.Contains("south_B.jpg", File.ReadAllText(Path.Combine(VMaps.Dir, "maps.xml")));
      }
   }
}
