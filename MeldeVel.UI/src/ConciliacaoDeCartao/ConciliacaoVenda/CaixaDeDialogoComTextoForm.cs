using System.Windows.Forms;

namespace MeldeVel.UI.ConciliacaoDeCartao.ConciliacaoVenda
{
    /// <summary>
    /// A text with the buttons of its kind. A warning with cancel (AvisoComCancelar) has "Cancelar",
    /// which answers No (go on with the cancelling the text asks about), and "Voltar", which answers
    /// Cancel.
    /// </summary>
    public class CaixaDeDialogoComTextoForm : Nampula.UI.Form
    {
        public CaixaDeDialogoComTextoForm(CaixaDeDialogo.CaixaDeDialogoTipo tipo, string texto)
        {
            Text = "Aviso";
            ClientSize = new System.Drawing.Size(420, 130);
            FormBorderStyle = FormBorderStyle.FixedDialog;

            var mensagem = new System.Windows.Forms.Label { Text = texto };
            mensagem.SetBounds(12, 12, 396, 70);
            var cancelar = new System.Windows.Forms.Button { Text = "Cancelar", DialogResult = DialogResult.No };
            cancelar.SetBounds(236, 94, 84, 26);
            var voltar = new System.Windows.Forms.Button { Text = "Voltar", DialogResult = DialogResult.Cancel };
            voltar.SetBounds(324, 94, 84, 26);
            Controls.AddRange(new System.Windows.Forms.Control[] { mensagem, cancelar, voltar });
            CancelButton = voltar;
        }
    }
}
