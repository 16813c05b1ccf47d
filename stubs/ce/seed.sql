-- Заглушка (stand-in) БД платформы: справочники, которые ищет модуль (схема строится по модели, EnsureCreated).
insert into "RefDeviceStates" ("Symbol") values ('DEVSTATE_ON'), ('DEVSTATE_OFF');
insert into "RefMeterPlugSources" ("Symbol") values ('PLUGSRC_IMPORT'), ('PLUGSRC_MANUAL');
insert into "RefGetMethods" ("Symbol") values ('GETMET_IMPORT'), ('GETMET_MANUAL');
insert into "RefConnectStatus" ("Symbol") values ('CONSTATUS_OK'), ('CONSTATUS_ERROR');
insert into "RefComStrategies" default values;
insert into "RefComStrategies" default values;
insert into "RefWriteStates" ("Symbol") values ('WRSTATE_WAIT'), ('WRSTATE_OK');

-- типы устройств: имена из CDeviceTypes
insert into "RefDeviceTypes" ("Name", "Library") values
    ('УСПД164-01', 'USPD164.dll'), ('УСПД 164-01M (до 3.8b)', 'USPD164.dll'), ('УСПД 164-01M (3.8b2 и выше)', 'USPD164.dll'),
    ('УСПД CE805', null), ('УСПД CE805M', null), ('УСПД 164-01Б-2', 'USPD164.dll'),
    ('CE102M', null), ('CE102', 'CE102.dll'), ('CE201', null), ('CE205', null),
    ('CE208 (DLT645)', null), ('CE208 (SMP)', null), ('CE208 (IEC61107)', null),
    ('CE300', null), ('CE301', 'CE30x.dll'), ('CE302', null), ('CE303', 'CE30x.dll'), ('CE304', null), ('CE305', null), ('CE306', null),
    ('CE308 (DLP)', null), ('CE308 (SMP)', null), ('CE308 (IEC61107)', null), ('УСПД СЕ805', null),
    ('ЦЭ6822 версия 6', null), ('ЦЭ6850M', 'TSE6850.dll'), ('ЦЭ6850', 'TSE6850.dll'), ('DTSD546', null), ('Сч. ЭЭ с имп. вых.', null);

-- состояния значений: имена EDictionaryValueStates (Null - состояние не определено, не заносится)
insert into "RefValueStates" ("Symbol") values ('Correct'), ('Raw'), ('Abs'), ('Suspicious'), ('Overflow');

insert into "RefTariffs" ("Symbol") values ('T1'), ('T2'), ('T3'), ('T4');

insert into "Captions" ("Text") values ('Понедельник'), ('Вторник'), ('Среда'), ('Четверг'), ('Пятница'), ('Суббота'), ('Воскресенье');
insert into "RefWeekDays" ("CaptionId") select "CaptionId" from "Captions" order by "CaptionId";

-- свойства итоговых значений и профилей
insert into "RefProperties" ("Symbol", "IsProfile") values
    ('EP_ACTIVE_PLUS', false), ('EP_ACTIVE_MINUS', false), ('EP_REACTIVE_PLUS', false), ('EP_REACTIVE_MINUS', false),
    ('EP_ACTIVE_PLUS', true), ('EP_ACTIVE_MINUS', true), ('EP_REACTIVE_PLUS', true), ('EP_REACTIVE_MINUS', true);
