/*
 * Holds one stored map image and two calibration corners, each pairing a pixel position with a
 * geographic coordinate. Setting FileName loads the image to learn its size. That setter and every
 * corner Change event both recompute the calibration quality and the calibrated flag. Conversions
 * in either direction interpolate linearly between the two corners and run only while the map
 * counts as calibrated. Quality is a share of the image size, so FileName must be set before the
 * corner values give a meaningful result.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using System.IO;

using welraRio.WindowsMobile.Goniometrics;
using Zaltarix.Properties;

namespace Zaltarix
{
   /// <summary>
   /// Fornisce un supporto per la visualizzazione delle varie mappe memorizzate nel percorso di archiviazione.
   /// </summary>
   public class TMapItem
	{
      /// <summary>
      /// Stringa di presentazione "Da calibrare"
      /// </summary>
      const string cClbYesNo = "! ";

      /// <summary>
      /// Qualità minima di calibrazione. Al di sotto di questo valore è considerata idonea ma il sistema
      /// fornisce avviso all'utente.
      /// 
      /// Significato: differenza percentuale minima fra posizione grezza e definitiva per ogni coordinata.
      /// </summary>
      const byte cMinGeoAssignQuality = 10;

      /// <summary>
      /// Massima dimensione ammessa per il file .jpg
      /// </summary>
      const int cMaximumByteSize = 3145728;

      /// <summary>
      /// Stringa di presentazione della mappa.
      /// </summary>
      const string cToStringTmpl = "{0}({1}){2}";

      /// <summary>
      /// Ordine dell'elemento all'interno della collezione.
      /// </summary>
      private int FOrder;
      
      /// <summary>
      /// Nome della mappa.
      /// </summary>
      private string FName;
      
      /// <summary>
      /// Cartella contente il file grafico della mappa.
      /// </summary>
      private string FDir;
      
      /// <summary>
      /// Nome del file grafico della mappa.
      /// </summary>
      private string FFileName;
      
      /// <summary>
      /// Both corners are created only in the constructor and are read through getter-only
      /// properties, so the Change subscriptions made there stay attached for the item's lifetime.
      /// </summary>
      private TCorner FCorner1;
      private TCorner FCorner2;
      /// <summary>
      /// FGeoAssigned is derived from FGeoAssignQuality, and RefreshCalcFields is the only place
      /// that rewrites either of them.
      /// </summary>
      private double FGeoAssignQuality;
      private bool FGeoAssigned;
      private Size FImageSize;
	
      public TMapItem(string ADir)
      {
         FDir = ADir;
         FCorner1 = new TCorner();
         FCorner1.Change += new EventHandler(OnCornerChange);
         FCorner2 = new TCorner();
         FCorner2.Change += new EventHandler(OnCornerChange);

         FImageSize = new Size();
      }

      public int Order { get { return FOrder; } set { FOrder = value; } }
      public Size ImageSize { get { return FImageSize; } }
      public int MaxByteSize { get { return cMaximumByteSize; } }

      private void OnCornerChange(Object sender, EventArgs e)
      {
         if (sender != null && sender is TCorner)
            RefreshCalcFields();
      }

      /// <summary>
      /// Aggiorna lo stato dei campi calcolati quando la condizione dei campi sulla quale
      /// sono basati cambia.
      /// </summary>
      private void RefreshCalcFields()
      {
         // Calcolo qualità geolocalizzazione
         if (FCorner1.GeoX.Value != FCorner2.GeoX.Value & FCorner1.GeoY.Value != FCorner2.GeoY.Value)
         {
            // Quality is the percentage of the image spanned by the corners' pixel distance on
            // each axis. On an 800x600 image, corners at X 100 and 500 give 50, and Y 100 and 160
            // give 10.
            double VGeoAssignQualityX = 100d * ((double)Math.Abs(FCorner2.X - FCorner1.X) / FImageSize.Width);
            double VGeoAssignQualityY = 100d * ((double)Math.Abs(FCorner2.Y - FCorner1.Y) / FImageSize.Height);
            // Min keeps the weaker axis, so the example above scores 10 and just reaches
            // cMinGeoAssignQuality. Corners that share a longitude or a latitude take the else
            // branch and score 0, so they never count as calibrated.
            FGeoAssignQuality = Math.Min(VGeoAssignQualityX, VGeoAssignQualityY);
         }
         else
            FGeoAssignQuality = 0;

         // Calcolo stato della geolocalizzazione
         FGeoAssigned = (FGeoAssignQuality >= cMinGeoAssignQuality);
      }

      public string Name { get { return FName; } set { FName = value; } }

      /// <summary>
      /// Walks the JPEG marker segments from the start of the file. Each pass reads the prefix byte
      /// and the marker code, then skips the payload using its big-endian length, which counts its
      /// own two bytes. The walk stops at the first 0xC0 frame header or at the end-of-image
      /// marker. A file that ends before either marker makes ReadByte throw EndOfStreamException;
      /// the file is closed either way. The frame header holds the height before the width.
      /// </summary>
      private bool GetJpegDimension(string fileName, out int width, out int height)
      {
         width = height = 0;
         bool found = false;
         bool eof = false;
      

         FileStream stream = new FileStream(
            fileName,
            FileMode.Open,
            FileAccess.Read);

         BinaryReader reader = new BinaryReader(stream);
      
         try
         {
            while(!found && !eof)
            {
               reader.ReadByte();
               byte code = reader.ReadByte();

               int cnt = 0;
               switch(code)
               {
                  case 0xD8: // SOI
                  case 0xD9: // EOI
                     cnt = 0;
                     break;
                  case 0xDD: // DRI
                     cnt = 2;
                     break;
                  default:
                     int hi = reader.ReadByte();
                     int lo = reader.ReadByte();
                     cnt = (hi << 8 | lo) - 2;
                     break;
               }

               if(code == 0xD9)
                  eof = true;
         
               if(cnt > 0)
               {      
                  byte[] payload = reader.ReadBytes(cnt);
                     // 0xC0 is baseline standard(huffman encoding)
                     // 0xC1 is baseline optimized(huffman encoding)
                  if(code == 0xC0)
                  {
                     height = (payload[1] << 8 | payload[2]);
                     width = (payload[3] << 8 | payload[4]);
                     found = true;
                  }
               }
            }
         }
         finally
         {
            reader.Close();
            stream.Close();
         }

         return found;
      }

      /// <summary>
      /// Nome del file grafico della mappa.
      /// </summary>
      public string FileName 
      {
         get { return FFileName; }
         set 
         { 
            FFileName = value; 

            // The path is FDir combined with the name, so FDir must be the folder holding the
            // image; Bitmap throws if the file is missing or is not an image. Disposing right
            // after reading the size frees the GDI+ image and its hold on the file.
            Bitmap VImage = new Bitmap(Path.Combine(FDir, FFileName));
            FImageSize.Width = VImage.Size.Width; 
            FImageSize.Height = VImage.Size.Height; 
            VImage.Dispose();

            // Quality is a percentage of the image size, so it must be recomputed once the new
            // size is stored.
            RefreshCalcFields();
         }
      }

      /// <summary>
      /// Spigolo #1 della mappa
      /// </summary>
      public TCorner Corner1 { get { return FCorner1; } }

      /// <summary>
      /// Spigolo #2 della mappa
      /// </summary>
      public TCorner Corner2 { get { return FCorner2; } }

      /// <summary>
      /// La geolocalizzazione risulta calibrata.
      /// </summary>
      public bool Callibrated { get { return FGeoAssigned; } }

      /// <summary>
      /// Indice di valutazione della geolocalizzazione (scala 1 - 100).
      /// </summary>
      public double GeoAssignQuality { get { return FGeoAssignQuality; } }

      public override string ToString()
      {

         string VIdoneo = "";
         // Uncalibrated maps get the "! " prefix: Order 3 with Name "Alps" shows as "! (3)Alps",
         // and as "(3)Alps" once calibrated.
         if(!this.Callibrated)
         VIdoneo = cClbYesNo;

         return string.Format(cToStringTmpl, VIdoneo, this.Order, this.Name);
      }


      /// <summary>
      /// Esegue la copia dell'oggetto specificato in una nuova istanza indipendente.
      /// </summary>
      /// <returns>Istanza clone.</returns>
      public TMapItem Clone(string ADir)
      {
         // The copy loads its image from ADir, so the file must exist there too. FileName is set
         // before the corners are copied so the copy's image size is in place when the corner
         // values arrive.
         TMapItem VCopy = new TMapItem(ADir);
         VCopy.Order = this.Order;
         VCopy.FileName = this.FileName;
         VCopy.Name = this.Name;
         VCopy.Corner1.Assign(this.Corner1);
         VCopy.Corner2.Assign(this.Corner2);

         return VCopy; 
      }

      /*
       * Control corners and image corners have different coordinate spaces!
       * 
       * Corners  [-180.000,180.000][-90.000,90.000]
       * Image    [0,799]x[0,599]
       * */

      /// <summary>
      /// Define correspondence between a map geo point and process its appropriate image point
      /// </summary>
      /// <param name="ALatitude">Latitude of geo point to process</param>
      /// <param name="ALongitude">Longitude of geo point to process</param>
      /// <param name="AImagePoint">Image point (equivalent of given latitude and longitude)</param>
      /// <returns>True when image point was succesfully processed</returns>
      public bool GeoPointToImagePoint(double ALatitude, double ALongitude, ref Point AImagePoint)
      {
         //x_map = x_map1 + (x_map2 - x_map1)/(x_glob2 - x_glob1)*(x_glob - x_glob1)
         //y_map = y_map1 + (y_map2 - y_map1)/(y_glob2 - y_glob1)*(y_glob - y_glob1)

         bool VResult = FGeoAssigned;
         // When uncalibrated, the method returns false and leaves AImagePoint untouched. Being
         // calibrated implies the corners differ on both pixel axes, because an equal pair yields
         // zero or NaN quality, so the divisors below are never zero.
         if (FGeoAssigned)
         {
            // Normalizzazione longitudine e latitudine
            // ----------------------------------------
            // La longitudine viene riportata nell'intervallo previsto dalla mappa.
            // Dato che la longitudine è ciclica possono accdere 2 condizioni
            // 1) la longitudine è disallineata di un multiplo intero, conseguentemente il valore geografico è coerente
            // 2) la longitudine è disallineata di un multiplo intero e la mappa non copre tutto il globo.

            // Centratura longitudinale mappa
            // ------------------------------
            // La si calcola come centro della geolocalizzazione i 2 mappa
            double VMidOnGeoX = (FCorner1.GeoX.Value + (FCorner2.GeoX.Value - FCorner1.GeoX.Value) / 2);
            // Si riporta la longitudine nel range della mappa
            ALongitude = TGeoCoordinate.NormalizeLo(ALongitude, VMidOnGeoX);
            ALatitude = TGeoCoordinate.NormalizeLa(ALatitude);
            
            // Trasposizione geoX -> X
            // -----------------------
            double VIncrGeoXPerPixel = (FCorner2.GeoX.Value - FCorner1.GeoX.Value) / (FCorner2.X - FCorner1.X);
            // With corners at GeoX 10 and 20 on pixels X 100 and 600, each pixel is 0.02 degrees,
            // so longitude 15 maps to 100 + Round(5 / 0.02) = 350. Signed differences carry the
            // direction, so latitude growing upward against pixel Y growing downward simply gives
            // a negative increment. Math.Round sends halfway values to the even integer.
            int VPosX = FCorner1.X + (int)Math.Round((ALongitude - FCorner1.GeoX.Value) / VIncrGeoXPerPixel);

            // Trasposizione geoY -> Y
            // -----------------------
            double VIncrGeoYPerPixel = (FCorner2.GeoY.Value - FCorner1.GeoY.Value) / (FCorner2.Y - FCorner1.Y);
            int VPosY = FCorner1.Y + (int)Math.Round((ALatitude - FCorner1.GeoY.Value) / VIncrGeoYPerPixel);

            AImagePoint.X = VPosX;
            AImagePoint.Y = VPosY;

            VResult = true;
         }

         return VResult;
      }


      /// <summary>
      /// Determina la corrispondenza tra un punto del contenuto grafico ed il corrispondente punto di georeferenziazione
      /// </summary>
      /// <param name="AX">Ascissa del punto immagine di cui calcolare la corrispondenza</param>
      /// <param name="AY">Ordinata del punto immagine di cui calcolare la corrispondenza</param>
      /// <returns>Coordinate del punto di georeferenziazione</returns>
      public bool ImagePointToGeoPoint(int AX, int AY, out double AGeoX, out double AGeoY)
      {
         bool VResult = FGeoAssigned;
         AGeoX = 0;
         AGeoY = 0;

         // Fails with both outputs at 0 when uncalibrated. The output is not normalized, so pixels
         // beyond the corners can give longitudes outside the usual range.
         if (FGeoAssigned & FCorner2.Y != FCorner1.Y & FCorner2.X != FCorner1.X)
         {
            // Definizione equazioni di conversione
            // -----------------------------------
            // 1) Calcolo delle rette passanti per i due punti di calibrazione X vs GeoX e Y vs GeoY
            // Tali rette forniscono variazione delle coordinate per unità di alterazione della coordinata immagine
            double VAXVsGeoX = (FCorner2.GeoX.Value - FCorner1.GeoX.Value) / (FCorner2.X - FCorner1.X);
            double VAYVsGeoY = (FCorner2.GeoY.Value - FCorner1.GeoY.Value) / (FCorner2.Y - FCorner1.Y);

            double VDeltaX = AX - FCorner1.X;
            double VDeltaY = AY - FCorner1.Y;

            // Inverse of GeoPointToImagePoint, without rounding: with the corners above, pixel X
            // 350 gives 10 + 250 × 0.02 = 15.
            AGeoX = (FCorner1.GeoX.Value + VDeltaX * VAXVsGeoX);
            AGeoY = (FCorner1.GeoY.Value + VDeltaY * VAYVsGeoY);

            VResult = true;
         }

         return VResult;
      }

      /// <summary>
      /// Esegue un controllo di validità della calibrazione, cioé che la geolocalizzazione
      /// verifichi alcune ipotesi di base:
      /// 
      /// La differenza massima fra coordinate x di due punti non superi il giro completo
      /// La differenza massima fra coordinate y di due punti non superi il semi-giro
      /// </summary>
      /// <returns>Indica se è possibile eseguire una geolocalizzazione</returns>
      public bool CheckCallibrationValidity()
      {
         double VDiffLoImg1;
         double VDiffLaImg1;
         // Converts the top-left pixel and the point just past the bottom-right corner, then
         // compares their spans with a full turn of longitude and half a turn of latitude. At 0.02
         // degrees per pixel, an 800-pixel-wide image spans 16 degrees and passes. An uncalibrated
         // map gets 0 from both conversions and so passes as well.
         ImagePointToGeoPoint(0, 0, out VDiffLoImg1, out VDiffLaImg1);

         double VDiffLoImg2;
         double VDiffLaImg2;
         ImagePointToGeoPoint(FImageSize.Width, FImageSize.Height, out VDiffLoImg2, out VDiffLaImg2);

         // Controllo gradi longitudine
         bool VDiffLoIsValid = Math.Abs(VDiffLoImg2 - VDiffLoImg1) <= 360;
         // Controllo gradi latitudine
         bool VDiffLaIsValid = Math.Abs(VDiffLaImg2 - VDiffLaImg1) <= 180;

         return VDiffLoIsValid & VDiffLaIsValid;
      }

	}
}
