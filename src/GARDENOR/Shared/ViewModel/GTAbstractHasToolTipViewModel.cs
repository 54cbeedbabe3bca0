/*
 * Keeps a per-instance tooltip object of type T in step with the view model's public property
 * values. Each property's name and its current value as text go to the tooltip's GenerateTooltip
 * along with a global flag. InitToolTips records that flag and fills every property's tooltip on a
 * background task, while GenerateToolTips refreshes the one property named by a PropertyChanged
 * event.
 */
using System;
using GARDENOR.ViewModel;
using System.ComponentModel;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;

namespace GARDENOR.Shared.ViewModel
{
    [PostSharp.Patterns.Model.NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public abstract class GTAbstractHasToolTipViewModel<T> : GTGenericProjectAdminViewModel, IGTHasToolTip
        where T : GTAbstractToolTipViewModel
    {
        T _toolTips;
        string _changedProperty;
        bool _isGlobal;

        /// <summary>
        /// Each view model holds its own tooltip view model.
        /// </summary>
        protected GTAbstractHasToolTipViewModel()
        {
            // CreateInstance<T> needs a public parameterless constructor on T, which the
            // constraint does not require, so a T without one makes construction throw.
            _toolTips = Activator.CreateInstance<T>();
        }

        public T ToolTips
        {
            get { return _toolTips; }
            set { SetProperty(ref _toolTips, value); }
        }

        public GTAdminParameterToolTip GetToolTip(string parameterName)
        {
            return ToolTips.GetToolTip(parameterName);
        }


        protected void GenerateToolTips(object sender, PropertyChangedEventArgs e)
        {
            // Replacing ToolTips raises a change for ToolTips itself, and that property gets no
            // tooltip here.
            if (e.PropertyName == nameof(ToolTips))
                return;
            try
            {
                // If the name is not a public property of the runtime type, or its value is null,
                // null is passed as the value.
                ToolTips.GenerateTooltip(e.PropertyName, GetType().GetProperty(e.PropertyName)?.GetValue(this)?.ToString(), _isGlobal);
            }
            catch
            {

            }
        }

        protected void InitToolTips(bool isGlobal)
        {
            _isGlobal = isGlobal;
            // The task is started but not awaited, so InitToolTips returns before any tooltip is
            // filled.
            Task task = new Task(() =>
            {
                // This includes inherited properties and ToolTips itself, unlike the change
                // handler.
                PropertyInfo[] propertyInfo = GetType().GetProperties();                
                foreach (PropertyInfo propertyDescriptor in propertyInfo)
                {
                    try
                    {
                        ToolTips.GenerateTooltip(propertyDescriptor.Name, propertyDescriptor.GetValue(this)?.ToString(), _isGlobal);
                    }
                    catch
                    {

                    }
                }
            });
            task.Start();
        }

        private void Init()
        {
            // This is the same pass as in InitToolTips, but it runs on the calling thread with
            // whatever _isGlobal already holds.
            PropertyInfo[] propertyInfo = GetType().GetProperties();
            foreach (PropertyInfo propertyDescriptor in propertyInfo)
            {
                try
                {
                    ToolTips.GenerateTooltip(propertyDescriptor.Name, propertyDescriptor.GetValue(this)?.ToString(), _isGlobal);
                }
                catch
                {

                }
            }
        }

        private void RemoveToolTipHandler()
        {
            WeakEventManager<GTAbstractHasToolTipViewModel<T>, PropertyChangedEventArgs>.RemoveHandler(this, "PropertyChanged", GenerateToolTips);
        }
    }
}
