namespace ceConfigurationWizard.Model.Properties {
    using System;
    
    
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой VS-проект.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ceConfigurationWizard.Model.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нет доступа!.
        /// </summary>
        internal static string AccessProhibition {
            get {
                return ResourceManager.GetString("AccessProhibition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Группа {0} ({1}) добавлена в БД..
        /// </summary>
        internal static string AddedBalanceGroup {
            get {
                return ResourceManager.GetString("AddedBalanceGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Заказчик {0} добавлен в БД (GroupNo этого счетчика {1})..
        /// </summary>
        internal static string AddedCustomer {
            get {
                return ResourceManager.GetString("AddedCustomer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на добавлены в БД.
        /// </summary>
        internal static string AddedToDb {
            get {
                return ResourceManager.GetString("AddedToDb", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ПРОИЗВОДИТСЯ АНАЛИЗ БД ORACLE.
        /// </summary>
        internal static string AnalysisOracleDb {
            get {
                return ResourceManager.GetString("AnalysisOracleDb", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ОШИБКА В ХОДЕ АНАЛИЗА БД!.
        /// </summary>
        internal static string AnalysisOracleDbError {
            get {
                return ResourceManager.GetString("AnalysisOracleDbError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Анализ данных БД, обнаружены проблемы, требующие участия администратора.
        ///Процедура передачи не может быть продолжена
        ///До устранения проблем передача невозможна..
        /// </summary>
        internal static string AnalysisOracleDbProblemsFound {
            get {
                return ResourceManager.GetString("AnalysisOracleDbProblemsFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Анализ данных БД проблем не выявил.
        /// </summary>
        internal static string AnalysisOracleDbProblemsNo {
            get {
                return ResourceManager.GetString("AnalysisOracleDbProblemsNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ВНИМАНИЕ!.
        /// </summary>
        internal static string Attention {
            get {
                return ResourceManager.GetString("Attention", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В комментарии к библиотеке каналов не найдены идентификаторы.
        /// </summary>
        internal static string ChannelLibraryOldNoFound {
            get {
                return ResourceManager.GetString("ChannelLibraryOldNoFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Список параметров библиотеки каналов пуст.
        /// </summary>
        internal static string ChannelLibraryParamsEmpty {
            get {
                return ResourceManager.GetString("ChannelLibraryParamsEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Канал 1.
        /// </summary>
        internal static string ChannelOne {
            get {
                return ResourceManager.GetString("ChannelOne", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 
        ///Каналы {0} и {1} имеют различные типы счетчика (поле BCDVC поделено на r2500).
        ///или какой-то из вышеперечисленных каналов отсутствует..
        /// </summary>
        internal static string ChannelsDifferMeterTypeError {
            get {
                return ResourceManager.GetString("ChannelsDifferMeterTypeError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 
        ///Каналы {0} и {1}. 
        ///имеют различные типы учета: {2} и {3}, таким каналам
        ///необходимо разные библиотеки каналов.
        /// </summary>
        internal static string ChannelsWithDifferMeterTypes {
            get {
                return ResourceManager.GetString("ChannelsWithDifferMeterTypes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Канал 2.
        /// </summary>
        internal static string ChannelTwo {
            get {
                return ResourceManager.GetString("ChannelTwo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на МОДУЛЬ ПЕРЕДАЧИ ДАННЫХ ЗАВЕРШЕН!.
        /// </summary>
        internal static string CheckImportDataEnd {
            get {
                return ResourceManager.GetString("CheckImportDataEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Модуль передачи данных осуществляет запись показаний, не менее как за {0} день,
        ///записывая каждые {1} часов,
        ///весь этот период и до конца
        ///необходимы профиля интеграции 24 часа..
        /// </summary>
        internal static string CheckImportDataEndHint {
            get {
                return ResourceManager.GetString("CheckImportDataEndHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ПРОФИЛЬ ИНТЕГРАЦИИ 24 ЧАСА ЕСТЬ?.
        /// </summary>
        internal static string CheckImportDataProfiles {
            get {
                return ResourceManager.GetString("CheckImportDataProfiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Модуль передачи данных использует профили интеграции 24 часа за {0} день, записывая каждые 10 мин,
        ///весь этот период и до конца необходимы профиля интеграции 24 часа..
        /// </summary>
        internal static string CheckImportDataProfilesHint {
            get {
                return ResourceManager.GetString("CheckImportDataProfilesHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка проведения анализа и обновления таблиц в ходе загрузки таблиц-справочников ORACLE DB.
        /// </summary>
        internal static string CheckReferencesError {
            get {
                return ResourceManager.GetString("CheckReferencesError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на НОВЫЕ ЗНАЧЕНИЯ ПАРАМЕТРОВ?.
        /// </summary>
        internal static string CheckUpdate {
            get {
                return ResourceManager.GetString("CheckUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на НОВЫЕ ЗНАЧЕНИЯ ПАРАМЕТРОВ.
        /// </summary>
        internal static string CheckUpdateHint {
            get {
                return ResourceManager.GetString("CheckUpdateHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Мастер конфигурирования.
        /// </summary>
        internal static string ConfigurationWizard {
            get {
                return ResourceManager.GetString("ConfigurationWizard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка при закрытии подключения к БД.
        /// </summary>
        internal static string ConnectClosingError {
            get {
                return ResourceManager.GetString("ConnectClosingError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подключения к ORACLE не произошло.
        /// </summary>
        internal static string ConnectOracleError {
            get {
                return ResourceManager.GetString("ConnectOracleError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подключение к ORACLE прошло успешно.
        /// </summary>
        internal static string ConnectOracleOk {
            get {
                return ResourceManager.GetString("ConnectOracleOk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отсутствуют данные для обновления данных в таблице ORACLE DB.
        /// </summary>
        internal static string DataForUpdateOracleAbsent {
            get {
                return ResourceManager.GetString("DataForUpdateOracleAbsent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ДАТА ОКОНЧАНИЯ?.
        /// </summary>
        internal static string DateEnd {
            get {
                return ResourceManager.GetString("DateEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Непрерывная передача данных будет завершена в выбранную дату.
        /// </summary>
        internal static string DateEndHint {
            get {
                return ResourceManager.GetString("DateEndHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на НАЧАЛЬНАЯ ДАТА?.
        /// </summary>
        internal static string DateStart {
            get {
                return ResourceManager.GetString("DateStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начальная дата должна быть раньше или быть равной дате передачи значений..
        /// </summary>
        internal static string DateStartHint {
            get {
                return ResourceManager.GetString("DateStartHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Определена DeviceTypeNumber с ORACLE DB у устройства serial {0} : {1}.
        /// </summary>
        internal static string DeviceTypeFound {
            get {
                return ResourceManager.GetString("DeviceTypeFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на тип канала счетчика {0} из Orcl не найден в справочнике клиента.
        /// </summary>
        internal static string DeviceTypeInReferenceNotFound {
            get {
                return ResourceManager.GetString("DeviceTypeInReferenceNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не найден DeviceTypeNumber для ORACLE DB у устройства serial {0}.
        /// </summary>
        internal static string DeviceTypeNotFound {
            get {
                return ResourceManager.GetString("DeviceTypeNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ошибка при внесении в базу данных Oracle.
        /// </summary>
        internal static string ErrorInsert {
            get {
                return ResourceManager.GetString("ErrorInsert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ошибка при запросе в базу Oracle.
        /// </summary>
        internal static string ErrorSelect {
            get {
                return ResourceManager.GetString("ErrorSelect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на уже существует в БД.
        /// </summary>
        internal static string ExistInDb {
            get {
                return ResourceManager.GetString("ExistInDb", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подождите.
        /// </summary>
        internal static string FormWait {
            get {
                return ResourceManager.GetString("FormWait", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на При создании нового объекта Customer в БД, данные объекты входят в группу 3 – расчетная группа по умолчанию.
        /// </summary>
        internal static string GroupThreeDescription {
            get {
                return ResourceManager.GetString("GroupThreeDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процедура передачи прервалась.
        ///Последняя ошибка {0}.
        ///Данные дочерней таблицы не добавлены в базу данных Mobile.
        ///Следует проверить данные в базе Mobile Manager и связь с ORACLE DB..
        /// </summary>
        internal static string ImportError {
            get {
                return ResourceManager.GetString("ImportError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Считка параметров от dlms-счетчиков завершена успешно;
        ///Данные дочерней таблицы добавлены в базу данных Mobile.
        /// </summary>
        internal static string ImportOk {
            get {
                return ResourceManager.GetString("ImportOk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Прервано пользователем.
        /// </summary>
        internal static string InterruptedByUser {
            get {
                return ResourceManager.GetString("InterruptedByUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Счетчик {0} не входит в группу-заказчик {1}, добавляем в группу {2}.
        /// </summary>
        internal static string MeterAddToBalanceGroup {
            get {
                return ResourceManager.GetString("MeterAddToBalanceGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Счетчик serial {0} добавлен в базу данных Mobile (Devid = {1}).
        /// </summary>
        internal static string MeterAddToDb {
            get {
                return ResourceManager.GetString("MeterAddToDb", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на не удалось определить заказчика счётчика.
        /// </summary>
        internal static string MeterCustomerError {
            get {
                return ResourceManager.GetString("MeterCustomerError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Счётчик serial {0} уже существует в базе данных Mobile (Devid = {1}).
        /// </summary>
        internal static string MeterExistInDb {
            get {
                return ResourceManager.GetString("MeterExistInDb", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка при внесении счётчика в БД {0}.
        /// </summary>
        internal static string MeterInsertError {
            get {
                return ResourceManager.GetString("MeterInsertError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Синхронизация параметров счетчика {1} DevID = [{0}] с конфигурационным файлом, выполняется.
        ///Это может занять какое-то время.. Пожалуйста, дождитесь завершения процедуры..
        /// </summary>
        internal static string MeterSetParamsProtocol {
            get {
                return ResourceManager.GetString("MeterSetParamsProtocol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Счетчик {0} c DevID {1} обновлён в группе {3} c Namespace {2}.
        /// </summary>
        internal static string MeterUpdateInBalanceGroup {
            get {
                return ResourceManager.GetString("MeterUpdateInBalanceGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка при синхронизации счетчика {0} с конфигурационным файлом {1}.
        ///Последняя ошибка {2}.
        /// </summary>
        internal static string MeterWithSerialNumber {
            get {
                return ResourceManager.GetString("MeterWithSerialNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на более одного с Orcl.
        /// </summary>
        internal static string MoreThenOneValue {
            get {
                return ResourceManager.GetString("MoreThenOneValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на в группе с данными ORACLE DB задано более одного Заказчика.
        /// </summary>
        internal static string NeedOneCustomer {
            get {
                return ResourceManager.GetString("NeedOneCustomer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Необходимо указать serial счетчика или группу счетчиков в ORACLE DB для передачи параметров..
        /// </summary>
        internal static string NeedSetSerialNumbers {
            get {
                return ResourceManager.GetString("NeedSetSerialNumbers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на объекта.
        /// </summary>
        internal static string Object {
            get {
                return ResourceManager.GetString("Object", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ОБРАБАТЫВАЮТСЯ ДАННЫЕ ЗАПРОСА CDI (Приборы двухтарифные и трехтарифные).
        /// </summary>
        internal static string QueryCdi {
            get {
                return ResourceManager.GetString("QueryCdi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выполняется запрос каналов счетчика serial {0} DevId {1}.
        ///Это может занять какое-то время.. Пожалуйста, дождитесь завершения процедуры..
        /// </summary>
        internal static string QueryChannels {
            get {
                return ResourceManager.GetString("QueryChannels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Идёт подсчет количества потребителей(счётчиков) в ORACLE DB.
        /// </summary>
        internal static string QueryConsumerCount {
            get {
                return ResourceManager.GetString("QueryConsumerCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выполняется запрос заказчика счётчика группы 3, количество.
        ///Это может занять какое-то время.. Пожалуйста, дождитесь завершения процедуры..
        /// </summary>
        internal static string QueryCustomer {
            get {
                return ResourceManager.GetString("QueryCustomer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выполняется запрос счетчика serial-номером {0}.
        ///Счетчик serial {0} в группе счетчиков серийных номеров..
        /// </summary>
        internal static string QueryDevices {
            get {
                return ResourceManager.GetString("QueryDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на идет запрос при определении проводить или нет анализ временной зоны группы.
        /// </summary>
        internal static string QueryGrpSeason {
            get {
                return ResourceManager.GetString("QueryGrpSeason", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выполняется запрос тарифной иерархии Квартиры.
        ///Это может занять какое-то время.. Пожалуйста, дождитесь завершения процедуры..
        /// </summary>
        internal static string QueryHomeTree {
            get {
                return ResourceManager.GetString("QueryHomeTree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выполняется запрос объекта счётчика serial {0}.
        ///Объект c id {1}.
        /// </summary>
        internal static string QueryObjects {
            get {
                return ResourceManager.GetString("QueryObjects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выполняется запрос тарифной иерархии Подъезда.
        ///Это может занять какое-то время.. Пожалуйста, дождитесь завершения процедуры..
        /// </summary>
        internal static string QueryPromTree {
            get {
                return ResourceManager.GetString("QueryPromTree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на таблица REFSTAT не получена из БД Orcl.
        /// </summary>
        internal static string QueryRefStatesError {
            get {
                return ResourceManager.GetString("QueryRefStatesError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ОБРАБАТЫВАЮТСЯ ДАННЫЕ ЗАПРОСА СПРАВОЧНИКА REFTARIFF.
        /// </summary>
        internal static string QueryRefTariffs {
            get {
                return ResourceManager.GetString("QueryRefTariffs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на справочник тарифного расписания из БД Orcl не получен.
        /// </summary>
        internal static string QueryRefTariffsError {
            get {
                return ResourceManager.GetString("QueryRefTariffsError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на выборка значений из таблицы SEASONZONE.
        /// </summary>
        internal static string QuerySeasonZone {
            get {
                return ResourceManager.GetString("QuerySeasonZone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выборка значений ValueTypes из Oracle DB для канала {0}, количество значений {1}.
        ///канал {0}.
        /// </summary>
        internal static string QueryValueTypes {
            get {
                return ResourceManager.GetString("QueryValueTypes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ОБРАБАТЫВАЮТСЯ ДАННЫЕ ЗАПРОСА ТАБЛИЦЫ ИЗМЕРИТЕЛЬНЫХ ПРИБОРОВ.
        /// </summary>
        internal static string QueryVhh {
            get {
                return ResourceManager.GetString("QueryVhh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ЗАПУСК МОДУЛЯ ПЕРЕДАЧИ ДАННЫХ.
        /// </summary>
        internal static string StartModule {
            get {
                return ResourceManager.GetString("StartModule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ЗАПУСКАЕТСЯ ПРОЦЕСС ПЕРЕДАЧИ ИНФОРМАЦИИ ИЗ ORACLE DB В MOBILE DB.
        /// </summary>
        internal static string StartTransferConfiguration {
            get {
                return ResourceManager.GetString("StartTransferConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс передачи информации и создании локальной базы данных на ПК или в Mobile DB.
        ///Выбранные параметры передачи задействованы не будут.
        ///Для подтверждения операции необходимо ответить положительно..
        /// </summary>
        internal static string StartTransferConfigurationHint {
            get {
                return ResourceManager.GetString("StartTransferConfigurationHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ОСТАНОВКА МОДУЛЯ ПЕРЕДАЧИ ДАННЫХ.
        /// </summary>
        internal static string StopModule {
            get {
                return ResourceManager.GetString("StopModule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ПРРВАНА ПРОЦЕДУРА ПЕРЕДАЧИ ИНФОРМАЦИИ ИЗ ORACLE DB В MOBILE DB.
        /// </summary>
        internal static string StopTransferConfiguration {
            get {
                return ResourceManager.GetString("StopTransferConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процедура передачи информации  и создании локальной базы данных на ПК или в Mobile DB прервана.
        ///В случае досрочного прерывания, процедура имеет свойство востановления с момента прерывания.
        ///сли процедура передачи настроена временно, то она продолжитсятолько после установки выбранных параметров, и нажмите "Старт".
        ///Для подтверждения операции нажмите "ДА"..
        /// </summary>
        internal static string StopTransferConfigurationHint {
            get {
                return ResourceManager.GetString("StopTransferConfigurationHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на процедура передачи запущена и выполняется, остановите процедуру..
        /// </summary>
        internal static string TaskIsWork {
            get {
                return ResourceManager.GetString("TaskIsWork", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ТЕСТ ПОДКЛЮЧЕНИЯ К БАЗЕ ДАННЫХ.
        /// </summary>
        internal static string TestConnectToDataBase {
            get {
                return ResourceManager.GetString("TestConnectToDataBase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на После ввода параметров подключения необходимо выполнить проверку правильности введённой информации с помощью теста подключения..
        /// </summary>
        internal static string TestConnectToDataBaseHint {
            get {
                return ResourceManager.GetString("TestConnectToDataBaseHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выкл.
        /// </summary>
        internal static string TurnOff {
            get {
                return ResourceManager.GetString("TurnOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на обновлены в БД.
        /// </summary>
        internal static string Updated {
            get {
                return ResourceManager.GetString("Updated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нет значений ValueTypes для {0} канала счетчика {1}..
        /// </summary>
        internal static string ValuesImportDataEnd {
            get {
                return ResourceManager.GetString("ValuesImportDataEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Найдено {0} значения ValueTypes для {1} канала счетчика {2}..
        /// </summary>
        internal static string ValuesImportDataProfiles {
            get {
                return ResourceManager.GetString("ValuesImportDataProfiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка добавления ValueTypes [{0}] в БД..
        /// </summary>
        internal static string ValuesInsertResultError {
            get {
                return ResourceManager.GetString("ValuesInsertResultError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Количество (ValueTypes [{0}]) внесенных в БД значений {1}..
        /// </summary>
        internal static string ValuesInsertResultOk {
            get {
                return ResourceManager.GetString("ValuesInsertResultOk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Новых значений ValueTypes [{0}] нет а БД..
        /// </summary>
        internal static string ValuesNewAbsent {
            get {
                return ResourceManager.GetString("ValuesNewAbsent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка добавления ValueTypes [{0}] в БД PROFILESDATA.
        /// </summary>
        internal static string ValuesProfilesInsertResultError {
            get {
                return ResourceManager.GetString("ValuesProfilesInsertResultError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Количество (ValueTypes [{0}]) внесенных в БД значений {1} по каналу {2} счетчика с ID объекта {3}..
        /// </summary>
        internal static string ValuesProfilesInsertResultOk {
            get {
                return ResourceManager.GetString("ValuesProfilesInsertResultOk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Новых значений ValueTypes [{0}] по {2} каналу счетчика с ID объекта {1} нет а БД.
        ///Дата {3}..
        /// </summary>
        internal static string ValuesProfilesNewAbsent {
            get {
                return ResourceManager.GetString("ValuesProfilesNewAbsent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Неизвестная версия библиотеки каналов, спросить поддержку ставите версию или нет?.
        /// </summary>
        internal static string VersionError {
            get {
                return ResourceManager.GetString("VersionError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Версия {0} библиотеки каналов.
        ///Выявлен комментарий.
        ///{1} библиотеки каналов не поддерживается.
        ///Обратитесь в поддержку для переустановки версии приложения..
        /// </summary>
        internal static string VersionNotSupport {
            get {
                return ResourceManager.GetString("VersionNotSupport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ПОВЫШЕНИЕ УРОВНЯ ПРАВ.
        /// </summary>
        internal static string WarningText {
            get {
                return ResourceManager.GetString("WarningText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ОБРАБАТЫВАЕТСЯ КОНЦЕНТРАТОР.
        /// </summary>
        internal static string WorkingConcentrator {
            get {
                return ResourceManager.GetString("WorkingConcentrator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ОБРАБАТЫВАЕТСЯ УСТРОЙСТВО.
        /// </summary>
        internal static string WorkingDevice {
            get {
                return ResourceManager.GetString("WorkingDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ЗАПИСЬ В ТАБЛИЦЫ Mobile.
        /// </summary>
        internal static string WriteConcentrator {
            get {
                return ResourceManager.GetString("WriteConcentrator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ЗАПИСЬ ЗНАЧЕНИЙ ТАРИФОВ В ДАННЫЕ ORACLE.
        /// </summary>
        internal static string WriteToOracle {
            get {
                return ResourceManager.GetString("WriteToOracle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В ходе записи в JSON-объект произошла какая-то ошибка, запись не удалась..
        /// </summary>
        internal static string WriteToOracleError {
            get {
                return ResourceManager.GetString("WriteToOracleError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В ходе процедуры записи тарифных значений JSON-объект записан успешно..
        /// </summary>
        internal static string WriteToOracleOk {
            get {
                return ResourceManager.GetString("WriteToOracleOk", resourceCulture);
            }
        }
    }
}
