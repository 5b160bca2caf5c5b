/*
 * Static geometry helpers in screen coordinates, where Y grows downward. They give the angle from
 * one point to another in radians within [0, 2π), normalize angles to one turn, and convert
 * between radians and 360-based Grad. They also find points along a direction or part of a segment
 * and test overlaps. The 1D interval overlap is the building block: the 2D segment intersection
 * runs it on X and Y before solving line equations, and the rectangle intersection runs it on each
 * axis.
 */
using System;
using System.Drawing;

namespace welraRio.WindowsMobile.Goniometrics
{
   /// <summary>
   /// Collection of generic members usefull for goniometry purposes.
   /// </summary>
   public class TGoniometrics
   {
      const int cFullGrad = 360;
      const double cFullRad = 2 * Math.PI;

      /// <summary>
      /// Determina l'angolo calcolato dai punti APointA a APointB nello spazio bidimendionale delle coordinate di stampa
      /// </summary>
      /// <param name="APointA">Punto iniziale di riferimento dell'angolo</param>
      /// <param name="APointB">Punto finale di riferimento dell'angolo</param>
      /// <returns>Angolo in radianti rispetto al semiasse positivo delle ascisse ad osservazione nello spazio delle coordinate di stampa</returns>
      public static double AnglePointAPointB(Point APointA, Point APointB)
      {
         // Atan only returns values in (−π/2, π/2), so the sign of dX picks the quadrant. For dX >
         // 0 a negative dY adds a full turn, and a zero dY stays 0; for dX < 0 half a turn is
         // added. From (0,0), B at (1,−1) gives −π/4 + 2π = 7π/4, and B at (−1,1) gives −π/4 + π =
         // 3π/4. Because Y grows downward, π/2 points down the screen.
         double VAngle = 0;
         // Calcolo delle distanze di APointB da APointA sui due assi
         
         int VdX = APointB.X - APointA.X;
         int VdY = APointB.Y - APointA.Y;

         if (VdX != 0)
         {
            // Calcolo della tangente dell'angolo
            VAngle = Math.Atan((double)VdY / VdX);

            // Gestione quadranti
            if (VdX > 0)
            {
              if (VdY <= 0)
                  if (VdY < 0)
                     VAngle = VAngle + cFullRad;
            }
            else
               VAngle = VAngle + Math.PI;
         }
         else
            // Solo per permettere la stampa corretta del punto centrale, solitamente impiegato per la sola funzione di percorso
            if (VdY > 0)
            VAngle = Math.PI / 2;
         else
            if (VdY < 0)
               VAngle = 3 * Math.PI / 2;

         // Coincident points skip every branch and return 0.
         return VAngle;
      }


      /// <summary>
      /// Inverts AAngle by 180 degrees
      /// </summary>
      /// <param name="AAngle">Angle to invert</param>
      /// <returns>AAngle after 180 degree inversion</returns>
      public static double InverseAngle(double AAngle)
      {
         // Adding π and normalizing keeps the result in [0, 2π): 7π/4 becomes 11π/4 and then 3π/4.
         return NormalizeRad(AAngle + Math.PI);
      }

      /// <summary>
      /// Conversione di un angolo da unità Radians ad unità Grad
      /// </summary>
      /// <param name="ARad">Angolo in unità Radiant (da normalizzare)</param>
      /// <returns>Angolo in unità Grad</returns>
      public static double RadToGrad(double ARad)
      {
         // Radiants are normalized so that their value falls between 0 and 2 Pi
         double VRad = NormalizeRad(ARad);
         // Normalizing first keeps the output in [0, 360) Grad, so −π/2 returns 270 rather than
         // −90.
         VRad = VRad / 0.017453292519943295d; // Pi / 180.0
         return VRad;
      }

      /// <summary>
      /// Conversione di un angolo da unità Grad ad unità Radians
      /// </summary>
      /// <param name="AGrad">Angolo in unità Grad (da normalizzare)</param>
      /// <returns>Angolo in unità Radians</returns>
      public static double GradToRad(double AGrad)
      {
         // Grads are normalized so that their value falls between 0 and 360
         double VGrad = NormalizeGrad(AGrad);
         // Works the same way in reverse: 450 Grad first becomes 90 and then π/2.
         VGrad = VGrad / 57.29577951308232d; // 180.0 / Pi
         return VGrad;
      }


      /// <summary>
      /// Normalizza l'angolo espresso in unità Radians al giro (così da ottenere un angolo espresso fra 0 e 2 Pi)
      /// </summary>
      /// <param name="ARad">Valore riferito all'angolo (in unità Radiant) da normalizzare</param>
      /// <returns>Angolo effettivo espresso in unità Radiant</returns>
      public static double NormalizeRad(double ARad)
      {
         double S;
         // Convert.ToInt32 rounds to the nearest integer, halves to even, instead of truncating.
         // So R can be one turn too many and leave S negative, and the sign check then adds a full
         // turn back: 5 rad gives R = 1 and S = 5 − 2π ≈ −1.28, which returns to 5. A quotient
         // outside the Int32 range makes Convert.ToInt32 throw OverflowException.
         int R = Convert.ToInt32((ARad / cFullRad));
         S = ARad - (R * cFullRad);

         // Gestione del segno dell'angolo
         if (S < 0)
            S = S + cFullRad;

         return S;
      }

      /// <summary>
      /// Normalizza l'angolo espresso in unità Grad al giro (così da ottenere un angolo espresso fra 0 e 360)
      /// </summary>
      /// <param name="AGrad">Valore riferito all'angolo (in unità Grad) da normalizzare</param>
      /// <returns>Angolo effettivo espresso in unità Grad</returns>
      public static double NormalizeGrad(double AGrad)
      {
         double S;
         // Same scheme in Grad: 370 gives R = 1 and 10. 190 rounds to R = 1, gives −170 and is
         // lifted back to 190.
         int R = Convert.ToInt32((AGrad / cFullGrad));
         S = AGrad - (R * cFullGrad);

         // Gestione del segno dell'angolo
         if (S < 0)
            S = S + cFullGrad;

         return S;
      }

      // ----------------------------------------------------------------------
      // CALCOLO PARAMETRI SEGMENTI

      /// <summary>
      /// Determina il punto-B secondo il modello di Eulero-riferito
      /// </summary>
      /// <param name="APointA">Punto centrale legato a due rette passanti per tale punto (rappresenta il punto di riferimento)</param>
      /// <param name="ADrctAngle">Angolo della retta "B" rispetto al semiasse positivo delle ascisse, passante per tale punto (rappresenta la direzione di riferimento)</param>
      /// <param name="ADistance">Distanza fra il punto di riferimento ed il punto da calcolare</param>
      /// <returns>Punto corrispondente a B</returns>
      public static Point GetPointB(Point APointA, double ADrctAngle, int ADistance)
      {
         // Polar offset with rounding on each axis: A at (10,10) with angle π/2 and distance 5
         // gives (10,15), below A on screen.
         Point T = new Point();
         T.X = APointA.X + Convert.ToInt32(Math.Round(ADistance * Math.Cos(ADrctAngle)));
         T.Y = APointA.Y + Convert.ToInt32(Math.Round(ADistance * Math.Sin(ADrctAngle)));
         return T;
      }

      /// <summary>
      /// Calcola il punto appartenente al segmento A -> B alla distanza relativa indicata da A
      /// </summary>
      /// <param name="APointA">Punto iniziale del segmento</param>
      /// <param name="APointB">Punto finale del segmento</param>
      /// <param name="ARelProcDistance">Distanza relativa (in percentuale) del punto C dall'inizio di A</param>
      /// <returns>Punto C appartenente al segmento A -> B</returns>
      public static Point GetMidPointC(Point APointA, Point APointB, float ARelProcDistance)
      {
         Point VResult = new Point();
         // ARelProcDistance is a percentage: 50 gives the midpoint, and values outside 0–100
         // extrapolate beyond the segment. Halves round to even, so A (0,0) and B (10,20) at 25
         // give (2,5).
         VResult.X = APointA.X + Convert.ToInt32(Math.Round((APointB.X - APointA.X) * (ARelProcDistance / 100f)));
         VResult.Y = APointA.Y + Convert.ToInt32(Math.Round((APointB.Y - APointA.Y) * (ARelProcDistance / 100f)));
         return VResult;
      }


      /// <summary>
      /// Calcola il punto centrale del vettore [AVectorAFrom, AVectorATo]
      /// </summary>
      /// <param name="AVectorAFrom">Punto iniziale del vettore</param>
      /// <param name="AVectorATo">Punto finale del vettore</param>
      /// <returns>Punto centrale del vettore</returns>
      public static int VectorCenter_1D(int AVectorAFrom, int AVectorATo)
      {
         // Half the span, truncated toward zero, is added to the start: 10 to 31 gives 20, and
         // 31 to 10 gives 21.
         return AVectorAFrom + (AVectorATo - AVectorAFrom) / 2;
      }

      /// <summary>
      /// Works on closed intervals given in either orientation: each is first swapped into
      /// ascending order, then four containment and partial-overlap cases give the shared range.
      /// Touching ends count, so [0,5] and [5,9] share [5,5], and [2,8] and [5,12] share [5,8].
      /// Disjoint intervals return false with both outputs at 0. A degenerate interval tests
      /// whether one value lies inside the other range.
      /// </summary>
      public static bool VectorsIntersection_1D(int AVectorAFrom, int AVectorATo, int AVectorBFrom, int AVectorBTo, out int AItsFrom, out int AItsTo)
      {
         bool VResult = false;
         AItsFrom = 0;
         AItsTo = 0;

         int VExchg;
         if (AVectorATo < AVectorAFrom)
         {
            VExchg = AVectorAFrom;
            AVectorAFrom = AVectorATo;
            AVectorATo = VExchg;
         }
         if (AVectorBTo < AVectorBFrom)
         {
            VExchg = AVectorBFrom;
            AVectorBFrom = AVectorBTo;
            AVectorBTo = VExchg;
         }

         if (AVectorAFrom <= AVectorATo & AVectorBFrom <= AVectorBTo)
         {
            // If B is inside A, ok
            if (AVectorBFrom >= AVectorAFrom & AVectorBTo <= AVectorATo)
            {
               VResult = true;
               AItsFrom = AVectorBFrom;
               AItsTo = AVectorBTo;
            }
            // If A is inside B, ok
            else if (AVectorAFrom >= AVectorBFrom & AVectorATo <= AVectorBTo)
            {
               VResult = true;
               AItsFrom = AVectorAFrom;
               AItsTo = AVectorATo;
            }
            // If B-from outside A and B-to inside A, ok
            else if (AVectorBFrom <= AVectorAFrom & AVectorBTo >= AVectorAFrom & AVectorBTo <= AVectorATo)
            {
               VResult = true;
               AItsFrom = AVectorAFrom;
               AItsTo = AVectorBTo;
            }
            // If A-from outside B and A-to inside B, ok
            else if (AVectorAFrom <= AVectorBFrom & AVectorATo >= AVectorBFrom & AVectorATo <= AVectorBTo)
            {
               VResult = true;
               AItsFrom = AVectorBFrom;
               AItsTo = AVectorATo;
            }
         }

         return VResult;
      }

      /// <summary>
      /// Check whether two vectors intersects in a 2D space
      /// </summary>
      /// <param name="AVector1From">From point of vector number 1</param>
      /// <param name="AVector1To">To point of vector number 1</param>
      /// <param name="AVector2From">From point of vector number 2</param>
      /// <param name="AVector2To">To point of vector number 2</param>
      /// <param name="AItsFrom">When true, the "from" point of the intersection</param>
      /// <param name="AItsTo">When true, the "to" point of the intersection</param>
      /// <returns>True when vectors intersects</returns>
      public static bool VectorsIntersection_2D(Point AVector1From, Point AVector1To, Point AVector2From, Point AVector2To, out Point AItsFrom, out Point AItsTo)
      {
         bool VResult = false;
         AItsFrom = new Point();
         AItsTo = new Point();

         // Both vectors have both X and Y shared
         int VItsFromX, VItsToX, VItsFromY, VItsToY;
         // If either shared range is empty, the segments cannot meet and the method returns false.
         bool VF1Its = VectorsIntersection_1D(AVector1From.X, AVector1To.X, AVector2From.X, AVector2To.X, out VItsFromX, out VItsToX);
         bool VF2Its = VectorsIntersection_1D(AVector1From.Y, AVector1To.Y, AVector2From.Y, AVector2To.Y, out VItsFromY, out VItsToY);

         if (VF1Its & VF2Its)
         {
            // Determine y = m * x + q for both vectors
            double VLine1M = 0;
            double VLine1Q = 0;
            double VLine2M = 0;
            double VLine2Q = 0;

            // Vector 1 coefficients
            if (AVector1To.X != AVector1From.X)
               VLine1M = (double)(AVector1To.Y - AVector1From.Y) / (AVector1To.X - AVector1From.X);
            // A vertical segment keeps slope 0 and takes its starting Y as intercept. The branches
            // below deal with vertical segments before either value is used as a line.
            VLine1Q = AVector1From.Y - VLine1M * AVector1From.X;

            // Vector 2 coefficients
            if (AVector2To.X != AVector2From.X)
               VLine2M = (double)(AVector2To.Y - AVector2From.Y) / (AVector2To.X - AVector2From.X);
            VLine2Q = AVector2From.Y - VLine2M * AVector2From.X;

            // Both vectors vertical
            if (AVector1To.X == AVector1From.X & AVector2To.X == AVector2From.X)
            {
               // Both segments are vertical: the X overlap already forces a common X, so the
               // result runs along it over the shared Y range.
               AItsFrom.X = AVector1To.X;
               AItsFrom.Y = VItsFromY;
               AItsTo.X = AVector1To.X;
               AItsTo.Y = VItsToY;
               VResult = true;
            }
            // Vector 1 vertical
            else if (AVector1To.X == AVector1From.X & AVector2To.X != AVector2From.X)
            {
               // Vector 2's line is evaluated at vector 1's X. The point is kept only if that Y
               // falls inside vector 1's Y span, tested with a degenerate interval.
               AItsFrom.X = AVector1To.X;
               AItsFrom.Y = Convert.ToInt32(VLine2M * AItsFrom.X + VLine2Q);
               AItsTo.X = AItsFrom.X;
               AItsTo.Y = AItsFrom.Y;
               VResult = VectorsIntersection_1D(AVector1From.Y, AVector1To.Y, AItsFrom.Y, AItsFrom.Y, out VItsFromY, out VItsToY);
            }

            // Vector 2 vertical
            else if (AVector1To.X != AVector1From.X & AVector2To.X == AVector2From.X)
            {
               // Mirror of the previous case with the roles of the two vectors swapped.
               AItsFrom.X = AVector2To.X;
               AItsFrom.Y = Convert.ToInt32(VLine1M * AItsFrom.X + VLine1Q);
               AItsTo.X = AItsFrom.X;
               AItsTo.Y = AItsFrom.Y;
               VResult = VectorsIntersection_1D(AVector2From.Y, AVector2To.Y, AItsFrom.Y, AItsFrom.Y, out VItsFromY, out VItsToY);
            }

            // If slopes are equal
            else if (VLine1M == VLine2M)
            {
               // If intercepts are equal
               if (VLine1Q == VLine2Q)
               {
                  // The two segments lie on the same line, so the overlap is built from the shared
                  // X and Y ranges; on a falling line the lowest X pairs with the highest Y.
                  // Parallel lines with different intercepts fall through and return false.
                  AItsFrom.X = VItsFromX;
                  AItsFrom.Y = VLine1M < 0 ? VItsToY : VItsFromY;
                  AItsTo.X = VItsToX;
                  AItsTo.Y = VLine1M < 0 ? VItsFromY : VItsToY;
                  VResult = true;
               }
            }
            // If slopes are different
            else
            {
               // Crossing point of the two lines, accepted only when it lies
               // within the shared X and Y ranges of both vectors
               double VCrossPointX = (VLine2Q - VLine1Q) / (VLine1M - VLine2M);
               // For (0,0)–(10,10) and (0,10)–(10,0), the slopes are 1 and −1 with intercepts 0
               // and 10, so the lines cross at X = 10 / 2 = 5, Y = 5. That point lies inside both
               // shared ranges, so the result is (5,5).
               double VCrossPointY = VCrossPointX * VLine1M + VLine1Q;
               int VT1FromX, VT1ToX, VT2FromX, VT2ToX;
               bool VT1 = VectorsIntersection_1D(VItsFromX, VItsToX, Convert.ToInt32(VCrossPointX), Convert.ToInt32(VCrossPointX), out VT1FromX, out VT1ToX);
               bool VT2 = VectorsIntersection_1D(VItsFromY, VItsToY, Convert.ToInt32(VCrossPointY), Convert.ToInt32(VCrossPointY), out VT2FromX, out VT2ToX);
               if (VT1 & VT2)
               {
                  AItsFrom.X = Convert.ToInt32(VCrossPointX);
                  AItsFrom.Y = Convert.ToInt32(VCrossPointY);
                  AItsTo.X = AItsFrom.X;
                  AItsTo.Y = AItsFrom.Y;
                  VResult = true;
               }
            }
         }

         return VResult;
      }

      public static Point RectCenter_2D(Rectangle AArea)
      {
         Point VResult = new Point();
         // Halves are truncated, so position (10,20) with size 7×5 gives (13,22).
         VResult.X = AArea.X + AArea.Width/2;
         VResult.Y = AArea.Y + AArea.Height/2;

         return VResult;
      }

      public static bool RectsIntersection_2D(Rectangle ARectA, Rectangle ARectB, out Rectangle AIts)
      {
         bool VResult = false;

         AIts = new Rectangle();

         bool VIsValX = false;
         int VItsStartX = 0;
         int VItsEndX = 0;
         bool VIsValY = false;
         int VItsStartY = 0;
         int VItsEndY = 0;
         // Each axis runs from the position to position plus size, so rectangles that only touch
         // edges still intersect, with zero width or height. (0,0,10,10) and (5,5,10,10) give
         // (5,5,5,5), and on failure AIts stays an empty Rectangle.
         VIsValX = VectorsIntersection_1D(ARectA.X, ARectA.X + ARectA.Width, ARectB.X, ARectB.X + ARectB.Width,
                                                out VItsStartX, out VItsEndX);
         VIsValY = VectorsIntersection_1D(ARectA.Y, ARectA.Y + ARectA.Height, ARectB.Y, ARectB.Y + ARectB.Height,
                                                out VItsStartY, out VItsEndY);
         if (VIsValX & VIsValY)
         {
            AIts.X = VItsStartX;
            AIts.Width = VItsEndX - VItsStartX;
            AIts.Y = VItsStartY;
            AIts.Height = VItsEndY - VItsStartY;
            VResult = true;
         }

         return VResult;
      }
   }
}
