/*
 * Tests the full transfer from the AIIS stub database into the platform database. Transfer resets
 * AIIS, and the platform database unless told not to. It then sets replace, import values, import
 * profiles and a one-day date range on the module, and clicks StartImport. The transfer runs in
 * the background, so each test waits for a log line before checking rows with SQL aggregates. The
 * tests cover the written configuration and readings, a repeated transfer with replace that adds
 * no rows, and a stop in the middle of a run.
 */
using System;
using System.Linq;
using ceConfigurationWizard.Model;
using ceConfigurationWizard.Model.Properties;
using Xunit;

namespace Tests
{
    public class TransferTests
    {
        /// <summary>
        /// Runs a scalar query on the platform database and converts the result to long.
        /// </summary>
        private static long Count(string sql) => Convert.ToInt64(Databases.Scalar(Databases.Ce, sql));

        private static Hosted Transfer(bool isReplace = false, bool resetCe = true)
        {
            Databases.ResetAiis();
            if (resetCe)
                Databases.ResetCe();
            var hosted = new Hosted();
            hosted.Module.PropIsReplace = isReplace;
            hosted.Module.PropIsImportDataEnd = true;
            hosted.Module.PropIsImportDataProfiles = true;
            hosted.Module.PropDateStart = new DateTime(2024, 3, 1);
            hosted.Module.PropDateEnd = new DateTime(2024, 3, 2);
            hosted.Click(ConfigurationWizard.EMenuItems.StartImport);
            return hosted;
        }

        /// <summary>
        /// The line logged when the module stops after a successful import; tests wait for it
        /// because the transfer ends on another thread.
        /// </summary>
        private static string StopLine => string.Format(Resources.StopModule, Resources.ConfigurationWizard, Resources.ImportOk);

        [Fact]
        public void TransferWritesTheConfigurationAndReadingsToThePlatform()
        {
            var hosted = Transfer();
            hosted.WaitFor(StopLine);

            Assert.True(hosted.Logged(Resources.AnalysisOracleDbProblemsNo));
            // Progress may reach 100 after the stop line is logged, so the test spins for up to
            // five seconds before requiring 100 as the last value. It reads the list under the
            // same lock the view uses.
            System.Threading.SpinWait.SpinUntil(() => { lock (hosted.View.Progress) return hosted.View.Progress.Contains(100); }, 5000);
            lock (hosted.View.Progress)
                Assert.Equal(100, hosted.View.Progress.Last());
            // These messages are logged, yet the transfer still reaches the stop line.
            Assert.True(hosted.Logged(Resources.DeviceTypeNotFound));
            Assert.True(hosted.Logged(Resources.ChannelLibraryOldNoFound));

            Assert.Equal(2, Count(@"select count(*) from ""ComObjects"""));
            Assert.Equal(2, Count(@"select count(*) from ""ComSchedules"""));
            // Each meter is joined into one string as serial, device type name, current and
            // voltage ratios, ordered by serial, so one comparison checks all four meters.
            Assert.Equal("1001:CE301:1:1,2001:ЦЭ6850M:10:2,2002:CE102:1:1,3002:CE102:1:1", Databases.Scalar(Databases.Ce,
                @"select string_agg(""SerialNumber"" || ':' || t.""Name"" || ':' || ""CurTrRatio"" || ':' || ""VolTrRatio"", ',' order by ""SerialNumber"")
                  from ""Meters"" m join ""RefDeviceTypes"" t on t.""DeviceTypeId"" = m.""DeviceTypeId"""));
            Assert.Equal("Минская обл., Минск, ул. Ленина, д. 5, корп. 1, кв. 12, 12", Databases.Scalar(Databases.Ce,
                @"select c.""Address"" from ""Customers"" c join ""Meters"" m on m.""CustomerId"" = c.""CustomerId"" where m.""SerialNumber"" = '1001'"));
            // Three customer rows.
            Assert.Equal(3, Count(@"select count(*) from ""Customers"""));
            Assert.Equal("Дом 2 (121):,Подстанция 1 (111):,Подстанция 1 (112):УСПД 164-01M (до 3.8b)", Databases.Scalar(Databases.Ce,
                @"select string_agg(c.""Name"" || ':' || coalesce(t.""Name"", ''), ',' order by c.""Name"") from ""Concentrators"" c left join ""RefDeviceTypes"" t on t.""DeviceTypeId"" = c.""DeviceTypeId"""));
            Assert.Equal(4, Count(@"select count(*) from ""Concentrators_Meters"""));
            Assert.Equal("GSM Дом 2:1,RS232 Дом 2:0,Модем ПС 1:0,Модем ПС 1:0", Databases.Scalar(Databases.Ce,
                @"select string_agg(c.""Name"" || ':' || cc.""Priority"", ',' order by c.""Name"") from ""Connections_Concentrators"" cc join ""Connections"" c on c.""ConnectionId"" = cc.""ConnectionId"""));
            // счётчики одного объекта - в одной группе, хотя у 1001 две связи с ней
            Assert.Equal(1, Count(@"select count(*) from ""BalanceGroups"""));
            Assert.Equal("1001:False,2001:True", Databases.Scalar(Databases.Ce,
                @"select string_agg(m.""SerialNumber"" || ':' || case when bm.""IsOut"" then 'True' else 'False' end, ',' order by m.""SerialNumber"")
                  from ""BalanceGroups_Meters"" bm join ""Meters"" m on m.""MeterId"" = bm.""MeterId"""));
            // Exactly one season must have this start and be tied to a tariff schedule.
            Assert.Equal(1, Count(@"select count(*) from ""TariffsSeasons"" where ""StartDT"" = '2024-01-01' and ""TariffsScheduleId"" is not null"));
            Assert.Equal("07:00:T1,23:00:T2", Databases.Scalar(Databases.Ce,
                @"select string_agg(to_char(u.""StartDT"", 'HH24:MI') || ':' || t.""Symbol"", ',' order by u.""StartDT"") from ""TariffsTimeOfUses"" u join ""RefTariffs"" t on t.""TariffId"" = u.""TariffId"""));
            Assert.Equal(7, Count(@"select count(*) from ""TariffsWeeksGraphics"""));
            Assert.Equal("1001,2001", Databases.Scalar(Databases.Ce,
                @"select string_agg(m.""SerialNumber"", ',' order by m.""SerialNumber"") from ""MeterTariffSchedules"" s join ""Meters"" m on m.""MeterId"" = s.""MeterId"""));
            // Values are ordered by property and tariff symbol, so the string fixes both which
            // readings were written and their numbers.
            Assert.Equal("EP_ACTIVE_MINUS:T1:7,EP_ACTIVE_PLUS:T1:100.5,EP_ACTIVE_PLUS:T2:50.25", Databases.Scalar(Databases.Ce,
                @"select string_agg(p.""Symbol"" || ':' || t.""Symbol"" || ':' || v.""Val"", ',' order by p.""Symbol"", t.""Symbol"") from ""Values"" v
                  join ""RefProperties"" p on p.""PropertyId"" = v.""PropertyId"" join ""RefTariffs"" t on t.""TariffId"" = v.""TariffId"""));
            // получасовки счётчика 2001 поделены на ktt*ktn = 20, недостоверная пропущена
            Assert.Equal("2001:10,2001:20,2001:3,2002:3", Databases.Scalar(Databases.Ce,
                @"select string_agg(m.""SerialNumber"" || ':' || v.""Val"", ',' order by m.""SerialNumber"", v.""DT"") from ""ValueProfiles"" v
                  join ""Meters"" m on m.""MeterId"" = v.""MeterId"" join ""RefProperties"" p on p.""PropertyId"" = v.""PropertyId"" and p.""IsProfile"""));
        }

        [Fact]
        public void SecondTransferWithReplaceAddsNoDuplicates()
        {
            Transfer().WaitFor(StopLine);
            // Every table the transfer writes to is counted after the first run.
            var tables = new[] { "ComObjects", "Meters", "Customers", "Concentrators", "Concentrators_Meters", "Connections", "Connections_Concentrators",
                                 "BalanceGroups", "BalanceGroups_Meters", "TariffsSchedules", "TariffsSeasons", "TariffsTimeOfUses", "TariffsWeeksGraphics",
                                 "MeterTariffSchedules", "Values", "ValueProfiles" };
            var before = tables.Select(t => Count($@"select count(*) from ""{t}""")).ToArray();

            // расписание уже есть в БД: повторная передача снова связывает с ним счётчики
            Databases.Execute(Databases.Ce, @"delete from ""MeterTariffSchedules""");
            // The second run keeps the platform database and sets replace. It must log Updated and
            // leave every count unchanged, which includes MeterTariffSchedules being refilled to
            // its old count after the delete above.
            var second = Transfer(isReplace: true, resetCe: false);
            second.WaitFor(StopLine);

            Assert.True(second.Logged(Resources.Updated));
            Assert.Equal(before, tables.Select(t => Count($@"select count(*) from ""{t}""")).ToArray());
        }

        [Fact]
        public void StopInterruptsTheTransfer()
        {
            Databases.ResetAiis();
            Databases.ResetCe();
            var hosted = new Hosted();
            // On every progress report during the run, the handler clicks the import-values item
            // and then StopImport; the test expects TaskIsWork in the log as well as the
            // interruption.
            hosted.View.OnProgress = progress =>
            {
                hosted.Click(ConfigurationWizard.EMenuItems.CheckImportDataEnd);
                hosted.Click(ConfigurationWizard.EMenuItems.StopImport);
            };

            hosted.Click(ConfigurationWizard.EMenuItems.StartImport);

            hosted.WaitFor(Resources.InterruptedByUser);
            Assert.True(hosted.Logged(Resources.TaskIsWork));
            // One to three meters may be written before the stop takes effect, so the count is
            // checked as a range instead of a fixed number.
            Assert.InRange(Count(@"select count(*) from ""Meters"""), 1, 3);
        }
    }
}
