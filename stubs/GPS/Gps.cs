/*
 * Stand-in for the device's GPS driver (welraRio.WindowsMobile.GPS), with only the members that
 * FormMain uses. No GPS unit can be had on a desktop, so Open() replays a recorded NMEA 0183 log,
 * the text a receiver sends, named by the environment variable GPS_NMEA_FILE. $--GGA and $--RMC
 * sentences of any talker are read, other sentences are skipped and checksums are ignored. After
 * each of them LocationChanged is raised from the reading thread with all values read so far, and
 * after each RMC the thread waits one second, as a receiver sends one fix a second.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;

namespace welraRio.WindowsMobile.GPS
{
   public enum GpsServiceState { Off, On }

   public class GpsDeviceState
   {
      private GpsServiceState FDeviceState;

      public GpsDeviceState(GpsServiceState ADeviceState)
      {
         FDeviceState = ADeviceState;
      }

      public GpsServiceState DeviceState { get { return FDeviceState; } }
   }

   public class DeviceStateChangedEventArgs : EventArgs
   {
      private GpsDeviceState FDeviceState;

      public DeviceStateChangedEventArgs(GpsDeviceState ADeviceState)
      {
         FDeviceState = ADeviceState;
      }

      public GpsDeviceState DeviceState { get { return FDeviceState; } }
   }

   public delegate void DeviceStateChangedEventHandler(object sender, DeviceStateChangedEventArgs args);

   public class LocationChangedEventArgs : EventArgs
   {
      private GpsPosition FPosition;

      public LocationChangedEventArgs(GpsPosition APosition)
      {
         FPosition = APosition;
      }

      public GpsPosition Position { get { return FPosition; } }
   }

   public delegate void LocationChangedEventHandler(object sender, LocationChangedEventArgs args);

   public class Satellite
   {
   }

   /// <summary>
   /// One fix: degrees with south and west negative, speed in knots, heading in degrees over
   /// ground, altitude in metres above sea level.
   /// </summary>
   public class GpsPosition
   {
      public double dblLatitude;
      public double dblLongitude;
      public bool LatitudeValid;
      public bool LongitudeValid;
      public double Heading;
      public double Speed;
      public double SeaLevelAltitude;
      internal int SatelliteCount;

      public Satellite[] GetSatellitesInSolution()
      {
         Satellite[] VResult = new Satellite[SatelliteCount];
         for (int i = 0; i < SatelliteCount; i++)
            VResult[i] = new Satellite();
         return VResult;
      }

      internal GpsPosition Copy()
      {
         return (GpsPosition)MemberwiseClone();
      }
   }

   public class Gps
   {
      const string cFileVariable = "GPS_NMEA_FILE";
      const int cFixInterval = 1000;

      private bool FOpened;
      private Thread FThread;
      private ManualResetEvent FStop = new ManualResetEvent(false);

      public event DeviceStateChangedEventHandler DeviceStateChanged;
      public event LocationChangedEventHandler LocationChanged;

      public bool Opened { get { return FOpened; } }

      public void Open()
      {
         FOpened = true;
         FStop.Reset();
         DoDeviceStateChanged(GpsServiceState.On);
         string VFileName = Environment.GetEnvironmentVariable(cFileVariable);
         if (!string.IsNullOrEmpty(VFileName) && File.Exists(VFileName))
         {
            FThread = new Thread(Replay);
            FThread.IsBackground = true;
            FThread.Start(VFileName);
         }
      }

      public void Close()
      {
         FStop.Set();
         if (FThread != null)
            FThread.Join();
         FThread = null;
         FOpened = false;
         DoDeviceStateChanged(GpsServiceState.Off);
      }

      private void DoDeviceStateChanged(GpsServiceState AState)
      {
         if (DeviceStateChanged != null)
            DeviceStateChanged(this, new DeviceStateChangedEventArgs(new GpsDeviceState(AState)));
      }

      private void Replay(object AFileName)
      {
         GpsPosition VPosition = new GpsPosition();
         using (StreamReader VReader = new StreamReader((string)AFileName))
         {
            string VLine;
            while (!FStop.WaitOne(0) && (VLine = VReader.ReadLine()) != null)
            {
               bool VIsRMC;
               if (!ParseSentence(VLine.Trim(), VPosition, out VIsRMC))
                  continue;
               if (LocationChanged != null)
                  LocationChanged(this, new LocationChangedEventArgs(VPosition.Copy()));
               if (VIsRMC)
                  FStop.WaitOne(cFixInterval);
            }
         }
      }

      /// <summary>
      /// Reads one GGA or RMC sentence into APosition; false for any other line.
      /// </summary>
      private static bool ParseSentence(string ALine, GpsPosition APosition, out bool AIsRMC)
      {
         AIsRMC = false;
         int VStar = ALine.IndexOf('*');
         if (VStar >= 0)
            ALine = ALine.Substring(0, VStar);
         string[] VFields = ALine.Split(',');
         if (VFields[0].Length != 6 || VFields[0][0] != '$')
            return false;

         string VType = VFields[0].Substring(3);
         bool VFix;
         int VLatField;
         if (VType == "GGA" && VFields.Length > 9)
         {
            VFix = ParseDouble(VFields[6]) > 0;
            VLatField = 2;
            APosition.SatelliteCount = (int)ParseDouble(VFields[7]);
            APosition.SeaLevelAltitude = ParseDouble(VFields[9]);
         }
         else if (VType == "RMC" && VFields.Length > 8)
         {
            AIsRMC = true;
            VFix = VFields[2] == "A";
            VLatField = 3;
            APosition.Speed = ParseDouble(VFields[7]);
            APosition.Heading = ParseDouble(VFields[8]);
         }
         else
            return false;

         string VLat = VFields[VLatField];
         string VLon = VFields[VLatField + 2];
         bool VValid = VFix && VLat.Length > 0 && VLon.Length > 0;
         if (VValid)
         {
            APosition.dblLatitude = ParseDegrees(VLat, VFields[VLatField + 1] == "S");
            APosition.dblLongitude = ParseDegrees(VLon, VFields[VLatField + 3] == "W");
         }
         APosition.LatitudeValid = VValid;
         APosition.LongitudeValid = VValid;
         return true;
      }

      /// <summary>
      /// ddmm.mmmm or dddmm.mmmm into degrees, negative for south or west.
      /// </summary>
      private static double ParseDegrees(string AValue, bool ANegative)
      {
         double VRaw = ParseDouble(AValue);
         double VDegrees = Math.Floor(VRaw / 100d);
         double VResult = VDegrees + (VRaw - VDegrees * 100d) / 60d;
         return ANegative ? -VResult : VResult;
      }

      private static double ParseDouble(string AValue)
      {
         double VResult;
         double.TryParse(AValue, NumberStyles.Float, CultureInfo.InvariantCulture, out VResult);
         return VResult;
      }
   }
}
