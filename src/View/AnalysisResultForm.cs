/*
 * Shows a modal dialog over a copy of the given DataSet, with one tab per table and a grid bound
 * directly to that table, so every edit lands in the copy and the caller's data changes only if it
 * reads Result. Only the CH_SERNUM column, matched in any letter case, can be edited, and rows
 * cannot be added or deleted.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace ceConfigurationWizard.View
{
    /// <summary>
    /// Диалог результатов анализа банка АИИС-1: таблица на вкладку, править можно только CH_SERNUM
    /// </summary>
    public class AnalysisResultForm : Form
    {
        public AnalysisResultForm(DataSet dataSet)
        {
            Text = "Результаты анализа БД";
            Width = 900;
            Height = 500;
            // The copy keeps the caller's DataSet untouched if the user cancels.
            Result = dataSet.Copy();

            var tabs = new TabControl { Dock = DockStyle.Fill };
            foreach (DataTable table in Result.Tables)
            {
                var grid = new DataGridView { Dock = DockStyle.Fill, DataSource = table, AllowUserToAddRows = false, AllowUserToDeleteRows = false };
                // Grid columns are generated during binding, so read-only flags are applied once
                // binding completes; set any earlier, they would find no columns.
                grid.DataBindingComplete += (s, e) =>
                {
                    foreach (DataGridViewColumn column in grid.Columns)
                        column.ReadOnly = !string.Equals(column.DataPropertyName, "CH_SERNUM", StringComparison.OrdinalIgnoreCase);
                };
                var page = new TabPage(table.TableName);
                page.Controls.Add(grid);
                tabs.TabPages.Add(page);
            }

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            var cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            // Validates the focused control, so a cell still being edited is checked before the OK
            // result closes the form.
            ok.Click += (s, e) => Validate();
            // With right-to-left flow, the button added first sits rightmost, so Cancel ends up to
            // the right of OK.
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.Add(tabs);
            Controls.Add(buttons);
        }

        /// <summary>Исправленная копия данных анализа</summary>
        public DataSet Result { get; }
    }
}
