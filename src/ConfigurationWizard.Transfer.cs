/*
 * Imports meter configuration from a source database into the local data context on a background
 * worker, and drives the task-panel menu that configures and starts that import. TaskWork opens
 * the shared source connection and loads the reference records it needs. It then walks each device
 * row and each distinct meter serial number, writing the com object, customer, meter, values,
 * profiles, balance groups, concentrator, connections and tariff-schedule links. The menu handlers
 * store the user's choices in the Prop* properties, which are read when the import starts.
 * OnActivateView enables or locks the menu according to data-source availability, module
 * permission and user type. Progress and log text go to _view and to the data-source log.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using ceBasicTypes;
using ceConfigurationWizard.Model.Properties;
using ceData.Context;
using ceData.Engine;
using Devart.Data.Linq;
using Devart.Data.Universal;

namespace ceConfigurationWizard.Model
{
    public partial class ConfigurationWizard : VisualObject<IConfigurationWizardView>
    {
        #region Working methods with DataBase

        /// <summary>
        /// Background DoWork handler; arg.Argument must be an SSettings. If any reference lookup
        /// fails, the method returns with no message of its own, and the finally block then logs
        /// the run as failed or interrupted.
        /// </summary>
        private void TaskWork(object sender, DoWorkEventArgs arg)
        {
            // This return happens before the try block, so no stop message is logged and no
            // connection is closed.
            if (_uniConnection == null)
                return;

            // Declared outside the try so the finally block can dispose it on every exit path.
            ceDataContext dc = null;
            string log = string.Empty;
            // Together with isError, this selects which stop message the finally block writes.
            var isImported = false;
            var isError = false;
            try
            {
                var settings = (SSettings)arg.Argument;
                WriteToLog(String.Format(Resources.StartModule, _objectName));
                // Opened here and closed in finally, so every early return below still releases
                // the connection.
                _uniConnection.Open();

                dc = (ceDataContext)DataSource.CreateDataContext(useTransactionScope: true);
                // One command object on the shared connection is reused by every helper that reads
                // from the source.
                var command = new UniCommand { Connection = _uniConnection };

                #region Получим "эталоны"
                #region получим состояние сети
                // Not checked for null, unlike the lookups below; it is passed on to the meter,
                // concentrator and connection inserts.
                var state = dc.RefDeviceStates.SingleOrDefault(w => w.Symbol == "DEVSTATE_ON");
                #endregion
                
                #region получим источник данных
                var source = dc.RefMeterPlugSources.SingleOrDefault(w => w.Symbol == "PLUGSRC_IMPORT");
                #endregion

                #region получим свойства
                // Offset in minutes built from whole hours only, so +3:00 gives 180 and a +5:30
                // zone gives 300.
                short shift = (short)(ceData.Engine.DataEngineFunctions.GetUtcOffSet().Hours * 60);
                // Property map for the four energy directions, used for end-of-period values; null
                // aborts the run.
                var dictPropertyPower =
                    GetListValueProperty(dc, new List<string>
                                             {
                                                 EPhysTypes.EP_ACTIVE_PLUS.ToString(), 
                                                 EPhysTypes.EP_ACTIVE_MINUS.ToString(),
                                                 EPhysTypes.EP_REACTIVE_PLUS.ToString(), 
                                                 EPhysTypes.EP_REACTIVE_MINUS.ToString()
                                             });
                if (dictPropertyPower == null)
                    return;

                // Same four directions resolved for profile data, which InsertProfilesInDb uses.
                var dictPropertyProfiles = GetListValuePropertyProfiles(dc, new List<string>
                                                                            {
                                                                                EPhysTypes.EP_ACTIVE_PLUS.ToString(), 
                                                                                EPhysTypes.EP_ACTIVE_MINUS.ToString(),
                                                                                EPhysTypes.EP_REACTIVE_PLUS.ToString(), 
                                                                                EPhysTypes.EP_REACTIVE_MINUS.ToString()
                                                                            });
                if (dictPropertyProfiles == null)
                    return;

                var dictTariffs = GetListTariffs(dc);
                if (dictTariffs == null)
                    return;
                #endregion

                #region получим статусы валидности данных
                var dictIdValState = GetListValState(dc);
                if (dictIdValState == null)
                    return;
                #endregion

                #region получим получаемые данные
                var getMethod = dc.RefGetMethods.SingleOrDefault(w => w.Symbol == "GETMET_IMPORT");
                if (getMethod == null)
                    return;
                #endregion

                #region получим статус соединения
                var constatus = dc.RefConnectStatus.SingleOrDefault(w => w.Symbol == "CONSTATUS_OK");
                if (constatus == null)
                    return;
                #endregion

                #region получим стратегию опроса
                // Picks the strategy with the highest StrategyId from _dataContext, not dc; an
                // empty table makes First throw, which lands in the catch block.
                var strategy = _dataContext.RefComStrategies.OrderByDescending(o => o.StrategyId).Take(1).First();
                if (strategy == null)
                    return;
                #endregion

                #region получим состояния записи
                // Also read through _dataContext; the wait state is attached to each meter's
                // tariff-schedule rows.
                var writeState = _dataContext.RefWriteStates.SingleOrDefault(w => w.Symbol == "WRSTATE_WAIT");
                if (writeState == null)
                    return;
                #endregion
                #endregion
                
                // The result is passed to every InsertMeterInDb call below.
                var groupThree = InsertGroupThreeInDb(dc);
                if (groupThree == null)
                    return;

                // Bare file names of the communication DLLs, handed to InsertConnectionsInDb for
                // each meter.
                var commLibraries = GetCommChannelLibraries();

                // -1 aborts the run; any positive value switches on customer handling, in which a
                // meter is imported only if a customer is found or created.
                int flagHomeTree = CheckHomeTree(command);
                if (flagHomeTree == -1)
                    return;

                bool isCustomerTree = flagHomeTree > 0;

                // Schedules are inserted once, before the device loop; the returned map is used to
                // link each meter at the end of its iteration.
                var dictTariffSchedules = InsertTariffSchedules(ref log, dc, command, dictTariffs);
                if (dictTariffSchedules == null)
                    return;

                var dtGrpMeter = GetGrpMeter(ref log, command);
                if (dtGrpMeter == null)
                    return;

                var dtDevices = GetDevices(ref log, command);
                if (dtDevices == null)
                    return;

                // Equal share per device: with 4 devices progress goes 25, 50, 75, 100. With no
                // rows the loop body never runs and the finally block sets 100.
                double step = 100.0 / dtDevices.Rows.Count;
                double progress = 0;
                
                foreach (DataRow deviceRow in dtDevices.Rows)
                {
                    // Cancellation is checked only between devices, so the meter in progress
                    // always completes; setting Cancel makes the finally block log the user
                    // interruption.
                    if (_thread.CancellationPending)
                    {
                        arg.Result = log;
                        arg.Cancel = true;
                        return;
                    }
                    progress += step;

                    // Banker's rounding: with 3 devices the view receives 33, 67 and 100.
                    _view.ProgressStateUpdate(Convert.ToInt32(Math.Round(progress, 0, MidpointRounding.ToEven)));

                    string typeDevice = deviceRow["DEV_TYPE_TITLE"].ToString();
                    WriteLogData(ref log, String.Format(Resources.WorkingDevice, typeDevice), true);

                    #region получим информацию об com-объекте

                    // The com object is created for every device row, before its channels are
                    // checked, so a device without channels still gets one.
                    var comObject = InsertComObjectInDb(ref log, dc, deviceRow["OB_NAME"].ToString(), shift, strategy.StrategyId);

                    #endregion
                    // DCID, OBJID and DEVINC identify the device in the source; they select its
                    // channels and form the concentrator key.
                    int dcid = Convert.ToInt32(deviceRow["DCID"]);
                    int objid = Convert.ToInt32(deviceRow["OBJID"]);
                    int devinc = Convert.ToInt32(deviceRow["DEVINC"]);
                    int devType = Convert.ToInt32(deviceRow["DEVTYPE"]);

                    // A device with no channels contributes nothing further.
                    var dtChannels = GetChannelsFromDevice(ref log, command, dcid, objid, devinc);
                    if (dtChannels == null || dtChannels.Rows.Count == 0)
                        continue;
                    // Each distinct CH_SERNUM among the device's channels becomes one meter.
                    var serNums = dtChannels.AsEnumerable().Select(s => s.Field<string>("CH_SERNUM")).Distinct().ToList();

                    #region foreach serialnumber
                    foreach (var ser in serNums)
                    {
                        // Never empty, because ser was taken from this same table.
                        DataTable rows = dtChannels.AsEnumerable().Where(w => w.Field<string>("CH_SERNUM") == ser).CopyToDataTable();

                        // The first row's METER_TITLE is taken as the type of the whole meter.
                        string counterType = rows.AsEnumerable().Select(s => s.Field<string>("METER_TITLE")).FirstOrDefault();

                        WriteLogData(ref log, String.Format(Resources.MeterWithSerialNumber, counterType, ser));

                        #region получим информацию о типе устройства
                        // A type that cannot be matched skips only this serial number.
                        var meterType = CheckDeviceType(ref log, dc, counterType);
                        if (meterType == null)
                            continue;
                        #endregion
                        #region сформируем условия 
                        // The join-level condition includes chanid; it selects the values and
                        // profiles for exactly these channels.
                        var conditional = CreateConditionForChannels(rows, (int)Levelsstructure.LEVST_JOIN);

                        if (string.IsNullOrEmpty(conditional))
                        {
                            continue;
                        }
                        #endregion

                        #region получим информацию об абоненте

                        Customer customer = null;
                        var customerExist = false;
                        // Outside a customer tree, customer stays null and the meter is inserted
                        // without one.
                        if (isCustomerTree)
                            customerExist = InsertCustomerInDb(ref log, ref customer, dc, command, conditional, settings.CheckReplace);

                        // The serial number is skipped only when neither a customer object nor an
                        // existing customer was reported.
                        if (isCustomerTree && customer == null && !customerExist)
                        {
                            continue;
                        }

                        #endregion

                        #region получение информации о счетчике

                        // devType == 0 is passed as a flag, and the device row supplies the
                        // meter's com address and password.
                        var meter = InsertMeterInDb(ref log, dc, rows, ser, state, meterType, source, comObject, customer, groupThree,
                                                    false, devType == 0, deviceRow["DEV_COM_ADDRESS"].ToString(), deviceRow["DEV_PASS"].ToString(), settings.CheckReplace);
                        if (meter == null)
                        {
                            continue;
                        }

                        #endregion

                        #region получим данные для счетчика
                        WriteLogData(ref log, Resources.ValuesImportDataEnd);
                        // Values are read for the DateStart..DateEnd range only when the option is
                        // on; otherwise only a turned-off note is logged.
                        if (settings.CheckImportDataEnd)
                        {
                            InsertValuesInDb(ref log, command, dc, meter, getMethod, conditional, dictPropertyPower, dictTariffs, dictIdValState, shift, settings.DateStart, settings.DateEnd);
                        }
                        else WriteLogData(ref log, Resources.TurnOff, true);
                        #endregion
                        #region получим данные о профилях для счетчика
                        WriteLogData(ref log, Resources.ValuesImportDataProfiles);
                        if (settings.CheckImportDataProfiles)
                        {
                            // RECALC from the first channel row; only the value 1 enables
                            // recalculation.
                            var recalc = rows.AsEnumerable().Select(s => s.Field<int>("RECALC")).FirstOrDefault();
                            InsertProfilesInDb(ref log, command, dc, meter, getMethod, conditional, recalc == 1, dictPropertyProfiles, dictIdValState, shift, settings.DateStart, settings.DateEnd);
                        }
                        else WriteLogData(ref log, Resources.TurnOff, true);
                        #endregion
                        #region получим балансовые группы
                        // Rebuilt at the device-channel level, which omits chanid; the join-level
                        // text is no longer needed because values and profiles are already
                        // written.
                        conditional = CreateConditionForChannels(rows, (int)Levelsstructure.LEVST_DEVCHAN);
                        InsertBalanceGroups(ref log, dc, command, conditional, meter, settings.CheckReplace);
                        #endregion

                        #region получим концентратор
                        Concentrator concentrator = null;
                        // A devType of 1 gets a concentrator of its own type with serial, address
                        // and login; other devices get one with empty fields and a null type. Both
                        // are keyed by concatenating dcid, objid and devinc, so 1, 23, 4 gives
                        // "1234".
                        if (devType == 1)
                        {
                            WriteLogData(ref log, String.Format(Resources.WorkingConcentrator, typeDevice, deviceRow["DEVICE_SERNUM"].ToString()), true);

                            var concentratorType = CheckDeviceType(ref log, dc, typeDevice);
                            if (concentratorType == null)
                            {
                                // A skip here leaves the meter, values and balance groups already
                                // written but creates no connections and no schedule links.
                                continue;
                            }

                            concentrator = InsertConcentratorInDb(ref log, dc, string.Concat(dcid.ToString(), objid.ToString(), devinc.ToString()), deviceRow["DEVICE_SERNUM"].ToString(),
                                                                        deviceRow["DEV_COM_ADDRESS"].ToString(), deviceRow["DEV_LOGIN"].ToString(), deviceRow["DEV_PASS"].ToString(), 
                                                                        comObject, state, concentratorType, settings.CheckReplace);
                            if (concentrator == null)
                            {
                                continue;
                            }

                            InsertConcentratorMeterInDb(ref log, dc, concentrator, meter);
                        }
                        else
                        {
                            concentrator = InsertConcentratorInDb(ref log, dc, string.Concat(dcid.ToString(), objid.ToString(), devinc.ToString()),
                                                                        string.Empty, string.Empty, string.Empty, string.Empty, comObject, state, null, settings.CheckReplace);

                            if (concentrator == null)
                            {
                                continue;
                            }

                            InsertConcentratorMeterInDb(ref log, dc, concentrator, meter);
                        }
                        #endregion

                        #region добавляем канала связи
                        // Runs once per meter, so a device with several serial numbers passes the
                        // same device row here several times.
                        InsertConnectionsInDb(ref log, dc, deviceRow, commLibraries, concentrator, state, constatus, settings.CheckReplace);
                        #endregion

                        #region добавим файлы в таблицу расписаний со связью с учетной зоной
                        InsertMeterTariffSchedules(ref log, dc, meter, dtGrpMeter, dictTariffSchedules, writeState);
                        #endregion
                    }
                    #endregion

                }
                // Set only when every device finished with no early return and no exception.
                isImported = true;
            }
            catch (Exception ex)
            {
                // The exception is logged here; because isError is set, the finally block adds no
                // second message.
                isError = true;
                WriteToLogDataSource(string.Format(Resources.StopModule,_objectName, ex.Message), log, ex);
            }
            finally
            {
                // A success message after a full run; after an early return it writes a failure
                // line, worded as a user interruption when arg.Cancel is set.
                if (isImported)
                    WriteToLogDataSource(string.Format(Resources.StopModule, _objectName, Resources.ImportOk), log);
                else if (!isError)
                    WriteToLogDataSource(string.Format(Resources.StopModule, _objectName,
                        arg.Cancel ? Resources.InterruptedByUser : string.Format(Resources.ImportError, string.Empty)), log, null, BaseState.Fail);
                // Forces the bar to 100 on every exit, including errors and cancellation.
                _view.ProgressStateUpdate(100);
                _uniConnection.Close();
                if (dc != null)
                    DataSource.DisposeDataContext(dc);
            }
        }

        private void ThreadOnProgressChanged(object sender, ProgressChangedEventArgs arg)
        {
        }

        /// <summary>
        /// Adds a short interruption note to the log only when the worker reports a cancelled run.
        /// </summary>
        private void ThreadOnRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs arg)
        {
            if (arg.Cancelled)
                WriteToLog(Resources.InterruptedByUser);
        }

        /// <summary>
        /// Создает строку для условия выборки из банка АИИС-1
        /// </summary>
        /// <param name="dt"> Таблица дата-сета</param>
        /// <param name="level">Уровень выборки</param>
        /// <returns>Строка которую сформировали</returns>
        private string CreateConditionForChannels(DataTable dt, int level)
        {
            // Each row adds a conjunction on alias t, and the rows are joined by or; the values
            // pass through Convert.ToInt32, so only integers enter the text.
            var str = string.Empty;

            foreach (DataRow row in dt.Rows)
            {
                // With two rows at LEVST_JOIN this gives "t.dcid = 1 and ... and t.chanid = 5 or
                // t.dcid = 1 and ... and t.chanid = 6 or ".
                str += "t.dcid = " + Convert.ToInt32(row["DCID"]) + " and t.objid = " + Convert.ToInt32(row["OBJID"]) +
                        " and t.devid = " + Convert.ToInt32(row["DEVID"]) + " and t.joinid = " + Convert.ToInt32(row["JOINID"]) +
                        (level == (int)Levelsstructure.LEVST_JOIN ? " and t.chanid = " + Convert.ToInt32(row["CHANID"]) : string.Empty) + " or ";
            }

            // Cutting the last three characters removes "or " and leaves a trailing space; an
            // empty table yields an empty string, which TaskWork treats as a reason to skip.
            return string.IsNullOrEmpty(str) ? string.Empty : str.Substring(0, str.Length - 3);
        }

        /// <summary>
        /// Создает сообщение об ошибках
        /// </summary>
        /// <param name="e">Instance exception</param>
        /// <returns>Строка с сообщением об ошибках</returns>
        private string CreateMessageError(Exception e)
        {
            // A null exception gives an empty string; the inner exception is appended through its
            // string form and may be empty.
            return e != null ? "Message:" + e.Message + ",InnerException:" + e.InnerException : string.Empty;
        }

        /// <summary>
        /// Приводит старый тип устройства в новый тип
        /// </summary>
        /// <param name="deviceTypeOld">Старое наимнование устройства</param>
        /// <returns>Строка нового названия или пустая строка, если тип не найден</returns>
        private string GetNewDeviceType(string deviceTypeOld)
        {
            // The name is normalized first, so the case labels are written in upper case with
            // Latin C, M and E.
            deviceTypeOld = CorrectDeviceTypeName(deviceTypeOld);

            // All whitespace, including non-breaking spaces, is stripped from the input only; the
            // mapped result keeps its spaces.
            deviceTypeOld = deviceTypeOld
                .Replace(" ", string.Empty)
                .Replace("\t", string.Empty)
                .Replace("\n", string.Empty)
                .Replace("\u00A0", string.Empty);

            string newDevice;

            // Example: "ce 102m" becomes "CE 102M", then "CE102M", and maps to "CE102M". Several
            // source spellings collapse to one target, as with the three ЦЭ6850M variants.
            switch (deviceTypeOld)
            {
                case "CE102":
                    newDevice = "CE102";
                    break;
                case "CE102M":
                    newDevice = "CE102M";
                    break;
                case "CE201":
                    newDevice = "CE201";
                    break;
                case "CE300":
                    newDevice = "CE300";
                    break;
                case "CE301":
                    newDevice = "CE301";
                    break;
                case "CE302":
                    newDevice = "CE302";
                    break;
                case "CE304":
                    newDevice = "CE304";
                    break;
                case "CE205":
                    newDevice = "CE205";
                    break;
                case "CE305":
                    newDevice = "CE305";
                    break;
                case "УCПД-164-02":
                    newDevice = "УСПД 164-01Б-2";
                    break;
                case "ЦЭ6822(MТ6)":
                    newDevice = "ЦЭ6822 версия 6";
                    break;
                case "УCПД164-01И/К1/К2":
                    newDevice = "УСПД164-01";
                    break;
                case "УCПД164-01MИ/К1/К2":
                    newDevice = "УСПД 164-01M (до 3.8b)";
                    break;
                case "ЦЭ6850M":
                case "ЦЭ6850M1Н":
                case "ЦЭ6850M2Н":
                    newDevice = "ЦЭ6850M";
                    break;
                case "ЦЭ6850":
                case "ЦЭ68501Н":
                case "ЦЭ68502Н":
                    newDevice = "ЦЭ6850";
                    break;
                case "CE303":
                    newDevice = "CE303";
                    break;
                case "CE301MR33145":
                case "CE301MR33148":
                    newDevice = "CE306";
                    break;
                case "УCПД164-01M(3.8B2ИВЫШE)":
                    newDevice = "УСПД 164-01M (3.8b2 и выше)";
                    break;
                case "CE805":
                    newDevice = "УСПД СЕ805";
                    break;
                case "CE208":
                    newDevice = "CE208 (DLT645)";
                    break;
                case "CE208S7":
                    newDevice = "CE208 (SMP)";
                    break;
                case "CE306":
                    newDevice = "CE306";
                    break;
                default:
                    // Any name not listed returns an empty string rather than the input.
                    return string.Empty;
            }

            // The result is normalized too, so "УСПД 164-01Б-2" comes back in upper case with
            // Latin C in place of Cyrillic С.
            return CorrectDeviceTypeName(newDevice);
        }

        /// <summary>
        /// Унификация наименования устройства.
        /// Все строчные буквы переводятся в заглавные, буквы С,М,Е - английские.
        /// </summary>
        /// <param name="oldName">Исходное наименование устройства.</param>
        private string CorrectDeviceTypeName(string oldName)
        {
            // string.ToUpper uses the current culture, and a null name would throw here.
            oldName = oldName.ToUpper();

            // Only these three Cyrillic look-alikes are remapped; other Cyrillic letters such as Н
            // stay as they are.
            oldName = oldName.Replace("С", "C");
            oldName = oldName.Replace("М", "M");
            oldName = oldName.Replace("Е", "E"); 

            return oldName;
        }

        #endregion

        #region Working methods
        /// <summary>
        /// isSetState also raises change notifications for both date items, which is used when the
        /// user toggles an option and not when values are loaded.
        /// </summary>
        private void SetEnableDates(bool isEnable, bool isSetState)
        {
            _panelMenuItems[(int)EMenuItems.DateEnd].Enabled = isEnable;
            _panelMenuItems[(int)EMenuItems.DateStart].Enabled = isEnable;

            if (isSetState)
            {
                InvokeOnChangePanelMenuItem((int)EMenuItems.DateEnd);
                InvokeOnChangePanelMenuItem((int)EMenuItems.DateStart);
            }
        }

        /// <summary>
        /// Обновляет значения в меню.
        /// </summary>
        /// <param name="isProhibition"> Запрещено ли использование меню.</param>
        private void SetMenuItemsValues(bool isProhibition)
        {
            ((MenuItemCheckExt)_panelMenuItems[(int)EMenuItems.CheckReplace]).Checked = PropIsReplace;
            ((MenuItemCheckExt)_panelMenuItems[(int)EMenuItems.CheckImportDataEnd]).Checked = PropIsImportDataEnd;
            ((MenuItemCheckExt)_panelMenuItems[(int)EMenuItems.CheckImportDataProfiles]).Checked = PropIsImportDataProfiles;
            ((MenuItemDateEditExt)_panelMenuItems[(int)EMenuItems.DateStart]).EditValue = PropDateStart;
            ((MenuItemDateEditExt)_panelMenuItems[(int)EMenuItems.DateEnd]).EditValue = PropDateEnd;

            // The dates are enabled only when at least one import option is on and the argument is
            // true; OnActivateView passes true for users who are not Watchers.
            SetEnableDates(!(PropIsImportDataEnd || PropIsImportDataProfiles) ? false : isProhibition, false);
        }
        
        /// <summary>
        /// Задает возможность использования элементов меню.
        /// </summary>
        /// <param name="isEnable">Использовать.</param>
        private void SetEnableMenuItems(bool isEnable)
        {
            // CheckReplace is hidden on every call, whatever isEnable is, but it still has its
            // Enabled flag set by the loop below.
            _panelMenuItems[(int)EMenuItems.CheckReplace].Visible = false;
            foreach (var item in _panelMenuItems)
            {
                item.Enabled = isEnable;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Возвращает информацию о состоянии объекта.
        /// </summary>
        public override StateArgs GetCurrentSate()
        {
            // With no data source the state is still reported as OK; the permission check happens
            // only when one is available.
            if (GetDataSource())
            {
                return !DataSource.PermissionToRunModule("MODULE_CONFIGURATION_WIZARD")
                             ? new StateArgs("ceProhibition", BaseState.Prohibition)
                             : new StateArgs("ConfigurationWizard", BaseState.OK);
            }

            return new StateArgs("ConfigurationWizard", BaseState.OK);
        }

        /// <summary>
        /// Обработчик нажатия на пункт меню панели задач. 
        /// </summary>
        /// <param name="menuItem">Нажатый пункт меню.</param>
        public override void PanelMenuItemClick(MenuItemExt menuItem)
        {
            base.PanelMenuItemClick(menuItem);
            // The clicked item's list position is cast to EMenuItems, so the order of
            // _panelMenuItems must match the enum.
            switch ((EMenuItems)_panelMenuItems.IndexOf(menuItem))
            {
                case EMenuItems.CheckImportDataEnd:
                    {
                        // CheckThreadState runs before each setting change.
                        CheckThreadState();

                        PropIsImportDataEnd = ((MenuItemCheckExt) menuItem).Checked;
                        // Toggling either import option re-enables the date pickers whenever at
                        // least one option remains on.
                        SetEnableDates(PropIsImportDataEnd || PropIsImportDataProfiles, true);
                        break;
                    }

                case EMenuItems.CheckImportDataProfiles:
                    {
                        CheckThreadState();

                        PropIsImportDataProfiles = ((MenuItemCheckExt)menuItem).Checked;
                        SetEnableDates(PropIsImportDataEnd || PropIsImportDataProfiles, true);
                        break;
                    }
                case EMenuItems.DateStart:
                    {
                        CheckThreadState();

                        // Only the date part is kept, so a time picked in the editor is discarded.
                        PropDateStart = Convert.ToDateTime(((MenuItemDateEditExt)menuItem).EditValue).Date;
                        break;
                    }
                case EMenuItems.DateEnd:
                    {
                        CheckThreadState();

                        PropDateEnd = Convert.ToDateTime(((MenuItemDateEditExt)menuItem).EditValue).Date;
                        break;
                    }

                case EMenuItems.CheckConnect:
                    {
                        // Builds a connection from the current parameters and tests it; nothing is
                        // stored.
                        TestConnectionOracle(GetConnectionOracle());
                        break;
                    }

                case EMenuItems.StartImport:
                    {
                        StartTransferConfiguration();
                        break;
                    }

                case EMenuItems.StopImport:
                    {
                        StopTransferConfiguration();
                        break;
                    }
            }
        }

        /// <summary>
        /// Обработчик бытия выбора пункта дерева.
        /// </summary>
        public override void OnActivateView()
        {
            base.OnActivateView();

            // Three outcomes: full setup when permitted, a locked menu plus a prohibition state
            // and log entry when not, or a locked menu with OK state when there is no data source.
            if (GetDataSource())
            {
                if (DataSource.PermissionToRunModule("MODULE_CONFIGURATION_WIZARD"))
                {
                    //актуализируем расчтеные единицы потребителей
                    DataSource.RefreshMeteringUnits();

                    var type = DataSource.GetUserType();
                    // Watcher users see the current settings but can change none of them.
                    bool isProhibition = (type == UserType.Watcher);

                    SetEnableMenuItems(!isProhibition);

                    _view.SetConnectionParametrs(new SConnectionParametrs
                    {
                        Home = PropHome, 
                        IsDirect = PropIsDirect, 
                        Password = PropPassword, 
                        Port = PropPort, 
                        Server = PropServer, 
                        Sid = PropSid, 
                        UserId = PropUserId
                    });

                    SetMenuItemsValues(!isProhibition);
                    
                    _view.SetSettingsEnable(!isProhibition);
                    InvokeOnChangeState("ConfigurationWizard", BaseState.OK);
                }
                else
                {
                    SetEnableMenuItems(false);
                    _view.SetSettingsEnable(false);
                    InvokeOnChangeState("ceProhibition", BaseState.Prohibition);
                    WriteToLog(string.Format(Resources.AccessProhibition, _connectionUserName, ObjectName),
                               string.Empty, null, BaseState.Prohibition);
                }
            }
            else
            {
                SetEnableMenuItems(false);
                _view.SetSettingsEnable(false);
                InvokeOnChangeState("ConfigurationWizard", BaseState.OK);
            }
        }

        /// <summary>
        /// Обработчик снятия с выбора пункта дерева.
        /// </summary>
        public override void OnDeactivateView()
        {
            base.OnDeactivateView();
        }

        /// <summary>
        /// Получить список библиотек каналов связи
        /// </summary>
        /// <returns>Список библиотек</returns>
        private static string[] GetCommChannelLibraries()
        {
            // The folder is resolved as ../Communication/COMM beside the assembly; if it is
            // missing, DirectoryInfo.GetFiles throws, and inside TaskWork that lands in the catch
            // block.
            var dir = new DirectoryInfo(Path.Combine(GetCallingAssemblyLocation(), "..", "Communication", "COMM"));

            // Only file names are returned, not full paths.
            return dir.GetFiles("*.dll").Select(fi => fi.Name).ToArray();
        }

        /// <summary>
        /// Получить путь сборки метода вызова
        /// </summary>
        /// <returns> Путь сборки</returns>
        private static string GetCallingAssemblyLocation()
        {
            // The trailing separator lets callers add further path parts directly.
            return Path.GetDirectoryName(Assembly.GetCallingAssembly().Location) + Path.DirectorySeparatorChar;
        }
        #endregion
    }
}
