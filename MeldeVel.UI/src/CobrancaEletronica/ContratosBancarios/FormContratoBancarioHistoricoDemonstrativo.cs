using System.Windows.Forms;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;

namespace MeldeVel.UI.CobrancaEletronica.ContratosBancarios
{
    /// <summary>
    /// Edits one of the contract's slip texts (the cashier instructions or the statement), which the
    /// slip fills with its fields when it is printed. OK hands the edited text back in
    /// <see cref="Template"/>; Cancel leaves it as it was.
    /// </summary>
    public class FormContratoBancarioHistoricoDemonstrativo : Nampula.UI.Form
    {
        private readonly Nampula.UI.EditMemo _template = new Nampula.UI.EditMemo();

        public string Template => _template.Text;

        public FormContratoBancarioHistoricoDemonstrativo(ContratoBancario contratoBancario, string template)
        {
            Text = $"Contrato {contratoBancario?.Codigo} - {contratoBancario?.Descricao}";
            ClientSize = new System.Drawing.Size(560, 340);

            _template.Text = template ?? "";
            _template.SetBounds(8, 8, 544, 290);
            Controls.Add(_template);

            Botao("OK", 8, DialogResult.OK);
            Botao("Cancelar", 100, DialogResult.Cancel);
        }

        private void Botao(string titulo, int esquerda, DialogResult resultado)
        {
            var botao = new Nampula.UI.Button { Text = titulo };
            botao.SetBounds(esquerda, 306, 86, 24);
            botao.Click += (s, e) => { DialogResult = resultado; Close(); };
            Controls.Add(botao);
        }
    }
}
