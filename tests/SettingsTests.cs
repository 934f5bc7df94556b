/*
 * Tests drive the settings window, the config editor and the start-up and exit paths, checking
 * that UI actions reach WebSailingConfigManeger and the files on disk. OpenSettings builds a Menu,
 * shows it in a ControlHost and selects a page by its text; Item then finds one control of a type
 * in the single SettingPage that the selection puts into panel1. Several checks reopen a page or
 * reload a file with ConfigFile.FromFile, so they test what was stored rather than what a control
 * holds. Sandbox and safe mode are static manager state, set back by reflection in finally so
 * later tests start without them.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using WSOFT.Config;
using WSPlugin.SettingItems;
using Xunit;

namespace WebSailing.Tests
{
    public class SettingsTests : TestBase
    {
        static Menu OpenSettings(string page)
        {
            var menu = new Menu();
            new ControlHost(menu).Show();
            // Selecting the list item is what fills panel1; Single throws if no page has this
            // text.
            menu.listBox1.SelectedItem = menu.Factory.SettingPages.Single(p => p.Text == page);
            return menu;
        }

        static T Item<T>(Menu menu, System.Func<T, bool> match) where T : SettingControl
        {
            // Single also throws on two matching controls, so a duplicated path fails the test as
            // surely as a missing one.
            return menu.panel1.Controls.OfType<SettingPage>().Single().Controls.OfType<T>().Single(match);
        }

        [Fact]
        public void SettingsPanelShowsTheFactorysPagesAndItemsWriteTheirPaths()
        {
            var menu = OpenSettings("全般");
            // The factory's pages are compared as an ordered sequence, so a reordering fails too.
            Assert.Equal(new[] { "全般", "検索とホームページ", "ページの設定", "セキュリティ", "詳細設定", "WebSaillingについて" }, menu.listBox1.Items.Cast<SettingPage>().Select(p => p.Text));
            Assert.True(Item<CheckBoxItem>(menu, c => c.Path == "Tabs/AllCloseWindowClose").checkBox1.Checked);

            var block = Item<CheckBoxItem>(OpenSettings("ページの設定"), c => c.Path == "Navigator/Tabs/Popup/Block");
            Assert.False(block.checkBox1.Checked);
            // Ticking the box writes the path at once, with no save button; the read below and a
            // newly opened page both confirm it.
            block.checkBox1.Checked = true;
            Assert.True(WebSailingConfigManeger.ReadSafeBool("Navigator/Tabs/Popup/Block", false));
            Assert.True(Item<CheckBoxItem>(OpenSettings("ページの設定"), c => c.Path == "Navigator/Tabs/Popup/Block").checkBox1.Checked);

            var engine = Item<TextItem>(OpenSettings("検索とホームページ"), t => t.Path == "Navigator/Seartch/EngineUrl");
            Assert.Equal("https://google.com/search?q=%SQ%", engine.textBox1.Text);
            // The box shows the default engine URL while Value is empty; only clicking button1
            // stores the new value.
            Assert.Equal("", engine.Value);
            engine.Value = "http://127.0.0.1/?q=%SQ%";
            engine.button1.PerformClick();
            Assert.Equal("http://127.0.0.1/?q=%SQ%", WebSailingConfigManeger.ReadSafeString("Navigator/Seartch/EngineUrl", ""));
        }

        [Fact]
        public void LockdownButtonMakesTryPUSCRefuse()
        {
            // CloseModalSoon records each message box it closes: one comes from the lockdown
            // button, one from the refused TryPUSC, hence the count of two.
            Assert.True(Form1.TryPUSC("設定"));
            var shown = new List<string>();
            CloseModalSoon(shown);
            Item<ButtonItem>(OpenSettings("詳細設定"), b => b.Text == "ロックダウン").button1.PerformClick();
            // Lockdown is checked in the system settings file on disk, not in memory.
            Assert.True(WebSailingConfigManeger.ReadSafeBool("Application/LockDown", false, ConfigFile.FromFile(WebSailingConfigManeger.system_setting_path, null)));
            CloseModalSoon(shown);
            Assert.False(Form1.TryPUSC("設定"));
            Assert.Equal(2, shown.Count);
        }

        [Fact]
        public void SandboxAndSafeModeSaveNothingAtExit()
        {
            string user = WebSailingConfigManeger.user_setting_path;
            var manager = typeof(WebSailingConfigManeger);
            try
            {
                WebSailingConfigManeger.m_config.Write("core/DisableEffect", "True", '/');
                // A normal exit writes the in-memory user config to user_setting_path.
                WebSailingConfigManeger.SystemExit();
                Assert.Equal("True", ConfigFile.FromFile(user, null).Read("core/DisableEffect", '/'));

                File.Delete(user);
                WebSailingConfigManeger.EnableSandBoxMode();
                WebSailingConfigManeger.SystemExit();
                // In sandbox mode exit writes nothing, so the deleted file stays gone.
                Assert.False(File.Exists(user));
                manager.GetProperty("IsSandBox").SetValue(null, false);

                // This exit restores the file before safe mode is tried.
                WebSailingConfigManeger.SystemExit();
                WebSailingConfigManeger.EnableSafeMode();
                WebSailingConfigManeger.InitSystemSettings();
                // In safe mode InitSystemSettings leaves the saved key out of m_config, and the
                // next exit leaves the file's "True" as it was.
                Assert.Null(WebSailingConfigManeger.m_config.Read("core/DisableEffect", '/'));
                WebSailingConfigManeger.SystemExit();
                Assert.Equal("True", ConfigFile.FromFile(user, null).Read("core/DisableEffect", '/'));
            }
            finally
            {
                manager.GetProperty("IsSandBox").SetValue(null, false);
                manager.GetProperty("IsSafeMode").SetValue(null, false);
            }
        }

        [Fact]
        public void ConfigEditorSavesApplicationSettingsAndLeavesAnImportInMemory()
        {
            WebSailingConfigManeger.SystemConfig.Write("Application/Startup/RecoveryMode", "True", '/');
            var editor = new ConfigEditor();
            editor.Show();
            // Row 0 is taken to be RecoveryMode; clicking button1 saves it to both the static flag
            // and the system file.
            editor.dataGridView1.Rows[0].Cells[1].Value = "False";
            editor.button1.PerformClick();
            Assert.False(WebSailingConfigManeger.enable_recovery_mode);
            Assert.Equal("False", ConfigFile.FromFile(WebSailingConfigManeger.system_setting_path, null).Read("Application/Startup/RecoveryMode", '/'));

            // The import: the chosen file goes through the editor, then is merged over the settings.
            var imported = new ConfigFile();
            imported.Write("Application/Startup/EmergencyMode", "True", '/');
            var importEditor = new ConfigEditor { Config = imported };
            importEditor.Show();
            importEditor.dataGridView1.Rows[0].Cells[1].Value = "False";
            importEditor.button1.PerformClick();
            // An editor on its own ConfigFile changes only that object; the system file lacks the
            // key until Merge adds it, keeping RecoveryMode.
            Assert.Equal("False", imported.Read("Application/Startup/EmergencyMode", '/'));
            var system = ConfigFile.FromFile(WebSailingConfigManeger.system_setting_path, null);
            Assert.Null(system.Read("Application/Startup/EmergencyMode", '/'));
            system.Merge(imported);
            Assert.Equal("False", system.Read("Application/Startup/EmergencyMode", '/'));
            Assert.Equal("False", system.Read("Application/Startup/RecoveryMode", '/'));
        }

        [Fact]
        public void SideloadedUpdateIsAppliedAtWebSailingInit()
        {
            string zip = Path.Combine(Dir, "update.zip");
            // Disposing the writer and archive before WebSailingInit completes the zip on disk.
            using (var archive = new ZipArchive(File.Create(zip), ZipArchiveMode.Create))
            using (var writer = new StreamWriter(archive.CreateEntry("sideload/probe.txt").Open()))
            {
                writer.Write("v2");
            }
            WebSailingConfigManeger.SystemConfig.Write("Application/Install/Sideload", zip, '/');
            // Init extracts the archive into the base directory and removes the Sideload key;
            // finally deletes that folder, as it lies outside Dir.
            WebSailingManeger.WebSailingInit();
            string applied = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "sideload", "probe.txt");
            try
            {
                Assert.Equal("v2", File.ReadAllText(applied));
                Assert.Null(ConfigFile.FromFile(WebSailingConfigManeger.system_setting_path, null).Read("Application/Install/Sideload", '/'));
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(applied), true);
            }
        }
    }
}
