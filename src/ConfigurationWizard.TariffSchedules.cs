/*
 * Reads tariff, object, device, group and channel data from a source database through one shared
 * UniCommand, and writes tariff schedules into the target ceDataContext. Each Get method
 * overwrites the command's text, fills a new DataSet through a UniDataAdapter and returns the
 * single named table. On failure it logs the error and returns null. InsertTariffSchedules takes
 * the season/zone table from GetSeasonZone and, for each new source schedule number, finds or
 * creates a schedule, its seasons and one day graphic per season, then adds time-of-use rows and
 * week graphics, submitting after each insert. Existing rows are matched only by the names the
 * code builds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ceBasicTypes;
using ceDataSource.Model;
using System.Runtime.InteropServices;
using ceData.Engine;
using Devart.Data.Universal;
using ceData.Context;
using ceGroupModules.Model;
using Devart.Data.Linq;
namespace ceConfigurationWizard.Model
{
    public partial class ConfigurationWizard:VisualObject<IConfigurationWizardView>
    {
        #region Вставка тарифных расписаний
        /// <summary>
        /// Вставка тарифных расписаний по сезонам и зонам источника
        /// </summary>
        /// <param name="logData"></param>
        /// <param name="context"></param>
        /// <param name="cmd"></param>
        /// <param name="listTariffs">Словарь тарифов: key - номер тарифа в квитке;value - TariffId</param>
        /// <returns>Словарь тарифных расписаний key - idg в квитке; value - TariffsScheduleId в баизе</returns>
        private Dictionary<int, int> InsertTariffSchedules(ref string logData, ceDataContext context,UniCommand cmd, Dictionary<int, int> listTariffs)
        {
            WriteLogData(ref logData, "Запрос тарифных расписаний максиумов...");

            // Maps each source schedule number (IDG) to its target TariffsScheduleId. An IDG whose
            // schedule lookup or insert throws is logged and left out of this map.
            Dictionary<int, int> tariffScheduleContainer = new Dictionary<int, int>();
            //таблица с сезонами и зонами поминутки
            DataTable dtSeasonZone = GetSeasonZone(ref logData, cmd);
            // A null table means the query failed and was already logged. In that case the method
            // returns null instead of an empty map, so callers must check for null.
            if(dtSeasonZone != null)
            {
                //выбираем уникальные idg (номера тарифных расписаний)
                IEnumerable<int> distinctIdg = dtSeasonZone.AsEnumerable().Select(s => Convert.ToInt32(s.Field<double>("IDG"))).Distinct();

                foreach(int idg in distinctIdg)
                {
                    // Расписание
                    string tariffsScheduleName = "Расписание " + idg;

                    TariffsSchedule tariffsSchedule;

                    try
                    {
                        // Matching is done only by the generated name, so IDG 2 always maps to the
                        // schedule named "Расписание 2", whatever created it.
                        tariffsSchedule = context.TariffsSchedules.Where(w => w.Name == tariffsScheduleName).FirstOrDefault();
                    
                        if(tariffsSchedule == null)
                        {
                            tariffsSchedule = new TariffsSchedule()
                            {
                                Name = tariffsScheduleName
                            };
                            context.TariffsSchedules.InsertOnSubmit(tariffsSchedule);
                            // Submitting immediately assigns the generated TariffsScheduleId,
                            // which is read at the end of this iteration and used when seasons are
                            // attached.
                            context.SubmitChanges();
                        }
                        else
                        {
                            // An existing schedule counts as already imported. Its id is recorded
                            // and none of its seasons, graphics or time-of-use rows are created or
                            // changed.
                            tariffScheduleContainer.Add(idg, tariffsSchedule.TariffsScheduleId);
                            continue;
                        }
                    }
                    catch(Exception ex)
                    {
                        WriteLogData(ref logData, String.Format(Properties.Resources.ErrorInsert,"TariffsSchedules",CreateMessageError(ex))+",");
                        // When the schedule cannot be found or inserted, all of this IDG's rows
                        // are skipped.
                        continue;
                    }
                    // Получаем информацию по сезонам тарифного графика
                    var listSeasons = dtSeasonZone.AsEnumerable().Where(s => Convert.ToInt32(s.Field<double>("IDG")) == idg)
                        .GroupBy(g => new { ids = Convert.ToInt32(g.Field<double>("IDS")), dateStart = g.Field<DateTime>("S_START") })
                          .Select(s => new { ids = s.Key.ids, dateStart = s.Key.dateStart })
                          .ToList();

                    foreach(var season in listSeasons)
                    {
                        // Поиск или создание сезона
                        string tariffsSeasonName = "Сезон " + idg + "_" + season.ids + "_" + season.dateStart.ToString("dd.MM.yyyy", System.Globalization.CultureInfo.CurrentUICulture);
                        TariffsSeason tariffsSeason;
                        try
                        {
                            tariffsSeason = context.TariffsSeasons.Where(w => w.Name == tariffsSeasonName).FirstOrDefault();
                            if(tariffsSeason == null)
                            {
                                tariffsSeason = new TariffsSeason()
                                {
                                    Name = tariffsSeasonName,
                                    StartDT = season.dateStart
                                };

                                context.TariffsSeasons.InsertOnSubmit(tariffsSeason);
                                context.SubmitChanges();
                            }
                            
                        }
                        catch(Exception ex)
                        {
                            WriteLogData(ref logData, String.Format(Properties.Resources.ErrorInsert, "TariffsSeasons", CreateMessageError(ex)) + ",");
                            // A failed season lookup or insert skips only this season. The
                            // schedule is still recorded in the result map at the end of the IDG
                            // loop.
                            continue;
                        }

                        // Получаем информацию об одном тарифном графике
                        List<DataRow> listTariffSchedule = dtSeasonZone.AsEnumerable().Where(w => Convert.ToInt32(w.Field<double>("IDG")) == idg && Convert.ToInt32(w.Field<double>("IDS")) == season.ids).ToList();
                        // Поиск или создание графика
                        string tariffsDaysGraphicName = "График " + idg + "_" + season.ids + "_" + 4;
                        TariffsDaysGraphic tariffsDaysGraphic;
                        try
                        {
                            tariffsDaysGraphic = context.TariffsDaysGraphics.Where(w => w.Name == tariffsDaysGraphicName).FirstOrDefault();

                            if(tariffsDaysGraphic == null)
                            {
                                tariffsDaysGraphic = new TariffsDaysGraphic()
                                {
                                    Name = tariffsDaysGraphicName
                                };

                                context.TariffsDaysGraphics.InsertOnSubmit(tariffsDaysGraphic);
                                context.SubmitChanges();
                            }
                        }
                        catch(Exception ex)
                        {
                            WriteLogData(ref logData, String.Format(Properties.Resources.ErrorInsert, "TariffsDaysGraphics", CreateMessageError(ex)) + ",");
                            // Without a day graphic there is nothing to attach time-of-use rows or
                            // week graphics to, so the whole season is skipped.
                            continue;
                        }
                        // Курсор таблицы TariffsTimeOfUses
                        foreach(DataRow tariffSchedule in listTariffSchedule)
                        {
                            // The double IDTF is compared with the integer dictionary keys. When
                            // no key matches, SingleOrDefault returns a default pair, so the
                            // TariffId becomes 0 and the row is still inserted.
                            int tariffId = listTariffs.SingleOrDefault(s => s.Key == tariffSchedule.Field<double>("IDTF")).Value;//С расчетом null возвращает 0
                            // TariffsDaysGraphicId is already set here because the day graphic was
                            // either loaded or submitted above. Time-of-use rows are inserted
                            // without checking for duplicates, so an existing day graphic gets new
                            // rows each time.
                            TariffsTimeOfUse tariffsTimeOfUse = new TariffsTimeOfUse()
                            {
                                TariffsDaysGraphicId = tariffsDaysGraphic.TariffsDaysGraphicId,
                                TariffId = tariffId,
                                StartDT = tariffSchedule.Field<DateTime>("ZTIME")
                            };
                            try
                            {
                                context.TariffsTimeOfUses.InsertOnSubmit(tariffsTimeOfUse);
                                context.SubmitChanges();
                            }
                            catch(Exception ex)
                            {
                                // The failed entity is passed to DeleteOnSubmit and the error is
                                // logged. The loop then continues with the next zone row.
                                context.TariffsTimeOfUses.DeleteOnSubmit(tariffsTimeOfUse);
                                WriteLogData(ref logData, String.Format(Properties.Resources.ErrorInsert, "TariffsTimeOfUses", CreateMessageError(ex)) + ",");
                            }
                        }
                        
                        // Создание недельных графиков по дням недели
                        var listTariffWeekDayGraphics = (from rwd in context.RefWeekDays
                                                         from c in context.Captions.Where(s => s.CaptionId == rwd.CaptionId)
                                                         select new { Text = c.Text, WeekDayId = rwd.WeekDayId }).ToList();

                        // One week graphic is created for every weekday, linking this day graphic
                        // and season, with no check for an existing one.
                        foreach(var tariffWeekDayGraphic in listTariffWeekDayGraphics)
                        {
                            TariffsWeeksGraphic tariffsWeeksGraphic = new TariffsWeeksGraphic()
                            {
                                Name = tariffWeekDayGraphic.Text,
                                TariffsDaysGraphicId = tariffsDaysGraphic.TariffsDaysGraphicId,
                                WeekDayId = tariffWeekDayGraphic.WeekDayId,
                                TariffsSeasonId = tariffsSeason.TariffsSeasonId
                            };

                            try
                            {
                                context.TariffsWeeksGraphics.InsertOnSubmit(tariffsWeeksGraphic);
                                context.SubmitChanges();
                            }
                            catch(Exception ex)
                            {
                                WriteLogData(ref logData, String.Format(Properties.Resources.ErrorInsert, "TariffsWeeksGraphics", CreateMessageError(ex)) + ",");
                            }
                        }
                        // Adding the season to the schedule's collection, then the SubmitChanges
                        // below, is what links the season to the schedule in the database.
                        tariffsSchedule.TariffsSeasons.Add(tariffsSeason);

                        try
                        {
                            context.SubmitChanges();
                        }
                        catch(Exception ex)
                        {
                            WriteLogData(ref logData, String.Format(Properties.Resources.ErrorInsert, "TariffsSeasons", CreateMessageError(ex)) + ",");
                        }

                    }

                    // This point is reached only for schedules created in this run. Already
                    // existing schedules were recorded earlier and skipped with continue.
                    tariffScheduleContainer.Add(idg, tariffsSchedule.TariffsScheduleId);
                }

                return tariffScheduleContainer;
            }
            // Reached only when GetSeasonZone returned null.
            return null;
        }
        #endregion
        // Объекты
        private DataTable GetObjects(UniCommand cmd)
        {
            try
            {
                UniDataAdapter adapter = new UniDataAdapter();
                DataSet dataSet = new DataSet();

                // Inner joins against comchan for both the fchan and rchan channels leave out any
                // object that lacks either channel. The second join's columns are prefixed chan2.
                cmd.CommandText = "select ob.dcid, ob.objid, ob.Name ob_name, chan1.name chan1_name,chan1.comname chan1_comname,chan1.setting chan1_set, chan2.name chan2_name,chan2.comname chan2_comname,chan2.setting chan2_set from DSROBJ ob join comchan chan1 on ob.fchan = chan1.chanid join comchan chan2 on ob.rchan = chan2.chanid";              

                adapter.SelectCommand = cmd;
                adapter.Fill(dataSet, "Objects");
                return dataSet.Tables["Objects"];
            }
            catch(Exception e)
            {
                // Unlike the other queries, this one reports its error through WriteToLog, so
                // nothing is added to a logData string.
                WriteToLog(String.Format(Properties.Resources.ErrorSelect, Properties.Resources.QueryObjects, e.Message), string.Empty, e, BaseState.Error);
                return null;
            }
        }
        /// <summary>
        /// Получение измерительных приборов
        /// </summary>
        /// <param name="logData"></param>
        /// <param name="cmd"></param>
        /// <returns></returns>
        private DataTable GetDevices(ref string logData, UniCommand cmd)
        {
            try
            {
                UniDataAdapter adapter = new UniDataAdapter();
                DataSet dataSet = new DataSet();

                // Devices are joined to their object by both dcid and objid, and to their type
                // through devref. They get the same two channel joins as GetObjects.
                cmd.CommandText = "select dev.dcid, dev.objid, dev.devinc, ob.Name ob_name, dev.sernum device_sernum, dev.pass dev_pass, dev.login dev_login,dev.devid dev_com_address, /*сетевой адрес устройства*/ "+
                    " /*dev.net, *//*адрес подсети устройства*/ " +
                    "devr.title dev_type_title, devr.devtype, /*0-счетчик, 1-УСПД*/ chan1.name chan1_name,chan1.comname chan1_comname,chan1.setting chan1_set, chan2.name chan2_name,chan2.comname chan2_comname,chan2.setting chan2_set from DSROBJ ob join devices dev on dev.dcid = ob.dcid and dev.objid = ob.objid join devref devr on devr.devid = dev.device join comchan chan1 on ob.fchan = chan1.chanid join comchan chan2 on ob.rchan = chan2.chanid";

                adapter.SelectCommand = cmd;
                adapter.Fill(dataSet, "Devices");
                return dataSet.Tables["Devices"];
            }
            catch(Exception e)
            {
                WriteLogData(ref logData, String.Format(Properties.Resources.ErrorSelect, Properties.Resources.QueryDevices, CreateMessageError(e)), true);
                return null;
            }
        }

        private DataTable GetSeasonZone(ref string logData, UniCommand cmd)
        {
            try
            {
                UniDataAdapter adapter = new UniDataAdapter();
                DataSet dataSet = new DataSet();

                // The numeric bdt is added as a day count to a fixed base date. This yields a date
                // column, which is why InsertTariffSchedules reads S_START with Field<DateTime>.
                // Only zones with idtd = 4 are returned.
                cmd.CommandText = "select s.idg, s.ids, to_date('30.12.1899', 'dd.MM.yyyy')+s.bdt s_start, z.idtf, z.idtd, z.idz, z.ztime from season s join zone z on z.idg = s.idg and z.ids = s.ids where z.idtd = 4";

                adapter.SelectCommand = cmd;
                adapter.Fill(dataSet, "SeasonZone");
                return dataSet.Tables["SeasonZone"];
            }
            catch(Exception e)
            {
                WriteLogData(ref logData, String.Format(Properties.Resources.ErrorSelect, Properties.Resources.QuerySeasonZone, CreateMessageError(e)), true);
                return null;
            }
        }

        private DataTable GetGrpMeter(ref string logData, UniCommand cmd)
        {
            try
            {
                UniDataAdapter adapter = new UniDataAdapter();
                DataSet dataSet = new DataSet();

                // group by g.idg, ch.sernum returns each pairing of group and channel serial
                // number only once, even when it is reached through several consumers, subscribers
                // or joins.
                cmd.CommandText = "select g.idg, ch.sernum from grp g join CONSUM cns on g.idg = cns.idg join subs s on s.idg = cns.idg and s.idcm = cns.idcm join dsrobj ob on s.dcid = ob.dcid and s.objid = ob.objid join cons c on c.idg = s.idg and c.idcm = s.idcm and c.idsub = s.idsub  join joins jn on c.dcid = jn.dcid and c.objid = jn.objid and c.devid = jn.devid and c.joinid = jn.joinid join channels ch on jn.dcid = ch.dcid and jn.objid = ch.objid and jn.devid = ch.devid and jn.joinid = ch.joinid group by g.idg, ch.sernum ";

                adapter.SelectCommand = cmd;
                adapter.Fill(dataSet, "GetGrpMeter");
                return dataSet.Tables["GetGrpMeter"];
            }
            catch(Exception e)
            {
                WriteLogData(ref logData, String.Format(Properties.Resources.ErrorSelect, Properties.Resources.QueryGrpSeason, CreateMessageError(e)), true);
                return null;
            }
        }

        private DataTable GetChannelsFromDevice(ref string logData, UniCommand cmd, int dcid, int objid, int devinc)
        {
            try
            {
                UniDataAdapter adapter = new UniDataAdapter();
                DataSet dataSet = new DataSet();

                // The three integer parameters are concatenated into the where clause, which
                // selects the channels of one device. The left join keeps channels without a meter
                // and leaves meter_title null for them.
                cmd.CommandText = @"select ch.dcid, ch.objid, ch.devid, ch.joinid, ch.chanid, jn.devinc, jn.title jn_title, jn.ktt, jn.ktn, jn.recalc, 
                                    m.title meter_title, ch.sernum ch_sernum, ch.ar, ch.direction from joins jn join channels ch on ch.dcid = jn.dcid and ch.objid = jn.objid and ch.devid = jn.devid and ch.joinid = jn.joinid left join meters m on ch.meter = m.meter where jn.dcid = " + dcid + " and jn.objid = " + objid + " and jn.devinc="+devinc;

                // The shared command's text has just been replaced, so a query set by an earlier
                // call no longer runs on this command.
                adapter.SelectCommand = cmd;
                adapter.Fill(dataSet, "Channels");
                return dataSet.Tables["Channels"];
            }
            catch(Exception e)
            {
                WriteLogData(ref logData, String.Format(Properties.Resources.ErrorSelect, Properties.Resources.QueryChannels, CreateMessageError(e)), true);
                return null;
            }
        }
    }
}
