/*
 * Tests of the calibrate dialog: the checks as values are typed, the edit modes with their centre
 * cross, the corner markers, OK and Cancel, and the viewer keys.
 */
using System.Drawing;
using System.Windows.Forms;
using welraRio.WindowsMobile.ViewerPictureBox;
using Xunit;

namespace Zaltarix.Tests
{
   /// <summary>
   /// Each test builds a map with TTestHelper.MakeMap in a new temporary folder, opens the dialog
   /// on it and reads or drives the dialog's controls by their field names through TTestHelper.
   /// </summary>
   public class CalibrateTests
   {
      /// <summary>
      /// The dialog gets the same folder as the map item, read from the item's FDir field. It is
      /// opened with Show, not modally, so the test keeps running while it is open. Callers dispose
      /// it with using.
      /// </summary>
      private static FormCallibrate ShowDialog(TMapItem AItem)
      {
         FormCallibrate VForm = new FormCallibrate();
         VForm.Dir = TTestHelper.Field<string>(AItem, "FDir");
         VForm.MapItem = AItem;
         VForm.Show();
         return VForm;
      }

      private static TextBox Box(FormCallibrate AForm, string AName)
      {
         return TTestHelper.Field<TextBox>(AForm, AName);
      }

      private static string Text(FormCallibrate AForm, string AName)
      {
         return TTestHelper.Field<Label>(AForm, AName).Text;
      }

      /// <summary>
      /// OK is enabled only while every checked box holds an accepted value, so the tests use it to
      /// see whether a value passed.
      /// </summary>
      private static bool OkEnabled(FormCallibrate AForm)
      {
         return TTestHelper.Field<MenuItem>(AForm, "menuItemOK").Enabled;
      }

      private static TViewerPictureBox Viewer(FormCallibrate AForm)
      {
         return TTestHelper.Field<TViewerPictureBox>(AForm, "ViewerPictureBoxAssign");
      }

      /// <summary>
      /// A freshly made map starts fully valid: quality 100%, OK enabled and corner 1 at x0 y600.
      /// </summary>
      [Fact]
      public void Typing_ChecksEachValueAndUpdatesQualityAndSummary()
      {
         TMapItem VItem = TTestHelper.MakeMap(TTestHelper.NewTempDir(), "map.jpg", 1);
         using (FormCallibrate VForm = ShowDialog(VItem))
         {
            Assert.Equal("Quality: 100%", Text(VForm, "labelGeoAssignQuality"));
            Assert.True(OkEnabled(VForm));
            Assert.Equal("C1: x0 y600", Text(VForm, "labelC1XY"));

            // For each box, an out-of-range value and then a non-number must both turn the text
            // red and disable OK. Putting the earlier text back must restore black text and an
            // enabled OK.
            foreach (string VName in new string[] { "textBoxC1La", "textBoxOrder", "textBoxC2X", "textBoxC1Lo" })
            {
               TextBox VBox = Box(VForm, VName);
               string VGood = VBox.Text;
               // These are the out-of-range values: latitude 120, order 0, C2 x 801 and longitude
               // 381.
               VBox.Text = VName == "textBoxC1La" ? "120" : VName == "textBoxOrder" ? "0" : VName == "textBoxC2X" ? "801" : "381";
               Assert.Equal(Color.Red, VBox.ForeColor);
               Assert.False(OkEnabled(VForm));
               VBox.Text = "abc";
               Assert.Equal(Color.Red, VBox.ForeColor);
               VBox.Text = VGood;
               Assert.Equal(Color.Black, VBox.ForeColor);
               Assert.True(OkEnabled(VForm));
            }

            // With C2 at x400 the dialog reports 50%. The summary labels follow the boxes at once,
            // without leaving the field.
            Box(VForm, "textBoxC2X").Text = "400";
            Assert.Equal("Quality: 50%", Text(VForm, "labelGeoAssignQuality"));
            Assert.Equal("C2: x400 y0", Text(VForm, "labelC2XY"));
            Box(VForm, "textBoxC2La").Text = "45";
            Assert.Equal("La: 45", Text(VForm, "labelC2GeoY"));
            Box(VForm, "textBoxC2La").Text = "40";
            Assert.Equal("Quality: 0%", Text(VForm, "labelGeoAssignQuality"));
         }
         // The dialog was disposed without OK, so the item keeps its own corner: typing changes
         // only the form's boxes.
         Assert.Equal(800, VItem.Corner2.X);
      }

      /// <summary>
      /// Entering C1 edit swaps the summary panel for the C1 panel and draws the centre cross,
      /// which shows as extra black pixels in the viewer.
      /// </summary>
      [Fact]
      public void EditModes_ShowTheirPanelDrawTheCrossAndCopyTheCentreIntoTheCorner()
      {
         TMapItem VItem = TTestHelper.MakeMap(TTestHelper.NewTempDir(), "map.jpg", 1);
         using (FormCallibrate VForm = ShowDialog(VItem))
         {
            TViewerPictureBox VViewer = Viewer(VForm);
            int VBlackInView = TTestHelper.CountPixels(VViewer, Color.Black);
            TTestHelper.Click(VForm, "menuItemC1Edit");
            Assert.True(TTestHelper.Field<Panel>(VForm, "panelAssignC1").Visible);
            Assert.False(TTestHelper.Field<Panel>(VForm, "panelSummary").Visible);
            Assert.True(TTestHelper.CountPixels(VViewer, Color.Black) > VBlackInView);

            // The view is panned first so that the centre is somewhere other than the default. The
            // expected values come from the viewer's own display-to-source mapping rather than
            // from fixed numbers.
            VViewer.MoveView(-30, -20);
            Point VCentre = VViewer.DisplayPointToSourcePoint(VViewer.GetDisplayCenterPoint());
            TTestHelper.Key(VForm, Keys.Enter);
            Assert.Equal(VCentre.X.ToString(), Box(VForm, "textBoxC1X").Text);
            Assert.Equal(VCentre.Y.ToString(), Box(VForm, "textBoxC1Y").Text);

            TTestHelper.Click(VForm, "menuItemC2Edit");
            Assert.True(TTestHelper.Field<Panel>(VForm, "panelAssignC2").Visible);
            // In C2 mode a double click on the viewer does what Enter did for C1: it copies the
            // centre pixel into the corner's boxes.
            TTestHelper.Call(VViewer, "OnDoubleClick", System.EventArgs.Empty);
            Assert.Equal(VCentre.X.ToString(), Box(VForm, "textBoxC2X").Text);

            // Returning to the summary hides the cross, so fewer black pixels remain than in edit
            // mode.
            int VBlackInEdit = TTestHelper.CountPixels(VViewer, Color.Black);
            TTestHelper.Click(VForm, "menuItemSummary");
            Assert.True(TTestHelper.Field<Panel>(VForm, "panelSummary").Visible);
            Assert.True(TTestHelper.CountPixels(VViewer, Color.Black) < VBlackInEdit);
         }
      }

      /// <summary>
      /// Both corners are moved by typing. The snapshot must then be red 3 pixels right of and 3
      /// above each corner's display point, which lies inside the 5-pixel arms that TCorner.Draw
      /// paints.
      /// </summary>
      [Fact]
      public void Markers_StandOnBothCorners()
      {
         TMapItem VItem = TTestHelper.MakeMap(TTestHelper.NewTempDir(), "map.jpg", 1);
         using (FormCallibrate VForm = ShowDialog(VItem))
         {
            TViewerPictureBox VViewer = Viewer(VForm);
            Box(VForm, "textBoxC1X").Text = "200";
            Box(VForm, "textBoxC1Y").Text = "150";
            Box(VForm, "textBoxC2X").Text = "600";
            Box(VForm, "textBoxC2Y").Text = "450";
            using (Bitmap VShot = TTestHelper.Snapshot(VViewer))
            {
               foreach (Point VCorner in new Point[] { new Point(200, 150), new Point(600, 450) })
               {
                  Point VAt = VViewer.SourcePointToDisplayPoint(VCorner);
                  Assert.Equal(Color.Red.ToArgb(), VShot.GetPixel(VAt.X + 3, VAt.Y).ToArgb());
                  Assert.Equal(Color.Red.ToArgb(), VShot.GetPixel(VAt.X, VAt.Y - 3).ToArgb());
               }
            }
         }
      }

      /// <summary>
      /// Cancel must leave the item's name "map" and its C2 longitude of 20 untouched.
      /// </summary>
      [Fact]
      public void OkWritesTheValuesCancelLeavesThemAndALimitBreachIsRefused()
      {
         TMapItem VItem = TTestHelper.MakeMap(TTestHelper.NewTempDir(), "map.jpg", 1);
         using (FormCallibrate VForm = ShowDialog(VItem))
         {
            Box(VForm, "textBoxName").Text = "renamed";
            Box(VForm, "textBoxC2Lo").Text = "21.5";
            TTestHelper.Click(VForm, "menuItemCancel");
            Assert.Equal(DialogResult.Cancel, VForm.DialogResult);
         }
         Assert.Equal("map", VItem.Name);
         Assert.Equal(20, VItem.Corner2.GeoX.Value);

         using (FormCallibrate VForm = ShowDialog(VItem))
         {
            // 100 pixels for 50 degrees: the image would span 400 degrees of longitude.
            Box(VForm, "textBoxC2X").Text = "100";
            Box(VForm, "textBoxC2Lo").Text = "60";
            // The answer is arranged before the click, because the message box appears during it.
            // The array receives the text that was shown.
            string[] VMessage = TTestHelper.AnswerMessageBox("OK");
            TTestHelper.Click(VForm, "menuItemOK");
            Assert.Equal("Latitude resolution or longitude resolution exceeds limits.", VMessage[0]);
            // A refused OK keeps the dialog open and writes nothing, so C2 x stays 800.
            Assert.True(VForm.Visible);
            Assert.Equal(800, VItem.Corner2.X);

            // Once the values are back within the limits, OK writes the name, order and corner
            // into the item and marks it calibrated.
            Box(VForm, "textBoxC2X").Text = "700";
            Box(VForm, "textBoxC2Lo").Text = "21.5";
            Box(VForm, "textBoxName").Text = "renamed";
            Box(VForm, "textBoxOrder").Text = "4";
            TTestHelper.Click(VForm, "menuItemOK");
            Assert.Equal(DialogResult.OK, VForm.DialogResult);
         }
         Assert.Equal("renamed", VItem.Name);
         Assert.Equal(4, VItem.Order);
         Assert.Equal(700, VItem.Corner2.X);
         Assert.Equal(21.5, VItem.Corner2.GeoX.Value);
         Assert.True(VItem.Callibrated);
      }

      /// <summary>
      /// In Move mode the Left key shifts the source view to a larger X. The Mode soft key toggles
      /// to Zoom, where the Up key and an upward left-button drag of 5 pixels both narrow the view.
      /// </summary>
      [Fact]
      public void ZoomOutModeKeyArrowsAndPointerWorkOnTheImage()
      {
         TMapItem VItem = TTestHelper.MakeMap(TTestHelper.NewTempDir(), "map.jpg", 1);
         using (FormCallibrate VForm = ShowDialog(VItem))
         {
            TViewerPictureBox VViewer = Viewer(VForm);
            MenuItem VMode = TTestHelper.Field<MenuItem>(VForm, "menuItemMode");
            Rectangle VFull = VViewer.SourceView;
            Assert.Equal("Move", VMode.Text);
            TTestHelper.Key(VForm, Keys.Left);
            Assert.True(VViewer.SourceView.X > VFull.X);

            VMode.PerformClick();
            Assert.Equal("Zoom", VMode.Text);
            TTestHelper.Key(VForm, Keys.Up);
            Assert.True(VViewer.SourceView.Width < VFull.Width);
            Point VPress = VViewer.SourcePointToDisplayPoint(new Point(400, 300));
            int VWidth = VViewer.SourceView.Width;
            TTestHelper.Mouse(VViewer, "OnMouseDown", MouseButtons.Left, VPress.X, VPress.Y);
            TTestHelper.Mouse(VViewer, "OnMouseMove", MouseButtons.Left, VPress.X, VPress.Y - 5);
            Assert.True(VViewer.SourceView.Width < VWidth);

            TTestHelper.Click(VForm, "menuItemZoomOut");
            // Zoom out returns to the full view, with a tolerance of one pixel to allow for
            // rounding of the scale.
            Assert.InRange(VViewer.SourceView.Height - VFull.Height, -1, 1);
            Assert.InRange(VViewer.SourceView.Width - VFull.Width, -1, 1);
         }
      }
   }
}
