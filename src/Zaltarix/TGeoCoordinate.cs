/*
 * One geographic coordinate in degrees, a longitude or a latitude, that reports every change of its
 * value. The static helpers bring a longitude next to a reference meridian and fold a latitude
 * back into -90..90.
 */
using System;

namespace Zaltarix
{
   public class TGeoCoordinate
   {
      const double cFullTurn = 360d;
      const double cHalfTurn = 180d;
      const double cQuarterTurn = 90d;

      private double FValue;

      /// <summary>
      /// Raised only when Value is set to a different value.
      /// </summary>
      public event EventHandler Change;

      public double Value
      {
         get { return FValue; }
         set
         {
            if (FValue != value)
            {
               FValue = value;
               if (Change != null)
                  Change(this, EventArgs.Empty);
            }
         }
      }

      /// <summary>
      /// The same meridian brought into ARef - 180 &lt;= result &lt; ARef + 180: NormalizeLo(350, 0)
      /// gives -10 and NormalizeLo(-170, 170) gives 190.
      /// </summary>
      public static double NormalizeLo(double ALongitude, double ARef)
      {
         return ALongitude - cFullTurn * Math.Floor((ALongitude - ARef + cHalfTurn) / cFullTurn);
      }

      /// <summary>
      /// The latitude brought into -90..90; past a pole it folds back, so 100 gives 80 and -100
      /// gives -80.
      /// </summary>
      public static double NormalizeLa(double ALatitude)
      {
         double VResult = NormalizeLo(ALatitude, 0);
         if (VResult > cQuarterTurn)
            VResult = cHalfTurn - VResult;
         else if (VResult < -cQuarterTurn)
            VResult = -cHalfTurn - VResult;
         return VResult;
      }
   }
}
