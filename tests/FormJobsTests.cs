/*
 * Runs xUnit tests of the frmConfigHost window against real files. Each test instance saves any
 * existing ConfigHost.xml beside Application.StartupPath and writes three hosts into it. It also
 * writes a client WinUI.exe.config into a new temp folder and points the static
 * frmConfigHost.StartupPath at that folder. A Windows Forms timer closes every other open form,
 * such as message boxes, and records their texts in messages, so each test asserts on the sequence
 * of messages shown. Parallel runs are turned off because every test rewrites the same host file
 * and the same static path. Dispose puts the host file back and removes the temp folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ConfigHost.Tests
{
    /// <summary>
    /// Drives the window as the program does: ConfigHost.xml beside Application.StartupPath, the client
    /// config in frmConfigHost.StartupPath, message boxes closed by a timer that keeps their texts.
    /// </summary>
    public class FormJobsTests : IDisposable
    {
        /// <summary>
        /// This value is written into the client config by default, and
        /// GetAppConfigValueReadsKeyOrGivesEmpty expects to read it back unchanged.
        /// </summary>
        private const string ServiceUri = "http://localhost:8080/WebService/Service.asmx";
        private readonly string hostsFile = Path.Combine(Application.StartupPath, "ConfigHost.xml");
        /// <summary>
        /// Holds the text of ConfigHost.xml before the test, or null when there was no file, so
        /// Dispose can either restore the file or delete it.
        /// </summary>
        private readonly string originalHosts;
        /// <summary>
        /// The Guid in N form gives each test instance its own folder, so one test's client config
        /// cannot leak into another test.
        /// </summary>
        private readonly string clientDir = Path.Combine(Path.GetTempPath(), "confighost-" + Guid.NewGuid().ToString("N"));
        private readonly List<string> messages = new List<string>();
        private readonly System.Windows.Forms.Timer messageCloser = new System.Windows.Forms.Timer();

        public FormJobsTests()
        {
            originalHosts = File.Exists(hostsFile) ? File.ReadAllText(hostsFile) : null;
            // Only the Internet row is marked active, and LoadShowsHostsAndSelectsActiveOne
            // expects that row to be the one chosen.
            File.WriteAllText(hostsFile, "<NewDataSet>"
                + "<Hosts><HostType>Lan</HostType><HostName>lan.test</HostName><IsActive>0</IsActive></Hosts>"
                + "<Hosts><HostType>Internet</HostType><HostName>internet.test</HostName><IsActive>1</IsActive></Hosts>"
                + "<Hosts><HostType>Internet2</HostType><HostName>internet2.test</HostName><IsActive>0</IsActive></Hosts>"
                + "</NewDataSet>");
            Directory.CreateDirectory(clientDir);
            WriteServiceUri(ServiceUri);
            frmConfigHost.StartupPath = clientDir;
            // Ticks run on the UI thread while a modal message box pumps messages, so the box is
            // closed and the clicked handler can return.
            messageCloser.Interval = 100;
            messageCloser.Tick += delegate
            {
                // The open forms are copied out first because closing one changes
                // Application.OpenForms, which would break a running enumeration of it.
                List<Form> open = new List<Form>();
                foreach (Form form in Application.OpenForms)
                {
                    open.Add(form);
                }
                foreach (Form box in open)
                {
                    if (!(box is frmConfigHost))
                    {
                        // Takes the body text from a private msgbox_text field when the box's type
                        // has one, and otherwise takes the caption.
                        FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        messages.Add(text == null ? box.Text : (string)text.GetValue(box));
                        box.Close();
                    }
                }
            };
            messageCloser.Start();
        }

        public void Dispose()
        {
            // The timer is disposed first so it stops closing forms while the files are restored.
            messageCloser.Dispose();
            if (originalHosts == null)
            {
                File.Delete(hostsFile);
            }
            else
            {
                File.WriteAllText(hostsFile, originalHosts);
            }
            Directory.Delete(clientDir, true);
        }

        /// <summary>
        /// Show is used rather than ShowDialog, so the call returns and the test can drive the form
        /// after its Load handler has run.
        /// </summary>
        private static frmConfigHost Open()
        {
            frmConfigHost form = new frmConfigHost();
            form.Show();
            return form;
        }

        /// <summary>
        /// Finds the button by control name; a missing control or one that is not a Button throws
        /// and fails the test.
        /// </summary>
        private static void Click(Form form, string button)
        {
            ((Button)form.Controls[button]).PerformClick();
        }

        private static UltraOptionSet ServerType(Form form)
        {
            return (UltraOptionSet)form.Controls["UOSServerType"];
        }

        private void MarkNoHostActive()
        {
            // Setting every flag to 0 by plain text replacement leaves no host active.
            File.WriteAllText(hostsFile, File.ReadAllText(hostsFile).Replace("<IsActive>1<", "<IsActive>0<"));
        }

        private void WriteServiceUri(string uri)
        {
            File.WriteAllText(Path.Combine(clientDir, "WinUI.exe.config"), "<configuration><appSettings>"
                + "<add key=\"WinUI.WebService.Service\" value=\"" + uri + "\" /></appSettings></configuration>");
        }

        /// <summary>
        /// Presses Test with the given choice (null: none) and checks the URI that the shell was handed. Mono
        /// runs the URI text as a program path relative to the working directory (see README), so an
        /// executable placed there records the exact URI.
        /// </summary>
        private void AssertTestOpens(object choice, string expectedUri)
        {
            string opener = Path.Combine(Environment.CurrentDirectory, expectedUri.Replace("//", "/"));
            string opened = Path.Combine(clientDir, "opened.txt");
            // Any stale record is deleted first so an earlier run cannot satisfy the assertion.
            File.Delete(opened);
            Directory.CreateDirectory(Path.GetDirectoryName(opener));
            // The script writes the path it was invoked by, $0, into opened.txt.
            File.WriteAllText(opener, "#!/bin/sh\necho \"$0\" > '" + opened + "'\n");
            System.Diagnostics.Process.Start("chmod", "+x " + opener).WaitForExit();
            try
            {
                using (frmConfigHost form = Open())
                {
                    if (choice != null)
                    {
                        ServerType(form).Value = choice;
                    }
                    Click(form, "UBTest");
                }
                // Polls for up to 50 × 100 ms = 5 s, since the script runs as a separate process
                // and may finish after the click returns.
                for (int i = 0; i < 50 && !File.Exists(opened); i++)
                {
                    Thread.Sleep(100);
                }
                // The expected value keeps the double slash, because the recorded $0 is the URI
                // exactly as it was handed over, joined to the working directory.
                Assert.Equal(Path.Combine(Environment.CurrentDirectory, expectedUri), File.ReadAllText(opened).Trim());
            }
            finally
            {
                // Every URI passed in starts with http:, so deleting that folder removes all the
                // scripts and folders created above.
                Directory.Delete(Path.Combine(Environment.CurrentDirectory, "http:"), true);
            }
        }

        [Fact]
        public void LoadShowsHostsAndSelectsActiveOne()
        {
            using (frmConfigHost form = Open())
            {
                Assert.Equal("lan.test", form.Controls["UTELanHostName"].Text);
                Assert.Equal("internet.test", form.Controls["UTEInternetHostName"].Text);
                Assert.Equal("internet2.test", form.Controls["UTEInternetHost2Name"].Text);
                // Internet is the row marked active in the fixture.
                Assert.Equal("Internet", ServerType(form).Value);
                Assert.Empty(messages);
            }
        }

        [Fact]
        public void WithoutHostListLoadReportsErrorAndSaveIsRefused()
        {
            File.Delete(hostsFile);
            using (frmConfigHost form = Open())
            {
                // Loading without a host list reports exactly one read error.
                Assert.StartsWith("读取配置信息出错！", Assert.Single(messages));
                messages.Clear();
                Click(form, "UBSave");
            }
            // Save repeats the same error and does not create the host file.
            Assert.Equal(new[] { "读取配置信息出错！" }, messages);
            Assert.False(File.Exists(hostsFile));
        }

        [Fact]
        public void SaveWritesNamesAndChosenHost()
        {
            using (frmConfigHost form = Open())
            {
                form.Controls["UTELanHostName"].Text = "new-lan.test";
                ServerType(form).Value = "Lan";
                Click(form, "UBSave");
            }
            Assert.Equal(new[] { "保存成功！" }, messages);
            System.Data.DataSet saved = new System.Data.DataSet();
            saved.ReadXml(hostsFile);
            System.Data.DataRowCollection rows = saved.Tables["Hosts"].Rows;
            // Rows keep file order Lan, Internet, Internet2; choosing Lan sets its flag to 1 and
            // clears the flag of the previously active Internet row.
            Assert.Equal("new-lan.test", rows[0]["HostName"]);
            Assert.Equal(new[] { "1", "0", "0" }, new[] { rows[0]["IsActive"], rows[1]["IsActive"], rows[2]["IsActive"] });

            // A list with no active host still saves; messages is not cleared, so both saves'
            // messages are expected.
            MarkNoHostActive();
            using (frmConfigHost form = Open())
            {
                Click(form, "UBSave");
            }
            Assert.Equal(new[] { "保存成功！", "保存成功！" }, messages);
        }

        [Fact]
        public void SaveAndTestAreRefusedWithoutClientConfig()
        {
            File.Delete(Path.Combine(clientDir, "WinUI.exe.config"));
            string before = File.ReadAllText(hostsFile);
            using (frmConfigHost form = Open())
            {
                form.Controls["UTELanHostName"].Text = "new-lan.test";
                // Drops anything recorded while the form loaded, so only the two clicks are
                // counted.
                messages.Clear();
                Click(form, "UBSave");
                Click(form, "UBTest");
            }
            Assert.Equal(new[] { "未找到配置文件！", "未找到配置文件！" }, messages);
            // The edited name must not reach the host file when the client config is missing.
            Assert.Equal(before, File.ReadAllText(hostsFile));
        }

        [Fact]
        public void ClientConfigIsFoundInFolderNamedByAppStartConfig()
        {
            string appDir = Path.Combine(clientDir, "client");
            Directory.CreateDirectory(appDir);
            File.Move(Path.Combine(clientDir, "WinUI.exe.config"), Path.Combine(appDir, "WinUI.exe.config"));
            // The appfoldername entry makes the lookup use the client subfolder of StartupPath,
            // where the config was just moved.
            File.WriteAllText(Path.Combine(clientDir, "AppStart.config"), "<AppStart><appfoldername>client</appfoldername></AppStart>");
            using (frmConfigHost form = Open())
            {
                Click(form, "UBSave");
            }
            Assert.Equal(new[] { "保存成功！" }, messages);
        }

        [Fact]
        public void TestOpensServiceUriOnChosenHost()
        {
            // Only the host part of the service URI is replaced by the chosen host's name; the
            // scheme, port and path are kept.
            AssertTestOpens("Internet2", "http://internet2.test:8080/WebService/Service.asmx");
            WriteServiceUri("http://svc.test");
            // With a configured URI that has no port or path, only the host changes.
            AssertTestOpens("Internet2", "http://internet2.test");
            MarkNoHostActive();
            // With no host active and nothing chosen, localhost is expected.
            AssertTestOpens(null, "http://localhost");

            // An empty value makes Test report the missing-key message.
            WriteServiceUri("");
            using (frmConfigHost form = Open())
            {
                Click(form, "UBTest");
            }
            Assert.Equal(new[] { "缺少配置项WinUI.WebService.Service !" }, messages);
        }

        [Fact]
        public void CloseClosesWindow()
        {
            frmConfigHost form = Open();
            Click(form, "UBClose");
            // Close must dispose the shown form, not just hide it.
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void GetAppConfigValueReadsKeyOrGivesEmpty()
        {
            string config = Path.Combine(clientDir, "WinUI.exe.config");
            Assert.Equal(ServiceUri, frmConfigHost.GetAppConfigValue(config, "WinUI.WebService.Service"));
            // A key that is not present gives an empty string.
            Assert.Equal("", frmConfigHost.GetAppConfigValue(config, "Absent"));
            // This file puts a comment node ahead of appSettings to check that the comment does
            // not stop the key lookup.
            File.WriteAllText(config, "<configuration><!-- client --><appSettings><add key=\"k\" value=\"v\" /></appSettings></configuration>");
            Assert.Equal("v", frmConfigHost.GetAppConfigValue(config, "k"));
        }
    }
}
