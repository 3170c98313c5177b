// Stand-in for the DevExpress WinForms controls (not served here): a thin replacement on System.Windows.Forms.
using System;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid
{
    /// <summary>
    /// Colours a cell (or its row) whose value meets the condition.
    /// </summary>
    public class StyleFormatCondition
    {
        public StyleFormatCondition()
        {
        }

        public StyleFormatCondition(FormatConditionEnum condition, GridColumn column, object tag, object value1)
        {
            Condition = condition;
            Column = column;
            Tag = tag;
            Value1 = value1;
        }

        public StyleFormatCondition(FormatConditionEnum condition, GridColumn column, object tag, object value1, object value2, bool applyToRow)
            : this(condition, column, tag, value1)
        {
            Value2 = value2;
            ApplyToRow = applyToRow;
        }

        public FormatConditionEnum Condition { get; set; }
        public GridColumn Column { get; set; }
        public object Value1 { get; set; }
        public object Value2 { get; set; }
        public bool ApplyToRow { get; set; }
        public object Tag { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public bool Meets(object value)
        {
            var compared1 = Compare(value, Value1);
            switch (Condition)
            {
                case FormatConditionEnum.Equal: return compared1 == 0;
                case FormatConditionEnum.NotEqual: return compared1 != 0;
                case FormatConditionEnum.Less: return compared1 < 0;
                case FormatConditionEnum.Greater: return compared1 > 0;
                case FormatConditionEnum.LessOrEqual: return compared1 <= 0;
                case FormatConditionEnum.GreaterOrEqual: return compared1 >= 0;
                case FormatConditionEnum.Between: return compared1 >= 0 && Compare(value, Value2) <= 0;
                case FormatConditionEnum.NotBetween: return compared1 < 0 || Compare(value, Value2) > 0;
                // Every other condition, including Expression, never matches in this stub, unlike
                // DevExpress, which evaluates an expression condition.
                default: return false;
            }
        }

        private static int Compare(object value, object other)
        {
            if (value == null || other == null) return Equals(value, other) ? 0 : value == null ? -1 : 1;
            try
            {
                var converted = Convert.ChangeType(other, value.GetType());
                return value is IComparable comparable ? comparable.CompareTo(converted) : Equals(value, converted) ? 0 : 1;
            }
            catch (Exception)
            {
                return string.CompareOrdinal(value.ToString(), other.ToString());
            }
        }
    }
}
