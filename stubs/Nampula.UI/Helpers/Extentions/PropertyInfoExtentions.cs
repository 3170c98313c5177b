// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
using System.Reflection;
using DevExpress.Data;

namespace Nampula.UI.Helpers.Extentions
{
    public static class PropertyInfoExtentions
    {
        /// <summary>
        /// Sets the property, converting the value to its type; an empty value gives the type's default.
        /// </summary>
        public static void SetPropertyValue(this PropertyInfo property, object target, object value) =>
            property.SetValue(target, RowSource.ConvertTo(value, property.PropertyType));
    }
}
