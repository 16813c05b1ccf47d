/*
 * Drives a wizard that connects to an Oracle database through a Devart UniConnection, analyses it,
 * and then either writes corrected channel serial numbers back or starts a background transfer
 * using the settings held in the saved Prop properties. StartTransferConfiguration is the main
 * path. It refuses to run while the worker is busy, builds a connection string from the view's
 * parameters, tests it and runs AnalysisDataBase. Only when that analysis returns an empty DataSet
 * does it launch a BackgroundWorker with an SSettings snapshot. When problems are found, the
 * user's edited copy of the analysis is saved instead and no transfer starts. The single
 * _uniConnection is reused by the test and the save, with its connection string replaced on each
 * test.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Windows.Forms;
using ceBasicTypes;
using ceConfigurationWizard.Model.Properties;
using ceData.Context;
using ceData.Engine;
using Devart.Data.Universal;

namespace ceConfigurationWizard.Model
{
	[ParentTypesInfo(new[] {typeof(ceGroupModules.Model.GroupModules), typeof(ceDataSource.Model.DataSource)})]
	[LicenceId(777)]
	public partial class ConfigurationWizard : VisualObject<IConfigurationWizardView>
	{
		#region Свойства

		// Filled by GetDataSource only while the data source connection is open, and passed to
		// every log write, so log entries carry a null user until then.
		private string _connectionUserName;

		// Server, Sid, Port, Home, UserId, Password and IsDirect are overwritten from the view on
		// every GetConnectionOracle call, so they hold the parameters of the latest connection
		// attempt.
		[Browsable(false)]
		[NeedSave()]
		public string PropServer { get; set; }

		[Browsable(false)]
		[NeedSave()]
		public string PropSid { get; set; }

		[NeedSave()]
		[Browsable(false)]
		public int PropPort { get; set; }

		[Browsable(false)]
		[NeedSave()]
		public string PropHome { get; set; }

		[Browsable(false)]
		[NeedSave()]
		public string PropUserId { get; set; }

		[NeedSave()]
		[Browsable(false)]
		public string PropPassword { get; set; }

		[NeedSave()]
		[Browsable(false)]
		public bool PropIsDirect { get; set; }

		[Browsable(false)]
		[NeedSave()]
		public bool PropIsSavePassword { get; set; }

		[Browsable(false)]
		[NeedSave()]
		public bool PropIsReplace { get; set; }

		// The replace and import flags and the date range are not read here directly;
		// StartTransferConfiguration copies them into SSettings for the worker.
		[NeedSave()]
		[Browsable(false)]
		public bool PropIsImportDataEnd { get; set; }

		[NeedSave()]
		[Browsable(false)]
		public bool PropIsImportDataProfiles { get; set; }

		[Browsable(false)]
		[NeedSave()]
		public DateTime PropDateStart { get; set; }

		[NeedSave()]
		[Browsable(false)]
		public DateTime PropDateEnd { get; set; }
		#endregion
		

		private readonly IShell _shellObject;
		private ceDataContext _dataContext;
		private UniConnection _uniConnection;
		// Recreated for each transfer; CheckThreadState uses its IsBusy to keep a second test,
		// start or save from running alongside it.
		private BackgroundWorker _thread;
		private bool _disposeThread;
		private bool _executingThread;
		private RefDeviceType _deviceType = null;
		private string _library = null;
		private byte[] _parameters = null;

		public ConfigurationWizard(IConfigurationWizardView view, IShell shellObject)
			: base(view, shellObject)
		{
			_objectName = Resources.ConfigurationWizard;
			_shellObject = shellObject;
			// Menu items are built once per instance, in the order the panel shows them.
			LoadPanelMenuItems();
		}

		private void LoadPanelMenuItems()
		{
			// Three check items, two date editors and three actions (test, start, stop) are added,
			// with BeginGroup set on the first item of each set.
			_panelMenuItems.Add(new MenuItemCheckExt(Resources.CheckUpdate, Resources.CheckUpdateHint, null, null, null,
				false) {BeginGroup = true});
			_panelMenuItems.Add(new MenuItemCheckExt(Resources.CheckImportDataEnd, Resources.CheckImportDataEndHint, null,
				null, null, false));
			_panelMenuItems.Add(new MenuItemCheckExt(Resources.CheckImportDataProfiles,
				Resources.CheckImportDataProfilesHint, null, null, null, false));
			_panelMenuItems.Add(new MenuItemDateEditExt(Resources.DateStart, Resources.DateStartHint, null, null, null,
				null) {BeginGroup = true});
			_panelMenuItems.Add(new MenuItemDateEditExt(Resources.DateEnd, Resources.DateEndHint, null, null, null, null));
			_panelMenuItems.Add(new MenuItemExt(Resources.TestConnectToDataBase, Resources.TestConnectToDataBaseHint,
				TreeIcons.ceDataSourceTestConnect_16, TreeIcons.ceDataSourceTestConnect_32, null) {BeginGroup = true});
			_panelMenuItems.Add(new MenuItemExt(Resources.StartTransferConfiguration,
				Resources.StartTransferConfigurationHint, TreeIcons.ceCircleStart_16, TreeIcons.ceCircleStart_32, null));
			_panelMenuItems.Add(new MenuItemExt(Resources.StopTransferConfiguration, Resources.StopTransferConfigurationHint,
				TreeIcons.ceCircleStop_16, TreeIcons.ceCircleStop_32, null));
		}

		private void WriteToLogDataSource(string logMess, string logData, Exception e = null, BaseState baseState = BaseState.Ok)
		{
			// Same message shape as WriteToLog, but the entry goes to the data source log rather
			// than the shell log.
			DataSource.WriteToLog(logMess, _objectName,
				logData + CreateLogString(logData, e), baseState, _connectionUserName);
		}

		private void WriteToLog(string logMess, string logData = "", Exception e = null, BaseState baseState = BaseState.Ok)
		{
			_shellObject.WriteToLog(logMess, _objectName,
				logData + CreateLogString(logData, e), baseState, _connectionUserName);
		}

		private string CreateLogString(string logData, Exception e)
		{
			// The ". " separator appears only when both log data and an exception are present:
			// data "x" with an exception gives "x. " plus the exception description, empty data
			// gives just the description, and no exception adds nothing.
			var firstData = (string.IsNullOrEmpty(logData) || e == null) ? string.Empty : ". ";
			string resData = e != null ? Common.GetExceptionDescription(e) : string.Empty;
			return firstData + resData;
		}

		private void WriteLogData(ref string logDataAll, string logData, bool isAddNewLine = false)
		{
			// Appends to the caller's accumulated text through ref, optionally ending the piece
			// with a newline.
			logDataAll += logData + ((isAddNewLine) ? Environment.NewLine : string.Empty);
		}

		private bool GetDataSource()
		{
			// When the connection is not open, the method returns false and leaves _dataContext
			// and _connectionUserName as they were.
			if (DataSource.GetConnectionState() == ConnectionState.Open)
			{
				_dataContext = (ceDataContext) DataSource.GetDataContext();
				_connectionUserName = DataSource.GetConnectionUserName();
				return true;
			}
			return false;
		}

		private void MeteringUnitsSelect(object sender, MeteringUnitsSelectListEventArgs e)
		{
		}

		private bool TestConnectionOracle(string stringConnect)
		{
			// Returns false without opening anything while the transfer worker is busy.
			if (!CheckThreadState())
				return false;
			_shellObject.ShowWaitForm();
			_shellObject.SetWaitFormCaption(Resources.FormWait);
			_shellObject.SetWaitFormDescription("Проверка подключения к базе данных Oracle");
			bool resCheck;
			// Keeps everything before the last "password" in the string and masks the rest, so
			// "...user=u;password=p" is logged as "...user=u;password=****".
			string descrConnection =
				stringConnect.Substring(0, stringConnect.LastIndexOf("password", StringComparison.OrdinalIgnoreCase)) +
				"password=****";

			if (_uniConnection == null)
			{
				_uniConnection = new UniConnection(stringConnect);
			}
			else
			{
				// An open connection is closed before its connection string is replaced; a failure
				// to close is logged and the new string is still assigned.
				if (_uniConnection.State != ConnectionState.Closed)
				{
					try
					{
						_uniConnection.Close();
					}
					catch (Exception eClose)
					{
						WriteToLog(string.Format(Resources.ConnectClosingError, _uniConnection.State, eClose.Message),
							string.Empty, eClose, BaseState.ErrorControl);
					}
				}
				_uniConnection.ConnectionString = stringConnect;
			}
			try
			{
				// Opening and immediately closing only proves the parameters work; later calls
				// open the connection again.
				_uniConnection.Open();
				_uniConnection.Close();
				WriteToLog(string.Format(Resources.ConnectOracleOk, descrConnection), string.Empty, null, BaseState.Ok);
				resCheck = true;
			}
			catch (Exception e)
			{
				WriteToLog(string.Format(Resources.ConnectOracleError, descrConnection, e.Message),
					string.Empty, e, BaseState.ErrorControl);
				resCheck = false;
			}
			// Both outcomes reach this line because every exception from Open and Close is caught
			// above, so the wait form is always dismissed.
			_shellObject.CloseWaitForm();
			return resCheck;
		}

		private string GetConnectionOracle()
		{
			SConnectionParametrs pars = _view.GetConnectionParametrs();
			PropServer = pars.Server;
			PropIsDirect = pars.IsDirect;
			PropSid = pars.Sid;
			PropHome = pars.Home;
			PropPort = pars.Port;
			PropUserId = pars.UserId;
			PropPassword = pars.Password;
			// With IsDirect, server "srv", port 1521, sid "S", user "u" and password "p", the
			// result is "Provider=Oracle;unicode=True;direct=true;data
			// source=srv;port=1521;sid=S;user=u;password=p"; without IsDirect, the direct, port
			// and sid parts are left out. PropHome is stored but never enters the string.
			string stringConnection = @"Provider=Oracle;unicode=True;";
			string directions = string.Empty;
			if (PropIsDirect)
			{
				stringConnection += "direct=true;";
				directions = "port=" + PropPort + ";sid=" + PropSid + ";";
			}
			stringConnection += @"data source=" + PropServer + ";" + directions + @"user=" + PropUserId + ";password=" +
			                    PropPassword;
			return stringConnection;
		}

		private void SaveChannelsSerialNumbersInOracle(DataSet dsNew, DataSet dsOld)
		{
			_shellObject.ShowWaitForm();
			_shellObject.SetWaitFormCaption(Resources.FormWait);
			_shellObject.SetWaitFormDescription(Resources.WriteToOracle);
			UniCommand cmd = null;
			try
			{
				var list = new List<SChannels>();

				//Каналы без серийных номеров
				if (dsNew.Tables.Contains("ChannelsAbsentSerialNumber"))
				{
					DataTable dtNew = dsNew.Tables["ChannelsAbsentSerialNumber"];

					// Only channels to which the user has given a non-empty serial number become
					// updates; blank rows are dropped.
					List<DataRow> rows =
						dtNew.AsEnumerable().Where(w => w.Field<string>("CH_SERNUM") != null
						                                && !string.IsNullOrEmpty(w.Field<string>("CH_SERNUM").ToString())
							).ToList();
					foreach (DataRow row in rows)
					{
						if (!string.IsNullOrEmpty(row["CH_SERNUM"].ToString()))
						{
							list.Add(new SChannels(Convert.ToInt32(row["DCID"]), Convert.ToInt32(row["OBJID"]),
								Convert.ToInt32(row["DEVID"]), Convert.ToInt32(row["JOINID"]), Convert.ToInt32(row["CHANID"]),
								row["CH_SERNUM"].ToString()));
						}
					}
				}

				//Каналы с серийными номерами, но с разными типами приборов
				if (dsNew.Tables.Contains("ChannelsDifferMeterType"))
				{
					DataTable dtNew = dsNew.Tables["ChannelsDifferMeterType"];
					DataTable dtOld = dsOld.Tables["ChannelsDifferMeterType"];
					// Pairs each edited row with the original row that has the same five keys, and
					// keeps it only when CH_SERNUM differs, so unchanged rows produce no update.
					IEnumerable<DataRow> inDifferMeterType = from n in dtNew.AsEnumerable()
						from o in dtOld.AsEnumerable()
						where (int) n["DCID"] == (int) o["DCID"]
						      && (int) n["OBJID"] == (int) o["OBJID"]
						      && (int) n["DEVID"] == (int) o["DEVID"]
						      && (int) n["JOINID"] == (int) o["JOINID"]
						      && (int) n["CHANID"] == (int) o["CHANID"]
						      && !Equals(n["CH_SERNUM"], o["CH_SERNUM"])
						select n;
					foreach (DataRow row in inDifferMeterType)
					{
						list.Add(new SChannels(Convert.ToInt32(row["DCID"]), Convert.ToInt32(row["OBJID"]),
							Convert.ToInt32(row["DEVID"]), Convert.ToInt32(row["JOINID"]), Convert.ToInt32(row["CHANID"]),
							row["CH_SERNUM"].ToString()));
					}
				}

				if (list.Any())
				{
					// The connection is opened only when there is something to write; the command
					// is prepared once and its parameter values are reset for each channel.
					_uniConnection.Open();
					cmd = _uniConnection.CreateCommand();
					cmd.CommandText =
						@"Update channels set sernum = :SerNum where dcid = :DCID and objid = :OBJID and devid = :DEVID and joinid = :JOINID and chanid = :CHANID";
					cmd.Prepare();
					cmd.Parameters.Add("SerNum", UniDbType.VarChar);
					cmd.Parameters.Add("DCID", UniDbType.Decimal);
					cmd.Parameters.Add("OBJID", UniDbType.VarChar);
					cmd.Parameters.Add("DEVID", UniDbType.VarChar);
					cmd.Parameters.Add("JOINID", UniDbType.VarChar);
					cmd.Parameters.Add("CHANID", UniDbType.VarChar);
					foreach (SChannels channel in list)
					{
						cmd.Parameters["SerNum"].Value = channel.SerialNumber;
						cmd.Parameters["DCID"].Value = channel.Dcid;
						cmd.Parameters["OBJID"].Value = channel.Objid;
						cmd.Parameters["DEVID"].Value = channel.Devid;
						cmd.Parameters["JOINID"].Value = channel.Joinid;
						cmd.Parameters["CHANID"].Value = channel.Chanid;
						cmd.ExecuteNonQuery();
					}
					WriteToLog(Resources.WriteToOracleOk, string.Empty, null, BaseState.Ok);
				}
				else
				{
					WriteToLog(Resources.DataForUpdateOracleAbsent, string.Empty, null, BaseState.Ok);
				}
			}
			catch (Exception e1)
			{
				// The first failing update ends the loop, so the remaining channels are not
				// written, and the error is logged instead of thrown.
				WriteToLog(string.Format(Resources.WriteToOracleError, e1.Message), string.Empty, e1, BaseState.Error);
			}
			finally
			{
				// Runs on success and failure alike, releasing the command and closing the
				// connection opened above.
				if (cmd != null)
					cmd.Dispose();
				if (_uniConnection.State == ConnectionState.Open)
					_uniConnection.Close();
			}
			_shellObject.CloseWaitForm();
		}

		private void StartTransferConfiguration()
		{
			if (!CheckThreadState())
				return;
			if (!TestConnectionOracle(GetConnectionOracle()))
				return;
			// A null result means the analysis itself failed, so nothing further happens.
			DataSet dsOldData = AnalysisDataBase();
			if (dsOldData == null)
				return;
			if (dsOldData.Tables.Count == 0)
			{
				WriteToLog(Resources.AnalysisOracleDbProblemsNo, string.Empty, null, BaseState.Ok);
			}
			else
			{
				WriteToLog(Resources.AnalysisOracleDbProblemsFound, string.Empty, null, BaseState.Ok);
				// The view returns the user's edited copy of the analysis tables, and null skips
				// the save; either way this branch returns without starting a transfer.
				DataSet dsNewData = _view.ShowAnalysisResult(dsOldData);
				if (dsNewData != null)
				{
					SaveChannelsSerialNumbersInOracle(dsNewData, dsOldData);
				}
				return;
			}
			// The worker receives a snapshot of the properties, so later edits to them do not
			// reach a transfer that is already running.
			var settings = new SSettings
			{
				CheckReplace = PropIsReplace,
				CheckImportDataEnd = PropIsImportDataEnd,
				CheckImportDataProfiles = PropIsImportDataProfiles,
				DateStart = PropDateStart,
				DateEnd = PropDateEnd,
				SConnectionParametrs = new SConnectionParametrs
				{
					Home = PropHome,
					IsDirect = PropIsDirect,
					Password = PropPassword,
					Port = PropPort,
					Server = PropServer,
					Sid = PropSid,
					UserId = PropUserId
				}
			};
			// Cancellation support is enabled so StopTransferConfiguration can call CancelAsync on
			// this worker.
			_thread = new BackgroundWorker {WorkerReportsProgress = true, WorkerSupportsCancellation = true};
			_thread.DoWork += TaskWork;
			_thread.RunWorkerCompleted += ThreadOnRunWorkerCompleted;
			_thread.RunWorkerAsync(settings);
		}

		private void StopTransferConfiguration()
		{
			// Only asks the running worker to cancel; it does not wait for the worker to finish.
			if (_thread != null && _thread.IsBusy)
				_thread.CancelAsync();
		}

		private bool CheckThreadState()
		{
			// True when no worker exists or it is idle; otherwise TaskIsWork is logged and false
			// is returned.
			if (_thread == null || (_thread != null && !_thread.IsBusy))
			{
				return true;
			}
			WriteToLog(Resources.TaskIsWork, string.Empty, null,
				BaseState.Ok);
			return false;
		}

		private string CreateDescriptionString(Dictionary<string, string> descriptions)
		{
			// {"a":"1","b":"2"} becomes "a=1;b=2": the trailing ";" is cut off, and an empty
			// dictionary gives an empty string.
			string descr = string.Empty;
			foreach (var description in descriptions)
			{
				descr += description.Key + "=" + description.Value + ";";
			}
			return descr.Length > 0 ? descr.Substring(0, descr.Length - 1) : descr;
		}

		private EPhysTypes GetEPhysType(int ar, int direction)
		{
			// ar selects active (0) or reactive (1) and direction selects plus (1) or minus (-1),
			// so ar=1 with direction=-1 gives EP_REACTIVE_MINUS; any other pair gives
			// NoParameters.
			if (ar == 0 && direction == 1)
				return EPhysTypes.EP_ACTIVE_PLUS;
			if (ar == 0 && direction == -1)
				return EPhysTypes.EP_ACTIVE_MINUS;
			if (ar == 1 && direction == 1)
				return EPhysTypes.EP_REACTIVE_PLUS;
			if (ar == 1 && direction == -1)
				return EPhysTypes.EP_REACTIVE_MINUS;
			return EPhysTypes.NoParameters;
		}

		private EDictionaryValueStates GetEValueState(int stateOld)
		{
			// Maps the stored state codes 3, 100, 11, 1 and 2 onto the dictionary states; any
			// other code becomes Null.
			switch (stateOld)
			{
				case 3:
					return EDictionaryValueStates.Correct;
				case 100:
					return EDictionaryValueStates.Raw;
				case 11:
					return EDictionaryValueStates.Abs;
				case 1:
					return EDictionaryValueStates.Suspicious;
				case 2:
					return EDictionaryValueStates.Overflow;
				default:
					return EDictionaryValueStates.Null;
			}
		}

		private Dictionary<string, int> GetListValState(ceDataContext context)
		{
			try
			{
				// Keys are state symbols, so a duplicate symbol makes ToDictionary throw; the
				// error is logged as critical and null is returned, which callers must check.
				return context.RefValueStates.ToDictionary(k => k.Symbol, k => k.StateId);
			}
			catch (Exception e)
			{
				WriteToLog(string.Format(Resources.QueryRefStatesError, e.Message), string.Empty, e, BaseState.ErrorCritical);
				return null;
			}
		}

		private Dictionary<int, int> GetListTariffs(ceDataContext context)
		{
			try
			{
				// The key is the tariff symbol with its first character removed and parsed as an
				// int, so a symbol such as "X3" gives key 3. A non-numeric remainder or a
				// duplicate key throws, and the method then logs the error and returns null.
				return context.RefTariffs.ToDictionary(k => Convert.ToInt32(k.Symbol.Substring(1)), k => k.TariffId);
			}
			catch (Exception e)
			{
				WriteToLog(string.Format(Resources.QueryRefTariffs, e.Message), string.Empty, e,
					BaseState.ErrorCritical);
				return null;
			}
		}
	}
}
