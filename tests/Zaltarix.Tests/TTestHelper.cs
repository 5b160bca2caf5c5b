/*
 * Helpers of the tests: a temporary application data folder for the program's store, generated
 * JPEG maps, access to the forms' designer fields and handlers, and answering a modal window
 * from inside its own message loop.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zaltarix.Tests
{
   public static class TTestHelper
   {
      const BindingFlags cAll = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

      public static string NewTempDir()
      {
         string VDir = Path.Combine(Path.GetTempPath(), "ZaltarixTests", Guid.NewGuid().ToString("N"));
         Directory.CreateDirectory(VDir);
         return VDir;
      }

      /// <summary>
      /// Points the application data folder at a new empty folder and returns the program's
      /// store inside it, where FormMain keeps its maps.
      /// </summary>
      public static string NewAppData()
      {
         string VConfig = NewTempDir();
         Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", VConfig);
         return Path.Combine(VConfig, "Zaltarix");
      }

      public static void MakeJpeg(string ADir, string AFileName, int AWidth, int AHeight)
      {
         Directory.CreateDirectory(ADir);
         using (Bitmap VBitmap = new Bitmap(AWidth, AHeight))
         {
            using (Graphics VGraphics = Graphics.FromImage(VBitmap))
               VGraphics.Clear(Color.White);
            VBitmap.Save(Path.Combine(ADir, AFileName), ImageFormat.Jpeg);
         }
      }

      /// <summary>
      /// A map of 800x600 pixels: Corner1 (0, 600) at Lo 10 La 40, Corner2 (800, 0) at Lo 20
      /// La 50.
      /// </summary>
      public static TMapItem MakeMap(string ADir, string AFileName, int AOrder)
      {
         MakeJpeg(ADir, AFileName, 800, 600);
         TMapItem VItem = new TMapItem(ADir);
         VItem.FileName = AFileName;
         VItem.Order = AOrder;
         VItem.Name = Path.GetFileNameWithoutExtension(AFileName);
         SetCorner(VItem.Corner1, 0, 600, 10, 40);
         SetCorner(VItem.Corner2, 800, 0, 20, 50);
         return VItem;
      }

      public static void SetCorner(TCorner ACorner, int AX, int AY, double ALo, double ALa)
      {
         ACorner.X = AX;
         ACorner.Y = AY;
         ACorner.GeoX.Value = ALo;
         ACorner.GeoY.Value = ALa;
      }

      public static T Field<T>(object AObject, string AName)
      {
         Type VType = AObject.GetType();
         while (VType.GetField(AName, cAll) == null)
            VType = VType.BaseType;
         return (T)VType.GetField(AName, cAll).GetValue(AObject);
      }

      public static object Call(object AObject, string AName, params object[] AArgs)
      {
         return AObject.GetType().GetMethod(AName, cAll).Invoke(AObject, AArgs);
      }

      public static void Click(object AForm, string AMenuItem)
      {
         Field<MenuItem>(AForm, AMenuItem).PerformClick();
      }

      public static void Key(Form AForm, Keys AKey)
      {
         Call(AForm, "OnKeyDown", new KeyEventArgs(AKey));
      }

      public static void Mouse(Control AControl, string AEvent, MouseButtons AButton, int AX, int AY)
      {
         Call(AControl, AEvent, new MouseEventArgs(AButton, 1, AX, AY, 0));
      }

      /// <summary>
      /// Runs AAction on the first visible open form of type T, from a timer that ticks inside
      /// the modal loop of that form.
      /// </summary>
      public static void Answer<T>(Action<T> AAction) where T : Form
      {
         Answer(delegate(Form AForm)
         {
            if (!(AForm is T))
               return false;
            AAction((T)AForm);
            return true;
         });
      }

      public static void Answer(Func<Form, bool> AAction)
      {
         Timer VTimer = new Timer();
         VTimer.Interval = 50;
         VTimer.Tick += delegate
         {
            foreach (Form VForm in Application.OpenForms)
            {
               if (VForm.Visible && AAction(VForm))
               {
                  VTimer.Stop();
                  VTimer.Dispose();
                  return;
               }
            }
         };
         VTimer.Start();
      }

      /// <summary>
      /// Types AFileName into the open or save file dialog and confirms it.
      /// </summary>
      public static void AnswerFileDialog(string AFileName)
      {
         Answer(delegate(Form AForm)
         {
            if (AForm.GetType().Name != "DialogForm")
               return false;
            object VDialog = Field<object>(AForm, "owner");
            Field<ComboBox>(VDialog, "fileNameComboBox").Text = AFileName;
            Field<Button>(VDialog, "openSaveButton").PerformClick();
            return true;
         });
      }

      /// <summary>
      /// Clicks AButton of the next message box and returns, through the array, its text.
      /// </summary>
      public static string[] AnswerMessageBox(string AButton)
      {
         string[] VText = new string[1];
         Answer(delegate(Form AForm)
         {
            if (AForm.GetType().Name != "MessageBoxForm")
               return false;
            VText[0] = Field<string>(AForm, "msgbox_text");
            foreach (Button VButton in Field<Button[]>(AForm, "buttons"))
               if (VButton != null && VButton.Text == AButton)
                  VButton.PerformClick();
            return true;
         });
         return VText;
      }

      /// <summary>
      /// What the viewer shows, with what its AfterPaint handlers draw.
      /// </summary>
      public static Bitmap Snapshot(Control AViewer)
      {
         Bitmap VBitmap = new Bitmap(AViewer.Width, AViewer.Height);
         using (Graphics VGraphics = Graphics.FromImage(VBitmap))
            Call(AViewer, "OnPaint", new PaintEventArgs(VGraphics, AViewer.ClientRectangle));
         return VBitmap;
      }

      public static int CountPixels(Control AViewer, Color AColor)
      {
         int VCount = 0;
         using (Bitmap VBitmap = Snapshot(AViewer))
         {
            for (int x = 0; x < VBitmap.Width; x++)
               for (int y = 0; y < VBitmap.Height; y++)
                  if (VBitmap.GetPixel(x, y).ToArgb() == AColor.ToArgb())
                     VCount++;
         }
         return VCount;
      }

      /// <summary>
      /// Pumps messages until ACondition holds or ten seconds pass.
      /// </summary>
      public static bool WaitFor(Func<bool> ACondition)
      {
         DateTime VEnd = DateTime.Now.AddSeconds(10);
         while (!ACondition() && DateTime.Now < VEnd)
         {
            Application.DoEvents();
            System.Threading.Thread.Sleep(20);
         }
         return ACondition();
      }
   }
}
