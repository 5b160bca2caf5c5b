/*
 * The About box of the main window: it shows the program name and its version and closes with the
 * OK soft key.
 */
using System;
using System.Windows.Forms;

namespace Zaltarix {
  public class FormAbout : System.Windows.Forms.Form {

    #region Designer generiert

    private System.Windows.Forms.MainMenu mainMenu1;
    private System.Windows.Forms.MenuItem menuItemOK;
    private System.Windows.Forms.Label labelProgramName;
    private System.Windows.Forms.Label labelVersion;

    private void InitializeComponent() {
      this.mainMenu1 = new System.Windows.Forms.MainMenu();
      this.menuItemOK = new System.Windows.Forms.MenuItem();
      this.labelProgramName = new System.Windows.Forms.Label();
      this.labelVersion = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // mainMenu1
      // 
      this.mainMenu1.MenuItems.Add(this.menuItemOK);
      // 
      // menuItemOK
      // 
      this.menuItemOK.Text = "OK";
      this.menuItemOK.Click += new System.EventHandler(this.menuItemOK_Click);
      // 
      // labelProgramName
      // 
      this.labelProgramName.Font = new System.Drawing.Font("Segoe Condensed", 12F, System.Drawing.FontStyle.Bold);
      this.labelProgramName.Location = new System.Drawing.Point(3, 20);
      this.labelProgramName.Name = "labelProgramName";
      this.labelProgramName.Size = new System.Drawing.Size(234, 24);
      this.labelProgramName.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      // 
      // labelVersion
      // 
      this.labelVersion.Font = new System.Drawing.Font("Segoe Condensed", 8F, System.Drawing.FontStyle.Regular);
      this.labelVersion.Location = new System.Drawing.Point(3, 50);
      this.labelVersion.Name = "labelVersion";
      this.labelVersion.Size = new System.Drawing.Size(234, 16);
      this.labelVersion.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      // 
      // FormAbout
      // 
      this.ClientSize = new System.Drawing.Size(240, 266);
      this.Controls.Add(this.labelVersion);
      this.Controls.Add(this.labelProgramName);
      this.Menu = this.mainMenu1;
      this.Name = "FormAbout";
      this.Text = "About";
      this.ResumeLayout(false);
    }
    #endregion

    /// <summary>
    /// InitializeComponent has to run first, because it creates the labels; each string is shown as
    /// given, centred on its own fixed-width line.
    /// </summary>
    public FormAbout(string AProgramName, string AVersion) {
      InitializeComponent();
      labelProgramName.Text = AProgramName;
      labelVersion.Text = AVersion;
    }

    /// <summary>
    /// This handler is wired to the form's single soft key in InitializeComponent, and closing the
    /// form is its only action.
    /// </summary>
    private void menuItemOK_Click(object sender, System.EventArgs e) {
      this.Close();
    }
  }
}
