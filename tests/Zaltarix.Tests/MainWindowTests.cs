/*
 * Tests of the main window: the start with its store and data.dap import, the GPS and Info items,
 * choosing a map, the position arrows, Zoom Out, Center Me, the Mode key with the arrow keys, the
 * pointer on the map, About and Exit.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using welraRio.WindowsMobile.ViewerPictureBox;
using Xunit;

namespace Zaltarix.Tests
{
   /// <summary>
   /// Each fact builds its own store and shows a new main window, then drives it as a user would.
   /// Menu items are clicked, and private fields, labels and mouse handlers are reached by name
   /// through TTestHelper.
   /// </summary>
   public class MainWindowTests
   {
      /// <summary>
      /// Opens the main window over a new store holding a calibrated map "north" and an
      /// uncalibrated "south", saved before the window loads them.
      /// </summary>
      private static FormMain NewMain(out string AStore)
      {
         // NewAppData gives the store the window will use; the Start fact finds maps.xml written
         // there on exit.
         AStore = TTestHelper.NewAppData();
         TMapList VMaps = new TMapList(AStore, Path.Combine(AStore, "TMP"));
         // north is added first, so it is row 0 and south is row 1.
         VMaps.Add(TTestHelper.MakeMap(AStore, "north.jpg", 1));
         VMaps.Add(TTestHelper.MakeMap(AStore, "south.jpg", 2));
         // Setting south's second corner longitude to 10 leaves it uncalibrated.
         VMaps[1].Corner2.GeoX.Value = 10;
         // The list is saved before the window is created, because the window reads it in its
         // constructor. The Start fact shows this with a window that is never shown.
         VMaps.Save();
         FormMain VForm = new FormMain();
         VForm.Show();
         return VForm;
      }

      private static FormMain NewMain()
      {
         string VStore;
         return NewMain(out VStore);
      }

      /// <summary>
      /// Chooses the map at ARow through Menu > Maps, as a user would.
      /// </summary>
      private static void ChooseMap(FormMain AForm, int ARow)
      {
         // The answer is registered before the click that opens the list, so it runs once the list
         // appears.
         TTestHelper.Answer<FormMapList>(delegate(FormMapList AList)
         {
            TTestHelper.Field<DataGrid>(AList, "DataGridMaps").CurrentRowIndex = ARow;
            TTestHelper.Click(AList, "menuItemUse");
            // Use map does not close the list for an uncalibrated row, so Cancel closes it instead
            // and no map is loaded.
            if (AList.Visible)
               TTestHelper.Click(AList, "menuItemCancel");
         });
         TTestHelper.Click(AForm, "menuItemMaps");
      }

      private static TViewerPictureBox Viewer(FormMain AForm)
      {
         return TTestHelper.Field<TViewerPictureBox>(AForm, "ViewerPictureBoxMainView");
      }

      private static string Label(FormMain AForm, string AName)
      {
         return TTestHelper.Field<Label>(AForm, AName).Text;
      }

      /// <summary>
      /// Writes a log of one GGA and one RMC sentence at 45°N 15°E.
      /// </summary>
      private static void SetNmeaLog(string ARmcStatus)
      {
         // Each call writes a fresh file in a new temporary directory.
         string VFile = Path.Combine(TTestHelper.NewTempDir(), "track.nmea");
         // The GGA sentence carries a position of quality 1, 7 satellites and 123.4 m altitude.
         // The RMC sentence carries the given status, 10.0 knots and a course of 90.0°.
         File.WriteAllText(VFile,
            "$GPGSV,1,1,00*79\n" +
            "$GNGGA,120000.00,4500.000,N,01500.000,E,1,07,1.0,123.4,M,47.0,M,,*5A\n" +
            "$GPRMC,120000.00," + ARmcStatus + ",4500.000,N,01500.000,E,10.0,90.0,151226,,,A*6B\n");
         // The variable is set for the whole process, so it stays set after the fact ends. Each
         // GPS fact sets it again before opening its window.
         Environment.SetEnvironmentVariable("GPS_NMEA_FILE", VFile);
      }

      [Fact]
      public void Start_CreatesTheStoreImportsDataDapOnceAndExitSavesTheList()
      {
         string VStore = TTestHelper.NewAppData();
         TMapList VSource = new TMapList(TTestHelper.NewTempDir(), TTestHelper.NewTempDir());
         VSource.Add(TTestHelper.MakeMap(VSource.Dir, "north.jpg", 1));
         // data.dap sits next to the program's assembly. Any earlier copy is removed so that the
         // window finds only this one-map package.
         string VDap = Path.Combine(Path.GetDirectoryName(typeof(FormMain).Assembly.Location), "data.dap");
         File.Delete(VDap);
         VSource.Export(new System.Collections.Generic.List<int> { 0 }, VDap);

         FormMain VForm = new FormMain();
         VForm.Show();
         Assert.Equal("Zaltarix", VForm.Text);
         Assert.Equal("GPS: Off", Label(VForm, "labelGPSState"));
         Assert.Equal("Sats: 0", Label(VForm, "labelSats"));
         Assert.Equal("Move", TTestHelper.Field<MenuItem>(VForm, "FMenuItemMode").Text);
         // Start creates the TMP folder and consumes data.dap, but maps.xml is not written yet:
         // the imported list is saved on exit.
         Assert.True(Directory.Exists(Path.Combine(VStore, "TMP")));
         Assert.False(File.Exists(VDap));
         Assert.False(File.Exists(Path.Combine(VStore, "maps.xml")));

         // Exit disposes the window and saves the list, which now names the imported north.jpg.
         TTestHelper.Click(VForm, "menuItemExit");
         Assert.True(VForm.IsDisposed);
         Assert.Contains("north.jpg", File.ReadAllText(Path.Combine(VStore, "maps.xml")));

         // The new window loads the saved list in its constructor. data.dap is gone, so the map is
         // not imported twice and the list holds exactly one.
         using (VForm = new FormMain())
            Assert.Single(TTestHelper.Field<TMapList>(VForm, "FMaps"));
      }

      [Fact]
      public void About_ShowsTheNameAndTheVersion()
      {
         using (FormMain VForm = NewMain())
         {
            string VName = null, VVersion = null;
            // The labels are read inside the answer, before OK closes the About box.
            TTestHelper.Answer<FormAbout>(delegate(FormAbout AAbout)
            {
               VName = TTestHelper.Field<Label>(AAbout, "labelProgramName").Text;
               VVersion = TTestHelper.Field<Label>(AAbout, "labelVersion").Text;
               TTestHelper.Click(AAbout, "menuItemOK");
            });
            TTestHelper.Click(VForm, "menuItemAbout");
            Assert.Equal("Zaltarix", VName);
            Assert.Equal("1.0", VVersion);
            VForm.Close();
         }
      }

      [Fact]
      public void Gps_OnShowsTheFixAndOffEmptiesTheLabels()
      {
         // Status A in the RMC sentence marks the position as valid.
         SetNmeaLog("A");
         using (FormMain VForm = NewMain())
         {
            TTestHelper.Click(VForm, "menuItemGPS");
            // The labels are filled from the GPS reading, not during the click, so the fact waits
            // for the speed label to fill.
            Assert.True(TTestHelper.WaitFor(() => Label(VForm, "labelSpeed") != ""));
            Assert.Equal("GPS: On", Label(VForm, "labelGPSState"));
            Assert.Equal("Sats: 7", Label(VForm, "labelSats"));
            // Coordinates are right-aligned in ten characters with nine decimals.
            Assert.Equal(string.Format("{0,10:0.000000000}°", 15d), Label(VForm, "labelInfoLo"));
            Assert.Equal(string.Format("{0,10:0.000000000}°", 45d), Label(VForm, "labelInfoLa"));
            Assert.Equal(string.Format("{0:0.0}°", 90d), Label(VForm, "labelHeading"));
            Assert.Equal(string.Format("{0:0.0} m", 123.4), Label(VForm, "labelAltitude"));
            // 10 knots at 1.852 km/h per knot are 18.52 km/h, shown with one decimal.
            Assert.Equal(string.Format("{0:0.0} km/h", 18.52), Label(VForm, "labelSpeed"));

            TTestHelper.Click(VForm, "menuItemGPS");
            // The wait's result is not asserted; the next lines check the labels it waits for.
            TTestHelper.WaitFor(() => Label(VForm, "labelGPSState") == "GPS: Off");
            Assert.Equal("GPS: Off", Label(VForm, "labelGPSState"));
            Assert.Equal("Sats: 0", Label(VForm, "labelSats"));
            Assert.Equal("", Label(VForm, "labelInfoLo"));
            VForm.Close();
         }
      }

      [Fact]
      public void Info_ShowsAndHidesTheLabels()
      {
         using (FormMain VForm = NewMain())
         {
            // The info labels start hidden, and each click of Info toggles them.
            Assert.False(TTestHelper.Field<Label>(VForm, "labelInfoLo").Visible);
            TTestHelper.Click(VForm, "menuItemInfo");
            foreach (string VName in new string[] { "labelInfoLo", "labelInfoLa", "labelHeading", "labelSpeed", "labelAltitude", "labelSpeedLabel" })
               Assert.True(TTestHelper.Field<Label>(VForm, VName).Visible);
            TTestHelper.Click(VForm, "menuItemInfo");
            Assert.False(TTestHelper.Field<Label>(VForm, "labelAltitudeLabel").Visible);
            VForm.Close();
         }
      }

      [Fact]
      public void Maps_ACalibratedMapIsLoadedAndFittedAnUncalibratedOneNot()
      {
         using (FormMain VForm = NewMain())
         {
            // Zoom Out stays disabled until a map is loaded.
            Assert.False(TTestHelper.Field<MenuItem>(VForm, "menuItemZoomOut").Enabled);
            // Row 1 is the uncalibrated south, which is not loaded, so the viewer keeps no image.
            ChooseMap(VForm, 1);
            Assert.Null(Viewer(VForm).Image);

            ChooseMap(VForm, 0);
            // The calibrated north loads fitted full out.
            Assert.Equal(new Size(800, 600), Viewer(VForm).Image.Size);
            Rectangle VView = Viewer(VForm).SourceView;
            Assert.True(VView.Left <= 0 && VView.Top <= 0 && VView.Right >= 800 && VView.Bottom >= 600);
            Assert.Equal("north", TTestHelper.Field<TMapItem>(VForm, "FMapItem").Name);
            Assert.True(TTestHelper.Field<MenuItem>(VForm, "menuItemZoomOut").Enabled);
            VForm.Close();
         }
      }

      [Fact]
      public void ZoomOut_ShowsTheWholeMapAgain()
      {
         using (FormMain VForm = NewMain())
         {
            ChooseMap(VForm, 0);
            // The full view right after loading is what Zoom Out must give back exactly.
            Rectangle VFull = Viewer(VForm).SourceView;
            Viewer(VForm).ZoomView(new Point(10, 10), true);
            Viewer(VForm).MoveView(30, 40);
            Assert.NotEqual(VFull, Viewer(VForm).SourceView);
            TTestHelper.Click(VForm, "menuItemZoomOut");
            Assert.Equal(VFull, Viewer(VForm).SourceView);
            VForm.Close();
         }
      }

      [Fact]
      public void Position_BlueArrowInViewRedArrowOnTheEdgeOtherwiseAndNoneWithoutAFix()
      {
         SetNmeaLog("A");
         using (FormMain VForm = NewMain())
         {
            ChooseMap(VForm, 0);
            TViewerPictureBox VViewer = Viewer(VForm);
            TTestHelper.Click(VForm, "menuItemGPS");
            Assert.True(TTestHelper.WaitFor(() => Label(VForm, "labelSpeed") != ""));
            // 45°N 15°E is the centre of north's image and lies inside the fitted view, so a blue
            // arrow is drawn and no red one.
            Assert.True(TTestHelper.CountPixels(VViewer, Color.Blue) > 20);
            Assert.Equal(0, TTestHelper.CountPixels(VViewer, Color.Red));

            // Zoomed in until the map fills the view, then panned until the position is below it.
            for (int i = 0; i < 10; i++)
               VViewer.ZoomView(VViewer.GetDisplayCenterPoint(), true);
            VViewer.MoveView(0, VViewer.Height);
            // With the position off the view, a red arrow is drawn on its edge instead.
            Assert.True(TTestHelper.CountPixels(VViewer, Color.Red) > 10);
            VForm.Close();
         }

         // Status V marks the position as not valid. The speed label still fills, but no blue
         // arrow is drawn.
         SetNmeaLog("V");
         using (FormMain VForm = NewMain())
         {
            ChooseMap(VForm, 0);
            TTestHelper.Click(VForm, "menuItemGPS");
            Assert.True(TTestHelper.WaitFor(() => Label(VForm, "labelSpeed") != ""));
            Assert.Equal(0, TTestHelper.CountPixels(Viewer(VForm), Color.Blue));
            VForm.Close();
         }
      }

      [Fact]
      public void CenterMe_CentresThePositionAfterAPressInsideTheImage()
      {
         SetNmeaLog("A");
         using (FormMain VForm = NewMain())
         {
            ChooseMap(VForm, 0);
            // Center Me is enabled only while the GPS has a valid position.
            Assert.False(TTestHelper.Field<MenuItem>(VForm, "menuItemCenterMe").Enabled);
            TTestHelper.Click(VForm, "menuItemGPS");
            Assert.True(TTestHelper.WaitFor(() => Label(VForm, "labelSpeed") != ""));
            Assert.True(TTestHelper.Field<MenuItem>(VForm, "menuItemCenterMe").Enabled);
            TViewerPictureBox VViewer = Viewer(VForm);
            VViewer.MoveView(-50, -30);
            Rectangle VMoved = VViewer.SourceView;
            // Without a press inside the image, Center Me leaves the panned view as it is.
            TTestHelper.Click(VForm, "menuItemCenterMe");
            Assert.Equal(VMoved, VViewer.SourceView);

            // The press lands on the display point of the position, (400,300) in the image. After
            // it, Center Me moves the view so that point sits at the display centre within a
            // pixel.
            Point VInside = VViewer.SourcePointToDisplayPoint(new Point(400, 300));
            TTestHelper.Mouse(VViewer, "OnMouseDown", MouseButtons.Left, VInside.X, VInside.Y);
            TTestHelper.Click(VForm, "menuItemCenterMe");
            Point VPosition = VViewer.SourcePointToDisplayPoint(new Point(400, 300));
            Point VCenter = VViewer.GetDisplayCenterPoint();
            Assert.InRange(VPosition.X - VCenter.X, -1, 1);
            Assert.InRange(VPosition.Y - VCenter.Y, -1, 1);

            TTestHelper.Click(VForm, "menuItemGPS");
            // Turning the GPS off disables Center Me only after the click returns, hence the wait.
            Assert.True(TTestHelper.WaitFor(() => !TTestHelper.Field<MenuItem>(VForm, "menuItemCenterMe").Enabled));
            VForm.Close();
         }
      }

      [Fact]
      public void ModeKeyAndArrows_PanInMoveAndZoomAboutTheCentreInZoom()
      {
         using (FormMain VForm = NewMain())
         {
            ChooseMap(VForm, 0);
            TViewerPictureBox VViewer = Viewer(VForm);
            MenuItem VMode = TTestHelper.Field<MenuItem>(VForm, "FMenuItemMode");
            Rectangle VStart = VViewer.SourceView;
            // VScale is source pixels per display pixel. Each arrow key in Move pans by 20 display
            // pixels, rounded by Convert.ToInt32, which takes halves to even. With VScale 4, Right
            // lowers the view's X by 80.
            double VScale = VStart.Width / (double)VViewer.ClientRectangle.Width;
            TTestHelper.Key(VForm, Keys.Right);
            Assert.Equal(VStart.X - Convert.ToInt32(20 * VScale), VViewer.SourceView.X);
            TTestHelper.Key(VForm, Keys.Down);
            Assert.Equal(VStart.Y - Convert.ToInt32(20 * VScale), VViewer.SourceView.Y);

            // The Mode item switches between Move and Zoom and shows the mode it is in.
            VMode.PerformClick();
            Assert.Equal("Zoom", VMode.Text);
            Rectangle VBefore = VViewer.SourceView;
            Point VCentre = VViewer.GetSourceViewCenterPoint();
            // In Zoom, Up narrows the view about its centre, which moves by two source pixels at
            // most.
            TTestHelper.Key(VForm, Keys.Up);
            Assert.True(VViewer.SourceView.Width < VBefore.Width);
            Assert.InRange(VViewer.GetSourceViewCenterPoint().X - VCentre.X, -2, 2);
            // Left is pressed too. The check needs only that one Up and two Downs leave the view
            // wider than it was before the Up.
            TTestHelper.Key(VForm, Keys.Left);
            TTestHelper.Key(VForm, Keys.Down);
            TTestHelper.Key(VForm, Keys.Down);
            Assert.True(VViewer.SourceView.Width > VBefore.Width);

            VMode.PerformClick();
            Assert.Equal("Move", VMode.Text);
            VForm.Close();
         }
      }

      [Fact]
      public void Pointer_DragPansInMoveZoomsInZoomAndAHoverDoesNothing()
      {
         using (FormMain VForm = NewMain())
         {
            ChooseMap(VForm, 0);
            TViewerPictureBox VViewer = Viewer(VForm);
            Point VPress = VViewer.GetDisplayCenterPoint();
            Rectangle VStart = VViewer.SourceView;
            // A left-button drag of 10 pixels to the right pans the view: its X falls and its Y
            // stays.
            TTestHelper.Mouse(VViewer, "OnMouseDown", MouseButtons.Left, VPress.X, VPress.Y);
            TTestHelper.Mouse(VViewer, "OnMouseMove", MouseButtons.Left, VPress.X + 10, VPress.Y);
            Assert.True(VViewer.SourceView.X < VStart.X);
            Assert.Equal(VStart.Y, VViewer.SourceView.Y);
            TTestHelper.Mouse(VViewer, "OnMouseUp", MouseButtons.Left, VPress.X + 10, VPress.Y);
            Rectangle VDragged = VViewer.SourceView;
            // A move with no button, after the release, changes nothing.
            TTestHelper.Mouse(VViewer, "OnMouseMove", MouseButtons.None, VPress.X + 60, VPress.Y + 40);
            Assert.Equal(VDragged, VViewer.SourceView);

            // This switches the mode to Zoom.
            TTestHelper.Click(VForm, "FMenuItemMode");
            TTestHelper.Mouse(VViewer, "OnMouseDown", MouseButtons.Left, VPress.X, VPress.Y);
            // In Zoom, dragging up 5 pixels narrows the view. Dragging down past the press point,
            // to 10 below it, widens the view beyond its width before the zoom.
            TTestHelper.Mouse(VViewer, "OnMouseMove", MouseButtons.Left, VPress.X, VPress.Y - 5);
            Assert.True(VViewer.SourceView.Width < VDragged.Width);
            TTestHelper.Mouse(VViewer, "OnMouseMove", MouseButtons.Left, VPress.X, VPress.Y + 5);
            TTestHelper.Mouse(VViewer, "OnMouseMove", MouseButtons.Left, VPress.X, VPress.Y + 10);
            Assert.True(VViewer.SourceView.Width > VDragged.Width);
            VForm.Close();
         }
      }
   }
}
