/*
 * Runs a read-only analysis of the old Oracle database that the wizard converts, and provides
 * helpers that look up or create matching records in the new database through a LINQ data context.
 * AnalysisDataBase checks the source schema version first, then gathers three kinds of problem
 * channels into named tables of one DataSet, each query reusing one command, adapter and the
 * shared _uniConnection, which it opens and always closes again. Every check logs a warning when
 * it finds rows. The helpers below follow a get-or-create pattern: they return the existing row
 * when one matches and return null after logging when a lookup or insert throws.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;

using Devart.Data.Linq;
using Devart.Data.Universal;

using ceData.Context;

using ceBasicTypes;

using ceConfigurationWizard.Model.Properties;

namespace ceConfigurationWizard.Model
{
    /// <summary>
    /// Класс, описывающий представление "Мастер конфигурации"
    /// </summary>
    public partial class ConfigurationWizard : VisualObject<IConfigurationWizardView>
    {
        #region Анализ Oracle БД

        /// <summary>
        /// Returns null when the user declines the warning, when the version is unsupported, or
        /// when any query fails; otherwise the DataSet holds only the tables that found rows. It
        /// may therefore be empty, meaning no problems were found. Table names are
        /// ChannelsAbsentSerialNumber, ChannelsDifferMeterType and HomeTree.
        /// </summary>
        private DataSet AnalysisDataBase()
        {
            // The analysis runs only after the user confirms the warning dialog; declining returns
            // before the wait form or the connection is touched.
            var result = _view.ShowDialog(Resources.WarningText, Resources.Attention);

            if (!result)
                return null;

            // The wait form is opened here and closed only in the outer finally. Every return
            // inside the outer try still passes through that finally, so the form and the
            // connection are released on each exit path.
            _shellObject.ShowWaitForm();
            _shellObject.SetWaitFormCaption(Resources.FormWait);
            _shellObject.SetWaitFormDescription(Resources.AnalysisOracleDb);

            // One command and one adapter are reused for every query below. The command's
            // CommandText and Parameters are reset before each use, so the order of the sections
            // matters.
            var uniCommand = new UniCommand();
            var ds = new DataSet();
            var adapter = new UniDataAdapter();
            UniDataReader reader = null;
            uniCommand.Connection = _uniConnection;

            try
            {
                _uniConnection.Open();

                #region Проверка версии Oracle БД

                // Stays 0/0 when d_version has no rows; the check below then rejects the database
                // because step 0 is below 11.
                var step = 0;
                var num = 0;

                try
                {
                    // Rows are ordered by step and then num, so the loop overwrites the values and
                    // keeps the highest version.
                    uniCommand.CommandText = "select v.step, v.num from d_version v order by v.step, v.num ";
                    reader = uniCommand.ExecuteReader();

                    //строки по возрастанию версии: остаётся последняя, текущая версия
                    while (reader.Read())
                    {
                        step = Convert.ToInt32(reader.GetValue("step"));
                        num = Convert.ToInt32(reader.GetValue("num"));
                    }
                }
                catch (Exception e)
                {
                    WriteToLog(string.Format(Resources.VersionError, e.Message), string.Empty, e, BaseState.Fail);
                    return null;
                }
                finally
                {
                    if (reader != null)
                        reader.Close();
                }

                // Version 1.1 is accepted as is. Because && binds before ||, any other version is
                // rejected when step < 11 or when step is 11 with num < 10. Examples: 11.5 and
                // 10.20 are rejected, while 11.10 and 12.0 pass.
                if (step == 1 && num == 1)
                {
                    //это логическая или оригинальная база
                }
                else if (step == 11 && num < 10 || step < 11)
                {
                    WriteToLog(Resources.VersionNotSupport, string.Empty, null, BaseState.Warning);
                    return null;
                }

                #endregion
                
                #region Выборка каналов, у которых не задан серийный номер

                // Lists channels whose serial number is null, with their object, device type,
                // device serial, join title and meter type. The CASE maps ar/direction to P+, P-,
                // Q+ or Q-; any other combination gives null. Inner joins drop channels missing
                // any link in the object, device, join or meter chain.
                uniCommand.CommandText = @"select ch.dcid, 
                                                ch.objid, 
                                                ch.devid, 
                                                ch.joinid, 
                                                ch.chanid,
                                                ob.name ob_name,
                                                devr.title dev_type,
                                                dev.sernum dev_sernum,
                                                jn.title jn_title,
                                                ch.sernum ch_sernum,
                                                m.title meter_type,
                                                (case when ch.ar=0 and ch.direction=1 then 'P+' 
                                                        when ch.ar = 0 and ch.direction=-1 then 'P-' 
                                                        when ch.ar = 1 and ch.direction=1 then 'Q+' 
                                                        when ch.ar = 1 and ch.direction=-1 then 'Q-' end ) ""phys_type""
                                            from DSROBJ ob  
                                                join devices dev on dev.dcid = ob.dcid and dev.objid = ob.objid 
                                                join devref devr on devr.devid = dev.device 
                                                join joins jn on jn.dcid = dev.dcid and jn.objid = dev.objid and jn.devinc = dev.devinc 
                                                join channels ch on ch.dcid = jn.dcid and ch.objid = jn.objid and ch.devid = jn.devid and ch.joinid = jn.joinid 
                                                join meters m on ch.meter = m.meter
                                            where ch.sernum is null ";
                
                adapter.SelectCommand = uniCommand;
                // Fill creates the table under this name, and the later checks refer to it by the
                // same name.
                adapter.Fill(ds, "ChannelsAbsentSerialNumber");

                if (ds.Tables["ChannelsAbsentSerialNumber"].Rows.Count > 0)
                {
                    var dt = ds.Tables["ChannelsAbsentSerialNumber"];
                    // Upper-case CH_SERNUM is how Oracle returns the unquoted alias ch_sernum. The
                    // column is made writable so serial numbers can be edited in the returned
                    // table.
                    dt.Columns["CH_SERNUM"].ReadOnly = false;
                    WriteToLog(Resources.NeedSetSerialNumbers, string.Empty, null, BaseState.Warning);
                }
                else
                {
                    // Empty tables are removed so that the caller can treat each remaining table
                    // as a problem found.
                    ds.Tables.Remove("ChannelsAbsentSerialNumber");
                }

                #endregion

                #region Выборка каналов, у которых более одного типа счетчика

                var filter = string.Empty;
                var serialNumbers = new List<object>();

                try
                {
                    // Finds serial numbers used by channels with more than one distinct meter
                    // type. The inner group collapses duplicate sernum/meter pairs, so
                    // count(g.meter) counts distinct meters per serial number.
                    uniCommand.CommandText = @"select g.sernum, count(g.meter) from
	                                                (select ch.sernum, ch.meter from channels ch  
	                                                group by ch.sernum, ch.meter
	                                                having ch.sernum is not null) g group by g.sernum
	                                                having count(g.meter)> 1 ";
                    reader = uniCommand.ExecuteReader();

                    while (reader.Read())
                    {
                        // Builds one named placeholder per serial number, indexed by the list
                        // count before the Add. Two rows give "ch.sernum = :sernum0 or ch.sernum =
                        // :sernum1 or ".
                        filter += @"ch.sernum = :sernum" + serialNumbers.Count + " or ";
                        serialNumbers.Add(reader.GetValue("SERNUM"));
                    }

                    // Cutting the last three characters drops the trailing "or " and keeps its
                    // leading space. For example, "ch.sernum = :sernum0 or " becomes "ch.sernum =
                    // :sernum0 ".
                    filter = string.IsNullOrEmpty(filter)
                                    ? string.Empty
                                    : filter.Substring(0, filter.Length - 3);
                }
                catch (Exception e)
                {
                    WriteToLog(string.Format(Resources.ChannelsDifferMeterTypeError, e.Message), string.Empty, e, BaseState.Fail);
                    return null;
                }
                finally
                {
                    if (reader != null)
                        reader.Close();
                }

                // No serial numbers means no filter, so the detail query is skipped and no
                // ChannelsDifferMeterType table is created.
                if (!string.IsNullOrEmpty(filter))
                {
                    uniCommand.CommandText = @"select 
                                                ch.dcid, 
                                                ch.objid, 
                                                ch.devid, 
                                                ch.joinid, 
                                                ch.chanid,
                                                ob.name ob_name,
                                                devr.title dev_type,
                                                dev.sernum dev_sernum,
                                                jn.title jn_title,
                                                ch.sernum ch_sernum,
                                                m.title meter_type,
                                                (case when ch.ar=0 and ch.direction=1 then 'P+' 
                                                        when ch.ar = 0 and ch.direction=-1 then 'P-' 
                                                        when ch.ar = 1 and ch.direction=1 then 'Q+' 
                                                        when ch.ar = 1 and ch.direction=-1 then 'Q-' end ) ""phys_type""
                                            from DSROBJ ob  
                                                join devices dev on dev.dcid = ob.dcid and dev.objid = ob.objid 
                                                join devref devr on devr.devid = dev.device 
                                                join joins jn on jn.dcid = dev.dcid and jn.objid = dev.objid and jn.devinc = dev.devinc 
                                                join channels ch on ch.dcid = jn.dcid and ch.objid = jn.objid and ch.devid = jn.devid and ch.joinid = jn.joinid 
                                                join meters m on ch.meter = m.meter
                                            where " + filter;

                    // Parameter names sernum0..sernumN match the placeholders in the filter by the
                    // same index. Clearing first removes any parameters left on the shared
                    // command.
                    uniCommand.Parameters.Clear();
                    for (var i = 0; i < serialNumbers.Count; i++)
                        uniCommand.Parameters.AddWithValue("sernum" + i, serialNumbers[i]);
                    
                    adapter.SelectCommand = uniCommand;
                    adapter.Fill(ds, "ChannelsDifferMeterType");
                    // Parameters are cleared again so the next plain query on the shared command
                    // carries no stale bindings.
                    uniCommand.Parameters.Clear();

                    // A non-empty result keeps the table with an editable CH_SERNUM column, like
                    // the first check; an empty result is removed.
                    if (ds.Tables["ChannelsDifferMeterType"].Rows.Count > 0)
                    {
                        var dt = ds.Tables["ChannelsDifferMeterType"];
                        dt.Columns["CH_SERNUM"].ReadOnly = false;
                        WriteToLog(Resources.ChannelsWithDifferMeterTypes, string.Empty, null, BaseState.Warning);
                    }
                    else
                    {
                        ds.Tables.Remove("ChannelsDifferMeterType");
                    }
                }

                #endregion

                #region Выборка каналов, привязанных к более одного лицевого счета

                // The filter string and the value list are reset because they are reused for the
                // next check. Without the reset, placeholders and values from the meter-type check
                // would leak into this query.
                filter = string.Empty;
                serialNumbers.Clear();

                try
                {
                    // Finds serial numbers whose channels are linked to more than one consumer row
                    // through the full five-part channel key. Channels with a null sernum form a
                    // single group here.
                    uniCommand.CommandText = @"select ch.sernum ch_sernum, count(c.idconsumer) cnt
                                                    from channels ch  
                                                        join consumer c
	                                                        on ch.dcid = c.dcid and ch.objid = c.objid and ch.devid = c.devid 
		                                                        and ch.joinid = c.joinid and ch.chanid=c.chanid
                                                        group by ch.sernum
                                                        having count(c.idconsumer)>1";
                    reader = uniCommand.ExecuteReader();

                    while (reader.Read())
                    {
                        filter += @"ch.sernum = :sernum" + serialNumbers.Count + " or ";
                        serialNumbers.Add(reader.GetValue("CH_SERNUM"));
                    }

                    filter = string.IsNullOrEmpty(filter)
                                    ? string.Empty
                                    : filter.Substring(0, filter.Length - 3);
                }
                catch (Exception e)
                {
                    WriteToLog(string.Format(Resources.MeterCustomerError, e.Message), string.Empty, e, BaseState.Fail);
                    return null;
                }
                finally
                {
                    if (reader != null)
                        reader.Close();
                }

                if (!string.IsNullOrEmpty(filter))
                {
                    // For each consumer on those serial numbers, the query walks up to six
                    // treelogical levels through idparent, starting at the consumer's node. The
                    // levels are named FLAT, KORPUS, ZDANIE, STREET, CITY and REGN. Left joins
                    // keep consumers whose tree is shallower; the missing levels come back null.
                    uniCommand.CommandText = @"select t.docnum, t.firstname, t.secondname, t.lastname, t.numapartment, 
                                            tr6.name FLAT, tr5.name KORPUS, tr4.name ZDANIE, tr3.name STREET, tr2.name CITY, 
                                            tr1.name REGN,ch.sernum,
                                            (case when ch.ar = 0 and ch.direction = 1 THEN 'P+' WHEN ch.ar = 0 and ch.direction = -1 THEN 'P-' WHEN ch.ar = 1 and ch.direction = 1 THEN 'Q+' when ch.ar = 1 and ch.direction = -1 THEN 'Q-' END) phys_type  
                                            from CONSUMER t
                                            join CHANNELS ch
                                                on ch.dcid = t.dcid
                                                    and ch.objid = t.objid
                                                    and ch.devid = t.devid
                                                    and ch.joinid = t.joinid
                                                    and ch.chanid = t.chanid
                                            left join treelogical tr6 on t.idtreenode=tr6.idtree
                                            left join treelogical tr5 on tr6.idparent=tr5.idtree
                                            left join treelogical tr4 on tr5.idparent=tr4.idtree
                                            left join treelogical tr3 on tr4.idparent=tr3.idtree
                                            left join treelogical tr2 on tr3.idparent=tr2.idtree
                                            left join treelogical tr1 on tr2.idparent=tr1.idtree where " + filter;

                    uniCommand.Parameters.Clear();
                    for (var i = 0; i < serialNumbers.Count; i++)
                        uniCommand.Parameters.AddWithValue("sernum" + i, serialNumbers[i]);

                    adapter.SelectCommand = uniCommand;
                    adapter.Fill(ds, "HomeTree");
                    uniCommand.Parameters.Clear();

                    // Unlike the channel tables, HomeTree gets no writable column; it is only
                    // reported with a warning.
                    if (ds.Tables["HomeTree"].Rows.Count > 0)
                    {
                        WriteToLog(Resources.NeedOneCustomer, string.Empty, null, BaseState.Warning);
                    }
                    else
                    {
                        ds.Tables.Remove("HomeTree");
                    }
                }

                #endregion

            }
            catch (Exception e)
            {

                // Any failure not caught by an inner handler logs the error and discards the
                // partly built DataSet, so the caller gets null rather than partial results.
                WriteToLog(string.Format(Resources.AnalysisOracleDbError, e.Message), string.Empty, e, BaseState.Fail);
                ds = null;
            }
            finally
            {
                // This finally always closes the connection and the wait form, including after the
                // early returns inside the try.
                _uniConnection.Close();
                _shellObject.CloseWaitForm();
            }

            return ds;
        }

        #endregion

        #region Служебные функции

        /// <summary>
        /// Counts all consumer rows using the caller's command, whose CommandText is overwritten
        /// here. The connection state is left to the caller.
        /// </summary>
        private int CheckHomeTree(UniCommand cmd)
        {
            UniDataReader reader = null;
            // -1 is returned when the query throws or returns no row, which tells the caller the
            // count is unknown rather than zero.
            var count = -1;
            try
            {
                cmd.CommandText = @"select count(idconsumer) cnt from CONSUMER";
                reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    // The count query yields one row, so the loop runs once and keeps that value.
                    count = Convert.ToInt32(reader.GetValue("cnt"));
                }
            }
            catch (Exception e)
            {
                WriteToLog(string.Format(Resources.ErrorSelect, Resources.QueryConsumerCount, e.Message), string.Empty, e, BaseState.Fail);
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }

            return count;
        }

        /// <summary>
        /// Succeeds silently when the old library name is in the list; only a failure writes a line
        /// to logData.
        /// </summary>
        private bool CheckChannelsLibrary(ref string logData, string[] channelLibraries, string channelLibraryOld)
        {
            if (channelLibraries.Contains(channelLibraryOld))
            {
                return true;
            }

            WriteLogData(ref logData, Resources.ChannelLibraryOldNoFound, true);
            return false;
        }

        /// <summary>
        /// Maps the old device type name to a new one with GetNewDeviceType, then scans
        /// RefDeviceTypes for the first entry whose name, after CorrectDeviceTypeName, equals the
        /// mapped name. Each failure step appends its own line to logData and returns null.
        /// </summary>
        private RefDeviceType CheckDeviceType(ref string logData, ceDataContext context, string deviceTypeOld)
        {
            var deviceTypeNameByRules = GetNewDeviceType(deviceTypeOld);

            if (string.IsNullOrEmpty(deviceTypeNameByRules))
            {
                WriteLogData(ref logData, Resources.DeviceTypeNotFound, true);
                return null;
            }

            RefDeviceType deviceType = null;
            
            // The mapped name is logged before the reference lookup, so logData shows the mapping
            // even when no matching reference row exists.
            WriteLogData(ref logData, string.Format(Resources.DeviceTypeFound, deviceTypeNameByRules), true);

            try
            {
                // The comparison runs in memory on CorrectDeviceTypeName(n.Name), so rows are
                // enumerated from the context instead of being filtered in SQL. The break keeps
                // the first match.
                foreach (RefDeviceType n in context.RefDeviceTypes)
                {
                    if (CorrectDeviceTypeName(n.Name) == deviceTypeNameByRules)
                    {
                        deviceType = n;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                WriteLogData(ref logData, string.Format(Resources.CheckReferencesError, CreateMessageError(e)), true);
                return null;
            }

            if (deviceType == null)
            {
                WriteLogData(ref logData, string.Format(Resources.DeviceTypeInReferenceNotFound, deviceTypeNameByRules), true);
                return null;
            }

            return deviceType;
        }

        /// <summary>
        /// Returns the group named Oracle with the resource description, creating and submitting it
        /// when absent. Repeated calls therefore reuse one row. Errors go to the data-source log,
        /// not to a logData string.
        /// </summary>
        private Groups InsertGroupThreeInDb(ceDataContext context)
        {
            var groupThreeDescr = Resources.GroupThreeDescription;

            Groups objGroupThree = null;

            try
            {
                // SingleOrDefault throws when more than one matching group exists; the catch below
                // then logs the error and returns null.
                objGroupThree = context.Groups.SingleOrDefault(s => s.Name == "Oracle" && s.Description == groupThreeDescr);

                if (objGroupThree == null)
                {
                    objGroupThree = new Groups { Name = "Oracle", Description = groupThreeDescr };

                    context.Groups.InsertOnSubmit(objGroupThree);
                    context.SubmitChanges();
                }
            }
            catch (Exception e)
            {
                WriteToLogDataSource(string.Format(Resources.ErrorInsert, "Groups", e.Message), string.Empty, e,
                                      BaseState.Fail);
                return null;
            }

            return objGroupThree;
        }

        /// <summary>
        /// Get-or-create for a ComObject keyed by name, time zone and a MaxTimeDifference of 30.
        /// The heading line is written with false, and the outcome line (added, existing or error)
        /// is written with true.
        /// </summary>
        private ComObject InsertComObjectInDb(ref string logData, ceDataContext context, string objectName, short timeZone, int refComStrategiesId)
        {
            WriteLogData(ref logData, string.Format(Resources.Object, objectName), false);

            ComObject objComObject = null;
            
            try
            {
                // Only objects with MaxTimeDifference 30 count as a match. An object with the same
                // name and time zone but another value is not found, and a new one is created.
                var comObjInDb = context.ComObjects.FirstOrDefault(s => s.Name == objectName && s.TimeZone == timeZone && s.MaxTimeDifference == 30);

                if (comObjInDb == null)
                {
                    objComObject = new ComObject
                        {
                            Name = objectName,
                            TimeZone = timeZone,
                            MaxTimeDifference = 30,
                            StrategyId = refComStrategiesId
                        };

                    context.ComObjects.InsertOnSubmit(objComObject);

                    // Default schedules are attached to the pending object before SubmitChanges,
                    // so the object and its schedules are submitted together in one call.
                    ComSchedule comScheduleDefault = null;
                    ceConnectionsMaster.ceConnectionsMaster.SetComObjectDefaultComSchedules(context, objComObject,
                                                                                            ref comScheduleDefault);

                    context.SubmitChanges();

                    WriteLogData(ref logData, Resources.AddedToDb, true);
                }
                else
                {
                    objComObject = comObjInDb;
                    WriteLogData(ref logData, Resources.ExistInDb, true);
                }
            }
            catch (Exception e)
            {
                WriteLogData(ref logData, string.Format(Resources.ErrorInsert, "ComObjects", CreateMessageError(e)), true);
                return null;
            }

            return objComObject;
        }

        /// <summary>
        /// Finds a concentrator by its composed name, inserting a new one when absent or
        /// overwriting every field when isReplace is set. refDeviceState must not be null because
        /// its id is read on both paths. comObject and refDeviceType may be null, in which case
        /// their ids are stored as null.
        /// </summary>
        private Concentrator InsertConcentratorInDb(ref string logData, ceDataContext context, string id, string serialNumber, string comAddress, string userName, string userPassword, ComObject comObject, RefDeviceState refDeviceState, RefDeviceType refDeviceType, bool isReplace)
        {
            // The name combines the object name and id, for example "Substation" and "5" give
            // "Substation (5)". With no comObject it is " (5)", so concentrators without objects
            // but with equal ids share one name.
            var concentratorName = (comObject == null ? string.Empty : comObject.Name) + " (" + id + ")";

            WriteLogData(ref logData, string.Format(Resources.WriteConcentrator, concentratorName), false);

            try
            {
                // Lookup uses the name only, so serial number, address and credentials play no
                // part in deciding whether a concentrator exists.
                var concentrator = context.Concentrators.FirstOrDefault(s => s.Name == concentratorName);

                if (concentrator == null)
                {
                    #region Данных о концентраторе нет

                    var concentratorInDb = new Concentrator
                        {
                            SerialNumber = serialNumber,
                            Name = concentratorName,
                            DirectToMeter = 0,
                            ComAddress = comAddress,
                            UserName = userName,
                            UserPassword = userPassword,
                            ImportConfig = true,
                            IsAlarmActive = false,
                            IsAutoSync = false,
                            ComObjectId = comObject == null ? new int?() : comObject.ComObjectId,
                            DeviceStateId = refDeviceState.DeviceStateId,
                            DeviceTypeId = refDeviceType == null ? new int?() : refDeviceType.DeviceTypeId
                        };
                    
                    context.Concentrators.InsertOnSubmit(concentratorInDb);
                    context.SubmitChanges();

                    WriteLogData(ref logData, Resources.AddedToDb, true);
                    #endregion

                    return concentratorInDb;
                }

                // false here leaves the log entry open; one of the branches below always closes it
                // with a true call.
                WriteLogData(ref logData, Resources.ExistInDb, false);

                // The update writes the same field set as the insert above, keeping the id of the
                // existing row.
                if (isReplace)
                {
                    #region Данные о концентраторе есть. Необходимо перезаписать информацию

                    concentrator.SerialNumber = serialNumber;
                    concentrator.DirectToMeter = 0;
                    concentrator.ComAddress = comAddress;
                    concentrator.UserName = userName;
                    concentrator.UserPassword = userPassword;
                    concentrator.ImportConfig = true;
                    concentrator.IsAlarmActive = false;
                    concentrator.IsAutoSync = false;
                    concentrator.ComObjectId = comObject == null ? new int?() : comObject.ComObjectId;
                    concentrator.DeviceStateId = refDeviceState.DeviceStateId;
                    concentrator.DeviceTypeId = refDeviceType == null ? new int?() : refDeviceType.DeviceTypeId;

                    context.SubmitChanges();

                    WriteLogData(ref logData, Resources.Updated, true);
                    #endregion
                }
                else
                {
                    // Without isReplace, the existing row is returned unchanged and the open log
                    // entry is closed with an empty text.
                    WriteLogData(ref logData, string.Empty, true);
                }

               return concentrator;
            }
            catch (Exception e)
            {
                // Any failure, on insert or update, returns null, so the caller cannot tell an
                // insert error from an update error by the return value alone.
                WriteLogData(ref logData, string.Format(Resources.ErrorInsert, "Concentrators", CreateMessageError(e)), true);
                return null;
            }
        }
        #endregion
    }
}
