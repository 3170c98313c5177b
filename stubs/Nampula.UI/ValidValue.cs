// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
namespace Nampula.UI
{
    /// <summary>
    /// One entry of a combo: the value kept and the description shown.
    /// </summary>
    public class ValidValue
    {
        public ValidValue(object value, string description)
        {
            Value = value;
            Description = description;
        }

        public object Value { get; }
        public string Description { get; }

        public override string ToString() => Value + " - " + Description;
    }
}
