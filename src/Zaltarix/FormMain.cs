/*
 * The main window of the navigation aid: it loads stored maps, listens to the GPS unit and draws
 * the current position on the open map. GPS events only store the latest position or device state,
 * then hand off to UpdateStatus on the UI thread through BeginInvoke. UpdateStatus refreshes the
 * labels and invalidates the map viewer, whose AfterPaint handler draws a blue heading arrow and,
 * when the position is off screen, a red edge arrow pointing toward it. Menus open or close the
 * GPS unit, choose a map, zoom out, center on the position and switch the viewer between Move and
 * Zoom modes, which the cursor keys then drive.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;
using welraRio.WindowsMobile.Versions;
using welraRio.WindowsMobile.Goniometrics;
using welraRio.WindowsMobile.GPS;
using welraRio.WindowsMobile.ViewerPictureBox;
using System.Reflection;

namespace Zaltarix {
  public class FormMain : System.Windows.Forms.Form {

    #region Konstanten

    private const string cDegreeUnit = "°";
    private const string cKMProHUnit = "km/h";
    private const string cMeterUnit  = "m";

    /// <summary>
    /// One knot is one nautical mile per hour, i.e. 1.852 km/h.
    /// </summary>
    private const double cKMProHOnOneKnot = 1.852d;

    private const string cProgramName = "Zaltarix";

    private const string cGPSStatus = "GPS: {0}";
    private const string cSatsStatus = "Sats: {0}";

    /// <summary>
    /// Pixels the view shifts per cursor key press in Move mode.
    /// </summary>
    private const short cMapMoveStep = 20;
    private const double cMapZoomStep = 0.2d;

    private const string cTMPDirName = "TMP";

    /// <summary>
    /// Map package shipped next to the executable; it is imported on start and then deleted, so the
    /// import happens once.
    /// </summary>
    private const string cIncludedDap = "data.dap";
    #endregion

    #region Konstruieren und Destruieren

    /// <summary>
    /// Shell folder identifiers, the same values as Environment.SpecialFolder; only CSIDL_APPDATA is
    /// used, to locate the map storage folder.
    /// </summary>
    public enum CSIDL : int {
      CSIDL_DESKTOP = 0,
      CSIDL_PROGRAMS = 2,
      CSIDL_PERSONAL = 5,
      CSIDL_FAVORITES_GRYPHON = 6,
      CSIDL_STARTUP = 7,
      CSIDL_APPDATA = 26
    }
    /// <summary>
    /// Windows CE shell function that writes the path of a special folder into the supplied buffer.
    /// </summary>
    [DllImport("coredll.dll")]
    private static extern bool SHGetSpecialFolderPath(int hwndOwner, string lpszPath, CSIDL nFolder, bool fCreate);

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing ) {

      // Designer components are released only on an explicit Dispose, not during finalization.
      if( disposing && components != null ) {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    #endregion

    #region Initialisieren

    #region Designer generiert

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.MainMenu mainMenu1;
    private System.Windows.Forms.MenuItem menuItemMenu;
    private System.Windows.Forms.MenuItem menuItemMaps;
    private System.Windows.Forms.MenuItem menuItemZoomOut;
    private System.Windows.Forms.MenuItem menuItemGPS;
    private System.Windows.Forms.MenuItem menuItemCenterMe;
    private System.Windows.Forms.Panel panelStatus;
    private System.Windows.Forms.Panel panelView;
    /// <summary>
    /// Scrollable, zoomable viewer that shows the map image; its AfterPaint event is where the
    /// position arrows are drawn.
    /// </summary>
    private welraRio.WindowsMobile.ViewerPictureBox.TViewerPictureBox ViewerPictureBoxMainView;
    private System.Windows.Forms.Label labelSats;
    private System.Windows.Forms.Label labelGPSState;
    private System.Windows.Forms.Label labelInfoLa;
    private System.Windows.Forms.Label labelInfoLo;
    private System.Windows.Forms.MenuItem menuItem3;
    private System.Windows.Forms.MenuItem menuItem2;
    private System.Windows.Forms.MenuItem menuItemExit;
    private System.Windows.Forms.MenuItem menuItem4;
    private System.Windows.Forms.MenuItem menuItemInfo;
    private System.Windows.Forms.Label labelAltitude;
    private System.Windows.Forms.Label labelSpeed;
    private System.Windows.Forms.Label labelHeading;
    private System.Windows.Forms.Label labelHeadingLabel;
    private System.Windows.Forms.Label labelSpeedLabel;
    private System.Windows.Forms.Label labelAltitudeLabel;
    private System.Windows.Forms.Label labelInfoLaLabel;
    private System.Windows.Forms.Label labelInfoLoLabel;
    private System.Windows.Forms.MenuItem menuItemAbout;

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      System.Windows.Forms.MenuItem menuItemMode;
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
      this.mainMenu1 = new System.Windows.Forms.MainMenu();
      this.menuItemMenu = new System.Windows.Forms.MenuItem();
      this.menuItemMaps = new System.Windows.Forms.MenuItem();
      this.menuItem4 = new System.Windows.Forms.MenuItem();
      this.menuItemInfo = new System.Windows.Forms.MenuItem();
      this.menuItemGPS = new System.Windows.Forms.MenuItem();
      this.menuItem3 = new System.Windows.Forms.MenuItem();
      this.menuItemZoomOut = new System.Windows.Forms.MenuItem();
      this.menuItemCenterMe = new System.Windows.Forms.MenuItem();
      this.menuItem2 = new System.Windows.Forms.MenuItem();
      this.menuItemAbout = new System.Windows.Forms.MenuItem();
      this.menuItemExit = new System.Windows.Forms.MenuItem();
      this.panelStatus = new System.Windows.Forms.Panel();
      this.labelSats = new System.Windows.Forms.Label();
      this.labelGPSState = new System.Windows.Forms.Label();
      this.panelView = new System.Windows.Forms.Panel();
      this.labelHeadingLabel = new System.Windows.Forms.Label();
      this.labelSpeedLabel = new System.Windows.Forms.Label();
      this.labelAltitudeLabel = new System.Windows.Forms.Label();
      this.labelInfoLaLabel = new System.Windows.Forms.Label();
      this.labelInfoLoLabel = new System.Windows.Forms.Label();
      this.labelHeading = new System.Windows.Forms.Label();
      this.labelSpeed = new System.Windows.Forms.Label();
      this.labelAltitude = new System.Windows.Forms.Label();
      this.labelInfoLa = new System.Windows.Forms.Label();
      this.labelInfoLo = new System.Windows.Forms.Label();
      this.ViewerPictureBoxMainView = new welraRio.WindowsMobile.ViewerPictureBox.TViewerPictureBox();
      menuItemMode = new System.Windows.Forms.MenuItem();
      this.panelStatus.SuspendLayout();
      this.panelView.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.ViewerPictureBoxMainView)).BeginInit();
      this.SuspendLayout();
      // 
      // menuItemMode
      // 
      menuItemMode.Text = " Mode";
      menuItemMode.Click += new System.EventHandler(this.menuItemToggleGUIMode_Click);
      // 
      // mainMenu1
      // 
      this.mainMenu1.MenuItems.Add(menuItemMode);
      this.mainMenu1.MenuItems.Add(this.menuItemMenu);
      // 
      // menuItemMenu
      // 
      this.menuItemMenu.MenuItems.Add(this.menuItemMaps);
      this.menuItemMenu.MenuItems.Add(this.menuItem4);
      this.menuItemMenu.MenuItems.Add(this.menuItemInfo);
      this.menuItemMenu.MenuItems.Add(this.menuItemGPS);
      this.menuItemMenu.MenuItems.Add(this.menuItem3);
      this.menuItemMenu.MenuItems.Add(this.menuItemZoomOut);
      this.menuItemMenu.MenuItems.Add(this.menuItemCenterMe);
      this.menuItemMenu.MenuItems.Add(this.menuItem2);
      this.menuItemMenu.MenuItems.Add(this.menuItemAbout);
      this.menuItemMenu.MenuItems.Add(this.menuItemExit);
      this.menuItemMenu.Text = "Menu";
      // 
      // menuItemMaps
      // 
      this.menuItemMaps.Text = "Maps";
      this.menuItemMaps.Click += new System.EventHandler(this.menuItemMaps_Click);
      // 
      // menuItem4
      // 
      this.menuItem4.Text = "-";
      // 
      // menuItemInfo
      // 
      this.menuItemInfo.Text = "Info";
      this.menuItemInfo.Click += new System.EventHandler(this.menuItemInfo_Click);
      // 
      // menuItemGPS
      // 
      this.menuItemGPS.Text = "GPS";
      this.menuItemGPS.Click += new System.EventHandler(this.menuItemGPS_Click);
      // 
      // menuItem3
      // 
      this.menuItem3.Text = "-";
      // 
      // menuItemZoomOut
      // 
      this.menuItemZoomOut.Text = "Zoom Out";
      this.menuItemZoomOut.Click += new System.EventHandler(this.menuItemZoomOut_Click);
      // 
      // menuItemCenterMe
      // 
      this.menuItemCenterMe.Text = "Center Me";
      this.menuItemCenterMe.Click += new System.EventHandler(this.menuItemCenterMe_Click);
      // 
      // menuItem2
      // 
      this.menuItem2.Text = "-";
      // 
      // menuItemAbout
      // 
      this.menuItemAbout.Text = "About";
      this.menuItemAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
      // 
      // menuItemExit
      // 
      this.menuItemExit.Text = "Exit";
      this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
      // 
      // panelStatus
      // 
      this.panelStatus.BackColor = System.Drawing.Color.Black;
      this.panelStatus.Controls.Add(this.labelSats);
      this.panelStatus.Controls.Add(this.labelGPSState);
      this.panelStatus.Dock = System.Windows.Forms.DockStyle.Top;
      this.panelStatus.Location = new System.Drawing.Point(0, 0);
      this.panelStatus.Name = "panelStatus";
      this.panelStatus.Size = new System.Drawing.Size(240, 17);
      // 
      // labelSats
      // 
      this.labelSats.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.labelSats.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Bold);
      this.labelSats.ForeColor = System.Drawing.Color.White;
      this.labelSats.Location = new System.Drawing.Point(169, 1);
      this.labelSats.Name = "labelSats";
      this.labelSats.Size = new System.Drawing.Size(71, 14);
      this.labelSats.Text = "Sats: 0";
      this.labelSats.TextAlign = System.Drawing.ContentAlignment.TopRight;
      // 
      // labelGPSState
      // 
      this.labelGPSState.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Bold);
      this.labelGPSState.ForeColor = System.Drawing.Color.White;
      this.labelGPSState.Location = new System.Drawing.Point(3, 0);
      this.labelGPSState.Name = "labelGPSState";
      this.labelGPSState.Size = new System.Drawing.Size(56, 14);
      this.labelGPSState.Text = "GPS: Off";
      // 
      // panelView
      // 
      this.panelView.Controls.Add(this.labelHeadingLabel);
      this.panelView.Controls.Add(this.labelSpeedLabel);
      this.panelView.Controls.Add(this.labelAltitudeLabel);
      this.panelView.Controls.Add(this.labelInfoLaLabel);
      this.panelView.Controls.Add(this.labelInfoLoLabel);
      this.panelView.Controls.Add(this.labelHeading);
      this.panelView.Controls.Add(this.labelSpeed);
      this.panelView.Controls.Add(this.labelAltitude);
      this.panelView.Controls.Add(this.labelInfoLa);
      this.panelView.Controls.Add(this.labelInfoLo);
      this.panelView.Controls.Add(this.ViewerPictureBoxMainView);
      this.panelView.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelView.Location = new System.Drawing.Point(0, 17);
      this.panelView.Name = "panelView";
      this.panelView.Size = new System.Drawing.Size(240, 249);
      // 
      // labelHeadingLabel
      // 
      this.labelHeadingLabel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
      this.labelHeadingLabel.Font = new System.Drawing.Font("Segoe Condensed", 7F, System.Drawing.FontStyle.Regular);
      this.labelHeadingLabel.Location = new System.Drawing.Point(3, 29);
      this.labelHeadingLabel.Name = "labelHeadingLabel";
      this.labelHeadingLabel.Size = new System.Drawing.Size(30, 14);
      this.labelHeadingLabel.Text = "Hea:";
      // 
      // labelSpeedLabel
      // 
      this.labelSpeedLabel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
      this.labelSpeedLabel.Font = new System.Drawing.Font("Segoe Condensed", 7F, System.Drawing.FontStyle.Regular);
      this.labelSpeedLabel.Location = new System.Drawing.Point(3, 42);
      this.labelSpeedLabel.Name = "labelSpeedLabel";
      this.labelSpeedLabel.Size = new System.Drawing.Size(30, 14);
      this.labelSpeedLabel.Text = "Spe:";
      // 
      // labelAltitudeLabel
      // 
      this.labelAltitudeLabel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
      this.labelAltitudeLabel.Font = new System.Drawing.Font("Segoe Condensed", 7F, System.Drawing.FontStyle.Regular);
      this.labelAltitudeLabel.Location = new System.Drawing.Point(3, 55);
      this.labelAltitudeLabel.Name = "labelAltitudeLabel";
      this.labelAltitudeLabel.Size = new System.Drawing.Size(30, 14);
      this.labelAltitudeLabel.Text = "Alt:";
      // 
      // labelInfoLaLabel
      // 
      this.labelInfoLaLabel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
      this.labelInfoLaLabel.Font = new System.Drawing.Font("Segoe Condensed", 7F, System.Drawing.FontStyle.Regular);
      this.labelInfoLaLabel.Location = new System.Drawing.Point(3, 16);
      this.labelInfoLaLabel.Name = "labelInfoLaLabel";
      this.labelInfoLaLabel.Size = new System.Drawing.Size(30, 14);
      this.labelInfoLaLabel.Text = "Lat:";
      // 
      // labelInfoLoLabel
      // 
      this.labelInfoLoLabel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
      this.labelInfoLoLabel.Font = new System.Drawing.Font("Segoe Condensed", 7F, System.Drawing.FontStyle.Regular);
      this.labelInfoLoLabel.Location = new System.Drawing.Point(3, 3);
      this.labelInfoLoLabel.Name = "labelInfoLoLabel";
      this.labelInfoLoLabel.Size = new System.Drawing.Size(30, 14);
      this.labelInfoLoLabel.Text = "Lon:";
      // 
      // labelHeading
      // 
      this.labelHeading.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
      this.labelHeading.Font = new System.Drawing.Font("Segoe Condensed", 7F, System.Drawing.FontStyle.Regular);
      this.labelHeading.Location = new System.Drawing.Point(33, 29);
      this.labelHeading.Name = "labelHeading";
      this.labelHeading.Size = new System.Drawing.Size(120, 14);
      // 
      // labelSpeed
      // 
      this.labelSpeed.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
      this.labelSpeed.Font = new System.Drawing.Font("Segoe Condensed", 7F, System.Drawing.FontStyle.Regular);
      this.labelSpeed.Location = new System.Drawing.Point(33, 42);
      this.labelSpeed.Name = "labelSpeed";
      this.labelSpeed.Size = new System.Drawing.Size(120, 14);
      // 
      // labelAltitude
      // 
      this.labelAltitude.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
      this.labelAltitude.Font = new System.Drawing.Font("Segoe Condensed", 7F, System.Drawing.FontStyle.Regular);
      this.labelAltitude.Location = new System.Drawing.Point(33, 55);
      this.labelAltitude.Name = "labelAltitude";
      this.labelAltitude.Size = new System.Drawing.Size(120, 14);
      // 
      // labelInfoLa
      // 
      this.labelInfoLa.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
      this.labelInfoLa.Font = new System.Drawing.Font("Segoe Condensed", 7F, System.Drawing.FontStyle.Regular);
      this.labelInfoLa.Location = new System.Drawing.Point(33, 16);
      this.labelInfoLa.Name = "labelInfoLa";
      this.labelInfoLa.Size = new System.Drawing.Size(120, 14);
      // 
      // labelInfoLo
      // 
      this.labelInfoLo.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
      this.labelInfoLo.Font = new System.Drawing.Font("Segoe Condensed", 7F, System.Drawing.FontStyle.Regular);
      this.labelInfoLo.Location = new System.Drawing.Point(33, 3);
      this.labelInfoLo.Name = "labelInfoLo";
      this.labelInfoLo.Size = new System.Drawing.Size(120, 14);
      // 
      // ViewerPictureBoxMainView
      // 
      this.ViewerPictureBoxMainView.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ViewerPictureBoxMainView.Image = null;
      this.ViewerPictureBoxMainView.Location = new System.Drawing.Point(0, 0);
      this.ViewerPictureBoxMainView.Name = "ViewerPictureBoxMainView";
      this.ViewerPictureBoxMainView.Size = new System.Drawing.Size(240, 249);
      this.ViewerPictureBoxMainView.AfterPaint += new System.Windows.Forms.PaintEventHandler(this.ViewerPictureBoxMainView_Paint);
      // 
      // FormMain
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.AutoScroll = true;
      this.ClientSize = new System.Drawing.Size(240, 266);
      this.Controls.Add(this.panelView);
      this.Controls.Add(this.panelStatus);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.KeyPreview = true;
      this.Menu = this.mainMenu1;
      this.Name = "FormMain";
      this.Closing += new System.ComponentModel.CancelEventHandler(this.FormMain_Closing);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormMain_KeyDown);
      this.panelStatus.ResumeLayout(false);
      this.panelView.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.ViewerPictureBoxMainView)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// Order matters here: the status handler and the Gps object must exist before any GPS event
    /// can arrive, and the storage folders must exist before TMapList loads from them.
    /// </summary>
    public FormMain() {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      this.Text = cProgramName;
      // Kept in a field so InvokeUpdateStatus can marshal to the UI thread and FormMain_Closing
      // can null it to stop further updates.
      FUpdateStatusEventHandler = new System.EventHandler(this.UpdateStatus);
      FGps = new welraRio.WindowsMobile.GPS.Gps();
      // Only hooks the events; the unit stays closed until the GPS menu item is checked.
      this.ConnectGPSUnit();

      ViewerPictureBoxMainView.ModeChange += new ViewerPictureBoxActionModeChangeHandler(ViewerModeChangeHandler);

      FMapsPath = GetLocalStorageDir();
      Directory.CreateDirectory(FMapsPath);
      FMapsTMPPath = GetLocalTMPDir();
      Directory.CreateDirectory(FMapsTMPPath);
      // The map list works on both the storage folder and its TMP subfolder.
      FMaps = new TMapList(FMapsPath, FMapsTMPPath);
      FMaps.Load();

      // Folder of the running executable, taken from the assembly's Location.
      string lAppPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

      string lIncludedDap = Path.Combine(lAppPath, cIncludedDap);
      if (File.Exists(lIncludedDap)) {
        FMaps.Import(lIncludedDap);
        // Deleting the bundled package after import keeps it from being imported again on the next
        // start.
        File.Delete(lIncludedDap);
      }
      
      // The first top-level menu item is the Mode item; its text is later overwritten with the
      // viewer's current mode. It is assigned before Mode is set below, in case that setter raises
      // ModeChange, whose handler writes to this field.
      FMenuItemMode = this.menuItemMenu.Parent.MenuItems[0];
      ViewerPictureBoxMainView.Mode = ViewerPictureBoxActionMode.Move;
      SetComponents();
    }

    private void ConnectGPSUnit() {
      FGps.DeviceStateChanged += new DeviceStateChangedEventHandler(gps_DeviceStateChanged);
      FGps.LocationChanged += new LocationChangedEventHandler(gps_LocationChanged);
    }

    private void DisconnectGPSUnit() {
      FGps.DeviceStateChanged -= new DeviceStateChangedEventHandler(gps_DeviceStateChanged);
      FGps.LocationChanged -= new LocationChangedEventHandler(gps_LocationChanged);
    }

    /// <summary>Gibt die Koordinaten für den Richtungspfeil der aktuellen Position zurück. Die Rückgabewerte sind in Display-Koordinaten.</summary>
    /// <param name="AHeading">Die Peilung in Grad</param>
    /// <param name="ATop">Die Spitze des Pfeils - in Display-Koordinaten</param>
    /// <returns>Die Eckpunkte des Pfeils - in Display-Koordinaten</returns> 
    private Point[] GetHeadingArrow(double AHeading, Point ATop) {
      // Drehe die Richtung um 90°
      AHeading = TGoniometrics.GradToRad(AHeading) + Math.PI / 2d;
      // Half-angle of the arrow head barbs; the 7° angle below sets the narrow body and wing
      // points.
      double lPoint1Angle = TGoniometrics.GradToRad(30);
      double lPoint2AngleLeft = TGoniometrics.GradToRad(7);
      
      Rectangle lScreenBounds;
      lScreenBounds = Screen.PrimaryScreen.Bounds;
      int lScreenMinimum = Math.Min(lScreenBounds.Height, lScreenBounds.Width);

      // Integer division, so the scale is a whole number: a 240-pixel short screen side gives 2,
      // 480 gives 4, 300 is truncated to 2, and anything under 120 gives 0, collapsing the arrow
      // onto its tip.
      double lResolutionAvailable = lScreenMinimum / 120;
      
      // Distances from the tip in units of 1/120 of the short screen side; at scale 2 they are 40,
      // 24, 60 and 54 pixels.
      int lHeadPoint = Convert.ToInt32(20 * lResolutionAvailable); // Pxl
      int lMiddlePoint = Convert.ToInt32(12 * lResolutionAvailable); // Pxl
      int lWingPoint = Convert.ToInt32(30 * lResolutionAvailable); // Pxl
      int lRudderPoint = Convert.ToInt32(27 * lResolutionAvailable); // Pxl

      // Berechne die Koordinaten - in Display-Koordinaten.
      Point lPoint1 = ATop;
      // Every point is measured from the tip, at angles around the rotated heading, so the whole
      // outline turns with the heading.
      Point lPoint2 = TGoniometrics.GetPointB(ATop, AHeading + lPoint1Angle, lHeadPoint);
      Point lPoint2a = TGoniometrics.GetPointB(ATop, AHeading + lPoint2AngleLeft, lMiddlePoint);
      Point lPoint3 = TGoniometrics.GetPointB(ATop, AHeading + lPoint2AngleLeft, lWingPoint);
      Point lPoint4 = TGoniometrics.GetPointB(ATop, AHeading + 0d, lRudderPoint);
      Point lPoint5 = TGoniometrics.GetPointB(ATop, AHeading - lPoint2AngleLeft, lWingPoint);
      Point lPoint5a = TGoniometrics.GetPointB(ATop, AHeading - lPoint2AngleLeft, lMiddlePoint);
      Point lPoint6 = TGoniometrics.GetPointB(ATop, AHeading - lPoint1Angle, lHeadPoint);

      // setze alles in ein Feld.
      Point[] lPoints = new Point[8];
      // Outline order: tip, right barb, right notch, right wing, tail, left wing, left notch, left
      // barb; FillPolygon closes it back to the tip.
      lPoints[0] = lPoint1;
      lPoints[1] = lPoint2;
      lPoints[2] = lPoint2a;
      lPoints[3] = lPoint3;
      lPoints[4] = lPoint4;
      lPoints[5] = lPoint5;
      lPoints[6] = lPoint5a;
      lPoints[7] = lPoint6;
      return lPoints;
    }

    /// <summary>Gibt die Koordinaten für den Hilfspfeil am Rand des angezeigten Bereichs zurück. Die Rückgabewerte sind in Display-Koordinaten.</summary>
    /// <param name="AHeading">Die Peilung in Grad</param>
    /// <param name="ATop">Die Spitze des Pfeils - in Display-Koordinaten</param>
    /// <returns>Die Eckpunkte des Pfeils - in Display-Koordinaten</returns> 
    private Point[] GetOutsideHelpArrow(double AHeading, Point ATop) {
      // Drehe die Richtung um 90°
      AHeading = TGoniometrics.GradToRad(AHeading) + Math.PI / 2d;
      // Same outline as GetHeadingArrow, at roughly half the size, so the edge arrow reads as
      // secondary.
      double lPoint1Angle = TGoniometrics.GradToRad(30);
      double lPoint2AngleLeft = TGoniometrics.GradToRad(7);

      Rectangle lScreenBounds;
      lScreenBounds = Screen.PrimaryScreen.Bounds;
      int lScreenMinimum = Math.Min(lScreenBounds.Height, lScreenBounds.Width);

      double lResolutionAvailable = lScreenMinimum / 120;

      // At scale 2 these become 20, 12, 30 and 26 pixels.
      int lHeadPoint = Convert.ToInt32(10 * lResolutionAvailable); // Pxl
      int lMiddlePoint = Convert.ToInt32(6 * lResolutionAvailable); // Pxl
      int lWingPoint = Convert.ToInt32(15 * lResolutionAvailable); // Pxl
      int lRudderPoint = Convert.ToInt32(13 * lResolutionAvailable); // Pxl

      // Berechne die Koordinaten - in Display-Koordinaten.
      Point lPoint1 = ATop;
      Point lPoint2 = TGoniometrics.GetPointB(ATop, AHeading + lPoint1Angle, lHeadPoint);
      Point lPoint2a = TGoniometrics.GetPointB(ATop, AHeading + lPoint2AngleLeft, lMiddlePoint);
      Point lPoint3 = TGoniometrics.GetPointB(ATop, AHeading + lPoint2AngleLeft, lWingPoint);
      Point lPoint4 = TGoniometrics.GetPointB(ATop, AHeading + 0d, lRudderPoint);
      Point lPoint5 = TGoniometrics.GetPointB(ATop, AHeading - lPoint2AngleLeft, lWingPoint);
      Point lPoint5a = TGoniometrics.GetPointB(ATop, AHeading - lPoint2AngleLeft, lMiddlePoint);
      Point lPoint6 = TGoniometrics.GetPointB(ATop, AHeading - lPoint1Angle, lHeadPoint);

      // setze alles in ein Feld.
      Point[] lPoints = new Point[8];
      lPoints[0] = lPoint1;
      lPoints[1] = lPoint2;
      lPoints[2] = lPoint2a;
      lPoints[3] = lPoint3;
      lPoints[4] = lPoint4;
      lPoints[5] = lPoint5;
      lPoints[6] = lPoint5a;
      lPoints[7] = lPoint6;
      return lPoints;
    }

    /// <summary>
    /// Draws nothing until a map is chosen and a fix with valid latitude and longitude exists;
    /// GeoPointToImagePoint returning false also skips drawing.
    /// </summary>
    private void ViewerPictureBoxMainView_Paint(object sender, PaintEventArgs e) {
      if (FMapItem != null && FPosition != null && FPosition.LatitudeValid && FPosition.LongitudeValid) {
        Point lP = new Point();
        if (FMapItem.GeoPointToImagePoint(FPosition.dblLatitude, FPosition.dblLongitude, ref lP)) {

          // lD is the position in screen pixels; it may lie outside the visible area.
          Point lD = ViewerPictureBoxMainView.SourcePointToDisplayPoint(lP);
          Rectangle lIRect = ViewerPictureBoxMainView.SourceView;
          Rectangle lIOpt;
          // Clips the visible source rectangle to the image bounds, so blank space around a
          // zoomed-out image does not count as visible map.
          TGoniometrics.RectsIntersection_2D(lIRect, new Rectangle(0, 0, ViewerPictureBoxMainView.Image.Width, ViewerPictureBoxMainView.Image.Height), out lIOpt);
          Rectangle lDisplayView = ViewerPictureBoxMainView.SourceAreaToDisplayArea(lIOpt);
          Rectangle lDOpt;
          // A zero-size rectangle at lD intersects the visible area only when the point lies
          // inside it.
          bool lInImage = TGoniometrics.RectsIntersection_2D(lDisplayView, new Rectangle(lD.X, lD.Y, 0, 0), out lDOpt);
          // Prüfe, ob die Position, welche wir nachzeichnen sollen, überhaupt im Bild liegt.
          if (!lInImage) {
            // Position ist nicht im Bild, sollen wir ein Hilfefadenkreuz zeichnen?
            // Berechne den Mittelpunkt des aktuell angezeigten Bildbereichs.
            Point lDA = TGoniometrics.RectCenter_2D(lDisplayView);
            // The edges are tried in the order top, right, bottom, left, and the first accepted
            // intersection wins; each later test runs only while VecInt is still false.
            bool VecInt = false;
            Point lIv1 = new Point();
            Point lDv1;
            // Schneide Linie zwischen dem Mittelpunkt des angezeigten Bildausschnitts, und der gewünschten Position mit respektiven Kanten des aktuell angezeigten Bildausschnitts
            if (!VecInt) {
              VecInt = TGoniometrics.VectorsIntersection_2D(lDA, lD, new Point(lDisplayView.Left, lDisplayView.Top), new Point(lDisplayView.Right, lDisplayView.Top), out lIv1, out lDv1);
              // An intersection is accepted only when both returned points are equal.
              if (VecInt && lIv1 != lDv1) VecInt = false;
            }
            if (!VecInt) {
              VecInt = TGoniometrics.VectorsIntersection_2D(lDA, lD, new Point(lDisplayView.Right, lDisplayView.Top), new Point(lDisplayView.Right, lDisplayView.Bottom), out lIv1, out lDv1);
              if (VecInt && lIv1 != lDv1) VecInt = false;
            }
            if (!VecInt) {
              VecInt = TGoniometrics.VectorsIntersection_2D(lDA, lD, new Point(lDisplayView.Right, lDisplayView.Bottom), new Point(lDisplayView.Left, lDisplayView.Bottom), out lIv1, out lDv1);
              if (VecInt && lIv1 != lDv1) VecInt = false;
            }
            if (!VecInt) {
              VecInt = TGoniometrics.VectorsIntersection_2D(lDA, lD, new Point(lDisplayView.Left, lDisplayView.Bottom), new Point(lDisplayView.Left, lDisplayView.Top), out lIv1, out lDv1);
              if (VecInt && lIv1 != lDv1) VecInt = false;
            }
            // Haben wir einen Schnittpunkt errechnen können, dann zeichne einen Hilfspfeil.
            if (VecInt) {
              SolidBrush lB = new SolidBrush(Color.Red);
              try {
                // Angle of the line from the view center to the position, shifted by 90° and
                // converted to degrees, so the edge arrow points outward toward the position.
                double lAng = TGoniometrics.RadToGrad(Math.PI / 2d + TGoniometrics.AnglePointAPointB(lDA, lD));
                e.Graphics.FillPolygon(lB, GetOutsideHelpArrow(lAng, lIv1));
              }
              finally {
                lB.Dispose();
              }
            }
          }

          // The heading arrow is always drawn at lD, whether or not the red edge arrow was drawn.
          SolidBrush lBr = new SolidBrush(Color.Blue);
          try {
            e.Graphics.FillPolygon(lBr, GetHeadingArrow(FPosition.Heading, lD));
          }
          finally {
            lBr.Dispose();
          }
        }
      }
    }

    #endregion

    #region Aufgabe

    /// <summary>Ruft über BeginInvoke die Statusaktualisierung auf.</summary>
    private void InvokeUpdateStatus() {
      // Ruft die Komjponente mit BeginInvoke auf.
      try {
        // Bevor wir die Komponente neu laden, prüfe die Zuweisung
        if (FUpdateStatusEventHandler != null) this.BeginInvoke(FUpdateStatusEventHandler);
      }
      catch (Exception E) {
        // Reports the inner exception's message when one exists, since that usually carries the
        // actual cause.
        MessageBox.Show(E.InnerException != null ? E.InnerException.Message : E.Message);
      }
    }

    #endregion
    #region Support-Funktionen

    private string GetGPSStateText(GpsServiceState AState) {
      return String.Format(cGPSStatus, AState.ToString());
    }

    private string GetSatsText(int ACount) {
      return String.Format(cSatsStatus, ACount);
    }

    /// <summary>
    /// Runs on the UI thread through BeginInvoke and reads only the latest state stored by the GPS
    /// handlers.
    /// </summary>
    private void UpdateStatus(object ASender, System.EventArgs e) {
      if (FDeviceState != null) {
        labelGPSState.Text = GetGPSStateText(FDeviceState.DeviceState);
      }
      else {
        // With no device state (GPS never opened or just closed), the label shows Off.
        labelGPSState.Text = GetGPSStateText(GpsServiceState.Off);
      }
      if (FPosition != null) {
        double lRef;
        if (FMapItem == null) {
          lRef = 0d;
        }
        else {
          // Reference longitude is the midpoint of the map's two corner GeoX values, e.g. corners
          // 8 and 10 give 9; without a map it is 0.
          lRef = FMapItem.Corner1.GeoX.Value + (FMapItem.Corner2.GeoX.Value - FMapItem.Corner1.GeoX.Value) / 2;
        }
        // Satellite count is the number of satellites used in the solution, not those merely in
        // view.
        labelSats.Text = GetSatsText(FPosition.GetSatellitesInSolution().Length);
        labelInfoLo.Text = String.Format("{0,10:0.000000000}" + cDegreeUnit, TGeoCoordinate.NormalizeLo(FPosition.dblLongitude, lRef));
        labelInfoLa.Text = String.Format("{0,10:0.000000000}" + cDegreeUnit, TGeoCoordinate.NormalizeLa(FPosition.dblLatitude));
        labelHeading.Text = String.Format("{0:0.0}" + cDegreeUnit, FPosition.Heading);
        labelAltitude.Text = String.Format("{0:0.0} " + cMeterUnit, FPosition.SeaLevelAltitude);
        labelSpeed.Text = String.Format("{0:0.0} " + cKMProHUnit, KnotsToKMProH(FPosition.Speed));
      }
      else {
        labelSats.Text = GetSatsText(0);
        labelInfoLo.Text = "";
        labelInfoLa.Text = "";
        labelAltitude.Text = "";
        labelSpeed.Text = "";
        labelHeading.Text = "";
      }
      SetComponents();
      // Forces a repaint so the arrows follow the new position.
      ViewerPictureBoxMainView.Invalidate();
    }

    private double KnotsToKMProH(double AKnots) {
      // Example: 10 knots × 1.852 = 18.52 km/h.
      return AKnots * cKMProHOnOneKnot;
    }

    #endregion

    #region Event-Handling

    /// <summary>
    /// May be raised off the UI thread, so it only stores the position and defers all control
    /// updates.
    /// </summary>
    protected void gps_LocationChanged(object sender, LocationChangedEventArgs args) {
      FPosition = args.Position;
      this.InvokeUpdateStatus();
    }

    private void gps_DeviceStateChanged(object sender, DeviceStateChangedEventArgs args) {
      FDeviceState = args.DeviceState;
      this.InvokeUpdateStatus();
    }

    /// <summary>
    /// Shows the viewer's new mode as the text of the Mode menu item.
    /// </summary>
    private void ViewerModeChangeHandler(object Sender, ViewerPictureBoxActionModeChange e) {
      FMenuItemMode.Text = e.Mode.ToString();
    }

    private string GetLocalStorageDir() {
      string result;
      // Maps are stored in a folder named after the assembly inside the application data folder.
      string lAppName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
      result = getSpecialFolderPath(CSIDL.CSIDL_APPDATA);
      result = Path.Combine(result, lAppName);
      return result;
    }

    private string GetLocalTMPDir() {
      return Path.Combine(GetLocalStorageDir(), cTMPDirName);
    }

    private string getSpecialFolderPath(CSIDL csidl) {
      // The CSIDL values are those of Environment.SpecialFolder.
      return Environment.GetFolderPath((Environment.SpecialFolder)csidl);
    }

    #endregion
    #region Menübearbeitung

    private void menuItemGPS_Click(object sender, System.EventArgs e) {
      // Checking opens the GPS unit; unchecking closes it and clears the stored state so
      // UpdateStatus shows Off and empty labels.
      menuItemGPS.Checked = !menuItemGPS.Checked;
      if (menuItemGPS.Checked) {
        FGps.Open();
      }
      else {
        FGps.Close();
        FDeviceState = null;
        FPosition = null;
      }
      InvokeUpdateStatus();
    }

    /// <summary>
    /// Runs at construction, after a map is loaded, when Info is toggled and on each status
    /// update, so Center Me follows the GPS position.
    /// </summary>
    private void SetComponents() {
      menuItemZoomOut.Enabled = ViewerPictureBoxMainView.Image != null;
      menuItemCenterMe.Enabled = FPosition != null;
      // The Info item shows or hides all coordinate, heading, altitude and speed labels together.
      labelInfoLoLabel.Visible = menuItemInfo.Checked;
      labelInfoLaLabel.Visible = menuItemInfo.Checked;
      labelAltitudeLabel.Visible = menuItemInfo.Checked;
      labelSpeedLabel.Visible = menuItemInfo.Checked;
      labelHeadingLabel.Visible = menuItemInfo.Checked;
      labelInfoLo.Visible = menuItemInfo.Checked;
      labelInfoLa.Visible = menuItemInfo.Checked;
      labelAltitude.Visible = menuItemInfo.Checked;
      labelSpeed.Visible = menuItemInfo.Checked;
      labelHeading.Visible = menuItemInfo.Checked;
    }

    private void menuItemZoomOut_Click(object sender, System.EventArgs e) {
      ViewerPictureBoxMainView.ZoomViewToFullOut();
    }

    private void menuItemMaps_Click(object sender, System.EventArgs e) {
      FormMapList lFormMapList = new FormMapList();
      lFormMapList.Maps = FMaps;
      if (lFormMapList.ShowDialog() == DialogResult.OK) {
        TMapItem lMap = lFormMapList.SelectedItem;
        if (lMap != null) {
          // Maps are resolved by file name inside the storage folder; the view is reset to full
          // out before FMapItem changes.
          ViewerPictureBoxMainView.Load(Path.Combine(FMapsPath, lMap.FileName));
          ViewerPictureBoxMainView.ZoomViewToFullOut();
          FMapItem = lMap;
          SetComponents();
        }
      }
      lFormMapList.Dispose();
    }

    private void menuItemExit_Click(object sender, System.EventArgs e) {
      // Unhooks GPS events before closing so no new position or state updates are queued.
      DisconnectGPSUnit();
      this.Close();
    }

    private void FormMain_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
      // Nulling the handler first makes any later InvokeUpdateStatus call a no-op while the form
      // is closing.
      FUpdateStatusEventHandler = null;
      // Saves the map list before the form goes away.
      FMaps.Save();
      if (FGps.Opened) {
        FGps.Close();
        FDeviceState = null;
        FPosition = null;
      }
    }

    private void menuItemCenterMe_Click(object sender, System.EventArgs e) {
      // Uses the same checks as the paint handler; does nothing without a map or a valid fix.
      if (FMapItem != null && FPosition != null && FPosition.LatitudeValid && FPosition.LongitudeValid) {
        Point lP = new Point();
        if (FMapItem.GeoPointToImagePoint(FPosition.dblLatitude, FPosition.dblLongitude, ref lP)) {
          ViewerPictureBoxMainView.CenterOnSourcePoint(lP);
        }
      }
    }

    private void menuItemInfo_Click(object sender, System.EventArgs e) {
      menuItemInfo.Checked = !menuItemInfo.Checked;
      SetComponents();
    }

    /// <summary>
    /// Toggles between the two viewer modes; the ModeChange handler updates the menu text.
    /// </summary>
    private void menuItemToggleGUIMode_Click(object sender, System.EventArgs e) {
      if (ViewerPictureBoxMainView.Mode == ViewerPictureBoxActionMode.Move) {
        ViewerPictureBoxMainView.Mode = ViewerPictureBoxActionMode.Zoom;
      }
      else {
        ViewerPictureBoxMainView.Mode = ViewerPictureBoxActionMode.Move;
      }
    }

    private void menuItemAbout_Click(object sender, System.EventArgs e) {
      string lVersionString = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
      // The assembly version is passed through TVersion before it is shown in the About form.
      TVersion lVersionData = new TVersion(lVersionString);
      FormAbout lForm = new FormAbout(cProgramName, lVersionData.ToString());
      lForm.ShowDialog();
      lForm.Dispose();
    }

    #endregion
    #region Schlüsselbearbeitung

    /// <summary>
    /// In Move mode the arrow keys shift the view by cMapMoveStep; in Zoom mode only Up and Down
    /// act, passing true or false to ZoomView about the display center, and Left and Right are
    /// ignored.
    /// </summary>
    private void DoCursorKeyAction(Keys AKey) {
      if (ViewerPictureBoxMainView.Mode == ViewerPictureBoxActionMode.Move) {
        if (AKey == Keys.Up) ViewerPictureBoxMainView.MoveView(0, -cMapMoveStep);
        if (AKey == Keys.Down) ViewerPictureBoxMainView.MoveView(0, cMapMoveStep);
        if (AKey == Keys.Left) ViewerPictureBoxMainView.MoveView(-cMapMoveStep, 0);
        if (AKey == Keys.Right) ViewerPictureBoxMainView.MoveView(cMapMoveStep, 0);
      }
      else if (ViewerPictureBoxMainView.Mode == ViewerPictureBoxActionMode.Zoom) {
        if (AKey == Keys.Up) ViewerPictureBoxMainView.ZoomView(ViewerPictureBoxMainView.GetDisplayCenterPoint(), true);
        if (AKey == Keys.Down) ViewerPictureBoxMainView.ZoomView(ViewerPictureBoxMainView.GetDisplayCenterPoint(), false);
      }
    }

    /// <summary>
    /// KeyPreview is set, so the form receives key presses before its child controls.
    /// </summary>
    private void FormMain_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
      this.DoCursorKeyAction(e.KeyCode);
    }

    #endregion

    #region Deklaration

    #region Interne Variable

    private string FMapsPath;
    private string FMapsTMPPath;
    private TMapList FMaps;
    /// <summary>
    /// Map currently shown; null until one is chosen from the map list.
    /// </summary>
    private TMapItem FMapItem;
    private Gps FGps;
    private GpsDeviceState FDeviceState;
    /// <summary>
    /// Latest GPS fix; null until the first LocationChanged event and again after the GPS is
    /// closed.
    /// </summary>
    private GpsPosition FPosition;
    private EventHandler FUpdateStatusEventHandler;

    /// <summary>
    /// The Mode menu item, whose text shows the viewer's current mode.
    /// </summary>
    private System.Windows.Forms.MenuItem FMenuItemMode;
    #endregion
    #endregion
  }
}
