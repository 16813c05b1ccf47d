using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ceBasicTypes;
using ceConfigurationWizard.Model.Properties;
using ceConnectionsMaster;
using ceData.Context;
using ceData.Engine;
using ceGroupModules.Model;
using ceDataSource.Model;
using Devart.Data.Linq;
using Devart.Data.Universal;

namespace ceConfigurationWizard.Model
{
    public partial class ConfigurationWizard : VisualObject<IConfigurationWizardView>
    {
        /// <summary>
        /// Вставка значений обычных в БД
        /// </summary>
        /// <param name="logData">строка для записи информации о работе</param>
        /// <param name="cmd">UniCommand  для выборки данных из источника</param>
        /// <param name="context">контекст БД</param>
        /// <param name="meter">счётчик</param>
        /// <param name="refGetMethod">метод обработки значений</param>
        /// <param name="condition">условие по идентификаторам для выборки</param>
        /// <param name="listPropId">Коллекция "Тип значения - идентификатор типа"</param>
        /// <param name="listTariffs">Коллекция "Тариф источника - идентификатор тарифа"</param>
        /// <param name="listValState">Коллекция "Показатель состояния - идентификатор состояния"</param>
        /// <param name="timeZone">часовой пояс</param>
        /// <param name="dtS">Дата начала выборки</param>
        /// <param name="dtE">Дата окончания выборки</param>
        /// <returns>Вставлены или нет значения</returns>
        private bool InsertValuesInDb(ref string logData, UniCommand cmd, ceDataContext context, Meter meter,
                                      RefGetMethod refGetMethod, string condition, Dictionary<string, Int32> listPropId,
                                      Dictionary<Int32, Int32> listTariffs, Dictionary<string, Int32> listValState, Int16 timeZone, DateTime dtS, DateTime dtE)
        {
            // The list stays null until the first new value arrives, so null means nothing new.
            // The method then returns false even if every value already existed.
            List<Value> listToInsert = null;
			var existingCount = 0;
            // В дальнейшем можно выделить диапазон Минимум (первое значение, Максимум +1  день), т.к. дальше я фильтрую по ним
            // Это, если неоднозначно по архивам с получасовкой до какого-то дня и после
            // К примеру был один тип канала, а потом его сменили
            // Т.е. некоторые дни хранятся в одной таблице, а уже остальные - в другой.
			var dt1 = dtS;
			// Both bounds are sent as dates without time, so dtS counts from midnight. Example:
			// dtS on day D at 14:00 and dtE on day E give stamps after D 00:00 up to and including
			// E+1 00:00.
			var dt2 = dtE.AddDays(1);

            UniDataReader rd = null; // курсор с массивом значений в БД-источника
            try
            {
                // condition sits in parentheses so that an OR inside it cannot escape the date
                // filter.
                cmd.CommandText = "select ch.dcid, ch.objid, ch.devid, ch.joinid, ch.chanid, ch.ar, ch.direction, t.stamp, t.val, t.reliable, t.tariffid " +
                                  "from channels ch join cdi t on ch.dcid =t.dcid " +
                                  "and ch.objid = t.objid and ch.devid = t.devid and ch.joinid = t.joinid and ch.chanid = t.chanid " +
                                  "where (" + condition + ") " +
                                  "and t.stamp<= to_date('" + dt2.ToString("dd.MM.yyyy") + "','dd.MM.yyyy') " +
                                  "and t.stamp> to_date('" + dt1.ToString("dd.MM.yyyy") + "','dd.MM.yyyy')";
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
					// This is an unboxing cast. DBNull or a value of another type throws, and the
					// catch ends the whole read with false.
					var tariffId = (Int32)rd.GetValue("TARIFFID");
					// Rows whose source tariff has no platform tariff are skipped.
					if (!listTariffs.ContainsKey(tariffId))
                        continue;

                    var ePhysType = GetEPhysType((Int32)rd.GetValue("AR"), (Int32)rd.GetValue("DIRECTION"));
                    // Apart from ТипКода, rows whose physical type has no property id are skipped.
                    if (ePhysType != EPhysTypes.ТипКода && !listPropId.ContainsKey(ePhysType.ToString())) continue;

                    // Если Показатель состояния нельзы определить или он = Ошибочен
                    var reliable = (Int32)rd.GetValue("RELIABLE");
                    EDictionaryValueStates valState = GetEValueState(reliable);
                    // Rows judged Ошибочен, or with a state missing from listValState, are never
                    // stored.
                    if (valState == EDictionaryValueStates.Ошибочен || !listValState.ContainsKey(valState.ToString())) continue;

                    // По новой схеме все типы значений должны быть в листе listPropId
                    // Должен был быть добавлен ранее
                    var exists = context.Values.Any(w => w.MeterId == meter.MeterId && w.DT == (DateTime)rd.GetValue("STAMP") && w.PropertyId == listPropId[ePhysType.ToString()] &&
																					  w.TariffId == listTariffs[tariffId] &&
                                                                                      w.TimeZone == timeZone);
                    if (exists)
                    {
                        existingCount++;
                        continue;
                    }

                    if (listToInsert == null) 
						listToInsert = new List<Value>();
                    var v = new Value
                        {
                            MeterId = meter.MeterId,
                            DT = (DateTime)rd.GetValue("STAMP"),
                            PropertyId = listPropId[ePhysType.ToString()],
                            TariffId = listTariffs[tariffId],
                            TimeZone = timeZone,
                            StateId = listValState[valState.ToString()],
                            Val = Convert.ToDouble(rd.GetValue("VAL")),
                            GetMethodId = refGetMethod.GetMethodId
                        };
                    listToInsert.Add(v);
                }
            }
            catch (Exception ex)
            {
                WriteLogData(ref logData, String.Format(Resources.ErrorSelect, Resources.QueryCdi, CreateMessageError(ex)), true);
                return false;
            }
            finally
            {
                // The reader is closed on every path, before the insert runs.
                if (rd != null) rd.Close();
            }

            if (listToInsert == null)
            {
                WriteLogData(ref logData, Resources.ValuesNewAbsent, true);
                return false;
            }

            var iCount = listToInsert.Count;
            try
			{
				// All new values go in one SubmitChanges. On failure the log reports how many were
				// attempted and how many already existed.
				context.Values.InsertAllOnSubmit(listToInsert);
				context.SubmitChanges();
            }
            catch (Exception ex)
            {
                WriteLogData(ref logData, String.Format(Resources.ErrorInsert, "Values", CreateMessageError(ex)) +
                                          String.Format(Resources.ValuesInsertResultError, iCount, existingCount), true);
                return false;
            }
            // iCount is passed twice to fill the result message.
            WriteLogData(ref logData,
                         String.Format(Resources.ValuesInsertResultOk, iCount, existingCount, iCount), true);
            return true;
        }
        
        /// <summary>
        /// Вставка значений получасовок в БД
        /// </summary>
        /// <param name="logData">строка для записи информации о работе</param>
        /// <param name="cmd">UniCommand  для выборки данных из источника</param>
        /// <param name="context">контекст БД</param>
        /// <param name="meter">счётчик</param>
        /// <param name="refGetMethod">метод обработки значений</param>
        /// <param name="condition">условие по идентификаторам для выборки</param>
        /// <param name="isRecalc">Необходим ли пересчёт значений с учётом трансформации</param>
        /// <param name="listPropId">Коллекция "Тип значения - идентификатор типа"</param>
        /// <param name="listValState">Коллекция "Показатель состояния - идентификатор состояния"</param>
        /// <param name="timeZone">часовой пояс</param>
        /// <param name="dtS">Дата начала выборки</param>
        /// <param name="dtE">Дата окончания выборки</param>
        /// <returns>Вставлены или нет значения</returns>
        private bool InsertProfilesInDb(ref string logData, UniCommand cmd, ceDataContext context, Meter meter,
                                        RefGetMethod refGetMethod, string condition, bool isRecalc,
                                        Dictionary<string, Int32> listPropId,
                                        Dictionary<string, Int32> listValState, Int16 timeZone, DateTime dtS, DateTime dtE)
        {
            List<ValueProfile> listToInsert = null;
            int existingCount = 0;
            // В дальнейшем можно выделить диапазон Минимум (первое значение, Максимум +1  день), т.к. дальше я фильтрую по ним
            // Это, если неоднозначно по архивам с получасовкой до какого-то дня и после
            // К примеру был один тип канала, а потом его сменили
            // Т.е. некоторые дни хранятся в одной таблице, а уже остальные - в другой.
            var dt1 = dtS.AddMinutes(30);
            var dt2 = dtE.AddDays(1);

            UniDataReader rd = null; // курсор с массивом значений в БД-источника
            try
            {
                cmd.CommandText = "select ch.dcid, ch.objid, ch.devid, ch.joinid, ch.chanid, ch.ar, ch.direction, t.stamp, t.val, t.reliable " +
                                  "from channels ch join vhh t on ch.dcid =t.dcid " +
                                  "and ch.objid = t.objid and ch.devid = t.devid and ch.joinid = t.joinid and ch.chanid = t.chanid " +
                                  "where (" + condition + ") " +
                                  "and t.stamp < to_date('" + dt2.ToString("dd.MM.yyyy HH:mm:ss") +
                                  "','dd.MM.yyyy HH24:mi:ss') " +
                                  "and t.stamp >= to_date('" + dt1.ToString("dd.MM.yyyy HH:mm:ss") +
                                  "','dd.MM.yyyy HH24:mi:ss')";
                rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    var ePhysType = GetEPhysType((Int32) rd.GetValue("AR"), (Int32) rd.GetValue("DIRECTION"));
                    if (ePhysType != EPhysTypes.ТипКода && !listPropId.ContainsKey(ePhysType.ToString())) continue;

                    // Если Показатель состояния нельзы определить или он = Ошибочен
                    var reliable = (Int32) rd.GetValue("RELIABLE");
                    EDictionaryValueStates valState = GetEValueState(reliable);
                    if (valState == EDictionaryValueStates.Ошибочен || !listValState.ContainsKey(valState.ToString()))
                        continue;

                    // Unlike plain values, profiles carry no tariff, so the key is meter, stamp,
                    // property and time zone.
                    var exists = context.ValueProfiles.Any(
                        w =>
                        w.MeterId == meter.MeterId && w.DT == (DateTime) rd.GetValue("STAMP") &&
                        w.PropertyId == listPropId[ePhysType.ToString()] &&
                        w.TimeZone == timeZone);
                    if (exists)
                    {
                        existingCount++;
                        continue;
                    }

                    if (listToInsert == null)
						listToInsert = new List<ValueProfile>();
                    var v = new ValueProfile
                    {
                        MeterId = meter.MeterId,
                        DT = (DateTime) rd.GetValue("STAMP"),
                        PropertyId = listPropId[ePhysType.ToString()],
                        TimeZone = timeZone,
                        StateId = listValState[valState.ToString()],
                        Val = isRecalc
                                  ? Convert.ToDouble(rd.GetValue("VAL"))/(meter.CurTrRatio*meter.VolTrRatio)
                                  : Convert.ToDouble(rd.GetValue("VAL")),
                        GetMethodId = refGetMethod.GetMethodId
                    };
                    listToInsert.Add(v);
                }
            }
            catch (Exception ex)
            {
                WriteLogData(ref logData, String.Format(Resources.ErrorSelect, Resources.QueryVhh, CreateMessageError(ex)), true);
                return false;
            }
            finally
            {
                if (rd != null) rd.Close();
            }

            if (listToInsert == null)
            {
                WriteLogData(ref logData, Resources.ValuesProfilesNewAbsent, true);
                return false;
            }

            var iCount = listToInsert.Count;
            try
            {
				context.ValueProfiles.InsertAllOnSubmit(listToInsert);
				context.SubmitChanges();
            }
            catch (Exception ex)
            {
                WriteLogData(ref logData, String.Format(Resources.ErrorInsert, "ValueProfiles", CreateMessageError(ex)) +
                                          String.Format(Resources.ValuesProfilesInsertResultError, iCount, existingCount), true);
                return false;
            }
            WriteLogData(ref logData,
                         String.Format(Resources.ValuesProfilesInsertResultOk, iCount, existingCount, iCount), true);
            return true;
        }

        /// <summary>
        /// Вставка счётчика в БД
        /// </summary>
        /// <param name="logData">строка для записи информации о работе</param>
        /// <param name="context">контекст БД</param>
        /// <param name="channelsOfMeter">значения каналов</param>
        /// <param name="serNumber">Серийный номер счётчика</param>
        /// <param name="refDeviceState">Состояние счётчика из справочника RefDeviceState</param>
        /// <param name="refDeviceType">Тип счётчика из справочника RefDeviceType</param>
        /// <param name="refMeterPlugSource">RefMeterPlugSource из справочника RefMeterPlugSource</param>
        /// <param name="comObject">ComObject - объект связи</param>
        /// <param name="customer">Потребитель</param>
        /// <param name="groupThree">ГСУ3</param>
        /// <param name="isAlarmActive">нужен ли анализ значений</param>
        /// <returns>Созданный счётчик из БД</returns>
        private Meter InsertMeterInDb(ref string logData, ceDataContext context, DataTable channelsOfMeter, string serNumber, RefDeviceState refDeviceState,
                                         RefDeviceType refDeviceType, RefMeterPlugSource refMeterPlugSource, ComObject comObject, Customer customer, 
                                         Groups groupThree, bool isAlarmActive, bool isMeter, string comAddress, string userPassword, bool isReplace)
        {
            // Ratios start at 1 and take the largest value across channels. Empty or null entries
            // are ignored, so neither ratio falls below 1. Example: KTT "200", "" and "400" give
            // 400. These conversions run before the try, so non-numeric text throws to the caller
            // instead of returning null.
            var curTrRatio = 1; // коэффициент тока
            var volTrRatio = 1; // коэффициент напряжения
            foreach (DataRow drCh in channelsOfMeter.Rows)
            {
                var ktt = drCh["KTT"].ToString();
                if (!string.IsNullOrEmpty(ktt))
                    curTrRatio = Math.Max(curTrRatio, Convert.ToInt32(ktt));
                var ktn = drCh["KTN"].ToString();
                if (!string.IsNullOrEmpty(ktn))
                    volTrRatio = Math.Max(volTrRatio, Convert.ToInt32(ktn));
            }
            try
            {
                // SingleOrDefault throws on a duplicated serial number, and the catch then logs
                // and returns null.
                var m = context.Meters.SingleOrDefault(s => s.SerialNumber == serNumber); // счётчик из БД, если он был создан ранее
                // Если счетчика нет в системе, создаётся новый
                if (m == null)
                {
                    var meter = new Meter()
                    {
                        SerialNumber = serNumber,
                        CurTrRatio = curTrRatio,
                        VolTrRatio = volTrRatio,
                        ComAddress = isMeter ? comAddress : string.Empty,
                        AccessPassword = isMeter ? userPassword : string.Empty,
                        AccessIsWrite = true,
                        IsAlarmActive = isAlarmActive,
                        DeviceTypeId = refDeviceType.DeviceTypeId,
                        DeviceStateId = refDeviceState.DeviceStateId,
                        MeterPlugSourceId = refMeterPlugSource.MeterPlugSourceId,
                        ComObjectId = comObject == null ? (int?) null : comObject.ComObjectId,
                        CustomerId = customer == null ? (int?) null : customer.CustomerId,
                        GroupThreeId = groupThree == null ? (int?) null : groupThree.GroupId
                    };
					// The meter is saved before the defaults are set so that it exists in the
					// database for them. The second submit stores what SetDefaultParametrsMeters
					// added.
					context.Meters.InsertOnSubmit(meter);
					context.SubmitChanges();
					SetDefaultParametrsMeters(context, meter);
					context.SubmitChanges();
                    WriteLogData(ref logData, String.Format(Resources.MeterAddToDb, serNumber), true);
                    return meter;
                }

                // Without isReplace the stored meter is returned unchanged, including its old
                // ratios, which InsertProfilesInDb uses when recalculating.
                WriteLogData(ref logData, String.Format(Resources.MeterExistInDb, serNumber), false);
                if (isReplace)
                {
                    m.CurTrRatio = curTrRatio;
                    m.VolTrRatio = volTrRatio;
                    m.IsAlarmActive = isAlarmActive;
                    m.ComAddress = isMeter ? comAddress : string.Empty;
                    m.AccessPassword = isMeter ? userPassword : string.Empty;
                    m.DeviceTypeId = refDeviceType.DeviceTypeId;
                    m.DeviceStateId = refDeviceState.DeviceStateId;
                    m.MeterPlugSourceId = refMeterPlugSource.MeterPlugSourceId;
                    m.ComObjectId = comObject == null ? (int?) null : comObject.ComObjectId;
                    m.CustomerId = customer == null ? (int?) null : customer.CustomerId;
                    m.GroupThreeId = groupThree == null ? (int?) null : groupThree.GroupId;
                    SetDefaultParametrsMeters(context, m);
                    context.SubmitChanges();
                    WriteLogData(ref logData, Resources.Updated, false);
                }
                // Ends the log entry opened without the final flag above.
                WriteLogData(ref logData, "", true);
                return m;
            }
            catch (Exception ex)
            {
                WriteLogData(ref logData,
                             String.Format(Resources.ErrorInsert, "Meters, " + String.Format(Resources.MeterInsertError, serNumber), CreateMessageError(ex)),
                                                                                                                                                       true);
                return null;
            }
        }

        /// <summary>
        /// Заполняет параметры счетчику или тригруппе тригрупп, установленные по умолчанию
        /// </summary>
        /// <param name="context">DataContext</param>
        /// <param name="meter">Добавляемый объект</param>
        private void SetDefaultParametrsMeters(ceDataContext context, Meter meter)
        {
            // На всех вьюхах можем заполнить параметры счетчика, установленные по умолчанию
            // Это параметры для опроса свойств счетчиков согласно протокол должны быть одинаковы

            // Подулючение поддерживаемых библиотек

            ceConnectionsMaster.ceConnectionsMaster.SetMeterDefaultCollectionParameters(context, meter, default(ViewPlatform));
            // Protocol library parameters are set only when the device type names a library.
            // _deviceType, _library and _parameters are class fields passed by ref, shared by
            // every meter this instance handles.
            if (!string.IsNullOrEmpty(meter.RefDeviceType.Library))
                ceConnectionsMaster.ceConnectionsMaster.SetMeterDefaultProtocolLibraryParameters(context, meter, 0,
                                                                       string.Empty, Resources.MeterSetParamsProtocol,
                                                                       ref _deviceType, ref _library, ref _parameters, default(ViewPlatform));
        }
    }
}
