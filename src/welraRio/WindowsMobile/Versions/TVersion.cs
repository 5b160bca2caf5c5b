/*
 * Parses a dotted four-part version string of the form major.minor.subtype.sub into byte fields
 * and formats it back, showing only major.minor for release builds and all four parts otherwise.
 */
using System;

namespace welraRio.WindowsMobile.Versions
{
   internal class TVersion
   {
      const char cRawVersionSepar = '.';

      byte FMajor;
      byte FMinor;
      byte FSub;
      TVersionSubType FSubType;
      string FRaw;

      /// <summary>
      /// The full form prints the subtype through string.Format, which shows the enum member name,
      /// followed by the sub number.
      /// </summary>
      const string cFullOutputTmpl = "{0}.{1} {2} {3}";
      const string cMainOutputTmpl = "{0}.{1}";

      public TVersion(string AVersion)
      {
         // Fields that parsing never reaches stay at zero. A non-numeric part, or one above 255,
         // makes Convert.ToByte throw out of the constructor.
         FRaw = AVersion;
         this.Parse(AVersion);
      }

      public override string ToString()
      {
         string VResult;
         if (FSubType == TVersionSubType.Release)
            VResult = string.Format(cMainOutputTmpl, FMajor, FMinor);
         else
            VResult = string.Format(cFullOutputTmpl, FMajor, FMinor, FSubType, FSub);

         return VResult; 
      }


      bool Parse(string ARaw)
      {
         bool VResult = false;

         int VPos = 0;
         string VCopy = ARaw;

         VPos = VCopy.IndexOf(cRawVersionSepar);
         if (VPos >= 1)
         {
            FMajor = Convert.ToByte(VCopy.Substring(0, VPos));
            if (VCopy.Length > (VPos + 1))
            {
               VCopy = VCopy.Substring(VPos + 1);
               VPos = VCopy.IndexOf(cRawVersionSepar);

               if (VPos >= 1)
               {
                  FMinor = Convert.ToByte(VCopy.Substring(0, VPos));
                  if (VCopy.Length > (VPos + 1))
                  {
                     VCopy = VCopy.Substring(VPos + 1);
                     VPos = VCopy.IndexOf(cRawVersionSepar);

                     if (VPos >= 1)
                     {
                        FSubType = (TVersionSubType)Convert.ToByte(VCopy.Substring(0, VPos));
                        if (VCopy.Length > (VPos + 1))
                        {
                           VCopy = VCopy.Substring(VPos + 1);
                           FSub = Convert.ToByte(VCopy);
                           VResult = true;
                        }
                     }
                  }
               }
            }
         }

         return VResult;
      }


      public string Raw { get { return FRaw; } set { FRaw = value; } }
      public byte Major { get { return FMajor; } set { FMajor = value; } }
      public byte Minor { get { return FMinor; } set { FMinor = value; } }
      public TVersionSubType SubType { get { return FSubType; } set { FSubType = value; } }
      public byte Sub { get { return FSub; } set { FSub = value; } }
   }
}
