namespace LicenseManager
{
  partial class ViewDongleLicensesPage
  {
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.PictureBox pictureBox1;
    private System.Windows.Forms.ListView licenseCtrl_;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.ComboBox dongleCtrl_;
    private System.Windows.Forms.Button refresh_;
    private System.Windows.Forms.ImageList imageList_;

    #region Component Designer generated code
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewDongleLicensesPage));
      this.label2 = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.pictureBox1 = new System.Windows.Forms.PictureBox();
      this.licenseCtrl_ = new System.Windows.Forms.ListView();
      this.imageList_ = new System.Windows.Forms.ImageList(this.components);
      this.label3 = new System.Windows.Forms.Label();
      this.dongleCtrl_ = new System.Windows.Forms.ComboBox();
      this.refresh_ = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
      this.SuspendLayout();
      //
      // label2
      //
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      //
      // label1
      //
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      //
      // pictureBox1
      //
      resources.ApplyResources(this.pictureBox1, "pictureBox1");
      this.pictureBox1.Image = global::LicenseManager.Properties.Resources.document_certificate;
      this.pictureBox1.Name = "pictureBox1";
      this.pictureBox1.TabStop = false;
      //
      // licenseCtrl_
      //
      resources.ApplyResources(this.licenseCtrl_, "licenseCtrl_");
      this.licenseCtrl_.Name = "licenseCtrl_";
      this.licenseCtrl_.SmallImageList = this.imageList_;
      this.licenseCtrl_.UseCompatibleStateImageBehavior = false;
      this.licenseCtrl_.View = System.Windows.Forms.View.SmallIcon;
      //
      // imageList_
      //
      this.imageList_.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_.ImageStream")));
      this.imageList_.TransparentColor = System.Drawing.Color.Transparent;
      this.imageList_.Images.SetKeyName(0, "Green");
      this.imageList_.Images.SetKeyName(1, "Red");
      //
      // label3
      //
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      //
      // dongleCtrl_
      //
      this.dongleCtrl_.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.dongleCtrl_.FormattingEnabled = true;
      resources.ApplyResources(this.dongleCtrl_, "dongleCtrl_");
      this.dongleCtrl_.Name = "dongleCtrl_";
      this.dongleCtrl_.SelectedIndexChanged += new System.EventHandler(this.OnSelectDongle);
      //
      // refresh_
      //
      resources.ApplyResources(this.refresh_, "refresh_");
      this.refresh_.Name = "refresh_";
      this.refresh_.UseVisualStyleBackColor = true;
      this.refresh_.Click += new System.EventHandler(this.OnRefresh);
      //
      // ViewDongleLicensesPage
      //
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.refresh_);
      this.Controls.Add(this.dongleCtrl_);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.licenseCtrl_);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.pictureBox1);
      this.Name = "ViewDongleLicensesPage";
      this.Load += new System.EventHandler(this.OnLoad);
      this.VisibleChanged += new System.EventHandler(this.OnVisible);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion
  }
}
