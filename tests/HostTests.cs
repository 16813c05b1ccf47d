/*
 * Tests the module as HostForm really hosts it, with a DataSource for the platform database and
 * settings kept in a temporary file. Host builds the form and module for a chosen user type,
 * permission and connection state, and Find searches the control tree for a matching control. The
 * tests cover settings surviving a restart, disabling for a watcher, a missing permission or a
 * closed data source, and how the import-values check box drives the start date and menu item 4.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ceBasicTypes;
using ceConfigurationWizard.Model;
using ceConfigurationWizard.Model.Properties;
using ceConfigurationWizard.View;
using ceDataSource.Model;
using ceHost;
using Xunit;

namespace Tests
{
    public class HostTests
    {
        /// <summary>
        /// One temporary file per test-class instance; tests that must start without saved settings
        /// delete it first.
        /// </summary>
        private readonly string _settings = Path.GetTempFileName();

        private HostForm Host(out ConfigurationWizard module, UserType userType = UserType.Administrator, bool allowed = true, bool connect = true)
        {
            var form = new HostForm { SettingsFile = _settings };
            var dataSource = new DataSource(form.Shell) { UserType = userType };
            if (allowed)
                dataSource.AllowedModules.Add("MODULE_CONFIGURATION_WIZARD");
            if (connect)
                dataSource.Connect(Databases.Ce);
            module = form.HostModule(dataSource);
            return form;
        }

        /// <summary>
        /// Direct children are tried before any descendant. Each recursive call yields null when
        /// nothing matches and FirstOrDefault skips those nulls, so the first match in tree order
        /// comes back, or null if there is none.
        /// </summary>
        private static T Find<T>(Control parent, Func<T, bool> match) where T : Control =>
            parent.Controls.OfType<T>().Where(match).Concat(parent.Controls.Cast<Control>().Select(c => Find(c, match))).FirstOrDefault(c => c != null);

        [Fact]
        public void ActivationShowsSavedSettingsAfterRestart()
        {
            File.Delete(_settings);
            var first = Host(out var module);
            module.PropServer = "aiis-host";
            module.PropPort = 1521;
            module.PropIsImportDataProfiles = true;
            // The first form is shown and closed before the second host is built; the second
            // host's view must then show the server and port set here.
            first.Show();
            first.Close();

            var second = Host(out module);

            var view = Find<ConfigurationWizardView>(second, v => true);
            Assert.Equal("aiis-host", view.GetConnectionParametrs().Server);
            Assert.Equal(1521, view.GetConnectionParametrs().Port);
            // Menu items are checked by index: item 2 must be checked after the profile-import
            // flag was set, and items 3 and 4 must be enabled.
            Assert.True(((MenuItemCheckExt)module.PanelMenuItems[2]).Checked);
            Assert.True(module.PanelMenuItems[3].Enabled && module.PanelMenuItems[4].Enabled);
            Assert.True(Find<DateTimePicker>(second, p => true).Enabled);
            Assert.False(module.PanelMenuItems[0].Visible);
            Assert.Equal(BaseState.OK, module.GetCurrentSate().State);
        }

        [Fact]
        public void WatcherNoPermissionAndClosedDataSourceDisableTheModule()
        {
            // A watcher gets every menu item disabled even with the permission and a connection.
            Host(out var watcher, UserType.Watcher);
            Assert.All(watcher.PanelMenuItems, item => Assert.False(item.Enabled));

            var prohibited = Host(out var module, allowed: false);
            Assert.All(module.PanelMenuItems, item => Assert.False(item.Enabled));
            // Without the module permission the state is named ceProhibition and the log holds the
            // start of the access-prohibition text.
            Assert.Equal("ceProhibition", module.GetCurrentSate().StateName);
            Assert.Contains(prohibited.Shell.Log, l => l.Contains(Resources.AccessProhibition.Substring(0, 11)));

            var closed = Host(out module, connect: false);
            Assert.All(module.PanelMenuItems, item => Assert.False(item.Enabled));
            // With no platform connection the view's layout panel is disabled as well as every
            // menu item.
            Assert.False(Find<TableLayoutPanel>(closed, p => true).Enabled);
        }

        [Fact]
        public void ImportOptionsAndDatesFollowTheTaskPanel()
        {
            File.Delete(_settings);
            var form = Host(out var module);
            var importValues = Find<CheckBox>(form, c => c.Text == Resources.CheckImportDataEnd);
            var startDate = Find<DateTimePicker>(form, p => true);

            importValues.Checked = true;
            Assert.True(module.PropIsImportDataEnd);
            Assert.True(startDate.Enabled && module.PanelMenuItems[4].Enabled);

            // The picked time of day is dropped: the module keeps only the date part, at midnight.
            startDate.Value = new DateTime(2024, 3, 1, 15, 30, 0);
            Assert.Equal(new DateTime(2024, 3, 1), module.PropDateStart);

            // Clearing the check box turns the flag off and disables both the date picker and menu
            // item 4 again.
            importValues.Checked = false;
            Assert.False(module.PropIsImportDataEnd);
            Assert.False(startDate.Enabled || module.PanelMenuItems[4].Enabled);
        }
    }
}
