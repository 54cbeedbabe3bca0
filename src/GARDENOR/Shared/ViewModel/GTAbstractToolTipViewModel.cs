using System.Collections.Generic;
using System.Linq;
using GARDENOR.ViewModel;
using PostSharp.Patterns.Model;
using Shared.Extensions;
using Shared.i18n;
using Shared.ViewModel;

namespace GARDENOR.Shared.ViewModel
{
    [NotifyPropertyChanged(ExcludeExplicitProperties = true)]
    public abstract class GTAbstractToolTipViewModel : GTBindableBaseNoValidation
    {
        /// <summary>
        /// Maps each tooltip property name to its translation entry; GenerateGroup looks it up and
        /// uses TblPropertyName to read the default from the source record.
        /// </summary>
        protected readonly Dictionary<string, GTTranslationObj> ParameterTranslation;

        /// <summary>
        /// One tip for each setting (each GTAdminParameterToolTip property), and the translation
        /// of each parameter: its name, read from the record's property of the same name.
        /// </summary>
        protected GTAbstractToolTipViewModel()
        {
            ParameterTranslation = new Dictionary<string, GTTranslationObj>();
            // Uses the runtime type, so derived properties are found; only writable properties of
            // exactly GTAdminParameterToolTip are matched. Because this runs in the base
            // constructor, it replaces any value a derived initializer set.
            foreach (var property in GetType().GetProperties().Where(x => x.PropertyType == typeof(GTAdminParameterToolTip) && x.CanWrite))
            {
                property.SetValue(this, new GTAdminParameterToolTip());
                ParameterTranslation[property.Name] = new GTTranslationObj(property.Name, property.Name);
            }
        }

        internal abstract void GenerateTooltip(string propertyName,
            string projectValue,
            bool isGlobal);

        internal abstract GTAdminParameterToolTip GetToolTip(string propertyName);

        protected void GenerateGlobal(GTAdminParameterToolTip tooltip,
            string propertyName,
            string projectValue,
            object source)
        {
            GenerateGroup(tooltip, propertyName, projectValue, source, true);
        }

        protected void GenerateGroup(GTAdminParameterToolTip tooltip,
            string propertyName,
            string projectValue,
            object source,
            bool isGlobal)
        {
            // A missing key leaves p null, which blanks the parameter, value and default of the
            // tooltip.
            ParameterTranslation.TryGetValue(propertyName, out var p);
            if (p == null)
            {
                tooltip.SetParameter(string.Empty);
                tooltip.SetValue(string.Empty, string.Empty);
                tooltip.SetDefaultValue(string.Empty,
                    string.Empty);
            }
            else
            {
                tooltip.SetParameter(p.PropertyName);
                // The chosen value and its label are shown only when a project value exists;
                // otherwise both are cleared.
                if (!projectValue.IsEmpty())
                    tooltip.SetValue(GTLangUtil.GetTranslation("Tooltip_Group_Choosed"),
                        projectValue);
                else
                    tooltip.SetValue(string.Empty, string.Empty);

                if (source != null)
                {
                    // Reads the record property named by TblPropertyName; a missing property or a
                    // null value gives an empty default.
                    var defaultValue = source.GetType()
                                            .GetProperty(p.TblPropertyName)
                                            ?.GetValue(source)
                                            ?.ToString()
                                       ?? string.Empty;
                    // The label key depends on isGlobal: true gives "Tooltip_DefaultValue", false
                    // gives "Tooltip_Global".
                    tooltip.SetDefaultValue(isGlobal ? GTLangUtil.GetTranslation("Tooltip_DefaultValue") : GTLangUtil.GetTranslation("Tooltip_Global"),
                        defaultValue);
                }
            }
        }

        protected static GTAdminParameterToolTip GetToolTip(object obj,
            string propertyName)
        {
            // Any exception, including one thrown for a null obj, makes the method return null. A
            // missing property or a value that is not a GTAdminParameterToolTip also gives null.
            try
            {
                return obj.GetType()
                        .GetProperty(propertyName)
                        ?.GetValue(obj) as
                    GTAdminParameterToolTip;
            }
            catch
            {
                return null;
            }
        }
    }

    public class GTTranslationObj
    {
        public GTTranslationObj(string propertyName,
            string tblPropertyName)
        {
            PropertyName = propertyName;
            TblPropertyName = tblPropertyName;
        }

        public string PropertyName { get; private set; }

        public string TblPropertyName { get; private set; }
    }
}
