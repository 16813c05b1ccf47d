/*
 * Tests the analysis step that StartImport runs against an AIIS database rebuilt from stub
 * scripts, here always with problem rows added. Each test resets the database, builds a Hosted
 * module and sets how TestView.EditAnalysis answers the analysis dialog. It then clicks
 * StartImport and checks the DataSet the view was shown, the shell log and, where edited rows are
 * returned, the channel serial numbers read back with Sernum.
 */
using System.Data;
using System.Linq;
using ceConfigurationWizard.Model;
using ceConfigurationWizard.Model.Properties;
using Xunit;

namespace Tests
{
    public class AnalysisTests
    {
        /// <summary>
        /// dcid and joinid are fixed at 1, so the three arguments pick one channel; the numbers are
        /// interpolated straight into the SQL text.
        /// </summary>
        private static object Sernum(int objid, int devid, int chanid) =>
            Databases.Scalar(Databases.Aiis, $"select sernum from channels where dcid = 1 and objid = {objid} and devid = {devid} and joinid = 1 and chanid = {chanid}");

        [Fact]
        public void AnalysisOfProblemDataShowsThreeTablesAndNothingEditedIsNotWritten()
        {
            Databases.ResetAiis(withProblems: true);
            var hosted = new Hosted();
            // Returning an unchanged copy instead of the default null gives the module a result
            // with no edits in it.
            hosted.View.EditAnalysis = ds => ds.Copy();

            hosted.Click(ConfigurationWizard.EMenuItems.StartImport);

            var tables = hosted.View.Analysis.Tables.Cast<DataTable>().Select(t => t.TableName);
            // The names are compared as a sequence, so this also fixes the order in which the
            // analysis adds its tables.
            Assert.Equal(new[] { "ChannelsAbsentSerialNumber", "ChannelsDifferMeterType", "HomeTree" }, tables);
            Assert.Equal(2, hosted.View.Analysis.Tables["ChannelsDifferMeterType"].Rows.Count);
            Assert.Equal("1001", hosted.View.Analysis.Tables["HomeTree"].Rows[0]["SERNUM"]);
            Assert.True(hosted.Logged(Resources.NeedSetSerialNumbers));
            Assert.True(hosted.Logged(Resources.ChannelsWithDifferMeterTypes));
            Assert.True(hosted.Logged(Resources.NeedOneCustomer));
            Assert.True(hosted.Logged(Resources.DataForUpdateOracleAbsent));
            // Only the first ten characters of the start-module text are matched, so the check
            // holds whatever its placeholders would be filled with; the test takes its absence to
            // mean nothing was written.
            Assert.False(hosted.Logged(Resources.StartModule.Substring(0, 10)));
        }

        [Fact]
        public void EditedSerialNumbersAreWrittenToAiis()
        {
            Databases.ResetAiis(withProblems: true);
            var hosted = new Hosted();
            hosted.View.EditAnalysis = ds =>
            {
                var edited = ds.Copy();
                // Row 0 of the absent-serial table and the one differ-type row with this
                // METER_TYPE get new CH_SERNUM values; the asserts below expect them on chanid 2
                // and 3 of objid 2, devid 3.
                edited.Tables["ChannelsAbsentSerialNumber"].Rows[0]["CH_SERNUM"] = "3009";
                edited.Tables["ChannelsDifferMeterType"].Select("METER_TYPE = 'СЕ 301'")[0]["CH_SERNUM"] = "3002";
                return edited;
            };

            hosted.Click(ConfigurationWizard.EMenuItems.StartImport);

            Assert.True(hosted.Logged(Resources.WriteToOracleOk));
            Assert.Equal("3009", Sernum(2, 3, 2));
            Assert.Equal("3002", Sernum(2, 3, 3));
            // The untouched channel on the same device must keep 3001, so only edited rows are
            // written.
            Assert.Equal("3001", Sernum(2, 3, 1));
        }

        [Fact]
        public void VersionIsReadFromTheLatestRow()
        {
            Databases.ResetAiis(withProblems: true);
            // The existing version row is moved to rownum 2 and a new row is inserted; the
            // analysis must read the latest row and so must not report an unsupported version.
            Databases.Execute(Databases.Aiis, "update d_version set rownum = 2; insert into d_version values (10, 1, 1)");
            var hosted = new Hosted();

            hosted.Click(ConfigurationWizard.EMenuItems.StartImport);

            Assert.False(hosted.Logged(Resources.VersionNotSupport));
            Assert.NotNull(hosted.View.Analysis);
        }

        [Fact]
        public void UnsupportedVersionStopsTheAnalysis()
        {
            Databases.ResetAiis(withProblems: true);
            // Every version row gets step 11 and num 9, which the module rejects. Analysis stays
            // null because the result dialog is never shown, and the no-problems message is never
            // logged.
            Databases.Execute(Databases.Aiis, "update d_version set step = 11, num = 9");
            var hosted = new Hosted();

            hosted.Click(ConfigurationWizard.EMenuItems.StartImport);

            Assert.True(hosted.Logged(Resources.VersionNotSupport));
            Assert.Null(hosted.View.Analysis);
            Assert.False(hosted.Logged(Resources.AnalysisOracleDbProblemsNo));
        }
    }
}
