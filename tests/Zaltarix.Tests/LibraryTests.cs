/*
 * Tests of the library calls with no screen of their own: the geometry of the edge arrow, the
 * viewer's conversions, the map's geo <-> image conversion and calibration, the coordinate
 * normalization, the version text and the cursor bitmap.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using welraRio.WindowsMobile.Goniometrics;
using welraRio.WindowsMobile.Versions;
using welraRio.WindowsMobile.ViewerPictureBox;
using Xunit;

namespace Zaltarix.Tests
{
   /// <summary>
   /// Each fact calls the library directly, with no window shown. The geometry, normalization,
   /// version and cursor facts use static members only, and the viewer and map facts build their
   /// own objects.
   /// </summary>
   public class LibraryTests
   {
      [Fact]
      public void VectorsIntersection_2D_CrossingParallelVerticalAndDisjoint()
      {
         // VFrom and VTo receive the two ends of the part the segments share. Where the segments
         // only cross, both ends are the same point.
         Point VFrom, VTo;
         // The diagonals of the square from (0,0) to (10,10) cross in its middle, (5,5).
         Assert.True(TGoniometrics.VectorsIntersection_2D(new Point(0, 0), new Point(10, 10), new Point(0, 10), new Point(10, 0), out VFrom, out VTo));
         Assert.Equal(new Point(5, 5), VFrom);
         Assert.Equal(VFrom, VTo);

         // y = x and y = x + 2 are parallel, so they share no point and the call returns false.
         Assert.False(TGoniometrics.VectorsIntersection_2D(new Point(0, 0), new Point(10, 10), new Point(0, 2), new Point(10, 12), out VFrom, out VTo));

         // A vertical segment has no finite slope. It is tried as the first and as the second
         // argument, and both orders give (5,3).
         Assert.True(TGoniometrics.VectorsIntersection_2D(new Point(5, 0), new Point(5, 10), new Point(0, 3), new Point(10, 3), out VFrom, out VTo));
         Assert.Equal(new Point(5, 3), VFrom);
         Assert.True(TGoniometrics.VectorsIntersection_2D(new Point(0, 3), new Point(10, 3), new Point(5, 0), new Point(5, 10), out VFrom, out VTo));
         Assert.Equal(new Point(5, 3), VFrom);
         // The vertical segment now stops at y = 2. Its line would cross y = 3 at (5,3), but the
         // segment itself does not, so the call tests segments and not whole lines.
         Assert.False(TGoniometrics.VectorsIntersection_2D(new Point(5, 0), new Point(5, 2), new Point(0, 3), new Point(10, 3), out VFrom, out VTo));

         // The line through the first segment passes through (5,5), an end of the second. The
         // first segment ends at (1,1), though, so there is again no common point.
         Assert.False(TGoniometrics.VectorsIntersection_2D(new Point(0, 0), new Point(1, 1), new Point(5, 5), new Point(6, 7), out VFrom, out VTo));

         // Overlapping segments of one falling line share the part from (5,5) to (10,0).
         Assert.True(TGoniometrics.VectorsIntersection_2D(new Point(0, 10), new Point(10, 0), new Point(5, 5), new Point(15, -5), out VFrom, out VTo));
         Assert.Equal(new Point(5, 5), VFrom);
         Assert.Equal(new Point(10, 0), VTo);
      }

      [Fact]
      public void VectorCenter_1D_IsTheMiddleOfTheInterval()
      {
         // The interval from 10 to 31 has odd length 21. The expected values show the half step
         // dropped toward the first argument: 10 + 10 = 20, and 31 − 10 = 21.
         Assert.Equal(20, TGoniometrics.VectorCenter_1D(10, 31));
         Assert.Equal(21, TGoniometrics.VectorCenter_1D(31, 10));
      }

      [Fact]
      public void RectsIntersection_2D_OverlapTouchAndDisjoint()
      {
         Rectangle VIts;
         // (0,0,10,10) and (5,5,10,10) overlap for x and y from 5 to 10, which is a 5 by 5
         // rectangle at (5,5).
         Assert.True(TGoniometrics.RectsIntersection_2D(new Rectangle(0, 0, 10, 10), new Rectangle(5, 5, 10, 10), out VIts));
         Assert.Equal(new Rectangle(5, 5, 5, 5), VIts);
         // A point on the edge of a rectangle lies inside it.
         Assert.True(TGoniometrics.RectsIntersection_2D(new Rectangle(0, 0, 10, 10), new Rectangle(10, 4, 0, 0), out VIts));
         // x = 11 is one past the right edge at 10, so this empty rectangle lies outside.
         Assert.False(TGoniometrics.RectsIntersection_2D(new Rectangle(0, 0, 10, 10), new Rectangle(11, 4, 0, 0), out VIts));
      }

      [Fact]
      public void AnglePointAPointB_EachQuadrantAndAxis()
      {
         Point VA = new Point(10, 10);
         // Angles run counterclockwise from the positive x axis with y growing upward, and stay
         // within [0, 2π): the point below and to the right gives 7π/4, not −π/4. The last
         // argument compares to nine decimal places.
         Assert.Equal(Math.PI / 4, TGoniometrics.AnglePointAPointB(VA, new Point(11, 11)), 9);
         Assert.Equal(3 * Math.PI / 4, TGoniometrics.AnglePointAPointB(VA, new Point(9, 11)), 9);
         Assert.Equal(5 * Math.PI / 4, TGoniometrics.AnglePointAPointB(VA, new Point(9, 9)), 9);
         Assert.Equal(7 * Math.PI / 4, TGoniometrics.AnglePointAPointB(VA, new Point(11, 9)), 9);
         // Straight above and straight below, where the x difference is zero, come out as π/2 and
         // 3π/2.
         Assert.Equal(Math.PI / 2, TGoniometrics.AnglePointAPointB(VA, new Point(10, 20)), 9);
         Assert.Equal(3 * Math.PI / 2, TGoniometrics.AnglePointAPointB(VA, new Point(10, 0)), 9);
         Assert.Equal(0, TGoniometrics.AnglePointAPointB(VA, new Point(20, 10)), 9);
      }

      [Fact]
      public void Viewer_ConversionsInvertEachOtherAfterZoomAndMove()
      {
         // The viewer works without a parent form, and disposing it ends the fact.
         using (TViewerPictureBox VViewer = new TViewerPictureBox())
         {
            VViewer.Size = new Size(200, 100);
            VViewer.Image = new Bitmap(800, 600);
            // Full out, then a zoom about a display point and a pan, leave the view at an
            // arbitrary scale and offset, so the round trip is not tested only at the plain fit.
            VViewer.ZoomViewToFullOut();
            VViewer.ZoomView(new Point(50, 40), true);
            VViewer.MoveView(13, -7);
            Point VSource = new Point(400, 300);
            Point VDisplay = VViewer.SourcePointToDisplayPoint(VSource);
            Point VBack = VViewer.DisplayPointToSourcePoint(VDisplay);
            // VScale is source pixels per display pixel. Each conversion rounds to whole pixels,
            // so going to the display and back may miss the start by up to one display pixel,
            // which is VScale source pixels.
            double VScale = VViewer.SourceView.Width / 200d;
            Assert.InRange(Math.Abs(VBack.X - VSource.X), 0, VScale);
            Assert.InRange(Math.Abs(VBack.Y - VSource.Y), 0, VScale);
            Rectangle VArea = VViewer.DisplayAreaToSourceArea(VViewer.SourceAreaToDisplayArea(new Rectangle(100, 100, 400, 300)));
            // A rectangle's width can lose that much at each of its two edges, hence twice the
            // tolerance.
            Assert.InRange(Math.Abs(VArea.Width - 400), 0, 2 * VScale);
         }
      }

      [Fact]
      public void Viewer_ZoomViewToFullOutShowsTheWholeImageCentredAndToRatioOneImagePixelAScreenPixel()
      {
         using (TViewerPictureBox VViewer = new TViewerPictureBox())
         {
            VViewer.Size = new Size(200, 100);
            VViewer.Image = new Bitmap(800, 600);
            // The 800×600 image is 4:3 and the 200×100 control is 2:1, so the fitted view cannot
            // match both sides. It only has to cover the whole image, centred at (400,300).
            VViewer.ZoomViewToFullOut();
            Rectangle VView = VViewer.SourceView;
            Assert.True(VView.Left <= 0 && VView.Top <= 0 && VView.Right >= 800 && VView.Bottom >= 600);
            Assert.Equal(new Point(400, 300), VViewer.GetSourceViewCenterPoint());

            // At one image pixel per screen pixel, the source view takes the control's own 200×100
            // size, give or take a pixel of rounding. The zoom about the display centre keeps the
            // view centre near x = 400.
            VViewer.ZoomViewToRatio(VViewer.GetDisplayCenterPoint());
            Assert.InRange(VViewer.SourceView.Width, 199, 201);
            Assert.InRange(VViewer.SourceView.Height, 99, 101);
            Assert.InRange(VViewer.GetSourceViewCenterPoint().X - 400, -5, 5);
         }
      }

      [Fact]
      public void MapItem_GeoAndImagePointsConvertBothWays()
      {
         string VDir = TTestHelper.NewTempDir();
         // The map built with order 1 is fully calibrated, with quality 100.
         TMapItem VItem = TTestHelper.MakeMap(VDir, "map.jpg", 1);
         Assert.True(VItem.Callibrated);
         Assert.Equal(100, VItem.GeoAssignQuality);

         Point VPoint = new Point();
         // GeoPointToImagePoint takes latitude first and longitude second, while
         // ImagePointToGeoPoint below returns longitude before latitude. 45°N 15°E is the image
         // centre, (400,300).
         Assert.True(VItem.GeoPointToImagePoint(45, 15, ref VPoint));
         Assert.Equal(new Point(400, 300), VPoint);
         // A longitude a full turn away names the same meridian.
         Assert.True(VItem.GeoPointToImagePoint(45, 375, ref VPoint));
         Assert.Equal(new Point(400, 300), VPoint);

         double VLo, VLa;
         Assert.True(VItem.ImagePointToGeoPoint(400, 300, out VLo, out VLa));
         Assert.Equal(15, VLo, 9);
         Assert.Equal(45, VLa, 9);
         Assert.True(VItem.CheckCallibrationValidity());
         // ToString shows the order in parentheses, then the name without its extension.
         Assert.Equal("(1)map", VItem.ToString());

         object[] VArgs = new object[] { Path.Combine(VDir, "map.jpg"), 0, 0 };
         // GetJpegDimension is reached by name. The width and height come back in the second and
         // third slots of the argument array.
         Assert.True((bool)TTestHelper.Call(VItem, "GetJpegDimension", VArgs));
         Assert.Equal(800, VArgs[1]);
         Assert.Equal(600, VArgs[2]);
      }

      [Fact]
      public void MapItem_CornersWithEqualLongitudesOrTooCloseLeaveItUncalibrated()
      {
         string VDir = TTestHelper.NewTempDir();
         TMapItem VItem = TTestHelper.MakeMap(VDir, "map.jpg", 3);
         // The fact's name gives this longitude as equal to the first corner's, so the corners
         // span no longitude. The map then reads as uncalibrated with quality 0.
         VItem.Corner2.GeoX.Value = 10;
         Assert.False(VItem.Callibrated);
         Assert.Equal(0, VItem.GeoAssignQuality);
         Point VPoint = new Point(-1, -1);
         // On failure the ref point is left as it was.
         Assert.False(VItem.GeoPointToImagePoint(45, 15, ref VPoint));
         Assert.Equal(new Point(-1, -1), VPoint);
         // An uncalibrated map is listed with a leading "! ".
         Assert.Equal("! (3)map", VItem.ToString());

         // Corners 40 pixels apart on a 600-pixel height reach only 6.7 %, below the 10 % minimum.
         VItem.Corner2.GeoX.Value = 20;
         // Callibrated follows the corners' current values, so restoring the longitude restores
         // it.
         Assert.True(VItem.Callibrated);
         VItem.Corner2.Y = 560;
         Assert.False(VItem.Callibrated);
      }

      [Fact]
      public void MapItem_CheckCallibrationValidityFailsPastAFullTurnOfLongitude()
      {
         string VDir = TTestHelper.NewTempDir();
         TMapItem VItem = TTestHelper.MakeMap(VDir, "map.jpg", 1);
         // 100 pixels for 50 degrees: the 800-pixel image spans 400 degrees.
         TTestHelper.SetCorner(VItem.Corner1, 0, 600, 10, 40);
         TTestHelper.SetCorner(VItem.Corner2, 100, 0, 60, 50);
         // Callibrated is still true here; the spanned range is checked separately, by
         // CheckCallibrationValidity.
         Assert.True(VItem.Callibrated);
         Assert.False(VItem.CheckCallibrationValidity());
         // The same for latitude over 180 degrees.
         TTestHelper.SetCorner(VItem.Corner2, 800, 500, 20, 90);
         // Going from y 600 at 40° to y 500 at 90° is 100 pixels for 50 degrees, so the 600-pixel
         // height spans 300 degrees.
         Assert.False(VItem.CheckCallibrationValidity());
      }

      [Fact]
      public void GeoCoordinate_NormalizeAtTheEdgesOfTheRanges()
      {
         // NormalizeLo brings a longitude within half a turn of the second argument: 350 near 0
         // becomes −10, and −170 near 170 becomes 190. The range is half open, [reference − 180,
         // reference + 180), so 180 and −180 both give −180, and −180.5 wraps to 179.5.
         Assert.Equal(-10, TGeoCoordinate.NormalizeLo(350, 0), 9);
         Assert.Equal(190, TGeoCoordinate.NormalizeLo(-170, 170), 9);
         Assert.Equal(-180, TGeoCoordinate.NormalizeLo(180, 0), 9);
         Assert.Equal(-180, TGeoCoordinate.NormalizeLo(-180, 0), 9);
         Assert.Equal(179.5, TGeoCoordinate.NormalizeLo(-180.5, 0), 9);
         // NormalizeLa folds a latitude back over the pole it passed. 100 is 10 past the north
         // pole, so it becomes 80; 190 is 100 past it, so it becomes −10. ±90 stay as they are.
         Assert.Equal(80, TGeoCoordinate.NormalizeLa(100), 9);
         Assert.Equal(-80, TGeoCoordinate.NormalizeLa(-100), 9);
         Assert.Equal(90, TGeoCoordinate.NormalizeLa(90), 9);
         Assert.Equal(-90, TGeoCoordinate.NormalizeLa(-90), 9);
         Assert.Equal(-10, TGeoCoordinate.NormalizeLa(190), 9);
      }

      [Fact]
      public void Version_ShowsReleaseShortAndOtherKindsInFull()
      {
         // With the third and fourth parts zero, only the first two are shown. Otherwise the last
         // two follow, each after a space.
         Assert.Equal("1.0", new TVersion("1.0.0.0").ToString());
         Assert.Equal("2.5 3 7", new TVersion("2.5.3.7").ToString());
         // A part that is not a number makes the constructor throw FormatException.
         Assert.Throws<FormatException>(() => new TVersion("1.x.0.0"));
      }

      [Fact]
      public void Cursors_NavigationHasABitmap()
      {
         // The second argument of Image is 0 in both calls. A value outside the defined cursor
         // types returns null rather than throwing.
         Bitmap VCursor = TCursors.Image(TCursorType.Navigation, 0);
         Assert.NotNull(VCursor);
         Assert.True(VCursor.Width > 0);
         Assert.Null(TCursors.Image((TCursorType)99, 0));
      }
   }
}
