/*
 * Supplies cursor bitmaps from the application resources: the Navigation type gets the stored
 * navigation cursor image, and every other type gets null.
 */
using System.Drawing;

using welraRio.WindowsMobile.Goniometrics;
using Zaltarix.Properties;

namespace Zaltarix
{
   public class TCursors
   {

      public static Bitmap Image(TCursorType AType, float AAngle)
      {
         if (AType == TCursorType.Navigation)
            return Resources.Cursor05;
         return null;
      }

   }
}
