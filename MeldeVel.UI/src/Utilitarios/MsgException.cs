/*
 * Implements IMsgException by passing the exception to MessageExceptionForm with no owner form.
 */
using Nampula.UI.Helpers;

namespace MeldeVel.UI.Utilitarios
{
    class MsgException : IMsgException
    {
        public void Show(System.Exception exception)
        {
            MessageExceptionForm.Show(exception, (Nampula.UI.Form)null);
        }
    }
}
