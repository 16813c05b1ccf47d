// Пример хоста (stand-in): окно оболочки - представление модуля, панель задач, журнал, состояние.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ceBasicTypes;
using ceConfigurationWizard.Model;
using ceConfigurationWizard.View;
using ceDataSource.Model;

namespace ceHost
{
    public class HostForm : Form
    {
        private readonly TextBox _log = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Bottom, Height = 160 };
        private readonly FlowLayoutPanel _taskPanel = new FlowLayoutPanel { Dock = DockStyle.Left, Width = 260, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
        private readonly Panel _viewPanel = new Panel { Dock = DockStyle.Fill };
        private readonly ToolStripStatusLabel _state = new ToolStripStatusLabel();
        private readonly ToolStripStatusLabel _wait = new ToolStripStatusLabel();
        private readonly List<Control> _itemControls = new List<Control>();
        private bool _refreshing;

        public HostForm()
        {
            Text = "Оболочка платформы";
            Size = new Size(1000, 700);
            var status = new StatusStrip();
            status.Items.Add(_state);
            status.Items.Add(_wait);
            Controls.Add(_viewPanel);
            Controls.Add(_taskPanel);
            Controls.Add(_log);
            Controls.Add(status);
            Shell.Logged += line => OnUi(() => _log.AppendText(line + Environment.NewLine));
            Shell.WaitChanged += text => OnUi(() => _wait.Text = text ?? string.Empty);
        }

        public HostShell Shell { get; } = new HostShell();

        /// <summary>Файл сохранённых свойств модуля ([NeedSave])</summary>
        public string SettingsFile { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ceHost", "ConfigurationWizard.settings");

        /// <summary>Открывает модуль, если сервер лицензий подтверждает его лицензию</summary>
        public void OpenModule(Type moduleType, DataSource dataSource)
        {
            var licence = moduleType.GetCustomAttribute<LicenceIdAttribute>();
            if (!LicenceServer.Check(licence.Id, out var answer))
            {
                Shell.WriteToLog(answer, moduleType.Name, string.Empty, BaseState.Prohibition, string.Empty);
                return;
            }
            HostModule(dataSource);
        }

        /// <summary>Размещает модуль "Мастер конфигурирования" в окне (за проверкой лицензии)</summary>
        public ConfigurationWizard HostModule(DataSource dataSource)
        {
            var view = new ConfigurationWizardView { Dock = DockStyle.Fill };
            var module = new ConfigurationWizard(view, Shell) { DataSource = dataSource };
            _viewPanel.Controls.Add(view);
            foreach (var item in module.PanelMenuItems)
                AddItemControl(module, item);
            module.ChangeState += (s, e) => OnUi(() => _state.Text = e.StateName + ": " + e.State);
            module.ChangePanelMenuItem += (s, index) => OnUi(() => RefreshItem(module.PanelMenuItems[index], _itemControls[index]));
            FormClosing += (s, e) => SaveSettings(module);
            LoadSettings(module);
            module.OnActivateView();
            for (var i = 0; i < _itemControls.Count; i++)
                RefreshItem(module.PanelMenuItems[i], _itemControls[i]);
            return module;
        }

        private void AddItemControl(ConfigurationWizard module, MenuItemExt item)
        {
            Control control;
            if (item is MenuItemCheckExt check)
            {
                var box = new CheckBox { Text = item.Caption, AutoSize = true };
                box.CheckedChanged += (s, e) => { if (_refreshing) return; check.Checked = box.Checked; module.PanelMenuItemClick(item); };
                control = box;
            }
            else if (item is MenuItemDateEditExt date)
            {
                var picker = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 120 };
                picker.ValueChanged += (s, e) => { if (_refreshing) return; date.EditValue = picker.Value; module.PanelMenuItemClick(item); };
                var panel = new FlowLayoutPanel { AutoSize = true, Margin = Padding.Empty };
                panel.Controls.Add(new Label { Text = item.Caption, AutoSize = true });
                panel.Controls.Add(picker);
                control = panel;
            }
            else
            {
                var button = new Button { Text = item.Caption, Image = item.Image16, ImageAlign = ContentAlignment.MiddleLeft, TextImageRelation = TextImageRelation.ImageBeforeText, Width = 240, Height = 40 };
                button.Click += (s, e) => module.PanelMenuItemClick(item);
                control = button;
            }
            if (item.BeginGroup)
                control.Margin = new Padding(3, 12, 3, 3);
            new ToolTip().SetToolTip(control, item.Hint);
            _itemControls.Add(control);
            _taskPanel.Controls.Add(control);
        }

        private void RefreshItem(MenuItemExt item, Control control)
        {
            _refreshing = true;
            control.Visible = item.Visible;
            control.Enabled = item.Enabled;
            if (item is MenuItemCheckExt check)
                ((CheckBox)control).Checked = check.Checked;
            if (item is MenuItemDateEditExt date)
            {
                var picker = (DateTimePicker)control.Controls[1];
                // значение, которое не задавалось (DateTime.MinValue), пикер показать не может
                var value = date.EditValue as DateTime?;
                picker.Value = value.HasValue && value.Value >= picker.MinDate ? value.Value : DateTime.Today;
            }
            _refreshing = false;
        }

        private static IEnumerable<PropertyInfo> NeedSaveProperties(object module) =>
            module.GetType().GetProperties().Where(p => p.GetCustomAttribute<NeedSaveAttribute>() != null);

        private void SaveSettings(object module)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
            File.WriteAllLines(SettingsFile, NeedSaveProperties(module).Select(p =>
                p.Name + "=" + TypeDescriptor.GetConverter(p.PropertyType).ConvertToInvariantString(p.GetValue(module))));
        }

        private void LoadSettings(object module)
        {
            if (!File.Exists(SettingsFile))
                return;
            var values = File.ReadAllLines(SettingsFile).Select(l => l.Split(new[] { '=' }, 2)).ToDictionary(k => k[0], k => k[1]);
            foreach (var property in NeedSaveProperties(module).Where(p => values.ContainsKey(p.Name)))
                property.SetValue(module, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(values[property.Name]));
        }

        private void OnUi(Action action)
        {
            if (InvokeRequired)
                BeginInvoke(action);
            else
                action();
        }
    }
}
