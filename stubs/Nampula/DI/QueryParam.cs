// Stand-in for Nampula.DI (the add-on framework's data layer, not served): a column equal to a
// value (or null) in a query.
namespace Nampula.DI
{
    public class QueryParam
    {
        public QueryParam(TableAdapterField field, object value)
        {
            Field = field;
            Value = value;
        }

        public TableAdapterField Field { get; }

        public object Value { get; }
    }
}
