/*
 * Declares the types that the configuration wizard and its view share: menu item identifiers, the
 * view contract the wizard drives through VisualObject<IConfigurationWizardView>, and value
 * structs for settings and connection parameters. The wizard reads connection input through
 * GetConnectionParametrs and uses the setters, dialogs and progress updates to show results.
 */
using System;
using System.Data;
using System.Windows.Forms;
using ceBasicTypes;
using ceData.Context;
using ceData.Engine;

namespace ceConfigurationWizard.Model
{
    public partial class ConfigurationWizard : VisualObject<IConfigurationWizardView>
    {
        #region Перечисления

        /// <summary>
        /// The first five members share names with SSettings fields, while CheckConnect,
        /// StartImport and StopImport have no matching field.
        /// </summary>
        public enum EMenuItems
        {
            CheckReplace,
            CheckImportDataEnd,
            CheckImportDataProfiles,
            DateStart,
            DateEnd,
            CheckConnect,
            StartImport,
            StopImport,
        }

        #endregion
    }

    public interface IConfigurationWizardView : IVisualObjectView
    {
        /// <summary>
        /// Показать диалог с вопросом
        /// </summary>
        /// <param name="text">Текст</param>
        /// <param name="caption">Загаловок</param>
        /// <returns></returns>
        int YesNoCancelDlg(string text, string caption);
        void ShowMessage(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);
        bool ShowDialog(string text, string caption);
        /// <summary>
        /// The result is a struct copy, so edits to it reach the view only when passed back through
        /// SetConnectionParametrs.
        /// </summary>
        SConnectionParametrs GetConnectionParametrs();
        void SetConnectionParametrs(SConnectionParametrs parametrs);
        void SetConnectionString(string connectionString);
        DataSet ShowAnalysisResult(DataSet dataSet);

        /// <summary>
        /// Показать прогресс-бар
        /// </summary>
        /// <param name="iProgressState"></param>
        void ProgressStateUpdate(int iProgressState);
        void SetSettingsEnable(bool isEnable);
    }

    /// <summary>
    /// Copying SSettings copies the nested connection struct field by field; a default instance has
    /// null strings, false flags and DateTime.MinValue dates.
    /// </summary>
    public struct SSettings
    {
        public SConnectionParametrs SConnectionParametrs;
        public bool CheckReplace;
        public bool CheckImportDataEnd;
        public bool CheckImportDataProfiles;
        public DateTime DateStart;
        public DateTime DateEnd;
    }

    public struct SConnectionParametrs
    {
        public string Server;
        public bool IsDirect;
        public string Sid;
        public int Port;
        public string Home;
        public string UserId;
        public string Password;
    }
}
