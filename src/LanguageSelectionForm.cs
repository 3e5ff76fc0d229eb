/*
 * Dialog that lists the supported languages with flag icons, preselects the current thread
 * culture, and saves the chosen code as the per-user "Language" registry value. The flags sit in
 * one static ImageList keyed by language code, which each item finds through its ImageKey. The
 * choice is only stored, not applied to the running thread; LanguageHandler.InitLanguage reads it
 * when it next runs.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace LicenseManager
{
	public class LanguageSelectionForm : Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label desc_;
		private System.Windows.Forms.Button ok_;
		private System.Windows.Forms.Button cancel_;
		private System.Windows.Forms.ListView languages_;
        /// <summary>
        /// Built on the first construction and shared by every later instance, so it reflects the
        /// language list as it was then.
        /// </summary>
        private static ImageList images_s = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		
		#region Windows Form Designer generated code

		private void InitializeComponent() 
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LanguageSelectionForm));
			this.desc_ = new System.Windows.Forms.Label();
			this.ok_ = new System.Windows.Forms.Button();
			this.cancel_ = new System.Windows.Forms.Button();
			this.languages_ = new System.Windows.Forms.ListView();
			this.SuspendLayout();
			// 
			// desc_
			// 
            resources.ApplyResources(this.desc_, "desc_");
			this.desc_.Name = "desc_";
			// 
			// ok_
			// 
            resources.ApplyResources(this.ok_, "ok_");
			this.ok_.Name = "ok_";
			this.ok_.UseVisualStyleBackColor = true;
			this.ok_.Click += new System.EventHandler(this.OnOK);
			// 
			// cancel_
			// 
			this.cancel_.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.cancel_, "cancel_");
			this.cancel_.Name = "cancel_";
			this.cancel_.UseVisualStyleBackColor = true;
			// 
			// languages_
			// 
			this.languages_.HideSelection = false;
            resources.ApplyResources(this.languages_, "languages_");
			this.languages_.MultiSelect = false;
			this.languages_.Name = "languages_";
			this.languages_.UseCompatibleStateImageBehavior = false;
			// 
			// LanguageSelectionForm
			// 
            this.AcceptButton = this.ok_;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.cancel_;
			this.Controls.Add(this.languages_);
			this.Controls.Add(this.cancel_);
			this.Controls.Add(this.ok_);
			this.Controls.Add(this.desc_);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LanguageSelectionForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Load += new System.EventHandler(this.OnLoad);
			this.VisibleChanged += new System.EventHandler(this.OnVisible);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		
        public LanguageSelectionForm() 
        {
            InitializeComponent();
            Initialize();
            
            languages_.LargeImageList = images_s;
        }

        private void UpdateControls()
        {
            // Clearing first keeps a repeated load from duplicating items.
            languages_.Clear();
            languages_.BeginUpdate();

            string currLangCode = LanguageHandler.CurrentLanguageCode;
            foreach (LanguageHandler.LanguageInfo lang in LanguageHandler.Languages)
            {
                ListViewItem item = new ListViewItem(lang.DisplayName);
                item.ImageKey = lang.Code;
                item.Tag = lang.Code;
                if (currLangCode.Equals(lang.Code))
                    item.Selected = true;

                languages_.Items.Add(item);
            }

            languages_.EndUpdate();
        }
        
        private static void Initialize()
        {
            if (images_s != null)
                return;

            images_s = new ImageList();
            images_s.ColorDepth = ColorDepth.Depth32Bit;
            images_s.TransparentColor = System.Drawing.Color.Transparent;
            images_s.ImageSize = new System.Drawing.Size(32, 32);
            foreach (LanguageHandler.LanguageInfo lang in LanguageHandler.Languages)
            {
                images_s.Images.Add(lang.Flag);
                images_s.Images.SetKeyName(images_s.Images.Count - 1, lang.Code);
            }
        }

        private void OnLoad(object sender, System.EventArgs e)
        {
            OSManager.InitBackColor(this);
            
			UpdateControls();
        }
        
        /// <summary>
        /// With nothing selected the dialog stays open. Otherwise it shows either the confirmation
        /// or the error and then closes in both cases.
        /// </summary>
        private void OnOK(object sender, System.EventArgs e)
        {
            if (languages_.SelectedItems.Count == 0)
            {
                ErrorMessage.Show(this, Properties.Resources.PLEASE_SELECT_A_LANGUAGE);
                return;
            }

            try
            {
                Installation.SetValue("Language", (string)languages_.SelectedItems[0].Tag);
                MessageBox.Show(this, Properties.Resources.LANGUAGE_CHANGED, Properties.Resources.SHORT_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (LicenseManagerException exception)
            {
                ErrorMessage.Show(this, Properties.Resources.FAILED_TO_CHANGE_LANGUAGE, false, exception);
            }
            Close();
        }
        
        private void OnVisible(object sender, EventArgs e)
        {
            // Focuses the list each time the dialog appears, so arrow keys move the selection at
            // once.
            if (! Visible)
				return;
            languages_.Focus();
        }
	}
}
