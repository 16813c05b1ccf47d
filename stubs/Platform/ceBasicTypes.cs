// Заглушка платформы (stand-in): базовые типы оболочки ceBasicTypes, только члены, которые вызывает модуль.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ceBasicTypes
{
    public enum BaseState { OK, Ok, Warning, Fail, Error, ErrorControl, ErrorCritical, Prohibition }

    public enum UserType { Administrator, Operator, Watcher }

    public enum EPhysTypes { NoParameters, ТипКода, EP_ACTIVE_PLUS, EP_ACTIVE_MINUS, EP_REACTIVE_PLUS, EP_REACTIVE_MINUS }

    public enum EDictionaryValueStates { Null, Correct, Raw, Abs, Suspicious, Overflow, Ошибочен }

    public enum Levelsstructure { LEVST_DEVCHAN, LEVST_JOIN }

    public enum ViewPlatform { Desktop }

    public class MeteringUnitsSelectListEventArgs : EventArgs { }

    [AttributeUsage(AttributeTargets.Property)]
    public class NeedSaveAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class LicenceIdAttribute : Attribute
    {
        public LicenceIdAttribute(int id) { Id = id; }
        public int Id { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ParentTypesInfoAttribute : Attribute
    {
        public ParentTypesInfoAttribute(Type[] types) { Types = types; }
        public Type[] Types { get; }
    }

    public static class Common
    {
        public static string GetExceptionDescription(Exception e)
        {
            var descr = e.GetType().Name + ": " + e.Message;
            return e.InnerException == null ? descr : descr + " -> " + GetExceptionDescription(e.InnerException);
        }
    }

    public class StateArgs : EventArgs
    {
        public StateArgs(string stateName, BaseState state) { StateName = stateName; State = state; }
        public string StateName { get; }
        public BaseState State { get; }
    }

    public interface IShell
    {
        void WriteToLog(string logMess, string objectName, string logData, BaseState state, string userName);
        void ShowWaitForm();
        void SetWaitFormCaption(string caption);
        void SetWaitFormDescription(string description);
        void CloseWaitForm();
    }

    public interface IVisualObjectView { }

    public class MenuItemExt
    {
        public MenuItemExt(string caption, string hint, Bitmap image16, Bitmap image32, object tag)
        {
            Caption = caption; Hint = hint; Image16 = image16;
            Enabled = true; Visible = true;
        }
        public string Caption { get; }
        public string Hint { get; }
        public Bitmap Image16 { get; }
        public bool BeginGroup { get; set; }
        public bool Enabled { get; set; }
        public bool Visible { get; set; }
    }

    public class MenuItemCheckExt : MenuItemExt
    {
        public MenuItemCheckExt(string caption, string hint, Bitmap image16, Bitmap image32, object tag, bool isChecked)
            : base(caption, hint, image16, image32, tag) { Checked = isChecked; }
        public bool Checked { get; set; }
    }

    public class MenuItemDateEditExt : MenuItemExt
    {
        public MenuItemDateEditExt(string caption, string hint, Bitmap image16, Bitmap image32, object tag, object editValue)
            : base(caption, hint, image16, image32, tag) { EditValue = editValue; }
        public object EditValue { get; set; }
    }

    /// <summary>Узел дерева оболочки с представлением и меню панели задач</summary>
    public abstract class VisualObject<TView> where TView : IVisualObjectView
    {
        protected readonly TView _view;
        protected string _objectName;
        protected readonly List<MenuItemExt> _panelMenuItems = new List<MenuItemExt>();

        protected VisualObject(TView view, IShell shellObject) { _view = view; }

        /// <summary>Источник данных, под которым висит узел</summary>
        public ceDataSource.Model.DataSource DataSource { get; set; }

        public string ObjectName => _objectName;
        public IList<MenuItemExt> PanelMenuItems => _panelMenuItems;

        public event EventHandler<StateArgs> ChangeState;
        public event EventHandler<int> ChangePanelMenuItem;

        protected void InvokeOnChangeState(string stateName, BaseState state) =>
            ChangeState?.Invoke(this, new StateArgs(stateName, state));

        protected void InvokeOnChangePanelMenuItem(int index) => ChangePanelMenuItem?.Invoke(this, index);

        public abstract StateArgs GetCurrentSate();
        public virtual void PanelMenuItemClick(MenuItemExt menuItem) { }
        public virtual void OnActivateView() { }
        public virtual void OnDeactivateView() { }
    }
}

namespace ceGroupModules.Model
{
    /// <summary>Заглушка: узел группы модулей (нужен только как тип родителя)</summary>
    public class GroupModules { }
}

namespace ceData.Engine
{
    public static class DataEngineFunctions
    {
        public static TimeSpan GetUtcOffSet() => TimeZoneInfo.Local.GetUtcOffset(DateTime.Now);
    }
}
