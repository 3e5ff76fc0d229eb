/*
 * Shows one page at a time under a toolbar and opens the help document. OnLoad runs the setup in
 * order: it maps page names to page controls and hides them, indexes the toolbar items by Name
 * while the strip still holds all seven, hands ShowPage to the home and dongle pages as a
 * callback, and shows the home page. Toolbar clicks are routed by item Name. "Help" starts a shell
 * process for the document; any other name goes to ShowPage(string), which uses dongleMode_ to
 * pick the dongle variant of a page. UpdateToolbarItems then rebuilds the strip from toolbarItems_
 * and is the only place that sets dongleMode_.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using LicenseManager.Properties;

namespace LicenseManager
{
    /// <summary>
    /// Main window of the license manager.
    /// </summary>
    public class MainForm : Form
    {
        private IContainer components;
        private ImageList Icons;
        private ToolStripLabel Home;
        private ToolStripLabel Activation;
        private ToolStripLabel Portable;
        private ToolStripLabel Troubleshooting;
        private ToolStripLabel Licenses;
        private ToolStripLabel Help;
        private ToolStripDropDownButton HelpOptions;
        private ToolStripMenuItem HelpItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem Language;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem About;
        /// <summary>
        /// Its items are removed and re-added by UpdateToolbarItems, so at runtime it may hold only
        /// a subset of the items created by the designer code.
        /// </summary>
        private System.Windows.Forms.ToolStrip toolBar_;
        private MediumSelectorPage mediumSelectorPage_;
        private ViewDongleLicensesPage viewDongleLicensesPage_;
        private ActivateDonglePage activateDonglePage_;
        private DonglePage donglePage_;

        /// <summary>
        /// Null until OnLoad shows the home page; ShowPage(UserControl) hides it before showing
        /// another page.
        /// </summary>
        private UserControl currentPage_;
        /// <summary>
        /// Keys are the names that ShowPage(string) resolves. Names without an entry, such as
        /// "Platform", "Portable" or "Troubleshooting", leave the current page as it is.
        /// </summary>
        private Dictionary<string, UserControl> pages_;
        /// <summary>
        /// Kept between help requests so a running viewer is reused, and so Dispose can ask it to
        /// close.
        /// </summary>
        private Process docProcess_;

        /// <summary>
        /// Set true by the "Dongle" toolbar layout and false by the "Platform" one; when true,
        /// "Activation" and "Licenses" resolve to their dongle pages.
        /// </summary>
        private bool dongleMode_;

        /// <summary>
        /// Filled once by InitToolbarDict. UpdateToolbarItems clears the strip, so the items must
        /// come back from here. Adding a second item with the same Name would throw
        /// ArgumentException.
        /// </summary>
        private Dictionary<string, ToolStripItem> toolbarItems_ = new Dictionary<string, ToolStripItem>();

        #region Constructor & Dispose
        /// <summary>
        /// Constructor.
        /// </summary>
        public MainForm()
        {
            // Must run first, because the font change below reads toolBar_.
            InitializeComponent();

            // Disable the rounded-edge border of the tool strips.
            ((ToolStripProfessionalRenderer)ToolStripManager.Renderer).RoundedEdges = false;

            if (LanguageHandler.IsDefault)
            {
                // Set the font size to the default value instead of the one forced by the .Net rendering.
                toolBar_.Font = new System.Drawing.Font(toolBar_.Font.FontFamily, 8.25f);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The help viewer is only asked to close on an explicit dispose that has designer
            // components.
            if (disposing && components != null)
            {
                try
                {
                    if (docProcess_ != null)
                    {
                        // HasExited throws InvalidOperationException if the Process object is not
                        // tied to a started process; the catch below handles that.
                        if (!docProcess_.HasExited)
                        {
                            // This asks the viewer to close its main window rather than killing
                            // it.
                            docProcess_.CloseMainWindow();
                        }
                    }
                }
                catch (InvalidOperationException)
                {
                    // The doc process has exited.
                    docProcess_ = null;
                }
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Initializing Pages and Main Screen
        /// <summary>
        /// Initialize the mapping between names of pages and pages.
        /// </summary>
        private void InitializePages()
        {
            // Built in OnLoad rather than in the constructor, after InitializeComponent has
            // created the page controls.
            pages_ = new Dictionary<string, UserControl>();
            pages_.Add("Home", mediumSelectorPage_);
            pages_.Add("Dongle", donglePage_);
            pages_.Add("DongleActivation", activateDonglePage_);
            pages_.Add("DongleLicenses", viewDongleLicensesPage_);

            foreach (KeyValuePair<string, UserControl> page in pages_)
            {
                // This resets the page colour only when no visual theme is active, as decided by
                // OSManager.
                OSManager.InitBackColor(page.Value);
            }

        }
        #endregion
        #region Page Showing
        /// <summary>
        /// Hide all the application pages.
        /// </summary>
        private void HideAllPages()
        {
            foreach (KeyValuePair<string, UserControl> page in pages_)
            {
                page.Value.Hide();
            }
        }

        /// <summary>
        /// In dongle mode, clicking "Licenses" becomes "DongleLicenses" and shows
        /// viewDongleLicensesPage_. The toolbar update then gets "DongleLicenses", which hits the
        /// default case, so the strip stays as it is.
        /// </summary>
        private void ShowPage(string pageName)
        {
            // Dongle mode? Go to dongle version of the page if any.
            if (dongleMode_)
            {
                switch (pageName)
                {
                    case "Activation":
                        pageName = "DongleActivation";
                        break;

                    case "Licenses":
                        pageName = "DongleLicenses";
                        break;

                    default:
                        break;
                }
            }

            UserControl page;
            if (pages_.TryGetValue(pageName, out page))
            {
                ShowPage(page);
            }

            // This runs even when no page matched, so "Platform" switches the toolbar and mode
            // without changing the visible page.
            UpdateToolbarItems(pageName);
        }

        /// <summary>
        /// Only "Home", "Platform" and "Dongle" rebuild the strip; the indexer throws
        /// KeyNotFoundException if an item name was never indexed.
        /// </summary>
        private void UpdateToolbarItems(string pageName)
        {
            switch (pageName)
            {
                case "Home":
                    toolBar_.Items.Clear();

                    toolBar_.Items.Add(toolbarItems_["Home"]);
                    toolBar_.Items.Add(toolbarItems_["Help"]);
                    toolBar_.Items.Add(toolbarItems_["HelpOptions"]);
                    break;

                case "Platform":
                    dongleMode_ = false;

                    toolBar_.Items.Clear();

                    toolBar_.Items.Add(toolbarItems_["Home"]);
                    toolBar_.Items.Add(toolbarItems_["Activation"]);
                    toolBar_.Items.Add(toolbarItems_["Portable"]);
                    toolBar_.Items.Add(toolbarItems_["Troubleshooting"]);
                    toolBar_.Items.Add(toolbarItems_["Licenses"]);
                    toolBar_.Items.Add(toolbarItems_["Help"]);
                    toolBar_.Items.Add(toolbarItems_["HelpOptions"]);
                    break;

                case "Dongle":
                    dongleMode_ = true;

                    toolBar_.Items.Clear();

                    toolBar_.Items.Add(toolbarItems_["Home"]);
                    toolBar_.Items.Add(toolbarItems_["Activation"]);
                    toolBar_.Items.Add(toolbarItems_["Licenses"]);
                    toolBar_.Items.Add(toolbarItems_["Help"]);
                    toolBar_.Items.Add(toolbarItems_["HelpOptions"]);
                    break;

                // For any other name the toolbar and dongleMode_ are left as they are.
                default:
                    break;
            }
        }

        /// <summary>
        /// Show a page in the main area of the UI.
        /// </summary>
        /// <param name="page">The page.</param>
        private void ShowPage(UserControl page)
        {
            // Reselecting the current page is a no-op, so it is not hidden and shown again.
            if (currentPage_ == page)
            {
                return;
            }

            if (currentPage_ != null)
            {
                currentPage_.Hide();
            }
            currentPage_ = page;
            currentPage_.Show();
        }
        #endregion
        #region Online Help

        /// <summary>
        /// Errors are shown to the user and not rethrown, so a failed launch never leaves this
        /// method with an exception.
        /// </summary>
        private void ShowHelp()
        {
            try
            {
                try
                {
                    // If a viewer from an earlier call is still running, no second one is started.
                    if (docProcess_ != null && !docProcess_.HasExited)
                    {
                        return;
                    }
                    docProcess_ = new Process();
                    docProcess_.StartInfo.FileName = Installation.RetrieveDocFile();
                    docProcess_.StartInfo.WindowStyle = ProcessWindowStyle.Maximized;
                    // Shell execution opens the document with the application associated with its
                    // file type.
                    docProcess_.StartInfo.UseShellExecute = true;
                    docProcess_.Start();
                }
                catch (InvalidOperationException exc)
                {
                    // This handler must stay before the SystemException one, since
                    // InvalidOperationException derives from it.
                    throw new LicenseManagerException(Properties.Resources.DOC_PROCESS_EXCEPTION, exc);
                }
                catch (SystemException exc)
                {
                    // Other system errors, such as a missing file reported by Win32Exception, put
                    // the inner exception's details into the message.
                    throw new LicenseManagerException(ErrorMessage.Format(Properties.Resources.DOC_PROCESS_EXCEPTION, exc), exc);
                }
            }
            catch (LicenseManagerException exc)
            {
                // The process was not started: clearing it lets the next call start fresh.
                docProcess_ = null;
                ErrorMessage.Show(this, exc.Message);
            }
        }

        #endregion
        #region Toolbar Items
        /// <summary>
        /// Must run before the first UpdateToolbarItems call, while toolBar_ still holds every
        /// designer-created item.
        /// </summary>
        private void InitToolbarDict()
        {
            foreach (ToolStripItem item in toolBar_.Items)
            {
                toolbarItems_.Add(item.Name, item);
            }
        }
        #endregion

        #region Event Handling

        /// <summary>
        /// Handle event to initialize the main form.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event arguments</param>
        private void OnLoad(object sender, EventArgs e)
        {
            // A LicenseManagerException from any setup step closes the form after showing the
            // error.
            try
            {
                OSManager.InitBackColor(this);

                InitializePages();
                HideAllPages();
                InitToolbarDict();

                // Store page switch delegates to allow pages to communicate with main form.
                mediumSelectorPage_.SetPageDelegate(ShowPage);
                // Both pages now call ShowPage(string) with names like "Dongle" or "Platform"; the
                // page controls hold no other link to the form.
                donglePage_.SetPageDelegate(ShowPage);

                Text = Properties.Resources.MAINFORM_TITLE;

                // The home page is shown directly, because pages_ contains "Home" but the strip
                // still needs rebuilding.
                ShowPage(mediumSelectorPage_);

                // This reduces the full designer toolbar to the home layout of Home, Help and
                // HelpOptions.
                UpdateToolbarItems("Home");
            }
            catch (LicenseManagerException exc)
            {
                // The form is not yet shown as owner, so the message uses the overload without
                // one.
                ErrorMessage.Show(exc.Message, true);
                Close();
            }
        }

        /// <summary>
        /// Handle event to put the main form in the closed state.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event arguments</param>
        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            // Now done in Main loop cleanup!
        }

        private void Toolbar_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            ToolStripItem clickedItem = e.ClickedItem;
            // Item Name, not Text, drives routing, so renaming an item in the designer changes
            // which page it opens.
            if (clickedItem.Name == "Help")
            {
                ShowHelp();
            }
            else
            {
                // HelpOptions also arrives here when clicked; no page or layout matches its name,
                // so nothing changes.
                ShowPage(clickedItem.Name);
            }
        }

        private void OnHelp(object sender, EventArgs e)
        {
            ShowHelp();
        }

        private void OnLanguage(object sender, EventArgs e)
        {
            LanguageSelectionForm dlg = new LanguageSelectionForm();
            dlg.ShowDialog(this);
            // The dialog is disposed explicitly because ShowDialog does not dispose a modal form
            // when it closes.
            dlg.Dispose();
        }

        private void OnAbout(object sender, EventArgs e)
        {
            AboutForm dlg = new AboutForm();
            dlg.ShowDialog(this);
            dlg.Dispose();
        }

        #endregion
        #region Windows Forms designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            Icons = new ImageList(components);
            Home = new ToolStripLabel();
            Activation = new ToolStripLabel();
            Portable = new ToolStripLabel();
            Troubleshooting = new ToolStripLabel();
            Licenses = new ToolStripLabel();
            Help = new ToolStripLabel();
            HelpOptions = new ToolStripDropDownButton();
            HelpItem = new ToolStripMenuItem();
            toolStripSeparator1 = new ToolStripSeparator();
            Language = new ToolStripMenuItem();
            toolStripSeparator2 = new ToolStripSeparator();
            About = new ToolStripMenuItem();
            toolBar_ = new ToolStrip();
            donglePage_ = new DonglePage();
            viewDongleLicensesPage_ = new ViewDongleLicensesPage();
            mediumSelectorPage_ = new MediumSelectorPage();
            activateDonglePage_ = new ActivateDonglePage();
            toolBar_.SuspendLayout();
            SuspendLayout();

            Icons.ImageStream = ((ImageListStreamer)(resources.GetObject("Icons.ImageStream")));
            Icons.TransparentColor = System.Drawing.Color.Transparent;
            Icons.Images.SetKeyName(0, "chest.ico");

            // Home
            Home.ForeColor = System.Drawing.Color.Black;
            Home.Image = Resources.home;
            Home.IsLink = true;
            Home.LinkBehavior = LinkBehavior.HoverUnderline;
            Home.LinkColor = System.Drawing.Color.Black;
            Home.Margin = new Padding(5, 1, 5, 2);
            Home.Name = "Home";
            resources.ApplyResources(Home, "Home");

            // Activation
            Activation.Image = Resources.magic_wand;
            Activation.IsLink = true;
            Activation.LinkBehavior = LinkBehavior.HoverUnderline;
            Activation.LinkColor = System.Drawing.Color.Black;
            Activation.Margin = new Padding(5, 1, 5, 2);
            Activation.Name = "Activation";
            resources.ApplyResources(Activation, "Activation");

            // Portable
            Portable.Image = Resources.briefcase;
            Portable.IsLink = true;
            Portable.LinkBehavior = LinkBehavior.HoverUnderline;
            Portable.LinkColor = System.Drawing.Color.Black;
            Portable.Name = "Portable";
            resources.ApplyResources(Portable, "Portable");

            // Troubleshooting
            Troubleshooting.Image = Resources.first_aid;
            Troubleshooting.IsLink = true;
            Troubleshooting.LinkBehavior = LinkBehavior.HoverUnderline;
            Troubleshooting.LinkColor = System.Drawing.Color.Black;
            Troubleshooting.Margin = new Padding(5, 1, 5, 2);
            Troubleshooting.Name = "Troubleshooting";
            resources.ApplyResources(Troubleshooting, "Troubleshooting");

            // Licenses
            Licenses.Image = Resources.document_certificate;
            Licenses.IsLink = true;
            Licenses.LinkBehavior = LinkBehavior.HoverUnderline;
            Licenses.LinkColor = System.Drawing.Color.Black;
            Licenses.Margin = new Padding(5, 1, 5, 2);
            Licenses.Name = "Licenses";
            resources.ApplyResources(Licenses, "Licenses");

            // Help
            Help.Image = Resources.help2;
            Help.IsLink = true;
            Help.LinkBehavior = LinkBehavior.HoverUnderline;
            Help.LinkColor = System.Drawing.Color.Black;
            Help.Margin = new Padding(5, 1, 5, 2);
            Help.Name = "Help";
            resources.ApplyResources(Help, "Help");

            // HelpOptions
            HelpOptions.DisplayStyle = ToolStripItemDisplayStyle.Image;
            HelpOptions.DropDownItems.AddRange(new ToolStripItem[] { HelpItem, toolStripSeparator1, Language, toolStripSeparator2, About });
            resources.ApplyResources(HelpOptions, "HelpOptions");
            HelpOptions.Name = "HelpOptions";

            // HelpItem
            resources.ApplyResources(HelpItem, "HelpItem");
            HelpItem.Image = Resources.help2_16x16;
            HelpItem.Name = "HelpItem";
            HelpItem.Click += OnHelp;

            // toolStripSeparator1
            toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");

            // Language
            Language.Image = Resources.flag_generic;
            resources.ApplyResources(Language, "Language");
            Language.Name = "Language";
            Language.Click += OnLanguage;

            // toolStripSeparator2
            toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(toolStripSeparator2, "toolStripSeparator2");

            // About
            About.Image = Resources.information2_16x16;
            resources.ApplyResources(About, "About");
            About.Name = "About";
            About.Click += OnAbout;

            // toolBar_
            resources.ApplyResources(toolBar_, "toolBar_");
            toolBar_.BackColor = System.Drawing.Color.White;
            toolBar_.BackgroundImage = Resources.LicenseManagertop;
            toolBar_.GripMargin = new Padding(0);
            toolBar_.GripStyle = ToolStripGripStyle.Hidden;
            toolBar_.ImageScalingSize = new System.Drawing.Size(24, 24);
            toolBar_.Items.AddRange(new ToolStripItem[] { Home, Activation, Portable, Troubleshooting, Licenses, Help, HelpOptions });
            toolBar_.Name = "toolBar_";
            toolBar_.Stretch = true;
            toolBar_.ItemClicked += Toolbar_ItemClicked;

            // donglePage_
            donglePage_.BackgroundImage = Resources.LicenseManagerBackHome;
            resources.ApplyResources(donglePage_, "donglePage_");
            donglePage_.Name = "donglePage_";

            // viewDongleLicensesPage_
            resources.ApplyResources(viewDongleLicensesPage_, "viewDongleLicensesPage_");
            viewDongleLicensesPage_.Name = "viewDongleLicensesPage_";

            // mediumSelectorPage_
            mediumSelectorPage_.BackgroundImage = Resources.LicenseManagerBackHome;
            resources.ApplyResources(mediumSelectorPage_, "mediumSelectorPage_");
            mediumSelectorPage_.Name = "mediumSelectorPage_";

            // activateDonglePage_
            resources.ApplyResources(activateDonglePage_, "activateDonglePage_");
            activateDonglePage_.Name = "activateDonglePage_";

            // MainForm
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.Color.White;
            Controls.Add(toolBar_);
            Controls.Add(activateDonglePage_);
            Controls.Add(donglePage_);
            Controls.Add(viewDongleLicensesPage_);
            Controls.Add(mediumSelectorPage_);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            Name = "MainForm";
            FormClosed += OnFormClosed;
            Load += OnLoad;
            toolBar_.ResumeLayout(false);
            toolBar_.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
