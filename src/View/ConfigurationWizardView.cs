/*
 * Collects connection parameters for the bank in a two-column caption/control table, shows the
 * resulting connection string and the transfer progress, and serves the view interface's message
 * boxes and analysis dialog. All fields are read into or written from a SConnectionParametrs value
 * in one call each. Progress updates can arrive from the transfer thread and are posted to the UI
 * thread. Disabling settings locks only the fields table, leaving the connection string label and
 * progress bar as they are.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using ceConfigurationWizard.Model;

namespace ceConfigurationWizard.View
{
    /// <summary>
    /// Представление "Мастер конфигурирования": параметры подключения к банку АИИС-1 и прогресс передачи
    /// </summary>
    public class ConfigurationWizardView : UserControl, IConfigurationWizardView
    {
        private readonly TextBox _server = new TextBox();
        private readonly CheckBox _isDirect = new CheckBox { Text = "Прямое подключение", AutoSize = true };
        private readonly TextBox _sid = new TextBox();
        /// <summary>
        /// Minimum stays at its default of 0, so valid ports are 0 to 65535.
        /// </summary>
        private readonly NumericUpDown _port = new NumericUpDown { Maximum = 65535 };
        private readonly TextBox _home = new TextBox();
        private readonly TextBox _userId = new TextBox();
        private readonly TextBox _password = new TextBox { UseSystemPasswordChar = true };
        /// <summary>
        /// A maximum height of 0 leaves height unlimited, so long strings wrap at 600 pixels
        /// instead of widening the view.
        /// </summary>
        private readonly Label _connectionString = new Label { AutoSize = true, MaximumSize = new Size(600, 0) };
        private readonly ProgressBar _progress = new ProgressBar { Width = 400 };
        /// <summary>
        /// Each AddField call fills one row: caption label in the first column, control in the
        /// second.
        /// </summary>
        private readonly TableLayoutPanel _fields = new TableLayoutPanel { ColumnCount = 2, AutoSize = true };

        public ConfigurationWizardView()
        {
            AddField("Сервер", _server);
            // An empty caption keeps the checkbox in the control column so the rows stay aligned.
            AddField(string.Empty, _isDirect);
            AddField("SID", _sid);
            AddField("Порт", _port);
            AddField("Oracle Home", _home);
            AddField("Пользователь", _userId);
            AddField("Пароль", _password);
            var layout = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false };
            layout.Controls.Add(new Label { Text = "Подключение к банку АИИС-1", AutoSize = true, Font = new Font(Font, FontStyle.Bold) });
            layout.Controls.Add(_fields);
            layout.Controls.Add(_connectionString);
            layout.Controls.Add(_progress);
            Controls.Add(layout);
        }

        private void AddField(string caption, Control control)
        {
            // Narrow controls are widened to 200, while wider ones keep their width.
            control.Width = Math.Max(control.Width, 200);
            _fields.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
            _fields.Controls.Add(control);
        }

        #region IConfigurationWizardView

        /// <summary>
        /// Returns the DialogResult as an int: Yes is 6, No is 7, Cancel is 2.
        /// </summary>
        public int YesNoCancelDlg(string text, string caption)
        {
            return (int)MessageBox.Show(text, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        }

        public void ShowMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            MessageBox.Show(text, caption, buttons, icon);
        }

        /// <summary>
        /// True only when the user picks Yes, and false for No or when the box is closed.
        /// </summary>
        public bool ShowDialog(string text, string caption)
        {
            return MessageBox.Show(text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;
        }

        public SConnectionParametrs GetConnectionParametrs()
        {
            return new SConnectionParametrs
            {
                Server = _server.Text,
                IsDirect = _isDirect.Checked,
                Sid = _sid.Text,
                Port = (int)_port.Value,
                Home = _home.Text,
                UserId = _userId.Text,
                Password = _password.Text
            };
        }

        public void SetConnectionParametrs(SConnectionParametrs parametrs)
        {
            _server.Text = parametrs.Server;
            _isDirect.Checked = parametrs.IsDirect;
            _sid.Text = parametrs.Sid;
            // NumericUpDown throws outside its range, so the port is clamped first: 70000 becomes
            // 65535 and -1 becomes 0.
            _port.Value = Math.Max(_port.Minimum, Math.Min(_port.Maximum, parametrs.Port));
            _home.Text = parametrs.Home;
            _userId.Text = parametrs.UserId;
            _password.Text = parametrs.Password;
        }

        public void SetConnectionString(string connectionString)
        {
            _connectionString.Text = connectionString;
        }

        /// <summary>
        /// Returns the edited copy when the user confirms with OK, and null on Cancel or when the
        /// dialog is closed.
        /// </summary>
        public DataSet ShowAnalysisResult(DataSet dataSet)
        {
            using (var form = new AnalysisResultForm(dataSet))
                return form.ShowDialog(this) == DialogResult.OK ? form.Result : null;
        }

        /// <summary>
        /// BeginInvoke posts the call without waiting, so the transfer thread is not blocked by the
        /// UI. Values are clamped to the bar's default 0–100 range, for example 120 shows as 100.
        /// </summary>
        public void ProgressStateUpdate(int iProgressState)
        {
            // вызывается из потока передачи
            if (InvokeRequired)
                BeginInvoke(new Action<int>(ProgressStateUpdate), iProgressState);
            else
                _progress.Value = Math.Max(0, Math.Min(100, iProgressState));
        }

        /// <summary>
        /// The connection string label and the progress bar stay active while the fields are
        /// locked.
        /// </summary>
        public void SetSettingsEnable(bool isEnable)
        {
            _fields.Enabled = isEnable;
        }

        #endregion
    }
}
