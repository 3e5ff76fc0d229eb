using System.Globalization;
using System.Reflection;
using System.IO;
using System.Windows.Forms;

namespace LicenseManager
{
  /// <summary>
  /// Summary description for AboutForm.
  /// </summary>
  internal class AboutForm : Form
  {
    private System.ComponentModel.IContainer components;
    private Label productName_;
    private Label version_;
    private Label copyright_;
    private Button ok_;
    private PictureBox pictureBox1;

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutForm));
      this.productName_ = new System.Windows.Forms.Label();
      this.version_ = new System.Windows.Forms.Label();
      this.copyright_ = new System.Windows.Forms.Label();
      this.ok_ = new System.Windows.Forms.Button();
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      this.SuspendLayout();
      // 
      // productName_
      // 
      resources.ApplyResources(this.productName_, "productName_");
      this.productName_.BackColor = System.Drawing.Color.Transparent;
      this.productName_.Name = "productName_";
      // 
      // version_
      // 
      resources.ApplyResources(this.version_, "version_");
      this.version_.BackColor = System.Drawing.Color.Transparent;
      this.version_.Name = "version_";
      // 
      // copyright_
      // 
      resources.ApplyResources(this.copyright_, "copyright_");
      this.copyright_.BackColor = System.Drawing.Color.Transparent;
      this.copyright_.Name = "copyright_";
      // 
      // ok_
      // 
      resources.ApplyResources(this.ok_, "ok_");
      this.ok_.Name = "ok_";
      this.ok_.UseVisualStyleBackColor = true;
      this.ok_.Click += new System.EventHandler(this.OnOK);
      // 
      // pictureBox1
      // 
      this.pictureBox1.Image = global::LicenseManager.Properties.Resources.AboutBox;
      resources.ApplyResources(this.pictureBox1, "pictureBox1");
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.TabStop = false;
      // 
      // AboutForm
      // 
      this.AcceptButton = this.ok_;
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.BackColor = System.Drawing.Color.White;
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.pictureBox1);
      this.Controls.Add(this.ok_);
      this.Controls.Add(this.copyright_);
      this.Controls.Add(this.version_);
      this.Controls.Add(this.productName_);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "AboutForm";
      this.ShowInTaskbar = false;
      this.Load += new System.EventHandler(this.OnLoad);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #region Constructor
    //---------------------------------------------------------------------------
    //
    // Constructor
    //

    public AboutForm()
    {
      InitializeComponent();

      // This must come after InitializeComponent, because the labels do not exist before it runs
      // and these texts need to replace whatever the resources applied.
      this.Text = string.Format(CultureInfo.InvariantCulture, "About {0}", AssemblyTitle);
      productName_.Text = AssemblyProduct;
      version_.Text = string.Format(CultureInfo.InvariantCulture, "Version {0}", AssemblyVersion);
      copyright_.Text = AssemblyCopyright;
    }
    #endregion
    #region Event handlers
    //---------------------------------------------------------------------------
    //
    // Event handlers
    //

    private void OnLoad(object sender, System.EventArgs e)
    {
      OSManager.InitBackColor(this);
    }

    private void OnOK(object sender, System.EventArgs e)
    {
      Close();
    }
    #endregion
    #region Public properties
    //---------------------------------------------------------------------------
    //
    // Public properties
    //

    public string AssemblyTitle
    {
      get
      {
        object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);

        if (attributes.Length > 0)
        {
          AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];

          // Only the first title attribute is looked at. If there is none, or its title is empty,
          // the fallback is the assembly's file name without extension, taken from its CodeBase.
          if (!string.IsNullOrEmpty(titleAttribute.Title))
          {
            return titleAttribute.Title;
          }
        }
        return Path.GetFileNameWithoutExtension(
          Assembly.GetExecutingAssembly().CodeBase);
      }
    }

    public string AssemblyVersion
    {
      get
      {
        System.Version version = Assembly.GetExecutingAssembly().GetName().Version;

        if (((version.Minor < 10) && (version.Minor > 0))) // Introduce a beautifier digit to the minor number
          return string.Format("{0}.0{1}.{2}.{3}", version.Major, version.Minor, version.Build, version.Revision);
        else
          return string.Format("{0}.{1}.{2}.{3}", version.Major, version.Minor, version.Build, version.Revision);
      }
    }

    public string AssemblyDescription
    {
      get
      {
        object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);

        // When the assembly declares no such attribute, this property and the ones after it return
        // an empty string rather than null.
        if (attributes.Length == 0)
        {
          return "";
        }
        return ((AssemblyDescriptionAttribute)attributes[0]).Description;
      }
    }

    public string AssemblyProduct
    {
      get
      {
        object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);

        if (attributes.Length == 0)
        {
          return "";
        }
        return ((AssemblyProductAttribute)attributes[0]).Product;
      }
    }

    public string AssemblyCopyright
    {
      get
      {
        object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);

        if (attributes.Length == 0)
        {
          return "";
        }
        return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
      }
    }

    public string AssemblyCompany
    {
      get
      {
        object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);

        if (attributes.Length == 0)
        {
          return "";
        }
        return ((AssemblyCompanyAttribute)attributes[0]).Company;
      }
    }
    #endregion
  }
}
