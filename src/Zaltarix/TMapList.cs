/*
 * The stored maps: a list of TMapItem whose images lie in one store folder, with an index file,
 * maps.xml, that keeps each map's file name, order, name and corners. A package (.dap) is a ZIP
 * archive holding such an index and the images it names; packages are built and unpacked in a
 * scratch folder (TMP) that is emptied afterwards.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Xml;

namespace Zaltarix
{
   public class TMapList : List<TMapItem>
   {
      const string cIndexFileName = "maps.xml";
      const string cRootElement = "maps";
      const string cMapElement = "map";
      const string cUniqueTail = "_B";

      private string FDir;
      private string FTMPDir;

      public TMapList(string ADir, string ATMPDir)
      {
         FDir = ADir;
         FTMPDir = ATMPDir;
      }

      /// <summary>
      /// Store folder holding the map images and the index.
      /// </summary>
      public string Dir { get { return FDir; } }

      /// <summary>
      /// Replaces the contents with the maps of the store's index, sorted by order. Without an
      /// index the list stays empty.
      /// </summary>
      public void Load()
      {
         Clear();
         AddRange(ReadIndex(FDir));
         Sort(CompareByOrder);
      }

      public void Save()
      {
         WriteIndex(this, FDir);
      }

      /// <summary>
      /// Orders start at 1, so an empty list gives 1.
      /// </summary>
      public int GetNewOrder()
      {
         int VResult = 0;
         foreach (TMapItem VItem in this)
            VResult = Math.Max(VResult, VItem.Order);
         return VResult + 1;
      }

      public int CompareByOrder(TMapItem AItem1, TMapItem AItem2)
      {
         return AItem1.Order.CompareTo(AItem2.Order);
      }

      /// <summary>
      /// Writes the maps at the given positions, index and images, into a new package.
      /// </summary>
      public void Export(List<int> AIndexes, string AFileName)
      {
         List<TMapItem> VItems = new List<TMapItem>();
         foreach (int VIndex in AIndexes)
            VItems.Add(this[VIndex]);

         ClearTMPDir();
         try
         {
            WriteIndex(VItems, FTMPDir);
            using (ZipArchive VArchive = ZipFile.Open(AFileName, ZipArchiveMode.Create))
            {
               VArchive.CreateEntryFromFile(Path.Combine(FTMPDir, cIndexFileName), cIndexFileName);
               foreach (TMapItem VItem in VItems)
                  VArchive.CreateEntryFromFile(Path.Combine(FDir, VItem.FileName), VItem.FileName);
            }
         }
         finally
         {
            ClearTMPDir();
         }
      }

      /// <summary>
      /// Adds the maps of a package: each image is copied into the store under a free name and
      /// gets the next order. The list is not saved here.
      /// </summary>
      public void Import(string AFileName)
      {
         ClearTMPDir();
         try
         {
            ZipFile.ExtractToDirectory(AFileName, FTMPDir);
            foreach (TMapItem VSource in ReadIndex(FTMPDir))
            {
               string VFileName = GetFreeFileName(VSource.FileName);
               File.Copy(Path.Combine(FTMPDir, VSource.FileName), Path.Combine(FDir, VFileName));

               TMapItem VItem = new TMapItem(FDir);
               VItem.FileName = VFileName;
               VItem.Name = VSource.Name;
               VItem.Order = GetNewOrder();
               VItem.Corner1.Assign(VSource.Corner1);
               VItem.Corner2.Assign(VSource.Corner2);
               Add(VItem);
            }
            Sort(CompareByOrder);
         }
         finally
         {
            ClearTMPDir();
         }
      }

      /// <summary>
      /// While the name is taken in the store, "_B" goes before the extension.
      /// </summary>
      private string GetFreeFileName(string AFileName)
      {
         string VStart = Path.GetFileNameWithoutExtension(AFileName);
         string VExt = Path.GetExtension(AFileName);
         while (File.Exists(Path.Combine(FDir, VStart + VExt)))
            VStart += cUniqueTail;
         return VStart + VExt;
      }

      private void ClearTMPDir()
      {
         if (Directory.Exists(FTMPDir))
            Directory.Delete(FTMPDir, true);
         Directory.CreateDirectory(FTMPDir);
      }

      /// <summary>
      /// Reads the index of ADir; an entry whose image is missing there is skipped.
      /// </summary>
      private static List<TMapItem> ReadIndex(string ADir)
      {
         List<TMapItem> VResult = new List<TMapItem>();
         string VIndexFile = Path.Combine(ADir, cIndexFileName);
         if (!File.Exists(VIndexFile))
            return VResult;

         XmlDocument VDocument = new XmlDocument();
         VDocument.Load(VIndexFile);
         foreach (XmlElement VElement in VDocument.DocumentElement.GetElementsByTagName(cMapElement))
         {
            string VFileName = VElement.GetAttribute("FileName");
            if (!File.Exists(Path.Combine(ADir, VFileName)))
               continue;

            TMapItem VItem = new TMapItem(ADir);
            VItem.FileName = VFileName;
            VItem.Order = int.Parse(VElement.GetAttribute("Order"), CultureInfo.InvariantCulture);
            VItem.Name = VElement.GetAttribute("Name");
            ReadCorner(VElement, "C1", VItem.Corner1);
            ReadCorner(VElement, "C2", VItem.Corner2);
            VResult.Add(VItem);
         }
         return VResult;
      }

      private static void ReadCorner(XmlElement AElement, string APrefix, TCorner ACorner)
      {
         ACorner.X = int.Parse(AElement.GetAttribute(APrefix + "X"), CultureInfo.InvariantCulture);
         ACorner.Y = int.Parse(AElement.GetAttribute(APrefix + "Y"), CultureInfo.InvariantCulture);
         ACorner.GeoX.Value = double.Parse(AElement.GetAttribute(APrefix + "Lo"), CultureInfo.InvariantCulture);
         ACorner.GeoY.Value = double.Parse(AElement.GetAttribute(APrefix + "La"), CultureInfo.InvariantCulture);
      }

      private static void WriteIndex(List<TMapItem> AItems, string ADir)
      {
         XmlDocument VDocument = new XmlDocument();
         XmlElement VRoot = VDocument.CreateElement(cRootElement);
         VDocument.AppendChild(VRoot);
         foreach (TMapItem VItem in AItems)
         {
            XmlElement VElement = VDocument.CreateElement(cMapElement);
            VElement.SetAttribute("FileName", VItem.FileName);
            VElement.SetAttribute("Order", VItem.Order.ToString(CultureInfo.InvariantCulture));
            VElement.SetAttribute("Name", VItem.Name);
            WriteCorner(VElement, "C1", VItem.Corner1);
            WriteCorner(VElement, "C2", VItem.Corner2);
            VRoot.AppendChild(VElement);
         }
         VDocument.Save(Path.Combine(ADir, cIndexFileName));
      }

      private static void WriteCorner(XmlElement AElement, string APrefix, TCorner ACorner)
      {
         AElement.SetAttribute(APrefix + "X", ACorner.X.ToString(CultureInfo.InvariantCulture));
         AElement.SetAttribute(APrefix + "Y", ACorner.Y.ToString(CultureInfo.InvariantCulture));
         AElement.SetAttribute(APrefix + "Lo", ACorner.GeoX.Value.ToString("R", CultureInfo.InvariantCulture));
         AElement.SetAttribute(APrefix + "La", ACorner.GeoY.Value.ToString("R", CultureInfo.InvariantCulture));
      }
   }
}
