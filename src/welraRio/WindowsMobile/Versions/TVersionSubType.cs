/*
 * The build kind carried by the third part of a version; TVersion shows a release as major.minor.
 */
namespace welraRio.WindowsMobile.Versions
{
   public enum TVersionSubType : byte
   {
      Release = 0
   }
}
