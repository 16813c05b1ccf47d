/*
 * Links one meter to balance groups and tariff schedules in the configuration wizard's data
 * context. InsertBalanceGroups uses the shared command to run two SQL reads filtered by a
 * caller-built condition. From them it builds a map of group name to direction, then through the
 * ORM creates missing BalanceGroup rows and inserts or updates the meter's BalanceGroups_Meters
 * link. InsertMeterTariffSchedules picks the meter's rows from a table by serial number and adds
 * missing MeterTariffSchedule links via a group-to-schedule map. Both append progress to the same
 * logData string through WriteLogData and stop at the first caught exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Linq;
using ceBasicTypes;
using ceData.Context;
using System.Data.Common;
using ceConfigurationWizard.Model.Properties;
using Devart.Data.Universal;
using Devart.Data.Linq;

namespace ceConfigurationWizard.Model
{
    /*Visual Object*/
    public partial class ConfigurationWizard : VisualObject<IConfigurationWizardView>
    {
        /// <summary>
        /// Returns false after logging the first SQL or ORM error, otherwise true. The condition
        /// text is concatenated into both queries, so it may only use the aliases t, s and ob. The
        /// second query also allows cns and g. cmd is reused, and its CommandText is overwritten
        /// for each query.
        /// </summary>
        private bool InsertBalanceGroups(ref string logData, ceDataContext context, UniCommand cmd, string condition, Meter meter, bool isReplace)
        {
            var countReader = default(UniDataReader);
            var balanceGroupReader = default(UniDataReader);
            var namesGroup = default(Dictionary<string, bool>);

            try
            {
                #region Получаем первую группу балансов, для отображения в имени второй.

                // The total count decides how every name is built. It counts all SUBS rows sharing
                // dcid/objid with the balance objects that match the condition, joined to CONSUM
                // and GRP.
                var countGroups = 0;
                //считаем количество групп
                cmd.CommandText = "select count(s_all.idg) cnt " +
                " from SUBS s_all join " +
                "(select distinct ob.dcid, ob.objid, ob.name group_balance " +
                    " from CONS t join subs s on s.idg = t.idg and s.idcm = t.idcm and s.idsub = t.idsub" +
                    " join DSROBJ ob on ob.dcid = t.dcid and" +
                    " ob.objid = t.objid" +
                    " where " + condition + ") s_one on s_all.dcid = s_one.dcid and " +
                " s_all.objid = s_one.objid join CONSUM c_all " +
                " on c_all.idg = s_all.idg and c_all.idcm = s_all.idcm" +
                " join GRP g_all on g_all.idg = c_all.idg ";

                countReader = cmd.ExecuteReader();
                while (countReader.Read())
                {
                    // The count query yields one row, so the loop just takes its value.
                    countGroups = Convert.ToInt32(countReader.GetValue("cnt"));
                }
                countReader.Close();

                cmd.CommandText = "select t.dcid, t.objid, t.devid,t.joinid,t.idg, t.idcm, t.idsub, t.idcn,t.sign, ob.name group_balance, " +
               "cns.nm group_two,  g.nm group_one " +
               " from CONS t join subs s on s.idg = t.idg and s.idcm = t.idcm and s.idsub = t.idsub" +
               " join DSROBJ ob on ob.dcid = t.dcid and" +
               " ob.objid = t.objid" +
               " join CONSUM cns on cns.idg = s.idg and cns.idcm = s.idcm" +
                " join GRP g on g.idg = cns.idg where " + condition;

                balanceGroupReader = cmd.ExecuteReader();
                namesGroup = new Dictionary<string, bool>();
                //Получаем группы балансов.               
                while (balanceGroupReader.Read())
                {
                    var nameBalance = balanceGroupReader.GetValue("group_balance").ToString();
                    var idcm = balanceGroupReader.GetValue("idcm").ToString();
                    var idg = balanceGroupReader.GetValue("idg").ToString();
                    // For example, with countGroups 3, group_balance "Main", idg 5 and idcm 2 give
                    // "Main (5,2)". With countGroups 1 the name is just "Main", and with 0 it
                    // would be empty.
                    var fullName = (countGroups > 1) ? nameBalance + " (" + idg + "," + idcm + ")"
                                : ((countGroups == 1) ? nameBalance : string.Empty);
                    // With a zero count no row is mapped, so the ORM loop below does nothing and
                    // the method returns true.
                    if (countGroups != 0)
                    {
                        var sign = Convert.ToInt32(balanceGroupReader.GetValue("sign"));
                        // A sign of -1 marks the meter as outgoing for that group, and this
                        // becomes IsOut on the link. Rows with the same full name overwrite each
                        // other, so the last row's sign wins.
                        namesGroup[fullName] = (sign == -1);
                    }
                }
                balanceGroupReader.Close();

                #endregion
            }
            catch (Exception ex)
            {
                WriteLogData(ref logData, string.Format(Resources.ErrorSelect, Resources.QueryPromTree, CreateMessageError(ex)), true);
                return false;
            }
            finally
            {
                // This releases the readers when an exception interrupts the reads before the
                // explicit Close calls.
                if (countReader != null) countReader.Close();
                if (balanceGroupReader != null) balanceGroupReader.Close();
            }
            // namesGroup is set here, because the catch above returns before the loop on any
            // failure.
            foreach (var s in namesGroup)
            {
                var hasAdd = false;
                try
                {
                    #region Используем ORM
                    //ORM выбора столбца проходящего по условию.
                    var balanceGroup = context.BalanceGroups.FirstOrDefault(w => w.Name == s.Key);

                    #region Создаём балансовые группы не найденные в базе

                    if (balanceGroup == null)
                    {
                        balanceGroup = new BalanceGroup
                        {
                            Name = s.Key
                        };
                        context.BalanceGroups.InsertOnSubmit(balanceGroup);
                        // Changes are submitted at once, so the new group is stored before the
                        // link query below looks it up by name in the database.
                        context.SubmitChanges();
                        hasAdd = true;
                        WriteLogData(ref logData, string.Format(Resources.AddedBalanceGroup, s.Key), true);
                    }

                    #endregion

                    #region Работа с вставкой внешних ключей,за уже существующих счетчиков и групп баланса.

                    // This finds link rows between any group with this name and this exact meter.
                    // An empty result means the meter is not yet in the group.
                    var balanceGroupMeters = context.BalanceGroups.Where(w => w.Name == s.Key)
                                .SelectMany(
                                b =>
                                context.BalanceGroups_Meters.Where(w => w.BalanceGroupId == b.BalanceGroupId),
                                (b, bm) => new { b, bm })
                                .SelectMany(
                                h => context.Meters.Where(w => w.MeterId == h.bm.MeterId && w.MeterId == meter.MeterId),
                                (h, m) => h.bm);

                    if (!balanceGroupMeters.Any())
                    {
                        var balanceGroupMeter = new BalanceGroups_Meters
                        {
                            BalanceGroupId = balanceGroup.BalanceGroupId,
                            MeterId = meter.MeterId,
                            IsOut = s.Value
                        };
                        context.BalanceGroups_Meters.InsertOnSubmit(balanceGroupMeter);
                        context.SubmitChanges();
                        WriteLogData(ref logData, string.Format(Resources.MeterAddToBalanceGroup, meter.SerialNumber, s.Key), true);
                    }
                    else if (balanceGroupMeters.Count() == 1 && isReplace)
                    {
                        var balanceGroupMeter = balanceGroupMeters.SingleOrDefault();
                        if (balanceGroupMeter != null)
                        {
                            balanceGroupMeter.IsOut = s.Value;
                            context.SubmitChanges();
                            WriteLogData(ref logData, string.Format(Resources.MeterUpdateInBalanceGroup, meter.SerialNumber, s.Key), true);
                        }
                    }

                    #endregion

                    #endregion
                }
                catch (Exception ex)
                {
                    //Сообщаем об ошибке 
                    WriteLogData(ref logData, string.Format(Resources.ErrorInsert, hasAdd ? "BalanceGroups_Meters" : "BalanceGroup", CreateMessageError(ex)), true);
                    // hasAdd picks which table the error message names: once a group was created
                    // in this pass, the failure is reported against the link table.
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The result is 0 when nothing was added, 1 when at least one schedule link was inserted,
        /// and -1 when an exception stopped the loop. Only rows whose IDG has an entry in
        /// grpSchedules are processed.
        /// </summary>
        private int InsertMeterTariffSchedules(ref string logData, ceDataContext context,
            Meter meter, DataTable grpMeters, Dictionary<int, int> grpSchedules, RefWriteState refWriteState)
        {
            var result = 0;

            WriteLogData(ref logData, "Добавление тарифного расписания...", false);
            var grp = grpMeters.AsEnumerable().Where(w => w.Field<string>("SERNUM") == meter.SerialNumber).ToList();
            foreach (var row in grp)
            {
                // IDG is stored as a double, and Convert.ToInt32 rounds it to the nearest integer
                // before the dictionary lookup.
                var grpBalans = Convert.ToInt32(row.Field<double>("IDG"));

                if (grpSchedules.ContainsKey(grpBalans))
                {
                    try
                    {
                        // SingleOrDefault throws when more than one link already exists. That is
                        // caught below and yields -1.
                        var meterTariffSchedule = context.MeterTariffSchedules
                            .SingleOrDefault(w => w.MeterId == meter.MeterId
                                && w.TariffsScheduleId == grpSchedules[grpBalans]);

                        // An existing link is kept as is, and its WriteStateId is not changed.
                        if (meterTariffSchedule == null)
                        {
                            var newMeterTariffSchedule = new MeterTariffSchedule
                            {
                                MeterId = meter.MeterId,
                                TariffsScheduleId = grpSchedules[grpBalans],
                                WriteStateId = refWriteState.WriteStateId
                            };
                            context.MeterTariffSchedules.InsertOnSubmit(newMeterTariffSchedule);
                            context.SubmitChanges();
                            // Once set to 1, the result stays 1 even if later rows add nothing.
                            result = 1;
                        }
                    }
                    catch (Exception ex)
                    {
                        WriteLogData(ref logData, string.Format(Resources.ErrorInsert, "MeterTariffSchedule", CreateMessageError(ex)), true);
                        result = -1;
                        // The break skips the remaining rows of this meter, so earlier inserts
                        // stay submitted.
                        break;
                    }
                }
            }
            // This logs a final status for the three possible results: nothing added, error, or
            // success.
            WriteLogData(ref logData, (result == 0) ? "не добавлялось" : ((result == -1) ? "ошибка" : "успешно"), true);

            return result;
        }
    }
}
