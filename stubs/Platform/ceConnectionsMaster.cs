// Заглушка (stand-in) мастера подключений платформы ceConnectionsMaster.
// SetMeterDefaultCollectionParameters не меняет ничего, что видит модуль: параметры сбора принадлежат платформе.
using ceBasicTypes;
using ceData.Context;

namespace ceConnectionsMaster
{
    public static class ceConnectionsMaster
    {
        /// <summary>Добавляет com-объекту расписание опроса по умолчанию</summary>
        public static void SetComObjectDefaultComSchedules(ceDataContext context, ComObject comObject, ref ComSchedule comSchedule)
        {
            comSchedule = new ComSchedule { ComObject = comObject };
            context.ComSchedules.InsertOnSubmit(comSchedule);
        }

        public static void SetMeterDefaultCollectionParameters(ceDataContext context, Meter meter, ViewPlatform viewPlatform) { }

        /// <summary>
        /// Отдаёт тип устройства и библиотеку протокола счётчика; параметры принадлежат драйверу протокола, которого здесь нет, и остаются пустыми
        /// </summary>
        public static void SetMeterDefaultProtocolLibraryParameters(ceDataContext context, Meter meter, int index, string name, string description,
            ref RefDeviceType deviceType, ref string library, ref byte[] parameters, ViewPlatform viewPlatform)
        {
            deviceType = meter.RefDeviceType;
            library = meter.RefDeviceType.Library;
            parameters = new byte[0];
        }
    }
}
