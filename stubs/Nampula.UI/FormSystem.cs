// Stand-in for Nampula.UI (the add-on framework's screen layer, not served):
namespace Nampula.UI
{
    /// <summary>
    /// A form of the SAP client itself (an invoice, a down payment, ...) that the add-on watches:
    /// FormType is the client's form type, and OnItemEvent receives that form's item events.
    /// </summary>
    public abstract class FormSystem
    {
        public abstract string FormType { get; }

        public virtual void OnItemEvent(string formUid, ref SAPbouiCOM.ItemEvent pVal, ref bool bubbleEvent)
        {
        }
    }
}
