/*
 * Small enumerations of the forms and helpers: the edit mode of the calibrate dialog and the kinds
 * of cursor bitmap that TCursors supplies.
 */
namespace Zaltarix
{
   public enum TFormGeoAssignMode { tfgam_View, tfgam_C1Edit, tfgam_C2Edit }

   public enum TCursorType { Navigation }
}
