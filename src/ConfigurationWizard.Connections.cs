/*
 * Writes a device's communication setup into the database through the Devart LINQ context.
 * InsertConnectionsInDb reads two channels from a DataRow and, for each one whose library passes
 * CheckChannelsLibrary, calls InsertConnectionInDb to find or create a Connections record. It then
 * calls InsertConnectionConcentratorInDb to link that record to the concentrator with a priority.
 * InsertConcentratorMeterInDb separately links a meter to a concentrator. Every step calls
 * SubmitChanges at once, so earlier rows stay saved if a later step fails. Errors are appended to
 * the shared logData string and reported as false or null rather than thrown.
 */
using System;
using System.Data;
using System.Linq;

using ceBasicTypes;
using ceData.Context;
using ceDataSource.Model;
using ceGroupModules.Model;
using Devart.Data.Linq;

using ceConfigurationWizard.Model.Properties;

namespace ceConfigurationWizard.Model
{
    public partial class ConfigurationWizard : VisualObject<IConfigurationWizardView>
    {
        #region типа вложенные подразделения

        /// <summary>
        /// Returns true both when a new link is saved and when this concentrator–meter pair already
        /// exists; returns false only when an exception was logged.
        /// </summary>
        private bool InsertConcentratorMeterInDb(ref String logData, ceDataContext context, Concentrator concentrator,
            Meter meter)
        {
            try
            {
                // Joins on the concentrator id, so an existing Concentrators_Meters row for this
                // exact pair makes the method do nothing.
                var concentratorMeters = from c in context.Concentrators
                              from cm in context.Concentrators_Meters
                              where c.ConcentratorId == concentrator.ConcentratorId && cm.ConcentratorId == c.ConcentratorId &&
                              cm.MeterId == meter.MeterId 
                              select cm;

                if (!concentratorMeters.Any())
                {
                    // A meter may be linked to several concentrators, but a new link is marked
                    // current only if none of the meter's existing links is. For example, if the
                    // meter already has a current link to concentrator A, a new link to B gets
                    // IsCurrent = false.
                    var isCurrentCm = context.Concentrators_Meters.FirstOrDefault(w => w.MeterId == meter.MeterId && w.IsCurrent);
                    var isCurrent = isCurrentCm == null;

                    var concentratorMeter = new Concentrators_Meters
                    {
                        MeterId = meter.MeterId,
                        ConcentratorId = concentrator.ConcentratorId,
                        IsCurrent = isCurrent
                    };

                    context.Concentrators_Meters.InsertOnSubmit(concentratorMeter);
                    context.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                WriteLogData(ref logData, String.Format(Resources.ErrorInsert, "Concentrators_Meters", CreateMessageError(ex)), true);
                return false;
            }
            return true;
        }

        #endregion

        #region приватные методы

        /// <summary>
        /// Channel 1 gets priority 0 and channel 2 gets priority 1. A channel whose library fails
        /// the check is skipped without changing the result. A channel whose connection could not
        /// be saved makes the result false, but channel 2 is still processed after channel 1 fails.
        /// </summary>
        private bool InsertConnectionsInDb(ref String logData, ceDataContext context, DataRow row, String[] channelsLibraries,
            Concentrator concentrator, RefDeviceState refDeviceState, RefConnectStatus refConnectStatus, bool isReplace)
        {
            var isInserted = true;
            try
            {
                // вставка в базу каналов счетчика
                // канал 1
                var chanName = row["CHAN1_NAME"].ToString();
                var chanLibrary = row["CHAN1_COMNAME"].ToString();
                // The "as" cast yields null for DBNull or non-binary values, which
                // InsertConnectionInDb stores as an empty parameter blob.
                var chanSettings = row["CHAN1_SET"] as Byte[];

                WriteLogData( ref logData,String.Format(Resources.ChannelOne, chanName), false);
                if (CheckChannelsLibrary(ref logData,channelsLibraries, chanLibrary))
                {
                    var connection = InsertConnectionInDb(ref logData,context, chanName, chanLibrary, chanSettings,
                        refDeviceState, refConnectStatus, isReplace);

                    if (connection != null)
                    {
                        // The &= keeps any earlier false, so a single failed link makes the whole
                        // result false.
                        isInserted &= InsertConnectionConcentratorInDb(ref logData, context, connection, concentrator, 0, isReplace);
                    }
                    else isInserted = false;
                }

                // канал 2
                var chanName2 = row["CHAN2_NAME"].ToString();
                var chanLibrary2 = row["CHAN2_COMNAME"].ToString();
                var chanSettings2 = row["CHAN2_SET"] as Byte[];

                WriteLogData( ref logData,String.Format(Resources.ChannelTwo, chanName2), false);
                if (CheckChannelsLibrary(ref logData,channelsLibraries, chanLibrary2))
                {
                    var connection = InsertConnectionInDb(ref logData,context, chanName2, chanLibrary2, chanSettings2,
                        refDeviceState, refConnectStatus, isReplace);

                    if (connection != null)
                    {
                        isInserted &= InsertConnectionConcentratorInDb(ref logData,context, connection, concentrator, 1, isReplace);
                    }
                    else isInserted = false;
                }
            }
            catch (Exception ex)
            {
                // Also catches failures while reading the row, such as a missing CHAN column. In
                // that case channel 2 is not attempted.
                WriteLogData( ref logData,String.Format(Resources.ErrorInsert, "Connections", CreateMessageError(ex)), true);
                return false;
            }

            return isInserted;
        }

        /// <summary>
        /// Returns the new or existing Connections entity, or null after logging an exception.
        /// Callers use null as the failure signal.
        /// </summary>
        private Connections InsertConnectionInDb(ref String logData, ceDataContext context, String chanName, String chanLibrary,
            Byte[] chanSettings, RefDeviceState refDeviceState, RefConnectStatus refConnectStatus, bool isReplace)
        {
            // ToUpper makes the library match case-insensitive. For this library, any stored
            // settings are ignored and an empty parameter is saved.
            var isDRT = chanLibrary.ToUpper() == "DRTRS232.DLL";

            if (isDRT)
                WriteLogData(ref logData,Resources.ChannelLibraryParamsEmpty, false);

            try
            {
                // Connections are matched by name only, so a row naming an existing channel reuses
                // it even if its library differs.
                var chan = context.Connections.FirstOrDefault(s => s.Name == chanName);

                if (chan == null)
                {
                    chan = new Connections
                    {
                        Name = chanName,
                        DeviceStateId = refDeviceState.DeviceStateId,
                        ConnectStatusId = refConnectStatus.ConnectStatusId,
                        Library = chanLibrary,
                        Parameter = !isDRT && chanSettings != null ? (Binary)chanSettings : new Binary(new byte[0]),
                        PlugDate = DateTime.Today
                    };
                    context.Connections.InsertOnSubmit(chan);
                    context.SubmitChanges();

                    WriteLogData(ref logData, Resources.AddedToDb, true);
                }
                else
                {
                    WriteLogData(ref logData,Resources.ExistInDb, false);

                    if (isReplace)
                    {
                        // Replace mode overwrites every stored field except Name, including the
                        // library and the plug date, which is reset to today.
                        chan.Parameter = !isDRT && chanSettings != null ? (Binary)chanSettings : new Binary(new byte[0]);
                        chan.Library = chanLibrary;
                        chan.DeviceStateId = refDeviceState.DeviceStateId;
                        chan.ConnectStatusId = refConnectStatus.ConnectStatusId;
                        chan.PlugDate = DateTime.Today;
                        context.SubmitChanges();

                        WriteLogData( ref logData,Resources.Updated, true);
                    }
                    else WriteLogData(ref logData,String.Empty, true);
                }

                // An existing channel is returned even when isReplace is false, so the
                // concentrator link is still created or updated for it.
                return chan;
            }
            catch (Exception ex)
            {
                WriteLogData( ref logData,String.Format(Resources.ErrorInsert, "Connections", CreateMessageError(ex)), true);
                return null;
            }
        }

        /// <summary>
        /// Priority is written whether the link is new or already exists, independent of isReplace.
        /// </summary>
        private bool InsertConnectionConcentratorInDb(ref String logData, ceDataContext context, Connections connection,
            Concentrator concentrator, Byte chanPriority, bool isReplace)
        {
            try
            {
                Connections_Concentrators connectionConcentrator = null;
                
                // The three-way join only confirms that both ids exist and selects the link rows
                // for this connection–concentrator pair.
                var connCs = from conn in context.Connections
                            from cc in context.Connections_Concentrators
                            from conc in context.Concentrators
                            where conn.ConnectionId == connection.ConnectionId && 
                            cc.ConnectionId == conn.ConnectionId && 
                            conc.ConcentratorId == concentrator.ConcentratorId && cc.ConcentratorId == conc.ConcentratorId
                            select cc;

                if (!connCs.Any())
                {
                    connectionConcentrator = new Connections_Concentrators
                    {
                        ConnectionId = connection.ConnectionId,
                        ConcentratorId = concentrator.ConcentratorId,
                        Priority = chanPriority
                    };

                    context.Connections_Concentrators.InsertOnSubmit(connectionConcentrator);
                    context.SubmitChanges();
                }
                else
                {
                    // SingleOrDefault throws if more than one link row exists for the pair. The
                    // catch block below turns that into a logged false.
                    connectionConcentrator = connCs.SingleOrDefault();

                    if (connectionConcentrator != null)
                    {
                        connectionConcentrator.Priority = chanPriority;
                        context.SubmitChanges();
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                WriteLogData(ref logData, String.Format(Resources.ErrorInsert, "Connections_Concentrators", 
                    CreateMessageError(ex)), true);
                return false;
            }
        }

        #endregion
    }
}
