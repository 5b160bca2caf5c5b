/*
 * Typed access to the application resources of Properties/Resources.resx.
 */
namespace Zaltarix.Properties
{
   internal class Resources
   {
      private static global::System.Resources.ResourceManager FResourceManager;

      internal static global::System.Resources.ResourceManager ResourceManager
      {
         get
         {
            if (FResourceManager == null)
               FResourceManager = new global::System.Resources.ResourceManager("Zaltarix.Properties.Resources", typeof(Resources).Assembly);
            return FResourceManager;
         }
      }

      /// <summary>
      /// The navigation cursor image.
      /// </summary>
      internal static global::System.Drawing.Bitmap Cursor05
      {
         get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Cursor05"); }
      }
   }
}
