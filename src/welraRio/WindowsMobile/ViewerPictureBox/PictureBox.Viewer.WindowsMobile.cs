/*
 * Shows a region of an image, stretched over the whole control, and lets the user pan or zoom it
 * with the pointer. FViewRect holds that region in image pixels, and every conversion between
 * screen and image points derives its scale from FViewRect's width divided by the client width.
 * Mouse down fixes a pin point and decides whether the drag may act. Each mouse move then either
 * shifts FViewRect or shrinks or grows it around the pin, then invalidates, and OnPaint redraws
 * the region. Resizing keeps the scale and the centred image point, and the public helpers
 * recentre or fit the whole image.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace welraRio.WindowsMobile.ViewerPictureBox 
{
/// <summary>
/// Overrides painting entirely: the image is drawn only through FViewRect, so FViewRect must be
/// kept consistent with the client size for the scale to hold.
/// </summary>
public class TViewerPictureBox : PictureBox, ISupportInitialize
{
	/// <summary>
	/// Factor applied per zoom step; ZoomViewToFullOut also rounds its scale to a whole power of
	/// it.
	/// </summary>
	private const double cZoomStep = 1.1;

	public event PaintEventHandler AfterPaint;
	public event ViewerPictureBoxActionModeChangeHandler ModeChange;

	/// <summary>
	/// Only Zoom is tested; every other value makes dragging pan.
	/// </summary>
	private ViewerPictureBoxActionMode FMode;
	private Point FPinPointSourcePosition = new Point();
	private Point FPinPointDisplayPosition = new Point();
	private Point FMouseDownLastPoint = new Point();
	/// <summary>
	/// Source rectangle in image pixels, which may lie partly outside the image (negative X, or
	/// wider than the image). Its width over the client width is the image-pixels-per-screen-pixel
	/// scale, and it serves for both axes.
	/// </summary>
	private Rectangle FViewRect = new Rectangle();
	/// <summary>
	/// Client area at the last resize or image assignment, kept so a resize can recover the scale
	/// that applied before the size changed.
	/// </summary>
	private Rectangle FLastClientRectangle = new Rectangle();
	/// <summary>
	/// Set on each mouse down and read by the drag handlers, the resize handler and
	/// CenterOnSourcePoint, which do nothing to the view while it is false.
	/// </summary>
	private bool FGUIActionAllowed;

	public TViewerPictureBox()
	{
		Resize += new EventHandler(ResizeEventHandler);
		MouseDown += new MouseEventHandler(MouseDownEventHandler);
		MouseMove += new MouseEventHandler(MouseMoveEventHandler);
	}

	void System.ComponentModel.ISupportInitialize.BeginInit()
	{
	}

	void System.ComponentModel.ISupportInitialize.EndInit()
	{
	}

	public ViewerPictureBoxActionMode Mode {
		get {
			return FMode;
		}
		set {
			FMode = value;
			NotifyModeChange(FMode);
		}
	}

	/// <summary>
	/// Stores the mode again and raises ModeChange with it; with no subscribers only the store
	/// happens.
	/// </summary>
	private void NotifyModeChange (ViewerPictureBoxActionMode AMode)
	{
		FMode = AMode;
		if (ModeChange != null) {
			ViewerPictureBoxActionModeChange args = new ViewerPictureBoxActionModeChange ();
			args.Mode = FMode;
			ModeChange (this, args);
		}
	}

	public void Load (string filePath)
	{
		// Reads the whole file into memory before decoding, so the bitmap is built from a memory
		// stream rather than the file stream. The bitmap reads from that stream for as long as it
		// lives, so the stream is left open for it.
		using (System.IO.FileStream fs = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read)) {
			byte[] data = new byte[fs.Length];
			fs.Read (data,0,(int)fs.Length);
			System.IO.MemoryStream msImage = new System.IO.MemoryStream(data);
			// The previous image is disposed only once the new one is built, and assigning
			// through the Image property resets the view to 1:1 at the image origin.
			Bitmap bitmap = new Bitmap(msImage);
			if (Image != null) {
				Image.Dispose ();
			}
			Image = bitmap;
			SizeMode = PictureBoxSizeMode.StretchImage;
		}
	}

	private void MouseDownEventHandler (object sender, MouseEventArgs e)
	{
		FMouseDownLastPoint = new Point(e.X, e.Y);
		FPinPointDisplayPosition = FMouseDownLastPoint;
		FPinPointSourcePosition = DisplayPointToSourcePoint(FMouseDownLastPoint);
		FGUIActionAllowed = false;
		if (Image != null) {
			// Drags act only when pressed inside the image, bounds inclusive: on a 100x80 image a
			// press mapping to (100,80) is allowed, (101,0) is not.
			FGUIActionAllowed = 
				(FPinPointSourcePosition.X >= 0)
				& (FPinPointSourcePosition.X <= Image.Width)
				& (FPinPointSourcePosition.Y >= 0)
				& (FPinPointSourcePosition.Y <= Image.Height);
		}
	}

	private void MouseMoveEventHandler (object sender, MouseEventArgs e)
	{
		// A desktop mouse also moves with no button held; only a drag acts, as with a stylus.
		if (e.Button == MouseButtons.None) {
			return;
		}
		// Each move event with a changed Y is one zoom step around the mouse-down pin, whatever
		// the distance moved: moving up zooms in, moving down zooms out.
		if (FMode == ViewerPictureBoxActionMode.Zoom) {
			if (FMouseDownLastPoint.Y != e.Y) {
				bool zoomIn = e.Y < FMouseDownLastPoint.Y;
				ZoomViewLow (ADisplayPinPoint: FPinPointDisplayPosition, AZoomIn: zoomIn, AGUIActionAllowed: FGUIActionAllowed);
			}
		} else {
			// The display delta since the previous event becomes a pan, so the image follows the
			// pointer.
			MoveViewLow (ADisplayXMove: e.X - FMouseDownLastPoint.X, ADisplayYMove: e.Y - FMouseDownLastPoint.Y, AGUIActionAllowed: FGUIActionAllowed);
		}
		// Stored so the next event's delta and direction are measured from this event, not from
		// the press. A pan measures from where the pressed image point now shows, so moves of less
		// than one image pixel add up instead of being rounded away one by one.
		FMouseDownLastPoint = FMode == ViewerPictureBoxActionMode.Zoom ? new Point(e.X, e.Y) : SourcePointToDisplayPoint(FPinPointSourcePosition);
	}

	/// <summary>
	/// Keeps the image scale across a resize, so a larger control shows more of the image rather
	/// than a magnified one, and then moves the old view centre back to the new display centre.
	/// </summary>
	private void ResizeEventHandler (object sender, EventArgs e)
	{
		// - recalculate new size of the ViewRectangle from the client area and center:
		Point oldCenter = GetSourceViewCenterPoint();
		// Uses the previous client rectangle, because ClientRectangle already has the new size;
		// with view width 200 on an old 100-pixel client, koef is 2 and a new 150-pixel client
		// gets a 300-pixel view.
		double koef = GetImagePixelsOnDisplayPixel(ALast:true);
		FViewRect.Width = DisplayDistanceToSourceDistance(ClientRectangle.Width, koef);
		FViewRect.Height = DisplayDistanceToSourceDistance(ClientRectangle.Height, koef);
		// - recalculate view rectangle position
		Point displayCenter = GetDisplayCenterPoint ();
		Point oldCenterOnDisplay = SourcePointToDisplayPoint (oldCenter);
		// This recentring move is skipped unless the last mouse down set FGUIActionAllowed.
		MoveViewLow (ADisplayXMove: displayCenter.X - oldCenterOnDisplay.X, ADisplayYMove: displayCenter.Y - oldCenterOnDisplay.Y, AGUIActionAllowed: FGUIActionAllowed);
		FLastClientRectangle = ClientRectangle;
	}

	public new Image Image {
		get {
			return base.Image;
		}
		set {
			// A new image always starts at scale 1 with its top-left corner at the control's
			// top-left.
			base.Image = value;
			FViewRect.X = 0;
			FViewRect.Y = 0;
			FViewRect.Width = ClientRectangle.Width;
			FViewRect.Height = ClientRectangle.Height;
			FLastClientRectangle = ClientRectangle;
		}
	}

	protected override void OnPaint (PaintEventArgs AEventArgs)
	{
		// Drawing goes to an offscreen bitmap first, then the finished frame is copied to the
		// screen in one call.
		using (Bitmap bitmap = new Bitmap(ClientRectangle.Width,ClientRectangle.Height)) {
			using (Graphics g = Graphics.FromImage(bitmap)) {
				g.Clear (Color.Black);
				// in case of not proportionally scaling, the parameter ClientRectangle fits the sizes of control and infill black color on not matching part
				if (Image != null) {
					// Stretches the FViewRect region of the image onto the whole client area;
					// areas of the region outside the image leave the black background.
					g.DrawImage (Image, ClientRectangle, FViewRect, GraphicsUnit.Pixel);
				}
				Rectangle r = new Rectangle (0, 0, bitmap.Width, bitmap.Height);
				AEventArgs.Graphics.DrawImage (bitmap, ClientRectangle, r, GraphicsUnit.Pixel);
			}
		}
		// Raised after the frame is on screen with the same arguments, so handlers draw on top of
		// the image.
		if (AfterPaint != null) {
			AfterPaint (this, AEventArgs);
		}
	}

	private double GetZoomStepKoef (bool AZoomIn)
	{
		double koef;
		// When zooming in, view rectangle dimensions are decreased
		if (AZoomIn) {
			koef = cZoomStep;
		} else {
			koef = 1 / cZoomStep;
		}
		return koef;
	}

	public Point GetSourceCenterPoint ()
	{
		Point point = new Point();
		if (Image != null) {
			// Integer division, so odd sizes round down: a 101-pixel width gives 50; with no image
			// the result is (0,0).
			point.X = Image.Width / 2;
			point.Y = Image.Height / 2;
		}
		return point;
	}

	public Rectangle SourceView {
		get {
			return FViewRect;
		}
	}

	public Rectangle DisplayView {
		get {
			return ClientRectangle;
		}
	}

	///<summary>
	/// Returns the center point of the display. Pointers and buttons can reference to that
	/// </summary>
	public Point GetDisplayCenterPoint ()
	{
		Point point = new Point();
		point.X = ClientRectangle.Width / 2;
		point.Y = ClientRectangle.Height / 2;
		return point;
	}

	///<summary>
	/// Returns the center point of the view rectangle. It serves as reference point for zooming in and out.
	///</summary>
	public Point GetSourceViewCenterPoint()
	{
		// Halves are integer divisions, so a 201-wide view at X=10 gives centre X 110.
		return new Point(FViewRect.X + FViewRect.Width / 2,
			FViewRect.Y + FViewRect.Height / 2
		);
	}

	/// <summary>
	/// Get number of source units that a display unit represents
	/// </summary>
	private double GetImagePixelsOnDisplayPixel(bool ALast)
	{
		// Returns 0 while the view has no width, which the conversion methods treat as "no scale".
		double result = 0;
		Rectangle rClientRectangle;
		if (ALast) {
			rClientRectangle = FLastClientRectangle;
		} else {
			rClientRectangle = ClientRectangle;
		}
		if (FViewRect.Width != 0) {
			result = FViewRect.Width / (double)rClientRectangle.Width;
		}
		return result;
	}

	/// <summary>
	/// Get number of source pixels that correspond to Input display pixels
	/// </summary>
	public int DisplayDistanceToSourceDistance(int AInput, double ASrcUnitsInDspUnit)
	{
		// Convert.ToInt32 rounds halves to even, so 5 display pixels at 0.5 give 2, not 3.
		return Convert.ToInt32(AInput * ASrcUnitsInDspUnit);
	}
	
	/// <summary>
	/// Get number of display pixels that Input source pixels represent, AKsrcUnitsInDspUnit = (source)/(display)
	/// </summary>
	public int SourceDistanceToDisplayDistance(int AInput, double ASrcUnitsInDspUnit)
	{
		int result = 0;
		// A zero scale yields 0 rather than dividing by zero.
		if (ASrcUnitsInDspUnit != 0) {
			result = Convert.ToInt32(AInput / ASrcUnitsInDspUnit);
		}
		return result;
	}

	/// <summary>
	/// Recalculates the DisplayPoint to SourcePoint depending on the zooming and scroll state
	/// </summary>
	public Point DisplayPointToSourcePoint (Point AInput)
	{
		// AInput Point represents a point of the control size, generally.
		Point result = new Point();
		// (Display Point corresponding to the Source Point origin)
		Point KP0 = SourcePointToDisplayPoint(new Point (0,0));
		// How many source units does one display point represent
		double koef = GetImagePixelsOnDisplayPixel(ALast:false);
		// Example: view X=100, width 200 on a 100-pixel client gives koef 2 and KP0.X = -50, so
		// display X 10 maps to (10+50)*2 = 120.
		result.X = DisplayDistanceToSourceDistance(AInput.X - KP0.X, koef);
		result.Y = DisplayDistanceToSourceDistance(AInput.Y - KP0.Y, koef);
		return result;
	}

	/// <summary>
	/// Recalculates the Source Point to corresponding Display Point depending on scroll and/or zooming state
	/// </summary>
	public Point SourcePointToDisplayPoint (Point AInput)
	{
		Point result = new Point();
		double koef = GetImagePixelsOnDisplayPixel(ALast:false);
		// Offset from the view's origin, divided by the scale: with view X=100 and koef 2, source
		// X 120 maps to display X 10.
		result.X = SourceDistanceToDisplayDistance(AInput.X - FViewRect.X, koef);
		result.Y = SourceDistanceToDisplayDistance(AInput.Y - FViewRect.Y, koef);
		return result;
	}

	/// <summary>
	/// Converts a display area rectangle to source area rectangle
	/// </summary>
	public Rectangle DisplayAreaToSourceArea (Rectangle AInput)
	{
		Rectangle result;
		Point P0 = new Point (AInput.Left, AInput.Top);
		Point P1 = new Point (AInput.Right, AInput.Bottom);
		P0 = DisplayPointToSourcePoint (P0);
		P1 = DisplayPointToSourcePoint (P1);
		// Corners are converted separately, so the result's size follows the scale and rounding of
		// each corner.
		result = new Rectangle (P0.X,P0.Y,P1.X - P0.X,P1.Y - P0.Y);
		return result;
	}

	/// <summary>
	/// Converts a source area rectangle to display area rectangle
	/// </summary>
	public Rectangle SourceAreaToDisplayArea (Rectangle AInput)
	{
		Rectangle result;
		Point P0 = new Point(AInput.Left, AInput.Top);
		Point P1 = new Point(AInput.Right, AInput.Bottom);
		P0 = SourcePointToDisplayPoint (P0);
		P1 = SourcePointToDisplayPoint (P1);
		result = new Rectangle (P0.X,P0.Y,P1.X - P0.X,P1.Y - P0.Y);
		return result;
	}

	public void MoveView (int ADisplayXMove, int ADisplayYMove)
	{
		// Public callers bypass the mouse-down gate and always move.
		MoveViewLow (ADisplayXMove: ADisplayXMove, ADisplayYMove: ADisplayYMove, AGUIActionAllowed: true);
	}

	/// <summary>
	/// Recalculates display move into the view rectangle move
	/// </summary>
	private void MoveViewLow (int ADisplayXMove, int ADisplayYMove, bool AGUIActionAllowed)
	{
		if (AGUIActionAllowed) {
			double koef = GetImagePixelsOnDisplayPixel(ALast:false);
			int sourceMoveX = DisplayDistanceToSourceDistance(AInput:ADisplayXMove, ASrcUnitsInDspUnit:koef);
			int sourceMoveY = DisplayDistanceToSourceDistance(AInput:ADisplayYMove, ASrcUnitsInDspUnit:koef);
			// Subtracting makes content follow the drag: a 10-pixel move right at koef 2 shifts
			// the view 20 image pixels left.
			FViewRect.X -= sourceMoveX;
			FViewRect.Y -= sourceMoveY;
			if (Image != null) {
				Invalidate ();
			}
		}
	}

	public void ZoomView (Point ADisplayPinPoint, bool AZoomIn)
	{
		// Public callers bypass the mouse-down gate and always zoom.
		ZoomViewLow (ADisplayPinPoint: ADisplayPinPoint, AZoomIn: AZoomIn, AGUIActionAllowed: true);
	}

	private void ZoomViewLow (Point ADisplayPinPoint, bool AZoomIn, bool AGUIActionAllowed)
	{
		if (AGUIActionAllowed) {
			Point PinPointSourcePosition = DisplayPointToSourcePoint(ADisplayPinPoint);
			// The pin's distances to each view edge are scaled, so the pin keeps roughly the same
			// screen position: view X=0, width 200, pin 50 gives 50 and 150, which zooming in
			// turns into 45 and 136, so X=5 and width 181.
			int sourceXLow = PinPointSourcePosition.X - FViewRect.Left;
			int sourceXHigh = FViewRect.Right - PinPointSourcePosition.X;
			int sourceYLow = PinPointSourcePosition.Y - FViewRect.Top;
			int sourceYHigh = FViewRect.Bottom - PinPointSourcePosition.Y;
			double zoomStepKoef = GetZoomStepKoef (AZoomIn);
			sourceXLow = Convert.ToInt32 (sourceXLow / zoomStepKoef);
			sourceXHigh = Convert.ToInt32 (sourceXHigh / zoomStepKoef);
			sourceYLow = Convert.ToInt32 (sourceYLow / zoomStepKoef);
			sourceYHigh = Convert.ToInt32 (sourceYHigh / zoomStepKoef);
			// Recalculate the view rect size
			FViewRect.X = PinPointSourcePosition.X - sourceXLow;
			FViewRect.Width = sourceXLow + sourceXHigh;
			FViewRect.Y = PinPointSourcePosition.Y - sourceYLow;
			FViewRect.Height = sourceYLow + sourceYHigh;
			if (Image != null) {
				Invalidate ();
			}
		}
	}

	/// <summary>
	/// Sets the screen ratio to the zero ratio, retains the center point position
	/// </summary>
	public void ZoomViewToRatio(Point ADisplayPinPoint)
	{
		// The view is first centred on the pin's image point, and the view is then rebuilt from
		// that point's distances to each edge, turned into display pixels, which at 1:1 are image
		// pixels.
		Point PinPointSourcePosition = DisplayPointToSourcePoint(ADisplayPinPoint);
		CenterOnSourcePoint (PinPointSourcePosition);
		double koef = GetImagePixelsOnDisplayPixel(ALast:false);
		int sourceXLow = SourceDistanceToDisplayDistance(PinPointSourcePosition.X - FViewRect.Left, koef);
		int sourceXHigh = SourceDistanceToDisplayDistance(FViewRect.Right - PinPointSourcePosition.X, koef);
		int sourceYLow = SourceDistanceToDisplayDistance(PinPointSourcePosition.Y - FViewRect.Top, koef);
		int sourceYHigh = SourceDistanceToDisplayDistance(FViewRect.Bottom - PinPointSourcePosition.Y, koef);
		// Recalculate the view rect size
		FViewRect.X = PinPointSourcePosition.X - sourceXLow;
		FViewRect.Width = sourceXLow + sourceXHigh;
		FViewRect.Y = PinPointSourcePosition.Y - sourceYLow;
		FViewRect.Height = sourceYLow + sourceYHigh;
		if (Image != null) {
			Invalidate ();
		}
	}

	/// <summary>
	/// Sets the zoom level to the max overall displaying, whereupon the center of view rectangle
	/// is set to the center of the image (source)
	/// </summary>
	public void ZoomViewToFullOut()
	{
		Point PinPointSourcePosition = GetSourceCenterPoint ();
		CenterOnSourcePoint (PinPointSourcePosition);
		// Image must be set here; the dimensions are read without a null check.
		double SourceWidth = Image.Width;
		double SourceHeight = Image.Height;
		double DisplayWidth = ClientRectangle.Width;
		double DisplayHeight = ClientRectangle.Height;
		// now we want to set one of the FViewRect dimensions to the full size of the source and one of the display dims to the full width on the other hand
		double Koeficient = SourceWidth/DisplayWidth;
		double koef = SourceHeight/DisplayHeight;
		Koeficient = Math.Max(Koeficient, koef);
		// let us find the first koef on the loga scale, which is >= max koef, from bottom
		int level = Convert.ToInt32(Math.Floor(Math.Log(Koeficient)/Math.Log(cZoomStep)) + 1);
		Koeficient = Math.Pow(cZoomStep, level);
		Point displayCenter = GetDisplayCenterPoint ();
		int DisplayWidthHalf = displayCenter.X;
		int DisplayHeightHalf = displayCenter.Y;
		DisplayWidthHalf = DisplayDistanceToSourceDistance(DisplayWidthHalf,Koeficient);
		DisplayHeightHalf = DisplayDistanceToSourceDistance(DisplayHeightHalf,Koeficient);
		// Continuing the example, half of 200 becomes 505 image pixels, so the view is X=-5,
		// Y=-205, 1010 by 1010, centred on (500,300).
		FViewRect.X = PinPointSourcePosition.X - DisplayWidthHalf;
		FViewRect.Y = PinPointSourcePosition.Y - DisplayHeightHalf;
		FViewRect.Width = 2*DisplayWidthHalf;
		FViewRect.Height = 2*DisplayHeightHalf;
		if (Image != null) {
			Invalidate ();
		}
	}

	/// <summary>
	/// Pans by the offset between the display centre and the point's current display position,
	/// which brings that point under the display centre; like other gated moves it needs
	/// FGUIActionAllowed.
	/// </summary>
	public void CenterOnSourcePoint(Point APoint)
	{
		// Get display center point
		Point displayPoint = GetDisplayCenterPoint ();
		// Construct the vector between the desired center point and the actual center of the view rectangle
		MoveViewLow (ADisplayXMove: displayPoint.X - SourcePointToDisplayPoint(APoint).X,
			ADisplayYMove: displayPoint.Y - SourcePointToDisplayPoint(APoint).Y,
			AGUIActionAllowed: FGUIActionAllowed
			);
	}
}	// Class TViewerPictureBox
}	// Namespace welraRio.WindowsMobile.ViewerPictureBox
