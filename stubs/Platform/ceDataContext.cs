// Заглушка (stand-in) контекста БД платформы ceData.Context над EF Core/PostgreSQL (БД "ce").
// Сущности несут только те члены, которые читает и пишет модуль; схема строится по модели (EnsureCreated).
using System;
using System.Collections.Generic;
using Devart.Data.Linq;
using Microsoft.EntityFrameworkCore;

namespace ceData.Context
{
    public class RefDeviceState { public int DeviceStateId { get; set; } public string Symbol { get; set; } }
    public class RefMeterPlugSource { public int MeterPlugSourceId { get; set; } public string Symbol { get; set; } }
    public class RefGetMethod { public int GetMethodId { get; set; } public string Symbol { get; set; } }
    public class RefConnectStatus { public int ConnectStatusId { get; set; } public string Symbol { get; set; } }
    public class RefComStrategy { public int StrategyId { get; set; } }
    public class RefWriteState { public int WriteStateId { get; set; } public string Symbol { get; set; } }
    public class RefDeviceType { public int DeviceTypeId { get; set; } public string Name { get; set; } public string Library { get; set; } }
    public class RefValueState { public int StateId { get; set; } public string Symbol { get; set; } }
    public class RefTariff { public int TariffId { get; set; } public string Symbol { get; set; } }
    public class RefWeekDay { public int WeekDayId { get; set; } public int CaptionId { get; set; } }
    public class Caption { public int CaptionId { get; set; } public string Text { get; set; } }

    /// <summary>Свойство (вид значения): для итоговых значений или для профилей</summary>
    public class RefProperty { public int PropertyId { get; set; } public string Symbol { get; set; } public bool IsProfile { get; set; } }

    public class Groups { public int GroupId { get; set; } public string Name { get; set; } public string Description { get; set; } }

    public class ComObject
    {
        public int ComObjectId { get; set; }
        public string Name { get; set; }
        public short TimeZone { get; set; }
        public float MaxTimeDifference { get; set; }
        public int StrategyId { get; set; }
    }

    public class ComSchedule { public int ComScheduleId { get; set; } public ComObject ComObject { get; set; } }

    public class Customer
    {
        public int CustomerId { get; set; }
        public string Number { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
    }

    public class Meter
    {
        public int MeterId { get; set; }
        public string SerialNumber { get; set; }
        public int CurTrRatio { get; set; }
        public int VolTrRatio { get; set; }
        public string ComAddress { get; set; }
        public string AccessPassword { get; set; }
        public bool AccessIsWrite { get; set; }
        public bool IsAlarmActive { get; set; }
        public int DeviceTypeId { get; set; }
        public RefDeviceType RefDeviceType { get; set; }
        public int DeviceStateId { get; set; }
        public int MeterPlugSourceId { get; set; }
        public int? ComObjectId { get; set; }
        public int? CustomerId { get; set; }
        public int? GroupThreeId { get; set; }
    }

    public class Concentrator
    {
        public int ConcentratorId { get; set; }
        public string SerialNumber { get; set; }
        public string Name { get; set; }
        public int DirectToMeter { get; set; }
        public string ComAddress { get; set; }
        public string UserName { get; set; }
        public string UserPassword { get; set; }
        public bool ImportConfig { get; set; }
        public bool IsAlarmActive { get; set; }
        public bool IsAutoSync { get; set; }
        public int? ComObjectId { get; set; }
        public int DeviceStateId { get; set; }
        public int? DeviceTypeId { get; set; }
    }

    public class Concentrators_Meters { public int ConcentratorId { get; set; } public int MeterId { get; set; } public bool IsCurrent { get; set; } }

    public class Connections
    {
        public int ConnectionId { get; set; }
        public string Name { get; set; }
        public int DeviceStateId { get; set; }
        public int ConnectStatusId { get; set; }
        public string Library { get; set; }
        public Binary Parameter { get; set; }
        public DateTime PlugDate { get; set; }
    }

    public class Connections_Concentrators { public int ConnectionId { get; set; } public int ConcentratorId { get; set; } public byte Priority { get; set; } }

    public class BalanceGroup { public int BalanceGroupId { get; set; } public string Name { get; set; } }
    public class BalanceGroups_Meters { public int BalanceGroupId { get; set; } public int MeterId { get; set; } public bool IsOut { get; set; } }

    public class TariffsSchedule
    {
        public int TariffsScheduleId { get; set; }
        public string Name { get; set; }
        public ICollection<TariffsSeason> TariffsSeasons { get; set; } = new List<TariffsSeason>();
    }

    public class TariffsSeason { public int TariffsSeasonId { get; set; } public string Name { get; set; } public DateTime StartDT { get; set; } }
    public class TariffsDaysGraphic { public int TariffsDaysGraphicId { get; set; } public string Name { get; set; } }

    public class TariffsTimeOfUse
    {
        public int TariffsTimeOfUseId { get; set; }
        public int TariffsDaysGraphicId { get; set; }
        public int TariffId { get; set; }
        public DateTime StartDT { get; set; }
    }

    public class TariffsWeeksGraphic
    {
        public int TariffsWeeksGraphicId { get; set; }
        public string Name { get; set; }
        public int TariffsDaysGraphicId { get; set; }
        public int WeekDayId { get; set; }
        public int TariffsSeasonId { get; set; }
    }

    public class MeterTariffSchedule { public int MeterId { get; set; } public int TariffsScheduleId { get; set; } public int WriteStateId { get; set; } }

    public class Value
    {
        public int MeterId { get; set; }
        public DateTime DT { get; set; }
        public int PropertyId { get; set; }
        public int TariffId { get; set; }
        public short TimeZone { get; set; }
        public int StateId { get; set; }
        public double Val { get; set; }
        public int GetMethodId { get; set; }
    }

    public class ValueProfile
    {
        public int MeterId { get; set; }
        public DateTime DT { get; set; }
        public int PropertyId { get; set; }
        public short TimeZone { get; set; }
        public int StateId { get; set; }
        public double Val { get; set; }
        public int GetMethodId { get; set; }
    }

    public class ceDataContext : DataContext
    {
        public ceDataContext(string connectionString)
            : base(new DbContextOptionsBuilder().UseNpgsql(connectionString).Options) { }

        public Table<RefDeviceState> RefDeviceStates => T<RefDeviceState>();
        public Table<RefMeterPlugSource> RefMeterPlugSources => T<RefMeterPlugSource>();
        public Table<RefGetMethod> RefGetMethods => T<RefGetMethod>();
        public Table<RefConnectStatus> RefConnectStatus => T<RefConnectStatus>();
        public Table<RefComStrategy> RefComStrategies => T<RefComStrategy>();
        public Table<RefWriteState> RefWriteStates => T<RefWriteState>();
        public Table<RefDeviceType> RefDeviceTypes => T<RefDeviceType>();
        public Table<RefValueState> RefValueStates => T<RefValueState>();
        public Table<RefTariff> RefTariffs => T<RefTariff>();
        public Table<RefWeekDay> RefWeekDays => T<RefWeekDay>();
        public Table<Caption> Captions => T<Caption>();
        public Table<RefProperty> RefProperties => T<RefProperty>();
        public Table<Groups> Groups => T<Groups>();
        public Table<ComObject> ComObjects => T<ComObject>();
        public Table<ComSchedule> ComSchedules => T<ComSchedule>();
        public Table<Customer> Customers => T<Customer>();
        public Table<Meter> Meters => T<Meter>();
        public Table<Concentrator> Concentrators => T<Concentrator>();
        public Table<Concentrators_Meters> Concentrators_Meters => T<Concentrators_Meters>();
        public Table<Connections> Connections => T<Connections>();
        public Table<Connections_Concentrators> Connections_Concentrators => T<Connections_Concentrators>();
        public Table<BalanceGroup> BalanceGroups => T<BalanceGroup>();
        public Table<BalanceGroups_Meters> BalanceGroups_Meters => T<BalanceGroups_Meters>();
        public Table<TariffsSchedule> TariffsSchedules => T<TariffsSchedule>();
        public Table<TariffsSeason> TariffsSeasons => T<TariffsSeason>();
        public Table<TariffsDaysGraphic> TariffsDaysGraphics => T<TariffsDaysGraphic>();
        public Table<TariffsTimeOfUse> TariffsTimeOfUses => T<TariffsTimeOfUse>();
        public Table<TariffsWeeksGraphic> TariffsWeeksGraphics => T<TariffsWeeksGraphic>();
        public Table<MeterTariffSchedule> MeterTariffSchedules => T<MeterTariffSchedule>();
        public Table<Value> Values => T<Value>();
        public Table<ValueProfile> ValueProfiles => T<ValueProfile>();

        private Table<TEntity> T<TEntity>() where TEntity : class => new Table<TEntity>(Set<TEntity>());

        protected override void OnModelCreating(ModelBuilder b)
        {
            // таблицы называются так же, как свойства контекста; ключ - первое свойство сущности
            foreach (var property in GetType().GetProperties())
                if (property.PropertyType.IsGenericType && property.PropertyType.GetGenericTypeDefinition() == typeof(Table<>))
                {
                    var entity = property.PropertyType.GetGenericArguments()[0];
                    b.Entity(entity).ToTable(property.Name).HasKey(entity.GetProperties()[0].Name);
                }

            b.Entity<Meter>().HasOne(m => m.RefDeviceType).WithMany().HasForeignKey(m => m.DeviceTypeId);
            b.Entity<TariffsTimeOfUse>().HasOne<RefTariff>().WithMany().HasForeignKey(t => t.TariffId);
            b.Entity<Connections>().Property(p => p.Parameter).HasConversion(v => v.ToArray(), v => new Binary(v));
            b.Entity<Concentrators_Meters>().HasKey(k => new { k.ConcentratorId, k.MeterId });
            b.Entity<Connections_Concentrators>().HasKey(k => new { k.ConnectionId, k.ConcentratorId });
            b.Entity<BalanceGroups_Meters>().HasKey(k => new { k.BalanceGroupId, k.MeterId });
            b.Entity<MeterTariffSchedule>().HasKey(k => new { k.MeterId, k.TariffsScheduleId });
            b.Entity<Value>().HasKey(k => new { k.MeterId, k.PropertyId, k.TariffId, k.DT, k.TimeZone });
            b.Entity<ValueProfile>().HasKey(k => new { k.MeterId, k.PropertyId, k.DT, k.TimeZone });
        }
    }
}
