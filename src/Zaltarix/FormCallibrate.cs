/*
 * Drives a dialog that ties two image pixels, C1 and C2, to longitude and latitude and sets a
 * map's order and name. The caller sets Dir and then MapItem. That setter clones the item into a
 * working copy, loads the image and fills the text boxes. Each text change range-checks its box,
 * writes the parsed value into the working copy and calls SetComponents, which recolours the
 * boxes, refreshes the summary and quality, and enables OK only when every check passed. In an
 * edit mode, Enter or a double-click copies the image point under the view centre into the corner
 * being edited. OK validates the working copy and only then copies the form values into the
 * caller's item.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using welraRio.WindowsMobile.ViewerPictureBox;

namespace Zaltarix
{
    public partial class FormCallibrate : Form
    {
        // Alterable default Values
        private const short cMapMoveStep = 20;      // Step for moving an the map in pixels  
        private const double cMapZoomStep = 0.2;    // Step for zooming pp or out

        // Fixed Values 
        private const string cGeoResExcLimits = "Latitude resolution or longitude resolution exceeds limits.";
        private const string cMapCalError = "Map callibration error";

        // Reference to the first main menu entry
        private MenuItem FMenuItemMode;

        public FormCallibrate()
        {
            // InitializeComponent must run first, because everything after it reads or wires
            // controls and menu items created there.
            InitializeComponent();

            // Get reference to main menu
            FMenuItemMode = menuItemMenu.Parent.MenuItems[0];

            // viewer events
            ViewerPictureBoxAssign.AfterPaint += new PaintEventHandler(ViewerPictureBoxAssign_Paint);
            // ModeChange relabels FMenuItemMode, which is the first top-level menu item taken just
            // above; in the designer layout that is the Mode soft key.
            ViewerPictureBoxAssign.ModeChange += new ViewerPictureBoxActionModeChangeHandler(ViewerModeChangeHandler);

            // Init viewer mode
            ViewerPictureBoxAssign.Mode = ViewerPictureBoxActionMode.Move;

            // Draw objects
            FDrawCorner = new TCorner();

            // Select the panels
            panelSummary.Dock = DockStyle.Fill;
            // All three panels fill the same area, and the FormMode setter keeps only one of them
            // visible, so they swap in place.
            panelAssignC1.Dock = DockStyle.Fill;
            panelAssignC2.Dock = DockStyle.Fill;

            // Start in summary view: both edit panels are hidden and no centre cross is drawn.
            FormMode = TFormGeoAssignMode.tfgam_View;

            // No map item is set yet, so the getters read the empty boxes as 0 and the quality
            // label keeps its designer text.
            SetComponents();
        }

        void ViewerModeChangeHandler(object Sender, ViewerPictureBoxActionModeChange e)
        {
            // The name of the new mode, such as Move or Zoom, becomes the soft key caption, so the
            // user sees what the arrow keys will do.
            FMenuItemMode.Text = e.Mode.ToString();
        }

        // Update the form
        private void SetComponents()
        {
            // Summary
            labelC1XY.Text = String.Format("C1: x{0} y{1}", C1_X.ToString(), C1_Y.ToString());
            // Rebuilds every display that depends on the text boxes and the error flags. It must
            // not assign box text, because that would fire TextChanged handlers that call back
            // into this method. Values are shown through the getters, so a box that cannot be
            // parsed shows 0 here.
            labelC1GeoY.Text = String.Format("La: {0}", C1_GeoY.ToString());
            labelC1GeoX.Text = String.Format("Lo: {0}", C1_GeoX.ToString());
            labelC2XY.Text = String.Format("C2: x{0} y{1}", C2_X.ToString(), C2_Y.ToString());
            labelC2GeoY.Text = String.Format("La: {0}", C2_GeoY.ToString());
            labelC2GeoX.Text = String.Format("Lo: {0}", C2_GeoX.ToString());

            // OK visible?
            bool LError = FOrderError | FC1XError | FC1YError | FC1GeoXError | FC1GeoYError | FC2XError | FC2YError | FC2GeoXError | FC2GeoYError;
            // The bitwise OR evaluates all nine flags, and any failed check disables OK. This also
            // blocks the Enter path, because menuItemOK_Click tests this Enabled state.
            menuItemOK.Enabled = !LError;

            // Name colors    
            textBoxOrder.ForeColor = ErrorToColor(FOrderError);
            // A box turns red exactly when its last check failed; the Lo and La boxes map to the
            // GeoX and GeoY flags.
            textBoxC1X.ForeColor = ErrorToColor(FC1XError);
            textBoxC1Y.ForeColor = ErrorToColor(FC1YError);
            textBoxC1Lo.ForeColor = ErrorToColor(FC1GeoXError);
            textBoxC1La.ForeColor = ErrorToColor(FC1GeoYError);
            textBoxC2X.ForeColor = ErrorToColor(FC2XError);
            textBoxC2Y.ForeColor = ErrorToColor(FC2YError);
            textBoxC2Lo.ForeColor = ErrorToColor(FC2GeoXError);
            textBoxC2La.ForeColor = ErrorToColor(FC2GeoYError);

            // Quality
            if (FWorkMapItem != null)
            {
                // Quality is read from the working copy, which the text-change handlers update
                // before calling here, so the label follows each edit. F0 rounds to a whole
                // number, so 87.6 shows as "Quality: 88%".
                labelGeoAssignQuality.Text = String.Format("Quality: {0}%", FWorkMapItem.GeoAssignQuality.ToString("F0"));
            }

            // Menu
            menuItemSummary.Checked = FormMode == TFormGeoAssignMode.tfgam_View;
            // Only the item that matches the current mode is checked, mirroring the panel the
            // FormMode setter shows.
            menuItemC1Edit.Checked = FormMode == TFormGeoAssignMode.tfgam_C1Edit;
            menuItemC2Edit.Checked = FormMode == TFormGeoAssignMode.tfgam_C2Edit;

            menuItemOK.Enabled = !LError;
        }

        /// <summary>
        /// Backing field; the KeyDown and DoubleClick handlers read it directly.
        /// </summary>
        private TFormGeoAssignMode FFormMode;
        private TFormGeoAssignMode FormMode
        {
            get { return FFormMode; }
            set
            {
                FFormMode = value;

                // Exactly one panel is visible for each of the three modes. The view is then
                // repainted so the centre cross appears only in the edit modes.
                panelSummary.Visible = FFormMode == TFormGeoAssignMode.tfgam_View;
                panelAssignC1.Visible = FFormMode == TFormGeoAssignMode.tfgam_C1Edit;
                panelAssignC2.Visible = FFormMode == TFormGeoAssignMode.tfgam_C2Edit;

                // Redraw map image for mode execution
                ViewerPictureBoxAssign.Invalidate();
            }
        }

        /// <summary>
        /// Order parses as a number, as the order check reads it, rounded to Int32. Text that fails
        /// to convert, including empty text, reads as 0, which the order check rejects because its
        /// minimum is 1.
        /// </summary>
        private int Order
        {
            get { try { return Convert.ToInt32(Convert.ToDouble(textBoxOrder.Text)); } catch { return 0; } }
            set { textBoxOrder.Text = value.ToString(); }
        }

        /// <summary>
        /// The pixel getters parse a number, as the range check reads it, and round it through
        /// Int16, so non-numeric text or values outside -32768..32767 read as 0 instead of
        /// throwing. The setters write plain text and so fire the box's TextChanged handler.
        /// </summary>
        private int C1_X
        {
            get { try { return Convert.ToInt16(Convert.ToDouble(textBoxC1X.Text)); } catch { return 0; } }
            set { textBoxC1X.Text = value.ToString(); }
        }

        private int C1_Y
        {
            get { try { return Convert.ToInt16(Convert.ToDouble(textBoxC1Y.Text)); } catch { return 0; } }
            set { textBoxC1Y.Text = value.ToString(); }
        }

        private double C1_GeoX
        {
            get { try { return Convert.ToDouble(textBoxC1Lo.Text); } catch { return 0; } }
            set { textBoxC1Lo.Text = value.ToString(); }
        }

        private double C1_GeoY
        {
            get { try { return Convert.ToDouble(textBoxC1La.Text); } catch { return 0; } }
            set { textBoxC1La.Text = value.ToString(); }
        }

        private int C2_X
        {
            get { try { return Convert.ToInt16(Convert.ToDouble(textBoxC2X.Text)); } catch { return 0; } }
            set { textBoxC2X.Text = value.ToString(); }
        }

        private int C2_Y
        {
            get { try { return Convert.ToInt16(Convert.ToDouble(textBoxC2Y.Text)); } catch { return 0; } }
            set { textBoxC2Y.Text = value.ToString(); }
        }

        private double C2_GeoX
        {
            get { try { return Convert.ToDouble(textBoxC2Lo.Text); } catch { return 0; } }
            set { textBoxC2Lo.Text = value.ToString(); }
        }

        private double C2_GeoY
        {
            get { try { return Convert.ToDouble(textBoxC2La.Text); } catch { return 0; } }
            set { textBoxC2La.Text = value.ToString(); }
        }

        #region Properties

        private string FDir;

        /// <summary>
        /// Must be assigned before MapItem, because the MapItem setter passes it to Clone and
        /// combines it with the image file name.
        /// </summary>
        public string Dir
        {
            get { return FDir; }
            set { FDir = value; }
        }

        public TMapItem MapItem
        {
            get { return FMapItem; }
            set
            {
                // FMapItem keeps the caller's item and is written only by FormToMapItem on a
                // successful OK. The working copy must exist before MapItemToForm runs, because
                // filling the boxes fires handlers that write into FWorkMapItem.
                FMapItem = value;

                // Copy root map item a deep copy for editing because this can be discarded
                FWorkMapItem = FMapItem.Clone(FDir);

                // Set form
                MapItemToForm();
            }
        }
        #endregion

        // Transfer data from map item to form
        private void MapItemToForm()
        {
            // Load image and zoom it for fast access. The orginal form item is unchanged and needs not to be safed.
            ViewerPictureBoxAssign.Load(Path.Combine(FDir, FMapItem.FileName));
            // Fits the whole image into the view right after loading.
            ViewerPictureBoxAssign.ZoomViewToFullOut();

            // Order and Name
            Order = FMapItem.Order;
            // Each assignment below changes a box's text and so runs its TextChanged handler,
            // which checks the value, stores it in FWorkMapItem and refreshes the form.
            textBoxName.Text = FMapItem.Name;

            // Asignment1
            C1_X = FMapItem.Corner1.X;
            C1_Y = FMapItem.Corner1.Y;
            C1_GeoX = FMapItem.Corner1.GeoX.Value;
            C1_GeoY = FMapItem.Corner1.GeoY.Value;

            // Asignment2                 
            C2_X = FMapItem.Corner2.X;
            C2_Y = FMapItem.Corner2.Y;
            C2_GeoX = FMapItem.Corner2.GeoX.Value;
            C2_GeoY = FMapItem.Corner2.GeoY.Value;

            // Init checks
            TextBoxC1XNumCheck();
            // Every check runs again once both corners are loaded. This matters for longitude,
            // since C1 Lo is checked against C2 Lo and the reverse, and C2 Lo still held its old
            // text when C1 Lo was set. The explicit calls also cover boxes whose text did not
            // change and so raised no event.
            TextBoxC1YNumCheck();
            TextBoxC1GeoXNumCheck();
            TextBoxC1GeoYNumCheck();
            TextBoxC2XNumCheck();
            TextBoxC2YNumCheck();
            TextBoxC2GeoXNumCheck();
            TextBoxC2GeoYNumCheck();

            SetComponents();
        }

        // Trasfer from form to map item
        private void FormToMapItem()
        {
            // Order and Name
            FMapItem.Order = Order;
            // Values come from the text boxes through the getters, not from FWorkMapItem.
            FMapItem.Name = textBoxName.Text;

            // Asignment1
            FMapItem.Corner1.X = C1_X;
            FMapItem.Corner1.Y = C1_Y;
            FMapItem.Corner1.GeoX.Value = C1_GeoX;
            FMapItem.Corner1.GeoY.Value = C1_GeoY;

            // Asignment2 
            FMapItem.Corner2.X = C2_X;
            FMapItem.Corner2.Y = C2_Y;
            FMapItem.Corner2.GeoX.Value = C2_GeoX;
            FMapItem.Corner2.GeoY.Value = C2_GeoY;
        }

        // Validate the callibration and accept the form values
        private void menuItemOK_Click(object sender, EventArgs e)
        {
            // Can safe button enable?
            if (menuItemOK.Enabled)
            {
                // Check callibration validity
                Boolean LCalOk = FWorkMapItem.CheckCallibrationValidity();

                // The OK guard above is repeated here because Enter in summary mode calls this
                // handler directly, bypassing the disabled menu item. The validity check runs on
                // the working copy, which already holds every edit. On failure an error box
                // appears and the dialog stays open.
                if (!LCalOk)
                {
                    MessageBox.Show(cGeoResExcLimits, cMapCalError, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }

                if (LCalOk)
                {
                    // Assume the form values
                    FormToMapItem();

                    // Successfully close
                    DialogResult = DialogResult.OK;
                    // DialogResult is set before Close so the caller sees OK once the form has
                    // closed.
                    Close();
                }
            }
        }

        #region Properties

        /// <summary>
        /// The caller's map item; see the MapItem setter for when it is written.
        /// </summary>
        private TMapItem FMapItem;
        #endregion Properties


        #region Number check
        // Number limits
        private void GetCXLimits(out Int32 AMin, out Int32 AMax)
        {
            // Pixel X may range from 0 to the image width inclusive, because TextBoxNumCheck
            // compares with >= and <=. For a 1000-pixel-wide image both 0 and 1000 pass. Without a
            // map item the range collapses to 0..0.
            if (FMapItem == null)
            {
                AMin = 0;
                AMax = 0;
                return;
            }

            /// use full size max
            AMin = 0;
            AMax = FMapItem.ImageSize.Width;
        }

        private void GetCYLimits(out Int32 AMin, out Int32 AMax)
        {
            if (FMapItem == null)
            {
                AMin = 0;
                AMax = 0;
                return;
            }

            /// use full size max
            AMin = 0;
            // The same rule applies to Y against the image height, for example 0..750 for a
            // 750-pixel-tall image.
            AMax = FMapItem.ImageSize.Height;
        }

        /// <summary>
        /// Longitude is bounded relative to the other corner's longitude. With the other corner at
        /// 10, the allowed range is -350 to 370.
        /// </summary>
        private void GetCGeoXLimits(double ACenter, out double AMin, out double AMax)
        {
            if (FMapItem == null)
            {
                AMin = 0;
                AMax = 0;
                return;
            }

            int LDelta = 360;
            AMin = ACenter - LDelta;
            AMax = ACenter + LDelta;
        }

        private void GetCGeoYLimits(out Int16 AMin, out Int16 AMax)
        {
            if (FMapItem == null)
            {
                AMin = 0;
                AMax = 0;
                return;
            }

            // Latitude is fixed to -90..90 whenever a map item is set; these Int16 limits widen to
            // double in TextBoxNumCheck.
            AMin = -90;
            AMax = 90;
        }


        /// <summary>
        /// Each per-box check fetches its limits and stores the result in that box's flag. The flag
        /// takes effect only at the next SetComponents.
        /// </summary>
        private void TextBoxC1XNumCheck()
        {
            Int32 LMin;
            Int32 LMax;
            GetCXLimits(out LMin, out LMax);

            TextBoxNumCheck(textBoxC1X, LMin, LMax, out FC1XError);
        }

        private void TextBoxC1YNumCheck()
        {
            Int32 LMin;
            Int32 LMax;
            GetCYLimits(out LMin, out LMax);

            TextBoxNumCheck(textBoxC1Y, LMin, LMax, out FC1YError);
        }

        private void TextBoxC1GeoXNumCheck()
        {
            double LMin;
            double LMax;
            // C1 longitude is bounded around the current C2 longitude, read from its text box.
            GetCGeoXLimits(C2_GeoX, out LMin, out LMax);

            TextBoxNumCheck(textBoxC1Lo, LMin, LMax, out FC1GeoXError);
        }

        private void TextBoxC1GeoYNumCheck()
        {
            Int16 LMin;
            Int16 LMax;
            GetCGeoYLimits(out LMin, out LMax);

            TextBoxNumCheck(textBoxC1La, LMin, LMax, out FC1GeoYError);
        }


        private void TextBoxC2XNumCheck()
        {
            Int32 LMin;
            Int32 LMax;
            GetCXLimits(out LMin, out LMax);

            TextBoxNumCheck(textBoxC2X, LMin, LMax, out FC2XError);
        }

        private void TextBoxC2YNumCheck()
        {
            Int32 LMin;
            Int32 LMax;
            GetCYLimits(out LMin, out LMax);

            TextBoxNumCheck(textBoxC2Y, LMin, LMax, out FC2YError);
        }

        private void TextBoxC2GeoXNumCheck()
        {
            double LMin;
            double LMax;
            // C2 longitude is bounded around the current C1 longitude, the mirror of the C1 check.
            GetCGeoXLimits(C1_GeoX, out LMin, out LMax);

            TextBoxNumCheck(textBoxC2Lo, LMin, LMax, out FC2GeoXError);
        }

        private void TextBoxC2GeoYNumCheck()
        {
            Int16 LMin;
            Int16 LMax;
            GetCGeoYLimits(out LMin, out LMax);

            TextBoxNumCheck(textBoxC2La, LMin, LMax, out FC2GeoYError);
        }


        private void TextBoxOrderNumCheck()
        {
            // Order must be a whole number from 1 up to Int32.MaxValue, so "0", "-2" or empty text
            // turn the box red.
            const Int32 cMin = 1;
            const Int32 cMax = Int32.MaxValue;

            TextBoxNumCheck(textBoxOrder, cMin, cMax, out FOrderError);
        }

        // Number Check
        private void TextBoxNumCheck(TextBox ATextBox, double AMininum, double AMaximum, out Boolean AError)
        {
            // AError starts false, and each later step runs only while no error has been found. It
            // is set when the box is missing, when its text does not parse as a double, or when
            // the number lies outside the range. Against -90..90, "45" passes, "abc" fails the
            // parse and "120" fails the range.
            AError = false;
            double LNum = 0;

            if ((!AError) && (ATextBox == null)) { AError = true; }

            if (!AError)
            {
                try { LNum = Convert.ToDouble(ATextBox.Text); }
                catch
                {
                    LNum = 0;
                    AError = true;
                }
            }

            // Both bounds are inclusive.
            if ((!AError) && !((LNum >= AMininum) && (LNum <= AMaximum))) { AError = true; }
        }

        /// <summary>
        /// Each flag holds the last check result for one box; SetComponents combines the nine box
        /// flags.
        /// </summary>
        private Boolean FOrderError;

        private Boolean FC1XError;
        private Boolean FC1YError;
        private Boolean FC1GeoXError;
        private Boolean FC1GeoYError;

        private Boolean FC2XError;
        private Boolean FC2YError;
        private Boolean FC2GeoXError;
        private Boolean FC2GeoYError;

        private Boolean FPlaceCError;
        #endregion Number check


        #region TextBox events

        // Text change events
        private void textBoxC1X_TextChanged(object sender, EventArgs e)
        {
            // A pixel edit repaints the view so the corner marker moves. The value is written into
            // the working copy before SetComponents reads its quality.
            TextBoxC1XNumCheck();
            ViewerPictureBoxAssign.Invalidate();

            FWorkMapItem.Corner1.X = C1_X;
            SetComponents();
        }

        private void textBoxC1Y_TextChanged(object sender, EventArgs e)
        {
            TextBoxC1YNumCheck();
            ViewerPictureBoxAssign.Invalidate();

            FWorkMapItem.Corner1.Y = C1_Y;
            SetComponents();
        }

        private void textBoxC1Lo_TextChanged(object sender, EventArgs e)
        {
            TextBoxC1GeoXNumCheck();

            // Longitude and latitude edits move no marker, so no repaint is requested.
            FWorkMapItem.Corner1.GeoX.Value = C1_GeoX;
            SetComponents();
        }

        private void textBoxC1La_TextChanged(object sender, EventArgs e)
        {
            TextBoxC1GeoYNumCheck();

            FWorkMapItem.Corner1.GeoY.Value = C1_GeoY;
            SetComponents();
        }


        private void textBoxC2X_TextChanged(object sender, EventArgs e)
        {
            TextBoxC2XNumCheck();
            ViewerPictureBoxAssign.Invalidate();

            FWorkMapItem.Corner2.X = C2_X;
            SetComponents();
        }

        private void textBoxC2Y_TextChanged(object sender, EventArgs e)
        {
            TextBoxC2YNumCheck();
            ViewerPictureBoxAssign.Invalidate();

            FWorkMapItem.Corner2.Y = C2_Y;
            SetComponents();
        }


        private void textBoxC2Lo_TextChanged(object sender, EventArgs e)
        {
            TextBoxC2GeoXNumCheck();

            FWorkMapItem.Corner2.GeoX.Value = C2_GeoX;
            SetComponents();
        }

        private void textBoxC2La_TextChanged(object sender, EventArgs e)
        {
            TextBoxC2GeoYNumCheck();

            FWorkMapItem.Corner2.GeoY.Value = C2_GeoY;
            SetComponents();
        }
        #endregion TextBox events


        #region Menu events
        private void menuItemSummary_Click(object sender, EventArgs e)
        {
            // SetComponents follows the mode switch because the FormMode setter does not update
            // the menu checkmarks.
            FormMode = TFormGeoAssignMode.tfgam_View;
            SetComponents();
        }

        private void menuItemC1Edit_Click(object sender, EventArgs e)
        {
            FormMode = TFormGeoAssignMode.tfgam_C1Edit;
            SetComponents();
        }

        private void menuItemC2Edit_Click(object sender, EventArgs e)
        {
            FormMode = TFormGeoAssignMode.tfgam_C2Edit;
            SetComponents();
        }

        private void menuItemCancel_Click(object sender, EventArgs e)
        {
            // Closes without calling FormToMapItem, so the caller's item is unchanged and the
            // working copy is dropped.
            DialogResult = DialogResult.Cancel;
            Close();
        }
        #endregion Menu events


        // Set error text color    
        private Color ErrorToColor(Boolean AError) { return AError ? Color.Red : Color.Black; }

        #region Paint image (artwork)

        /// <summary>
        /// One TCorner is reused for both markers; its position is overwritten before each Draw.
        /// </summary>
        private TCorner FDrawCorner;

        /// <summary>
        /// Runs after the viewer paints the image. It draws both corner markers at the pixel
        /// positions in the text boxes, adds the centre cross in edit modes, and then refreshes the
        /// form.
        /// </summary>
        private void ViewerPictureBoxAssign_Paint(object sender, PaintEventArgs e)
        {
            //Draw C1
            FDrawCorner.X = C1_X;
            FDrawCorner.Y = C1_Y;
            FDrawCorner.Draw(ViewerPictureBoxAssign, e.Graphics);

            //Draw C2
            FDrawCorner.X = C2_X;
            FDrawCorner.Y = C2_Y;
            FDrawCorner.Draw(ViewerPictureBoxAssign, e.Graphics);

            // Draw center cross?
            bool LActive = FormMode != TFormGeoAssignMode.tfgam_View;
            // The cross marks the point that Enter or a double-click would copy into the edited
            // corner.
            if (LActive)
            {
                DrawCross(e.Graphics);
            }

            // Set center position
            if (FormMode == TFormGeoAssignMode.tfgam_View)
            {
                FPlaceCError = false;
            }
            else
            {
                Point LCenter = GetDisplayCenterSourcePosition();
                FPlaceCError = (LCenter.X < 0) || (LCenter.X > FMapItem.ImageSize.Width) ||
                             (LCenter.Y < 0) || (LCenter.Y > FMapItem.ImageSize.Height);
            }


            // SetComponents runs on every paint, so it must never invalidate the viewer, or
            // painting would repeat without end.
            SetComponents();
        }

        // Draw the cross at the middle of the display. There is no need to any calculations in order to 
        // convert the source to display coordinates because all of them are done in the line drawing method.
        private void DrawCross(Graphics AGraphics)
        {
            // Create lines
            Point LHSide = new Point(0, ViewerPictureBoxAssign.Height / 2);
            // Halving uses integer division, so a 147-pixel-wide view puts the vertical line at x
            // 73.
            Point RHSide = new Point(ViewerPictureBoxAssign.Width, ViewerPictureBoxAssign.Height / 2);

            Point LTop = new Point(ViewerPictureBoxAssign.Width / 2, 0);
            Point RBottom = new Point(ViewerPictureBoxAssign.Width / 2, ViewerPictureBoxAssign.Height);

            // Create pen.
            Pen LBlackPen = new Pen(Color.Black);

            // Draw lines to screen
            AGraphics.DrawLine(LBlackPen, LHSide.X, LHSide.Y, RHSide.X, RHSide.Y);
            AGraphics.DrawLine(LBlackPen, LTop.X, LTop.Y, RBottom.X, RBottom.Y);

            // A new pen is made on every paint and is disposed right after drawing.
            LBlackPen.Dispose();
        }

        #endregion Paint image

        // Return the position in source image coordiadinates 
        private Point GetDisplayCenterSourcePosition()
        {
            // Takes the view's centre in display coordinates and maps it back to source image
            // pixels through the viewer, so the result follows the current pan and zoom.
            return ViewerPictureBoxAssign.DisplayPointToSourcePoint(ViewerPictureBoxAssign.GetDisplayCenterPoint());
        }

        /// <summary>
        /// The working clone from the MapItem setter. Every text edit writes into it, and quality
        /// and validity are read from it.
        /// </summary>
        private TMapItem FWorkMapItem;

        private void buttonC1FromCenter_Click(object sender, EventArgs e)
        {
            // Setting C1_X and C1_Y changes the boxes' text, which runs their handlers: range
            // check, working-copy update, repaint and refresh.
            Point LCenter = GetDisplayCenterSourcePosition();
            C1_X = LCenter.X;
            C1_Y = LCenter.Y;
        }

        private void buttonC2FromCenter_Click(object sender, EventArgs e)
        {
            Point LCenter = GetDisplayCenterSourcePosition();
            C2_X = LCenter.X;
            C2_Y = LCenter.Y;
        }

        private void menuItemZoomOut_Click(object sender, EventArgs e)
        {
            // Returns the view to the whole image, as after loading.
            ViewerPictureBoxAssign.ZoomViewToFullOut();
        }

        private void menuItemMode_Click(object sender, EventArgs e)
        {
            // Toggles between Move and Zoom, and any other mode becomes Move. The ModeChange
            // handler then updates the soft key caption.
            if (ViewerPictureBoxAssign.Mode == ViewerPictureBoxActionMode.Move)
            {
                ViewerPictureBoxAssign.Mode = ViewerPictureBoxActionMode.Zoom;
            }
            else
            {
                ViewerPictureBoxAssign.Mode = ViewerPictureBoxActionMode.Move;
            }
        }

        private void menuItem4_Click(object sender, EventArgs e)
        {

        }

        private void menuItem3_Click(object sender, EventArgs e)
        {

        }

        private void menuItem8_Click(object sender, EventArgs e)
        {

        }

        private void menuItem13_Click(object sender, EventArgs e)
        {

        }

        private void menuItem2_Click(object sender, EventArgs e)
        {

        }

        private void menuItemFocus_Map_Click(object sender, EventArgs e)
        {
            ViewerPictureBoxAssign.Focus();
            SetComponents();
        }

        private void FormCallibrate_Load(object sender, EventArgs e)
        {
            // The name box gets focus when the dialog opens.
            textBoxName.Focus();            
            SetComponents();
        }

        private void menuItemFocus_PlaceC1_Click(object sender, EventArgs e)
        {
            SetComponents();
        }

        private void menuItemFocus_C1X_Click(object sender, EventArgs e)
        {
            textBoxC1X.Focus();
            SetComponents();
        }

        private void menuItemFocus_C1Y_Click(object sender, EventArgs e)
        {
            textBoxC1Y.Focus();
            SetComponents();
        }

        private void menuItemFocus_C1Lo_Click(object sender, EventArgs e)
        {
            textBoxC1Lo.Focus();
            SetComponents();
        }

        private void menuItemFocus_C1La_Click(object sender, EventArgs e)
        {
            textBoxC1La.Focus();
            SetComponents();
        }

        private void menuItemFocus_PlaceC2_Click(object sender, EventArgs e)
        {
            SetComponents();
        }

        private void menuItemFocus_C2X_Click(object sender, EventArgs e)
        {
            textBoxC2X.Focus();
            SetComponents();
        }

        private void menuItemFocus_C2Y_Click(object sender, EventArgs e)
        {
            textBoxC2Y.Focus();
            SetComponents();
        }

        private void menuItemFocus_C2Lo_Click(object sender, EventArgs e)
        {
            textBoxC2Lo.Focus();
            SetComponents();
        }

        private void menuItemFocus_C2La_Click(object sender, EventArgs e)
        {
            textBoxC2La.Focus();
            SetComponents();
        }

        private void menuItemFocus_Name_Click(object sender, EventArgs e)
        {
            textBoxName.Focus();            
            SetComponents();
        }

        private void DoCursorKeyAction(Keys AKey)
        {
            // Move map Up-Down-Left-Right
            if (ViewerPictureBoxAssign.Mode == ViewerPictureBoxActionMode.Move)
            {
                // In Move mode each arrow key shifts the view by cMapMoveStep, 20 pixels.
                if (AKey == Keys.Up) { ViewerPictureBoxAssign.MoveView(0, -cMapMoveStep); }
                if (AKey == Keys.Down) { ViewerPictureBoxAssign.MoveView(0, cMapMoveStep); }
                if (AKey == Keys.Left) { ViewerPictureBoxAssign.MoveView(-cMapMoveStep, 0); }
                if (AKey == Keys.Right) { ViewerPictureBoxAssign.MoveView(cMapMoveStep, 0); }
            }
            else if (ViewerPictureBoxAssign.Mode == ViewerPictureBoxActionMode.Zoom)
            {
                // Zoom in
                if (AKey == Keys.Up)
                {
                    // In Zoom mode, Up zooms in and Down zooms out about the display centre; Left
                    // and Right do nothing.
                    ViewerPictureBoxAssign.ZoomView(ViewerPictureBoxAssign.GetDisplayCenterPoint(), true);
                }
                if (AKey == Keys.Down)
                {
                    ViewerPictureBoxAssign.ZoomView(ViewerPictureBoxAssign.GetDisplayCenterPoint(), false);
                }
            }
        }

        /// <summary>
        /// KeyPreview is set in the designer, so this handler sees keys before the focused control
        /// and does not mark them handled. The arrows therefore pan or zoom the map even while a
        /// text box has focus.
        /// </summary>
        private void FormCallibrate_KeyDown(object sender, KeyEventArgs e)
        {
            // Is a Enter event 
            if (e.KeyCode == Keys.Enter)
            {
                // Enter in summary mode acts as OK; in an edit mode it copies the view centre into
                // that corner.
                switch (FFormMode)
                {
                    case TFormGeoAssignMode.tfgam_View: menuItemOK_Click(this, e); break;
                    case TFormGeoAssignMode.tfgam_C1Edit: buttonC1FromCenter_Click(this, e); break;
                    case TFormGeoAssignMode.tfgam_C2Edit: buttonC2FromCenter_Click(this, e); break;
                }
            }
            // Curser key action
            else
            {
                // Every other key is passed on, and DoCursorKeyAction ignores anything but the
                // arrows.
                DoCursorKeyAction(e.KeyCode);
            }
        }

        private void menuItemOrder_Click(object sender, EventArgs e)
        {
            textBoxOrder.Focus();
            SetComponents();
        }

        private void textBoxOrder_TextChanged(object sender, EventArgs e)
        {
            // Only the error flag and OK state change here; the order reaches the map item through
            // FormToMapItem on OK.
            TextBoxOrderNumCheck();
            SetComponents();
        }

        private void ViewerPictureBoxAssign_DoubleClick(object sender, EventArgs e)
        {
            // Double-click does the same as Enter in the edit modes and does nothing in summary
            // mode.
            switch (FFormMode)
            {
                case TFormGeoAssignMode.tfgam_C1Edit: buttonC1FromCenter_Click(this, e); break;
                case TFormGeoAssignMode.tfgam_C2Edit: buttonC2FromCenter_Click(this, e); break;            
            }
        }
    }
}
