/*
 * One calibration corner of a map: an image pixel (X, Y) paired with a longitude (GeoX) and a
 * latitude (GeoY). Any change of the four values raises Change with the corner as sender, so the
 * owning TMapItem can recompute its calibration.
 */
using System;
using System.Drawing;

using welraRio.WindowsMobile.ViewerPictureBox;

namespace Zaltarix
{
   public class TCorner
   {
      /// <summary>
      /// Half the length of each arm of the marker cross, in display pixels.
      /// </summary>
      const int cMarkerHalfSize = 5;

      private int FX;
      private int FY;
      private TGeoCoordinate FGeoX;
      private TGeoCoordinate FGeoY;

      public event EventHandler Change;

      public TCorner()
      {
         FGeoX = new TGeoCoordinate();
         FGeoX.Change += new EventHandler(OnGeoChange);
         FGeoY = new TGeoCoordinate();
         FGeoY.Change += new EventHandler(OnGeoChange);
      }

      public int X { get { return FX; } set { if (FX != value) { FX = value; DoChange(); } } }
      public int Y { get { return FY; } set { if (FY != value) { FY = value; DoChange(); } } }

      /// <summary>
      /// Longitude of the corner.
      /// </summary>
      public TGeoCoordinate GeoX { get { return FGeoX; } }

      /// <summary>
      /// Latitude of the corner.
      /// </summary>
      public TGeoCoordinate GeoY { get { return FGeoY; } }

      private void OnGeoChange(Object sender, EventArgs e)
      {
         DoChange();
      }

      private void DoChange()
      {
         if (Change != null)
            Change(this, EventArgs.Empty);
      }

      public void Assign(TCorner ASource)
      {
         X = ASource.X;
         Y = ASource.Y;
         FGeoX.Value = ASource.GeoX.Value;
         FGeoY.Value = ASource.GeoY.Value;
      }

      /// <summary>
      /// Draws a red cross on the corner's pixel, placed through the viewer's current pan and zoom.
      /// </summary>
      public void Draw(TViewerPictureBox AViewer, Graphics AGraphics)
      {
         Point VCenter = AViewer.SourcePointToDisplayPoint(new Point(FX, FY));
         using (Pen VPen = new Pen(Color.Red))
         {
            AGraphics.DrawLine(VPen, VCenter.X - cMarkerHalfSize, VCenter.Y, VCenter.X + cMarkerHalfSize, VCenter.Y);
            AGraphics.DrawLine(VPen, VCenter.X, VCenter.Y - cMarkerHalfSize, VCenter.X, VCenter.Y + cMarkerHalfSize);
         }
      }
   }
}
