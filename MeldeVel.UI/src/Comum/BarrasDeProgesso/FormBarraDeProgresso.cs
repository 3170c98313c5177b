
using System.ComponentModel;
using MeldeVel.UI.CobrancaEletronica.RetornosBancario.RetornosDeCobranca;

namespace MeldeVel.UI.Comum.BarrasDeProgesso
{
    /// <summary>
    /// The progress window that follows a background worker: the return's progress window under the
    /// name the payment screens use.
    /// </summary>
    public class FormBarraDeProgresso : FormProgressoDoRetorno
    {
        public FormBarraDeProgresso(BackgroundWorker worker, int quantidadeDePassos)
            : base(worker, quantidadeDePassos)
        {
        }
    }
}
