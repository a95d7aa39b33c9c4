/*
 * Runs as a small Windows Forms program that edits which of three hosts (Lan, Internet, Internet2)
 * is active. On load it reads ConfigHost.xml from the startup folder into a DataSet, fills one
 * text box per host and selects the option whose row is flagged active. It then locates
 * WinUI.exe.config, first in the startup folder and then in the folder that AppStart.config names.
 * Save copies the text boxes and selection back into the DataSet rows and writes ConfigHost.xml.
 * Test puts the chosen host name into the service URI read from WinUI.exe.config and opens it.
 * Both buttons depend on state that the Load handler sets first.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.IO;

namespace ConfigHost
{
	/// <summary>
	/// Form for choosing and saving the active host.
	/// </summary>
	public class frmConfigHost : System.Windows.Forms.Form
	{
		protected Infragistics.Win.Misc.UltraButton UBClose;
		protected Infragistics.Win.Misc.UltraButton UBSave;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor UTELanHostName;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor UTEInternetHostName;
		/// <summary>
		/// Item data values "Lan", "Internet" and "Internet2" are the same strings matched against
		/// the HostType column, so the selection and the XML rows pair by exact text.
		/// </summary>
		private Infragistics.Win.UltraWinEditors.UltraOptionSet UOSServerType;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor UTEInternetHost2Name;
		protected Infragistics.Win.Misc.UltraButton UBTest;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Set by LoadParms and reused by the save handler as the write target, so saving
        /// overwrites the file that was read.
        /// </summary>
        private string parmsPath = "";
        /// <summary>
        /// Holds the whole ConfigHost.xml content; only the "Hosts" table is read or changed, and
        /// any other tables are written back as they were read.
        /// </summary>
        private System.Data.DataSet dsParms = new System.Data.DataSet();

		public frmConfigHost()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// Path of WinUI.exe.config chosen by SetDefaultValue; if neither candidate exists it keeps
        /// the last path tried, so later File.Exists checks fail and the buttons stop early.
        /// </summary>
        private string configFile = "";
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmConfigHost));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
            this.UTELanHostName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.UBClose = new Infragistics.Win.Misc.UltraButton();
            this.UBSave = new Infragistics.Win.Misc.UltraButton();
            this.UTEInternetHostName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.UOSServerType = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.UTEInternetHost2Name = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.UBTest = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.UTELanHostName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UTEInternetHostName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UOSServerType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UTEInternetHost2Name)).BeginInit();
            this.SuspendLayout();
            // 
            // UTELanHostName
            // 
            this.UTELanHostName.AccessibleDescription = resources.GetString("UTELanHostName.AccessibleDescription");
            this.UTELanHostName.AccessibleName = resources.GetString("UTELanHostName.AccessibleName");
            this.UTELanHostName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("UTELanHostName.Anchor")));
            this.UTELanHostName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("UTELanHostName.BackgroundImage")));
            this.UTELanHostName.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Standard;
            this.UTELanHostName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("UTELanHostName.Dock")));
            this.UTELanHostName.Enabled = ((bool)(resources.GetObject("UTELanHostName.Enabled")));
            this.UTELanHostName.Font = ((System.Drawing.Font)(resources.GetObject("UTELanHostName.Font")));
            this.UTELanHostName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("UTELanHostName.ImeMode")));
            this.UTELanHostName.Location = ((System.Drawing.Point)(resources.GetObject("UTELanHostName.Location")));
            this.UTELanHostName.Name = "UTELanHostName";
            this.UTELanHostName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("UTELanHostName.RightToLeft")));
            this.UTELanHostName.Size = ((System.Drawing.Size)(resources.GetObject("UTELanHostName.Size")));
            this.UTELanHostName.TabIndex = ((int)(resources.GetObject("UTELanHostName.TabIndex")));
            this.UTELanHostName.Text = resources.GetString("UTELanHostName.Text");
            this.UTELanHostName.Visible = ((bool)(resources.GetObject("UTELanHostName.Visible")));
            // 
            // UBClose
            // 
            this.UBClose.AccessibleDescription = resources.GetString("UBClose.AccessibleDescription");
            this.UBClose.AccessibleName = resources.GetString("UBClose.AccessibleName");
            this.UBClose.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("UBClose.Anchor")));
            this.UBClose.AutoSize = ((bool)(resources.GetObject("UBClose.AutoSize")));
            this.UBClose.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("UBClose.BackgroundImage")));
            this.UBClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.UBClose.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("UBClose.Dock")));
            this.UBClose.Enabled = ((bool)(resources.GetObject("UBClose.Enabled")));
            this.UBClose.Font = ((System.Drawing.Font)(resources.GetObject("UBClose.Font")));
            this.UBClose.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("UBClose.ImeMode")));
            this.UBClose.Location = ((System.Drawing.Point)(resources.GetObject("UBClose.Location")));
            this.UBClose.Name = "UBClose";
            this.UBClose.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("UBClose.RightToLeft")));
            this.UBClose.Size = ((System.Drawing.Size)(resources.GetObject("UBClose.Size")));
            this.UBClose.TabIndex = ((int)(resources.GetObject("UBClose.TabIndex")));
            this.UBClose.Text = resources.GetString("UBClose.Text");
            this.UBClose.Visible = ((bool)(resources.GetObject("UBClose.Visible")));
            this.UBClose.Click += new System.EventHandler(this.UBClose_Click);
            // 
            // UBSave
            // 
            this.UBSave.AccessibleDescription = resources.GetString("UBSave.AccessibleDescription");
            this.UBSave.AccessibleName = resources.GetString("UBSave.AccessibleName");
            this.UBSave.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("UBSave.Anchor")));
            this.UBSave.AutoSize = ((bool)(resources.GetObject("UBSave.AutoSize")));
            this.UBSave.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("UBSave.BackgroundImage")));
            this.UBSave.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("UBSave.Dock")));
            this.UBSave.Enabled = ((bool)(resources.GetObject("UBSave.Enabled")));
            this.UBSave.Font = ((System.Drawing.Font)(resources.GetObject("UBSave.Font")));
            this.UBSave.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("UBSave.ImeMode")));
            this.UBSave.Location = ((System.Drawing.Point)(resources.GetObject("UBSave.Location")));
            this.UBSave.Name = "UBSave";
            this.UBSave.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("UBSave.RightToLeft")));
            this.UBSave.Size = ((System.Drawing.Size)(resources.GetObject("UBSave.Size")));
            this.UBSave.TabIndex = ((int)(resources.GetObject("UBSave.TabIndex")));
            this.UBSave.Text = resources.GetString("UBSave.Text");
            this.UBSave.Visible = ((bool)(resources.GetObject("UBSave.Visible")));
            this.UBSave.Click += new System.EventHandler(this.UBSave_Click);
            // 
            // UTEInternetHostName
            // 
            this.UTEInternetHostName.AccessibleDescription = resources.GetString("UTEInternetHostName.AccessibleDescription");
            this.UTEInternetHostName.AccessibleName = resources.GetString("UTEInternetHostName.AccessibleName");
            this.UTEInternetHostName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("UTEInternetHostName.Anchor")));
            this.UTEInternetHostName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("UTEInternetHostName.BackgroundImage")));
            this.UTEInternetHostName.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Standard;
            this.UTEInternetHostName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("UTEInternetHostName.Dock")));
            this.UTEInternetHostName.Enabled = ((bool)(resources.GetObject("UTEInternetHostName.Enabled")));
            this.UTEInternetHostName.Font = ((System.Drawing.Font)(resources.GetObject("UTEInternetHostName.Font")));
            this.UTEInternetHostName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("UTEInternetHostName.ImeMode")));
            this.UTEInternetHostName.Location = ((System.Drawing.Point)(resources.GetObject("UTEInternetHostName.Location")));
            this.UTEInternetHostName.Name = "UTEInternetHostName";
            this.UTEInternetHostName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("UTEInternetHostName.RightToLeft")));
            this.UTEInternetHostName.Size = ((System.Drawing.Size)(resources.GetObject("UTEInternetHostName.Size")));
            this.UTEInternetHostName.TabIndex = ((int)(resources.GetObject("UTEInternetHostName.TabIndex")));
            this.UTEInternetHostName.Text = resources.GetString("UTEInternetHostName.Text");
            this.UTEInternetHostName.Visible = ((bool)(resources.GetObject("UTEInternetHostName.Visible")));
            // 
            // UOSServerType
            // 
            this.UOSServerType.AccessibleDescription = resources.GetString("UOSServerType.AccessibleDescription");
            this.UOSServerType.AccessibleName = resources.GetString("UOSServerType.AccessibleName");
            this.UOSServerType.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("UOSServerType.Anchor")));
            this.UOSServerType.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("UOSServerType.BackgroundImage")));
            this.UOSServerType.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.UOSServerType.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("UOSServerType.Dock")));
            this.UOSServerType.Enabled = ((bool)(resources.GetObject("UOSServerType.Enabled")));
            this.UOSServerType.Font = ((System.Drawing.Font)(resources.GetObject("UOSServerType.Font")));
            this.UOSServerType.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("UOSServerType.ImeMode")));
            this.UOSServerType.ItemAppearance = appearance1;
            valueListItem1.DataValue = "Lan";
            valueListItem1.DisplayText = resources.GetString("valueListItem1.DisplayText");
            valueListItem2.DataValue = "Internet";
            valueListItem2.DisplayText = resources.GetString("valueListItem2.DisplayText");
            valueListItem3.DataValue = "Internet2";
            valueListItem3.DisplayText = resources.GetString("valueListItem3.DisplayText");
            this.UOSServerType.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1,
            valueListItem2,
            valueListItem3});
            this.UOSServerType.ItemSpacingVertical = 8;
            this.UOSServerType.Location = ((System.Drawing.Point)(resources.GetObject("UOSServerType.Location")));
            this.UOSServerType.Name = "UOSServerType";
            this.UOSServerType.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("UOSServerType.RightToLeft")));
            this.UOSServerType.Size = ((System.Drawing.Size)(resources.GetObject("UOSServerType.Size")));
            this.UOSServerType.TabIndex = ((int)(resources.GetObject("UOSServerType.TabIndex")));
            this.UOSServerType.Text = resources.GetString("UOSServerType.Text");
            this.UOSServerType.Visible = ((bool)(resources.GetObject("UOSServerType.Visible")));
            // 
            // UTEInternetHost2Name
            // 
            this.UTEInternetHost2Name.AccessibleDescription = resources.GetString("UTEInternetHost2Name.AccessibleDescription");
            this.UTEInternetHost2Name.AccessibleName = resources.GetString("UTEInternetHost2Name.AccessibleName");
            this.UTEInternetHost2Name.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("UTEInternetHost2Name.Anchor")));
            this.UTEInternetHost2Name.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("UTEInternetHost2Name.BackgroundImage")));
            this.UTEInternetHost2Name.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Standard;
            this.UTEInternetHost2Name.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("UTEInternetHost2Name.Dock")));
            this.UTEInternetHost2Name.Enabled = ((bool)(resources.GetObject("UTEInternetHost2Name.Enabled")));
            this.UTEInternetHost2Name.Font = ((System.Drawing.Font)(resources.GetObject("UTEInternetHost2Name.Font")));
            this.UTEInternetHost2Name.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("UTEInternetHost2Name.ImeMode")));
            this.UTEInternetHost2Name.Location = ((System.Drawing.Point)(resources.GetObject("UTEInternetHost2Name.Location")));
            this.UTEInternetHost2Name.Name = "UTEInternetHost2Name";
            this.UTEInternetHost2Name.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("UTEInternetHost2Name.RightToLeft")));
            this.UTEInternetHost2Name.Size = ((System.Drawing.Size)(resources.GetObject("UTEInternetHost2Name.Size")));
            this.UTEInternetHost2Name.TabIndex = ((int)(resources.GetObject("UTEInternetHost2Name.TabIndex")));
            this.UTEInternetHost2Name.Text = resources.GetString("UTEInternetHost2Name.Text");
            this.UTEInternetHost2Name.Visible = ((bool)(resources.GetObject("UTEInternetHost2Name.Visible")));
            // 
            // UBTest
            // 
            this.UBTest.AccessibleDescription = resources.GetString("UBTest.AccessibleDescription");
            this.UBTest.AccessibleName = resources.GetString("UBTest.AccessibleName");
            this.UBTest.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("UBTest.Anchor")));
            this.UBTest.AutoSize = ((bool)(resources.GetObject("UBTest.AutoSize")));
            this.UBTest.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("UBTest.BackgroundImage")));
            this.UBTest.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("UBTest.Dock")));
            this.UBTest.Enabled = ((bool)(resources.GetObject("UBTest.Enabled")));
            this.UBTest.Font = ((System.Drawing.Font)(resources.GetObject("UBTest.Font")));
            this.UBTest.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("UBTest.ImeMode")));
            this.UBTest.Location = ((System.Drawing.Point)(resources.GetObject("UBTest.Location")));
            this.UBTest.Name = "UBTest";
            this.UBTest.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("UBTest.RightToLeft")));
            this.UBTest.Size = ((System.Drawing.Size)(resources.GetObject("UBTest.Size")));
            this.UBTest.TabIndex = ((int)(resources.GetObject("UBTest.TabIndex")));
            this.UBTest.Text = resources.GetString("UBTest.Text");
            this.UBTest.Visible = ((bool)(resources.GetObject("UBTest.Visible")));
            this.UBTest.Click += new System.EventHandler(this.UBTest_Click);
            // 
            // frmConfigHost
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.UBTest);
            this.Controls.Add(this.UTEInternetHost2Name);
            this.Controls.Add(this.UTEInternetHostName);
            this.Controls.Add(this.UBClose);
            this.Controls.Add(this.UBSave);
            this.Controls.Add(this.UTELanHostName);
            this.Controls.Add(this.UOSServerType);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximizeBox = false;
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "frmConfigHost";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.Load += new System.EventHandler(this.frmConfigHost_Load);
            ((System.ComponentModel.ISupportInitialize)(this.UTELanHostName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UTEInternetHostName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UOSServerType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UTEInternetHost2Name)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Filled by Main before the form is built; the path lookups combine it with file names.
        /// </summary>
        public static string StartupPath = "";
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			StartupPath = System.Windows.Forms.Application.StartupPath;
            Application.Run(new frmConfigHost());
		}
        /// <summary>
        /// appSettings key whose value is the service URI rewritten by the Test button.
        /// </summary>
        public static string c_ServiceUriKey = "WinUI.WebService.Service";

        /// <summary>
        /// ConfigHost.xml is read before the WinUI.exe.config path is located; neither step depends
        /// on the other.
        /// </summary>
        private void frmConfigHost_Load(object sender, System.EventArgs e)
        {
            InitControl();
            SetDefaultValue();
        }

        private void InitControl()
        {
            LoadParms();
        }

        private void LoadParms()
        {
            try
            {
                // A read failure, such as a missing file or malformed XML, lands in the catch
                // below and leaves the text boxes empty and no option selected.
                parmsPath = Path.Combine(Application.StartupPath, "ConfigHost.xml");
                dsParms.ReadXml(parmsPath);
                if (dsParms != null)
                {
                    if (dsParms.Tables.Contains("Hosts"))
                    {
                        // Only the first row of each HostType is used. If several types carry
                        // IsActive "1", the last one checked (Internet2, then Internet, then Lan)
                        // wins, because each match overwrites the selection.
                        System.Data.DataRow[] drs = dsParms.Tables["Hosts"].Select("HostType='Lan'");

                        if (drs.Length > 0)
                        {
                            UTELanHostName.Text = drs[0]["HostName"] == System.DBNull.Value ? "" : drs[0]["HostName"].ToString();
                            // IsActive is compared as text, so only exactly "1" marks a row
                            // active; values such as "true" or " 1" do not.
                            if (drs[0]["IsActive"] != System.DBNull.Value && drs[0]["IsActive"].ToString() == "1")
                            {
                                UOSServerType.Value = "Lan";
                            }
                        }

                        drs = dsParms.Tables["Hosts"].Select("HostType='Internet'");

                        if (drs.Length > 0)
                        {
                            UTEInternetHostName.Text = drs[0]["HostName"] == System.DBNull.Value ? "" : drs[0]["HostName"].ToString();
                            if (drs[0]["IsActive"] != System.DBNull.Value && drs[0]["IsActive"].ToString() == "1")
                            {
                                UOSServerType.Value = "Internet";
                            }
                        }

                        drs = dsParms.Tables["Hosts"].Select("HostType='Internet2'");

                        if (drs.Length > 0)
                        {
                            UTEInternetHost2Name.Text = drs[0]["HostName"] == System.DBNull.Value ? "" : drs[0]["HostName"].ToString();
                            if (drs[0]["IsActive"] != System.DBNull.Value && drs[0]["IsActive"].ToString() == "1")
                            {
                                UOSServerType.Value = "Internet2";
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("读取配置信息出错！" + ex.Message);
            }
        }

        private void SetDefaultValue()
        {
            // Example: if the startup folder lacks the file and AppStart.config names folder
            // "App", the second try is <startup>\App\WinUI.exe.config.
            configFile = System.IO.Path.Combine(StartupPath, "WinUI.exe.config");
            if (!System.IO.File.Exists(configFile))
            {
                configFile = System.IO.Path.Combine(GetAppPath(), "WinUI.exe.config");
                if (!System.IO.File.Exists(configFile))
                {
                    MessageBox.Show("未找到配置文件！");
                }
            }
        }

        private void UBClose_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Rows are only updated, never added, so a HostType missing from the file stays missing
        /// after saving. The caller must first confirm that the "Hosts" table exists.
        /// </summary>
        private void PrepareData()
        {
            System.Data.DataRow[] drs = dsParms.Tables["Hosts"].Select("HostType='Lan'");

            if (drs.Length > 0)
            {
                drs[0]["HostName"] = UTELanHostName.Text;
                // The selected type gets "1" and each other existing row gets "0"; with no
                // selection, all three become "0".
                if (Convert.ToString(UOSServerType.Value) == "Lan")
                {
                    drs[0]["IsActive"] = "1";
                }
                else
                {
                    drs[0]["IsActive"] = "0";
                }
            }

            drs = dsParms.Tables["Hosts"].Select("HostType='Internet'");

            if (drs.Length > 0)
            {
                drs[0]["HostName"] = UTEInternetHostName.Text;
                if (Convert.ToString(UOSServerType.Value) == "Internet")
                {
                    drs[0]["IsActive"] = "1";
                }
                else
                {
                    drs[0]["IsActive"] = "0";
                }
            }

            drs = dsParms.Tables["Hosts"].Select("HostType='Internet2'");

            if (drs.Length > 0)
            {
                drs[0]["HostName"] = UTEInternetHost2Name.Text;
                if (Convert.ToString(UOSServerType.Value) == "Internet2")
                {
                    drs[0]["IsActive"] = "1";
                }
                else
                {
                    drs[0]["IsActive"] = "0";
                }
            }
        }

        private void UBSave_Click(object sender, System.EventArgs e)
        {
            // Saving is refused whenever WinUI.exe.config was not found, even though only
            // ConfigHost.xml is written.
            if (!System.IO.File.Exists(configFile))
            {
                MessageBox.Show("未找到配置文件！");
                return;
            }
            if (!dsParms.Tables.Contains("Hosts"))
            {
                MessageBox.Show("读取配置信息出错！");
                return;
            }

            PrepareData();
            // Writes with DataSet.WriteXml defaults, so the saved file holds data only and no
            // schema.
            dsParms.WriteXml(parmsPath);
            MessageBox.Show("保存成功！");
        }

        /// <summary>
        /// Returns the StartupPath-relative folder named by the appfoldername element of
        /// AppStart.config. If the file is missing it returns "" after the message, and the caller
        /// then gets the bare relative name "WinUI.exe.config".
        /// </summary>
        private string GetAppPath()
        {
            string appPath = "";
            string startfile = Path.Combine(StartupPath, "AppStart.config");
            if (!File.Exists(startfile))
            {
                MessageBox.Show("缺少文件AppStart.config !");
                return appPath;
            }

            XmlDocument doc = new XmlDocument();
            // With a null resolver, Load does not fetch external DTDs or entities that the file
            // references.
            doc.XmlResolver = null;
            doc.Load(startfile);
            XmlNodeList nodes = doc.DocumentElement.ChildNodes;
            foreach (XmlNode node in nodes)
            {
                // The name match ignores case and the last matching child wins; with no match,
                // appPath stays "" and the result is StartupPath itself.
                if (node.Name.ToLower() == "appfoldername")
                {
                    appPath = node.InnerXml;
                }
            }


            // Path.Combine returns appPath unchanged when it is an absolute path.
            appPath = Path.Combine(StartupPath, appPath);
            return appPath;
        }

        /// <summary>
        /// Reads the current configFile field and returns the value of the last &lt;add&gt; in
        /// appSettings whose key equals addKey exactly, or "" if none. An &lt;add&gt; lacking a key
        /// or value attribute throws NullReferenceException.
        /// </summary>
        private string GetAppConfigValue(string addKey)
        {
            string keyValue = "";
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(configFile);
            XmlNodeList nodes = doc.DocumentElement.ChildNodes;
            foreach (XmlNode node in nodes)
            {
                if (node.Name.ToLower() == "appsettings")
                {
                    foreach (XmlNode subNode in node.ChildNodes)
                    {
                        if (subNode.Name.ToLower() == "add"
                            && subNode.Attributes["key"].Value == addKey)
                        {
                            keyValue = subNode.Attributes["value"].Value;
                        }
                    }
                }
            }
            return keyValue;
        }

        /// <summary>
        /// Overwrites the value attribute of every matching &lt;add&gt; under appSettings and then
        /// saves the file, even when no entry matched. Adding a new key is not supported.
        /// </summary>
        private void SetAppConfigValue(string addKey, string addValue)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(configFile);
            XmlNodeList nodes = doc.DocumentElement.ChildNodes;
            foreach (XmlNode node in nodes)
            {
                if (node.Name.ToLower() == "appsettings")
                {
                    foreach (XmlNode subNode in node.ChildNodes)
                    {
                        if (subNode.Name.ToLower() == "add"
                            && subNode.Attributes["key"].Value == addKey)
                        {
                            subNode.Attributes["value"].Value = addValue;
                        }
                    }
                }
            }

            doc.Save(configFile);
        }

        private void UBTest_Click(object sender, System.EventArgs e)
        {
            string host = "";
            // Each case reads the text box paired with the option value; the text is used as
            // typed, including an empty string.
            switch (Convert.ToString(UOSServerType.Value))
            {
                case "Lan":
                    host = UTELanHostName.Text;
                    break;
                case "Internet":
                    host = UTEInternetHostName.Text;
                    break;
                case "Internet2":
                    host = UTEInternetHost2Name.Text;
                    break;
                // This fallback is used when the option set holds no value or a value other than
                // the three item values.
                default:
                    host = "localhost";
                    break ; 
            }

            if (!System.IO.File.Exists(configFile))
            {
                MessageBox.Show("未找到配置文件！");
                return;
            }
            // The two-argument call resolves to the static overload below, which reads the file at
            // the configFile path.
            string uriString = GetAppConfigValue(configFile,c_ServiceUriKey);
            if (uriString == "")
            {
                MessageBox.Show("缺少配置项" + c_ServiceUriKey + " !");
                return;
            }
            int startIndex = uriString.IndexOf("://") + 3;
            int endIndex = uriString.IndexOf(":",startIndex);
            if(endIndex == -1)
                endIndex = uriString.IndexOf("/",startIndex);
            if(endIndex == -1)
                endIndex = uriString.Length;

            uriString=uriString.Remove(startIndex,endIndex - startIndex).Insert(startIndex,host);
            // Process.Start hands the URI to the shell, which opens it with the registered handler
            // for its scheme.
            System.Diagnostics.Process.Start(uriString);
        }



        #region 静态方法

        /// <summary>
        /// 获取配置文件中appSetting中add中配置的数据
        /// </summary>
        /// <param name="configFile">配置文件路径</param>
        /// <param name="addKey">add中配置的key</param>
        /// <returns>add中的value</returns>
        public static string GetAppConfigValue(string configFile, string addKey)
        {
            // Same lookup as the instance overload, but with the path passed in; when several
            // entries match, the last matching <add> wins.
            try
            {

                string keyValue = "";
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(configFile);
                XmlNodeList nodes = doc.DocumentElement.ChildNodes;
                foreach (XmlNode node in nodes)
                {
                    if (node.Name.ToLower() == "appsettings")
                    {
                        foreach(XmlNode subNode in node.ChildNodes)
                        {
                            if(subNode.Name.ToLower() == "add" 
                                &&  subNode.Attributes["key"].Value == addKey)
                            {
                                keyValue=subNode.Attributes["value"].Value;
                            }
                        }
                    }
                }
                return keyValue;
            }
            catch (Exception ex)
            {
                // Any load or lookup failure, such as a missing file, bad XML or an <add> without
                // a key attribute, is passed on to the caller rather than handled here.
                throw ex;
            }

        }

        #endregion

    }
}
