/*
 * The pointer modes of TViewerPictureBox and the event that reports a change of mode to the forms
 * that show it on their Mode soft key.
 */
using System;

namespace welraRio.WindowsMobile.ViewerPictureBox
{
	public enum ViewerPictureBoxActionMode { Move, Zoom }

	public class ViewerPictureBoxActionModeChange : EventArgs
	{
		public ViewerPictureBoxActionMode Mode;
	}

	public delegate void ViewerPictureBoxActionModeChangeHandler(object Sender, ViewerPictureBoxActionModeChange e);
}
