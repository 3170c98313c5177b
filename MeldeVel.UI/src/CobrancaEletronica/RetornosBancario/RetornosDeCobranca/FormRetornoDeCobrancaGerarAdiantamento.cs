/*
 * Wraps the divergence list in a closed-installment dialog with row checkboxes and two confirming
 * buttons that both close with OK, so the caller tells them apart only by GerarAdiantamento and
 * the two lists that Definir fills. Cancel never runs Definir, which leaves GerarAdiantamento
 * false and both lists empty.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using DevExpress.XtraGrid.Views.Grid;
using Nampula.UI.Helpers.Extentions;

namespace MeldeVel.UI.CobrancaEletronica.RetornosBancario.RetornosDeCobranca
{
    /// <summary>
    /// Shows the occurrences whose installment was already closed; the user ticks those that get
    /// an advance for the customer. "Gerar Adiantamento" and "Não Gerar" both confirm, Cancel stops.
    /// </summary>
    public class FormRetornoDeCobrancaGerarAdiantamento : FormRetornoDeCobrancaTituloComDivergenciaProcessamento
    {
        /// <summary>
        /// Kept whole so Definir can take the unticked rows as its complement.
        /// </summary>
        private readonly List<RetornoCobrancaOcorrencia> _ocorrencias;

        public bool GerarAdiantamento { get; private set; }

        public List<RetornoCobrancaOcorrencia> DocumentosSelecionados { get; private set; } = new();

        public List<RetornoCobrancaOcorrencia> DocumentosNaoSelecionados { get; private set; } = new();

        public FormRetornoDeCobrancaGerarAdiantamento(List<RetornoCobrancaOcorrencia> ocorrencias)
            : base(ocorrencias, "Parcelas Fechadas: Gerar Adiantamento para o Cliente", "Gerar Adiantamento")
        {
            _ocorrencias = ocorrencias;
            ViewOcorrencias.OptionsSelection.MultiSelect = true;
            ViewOcorrencias.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CheckBoxRowSelect;
            BotaoOk.Click += (sender, e) => Definir(true);
            var naoGerar = new Nampula.UI.Button { Text = "Não Gerar", DialogResult = DialogResult.OK };
            naoGerar.Click += (sender, e) => Definir(false);
            // The parent is the base form's button panel, so Não Gerar appears after Cancelar.
            BotaoOk.Parent.Controls.Add(naoGerar);
        }

        private void Definir(bool gerarAdiantamento)
        {
            GerarAdiantamento = gerarAdiantamento;
            // Example: with three occurrences and one ticked, Gerar gives one selected and two not
            // selected, while Não Gerar gives none selected and all three not selected.
            DocumentosSelecionados = gerarAdiantamento ? ViewOcorrencias.GetRowsSelected<RetornoCobrancaOcorrencia>() : new List<RetornoCobrancaOcorrencia>();
            // Except compares by default equality and returns distinct items, so an occurrence
            // listed twice appears here once.
            DocumentosNaoSelecionados = _ocorrencias.Except(DocumentosSelecionados).ToList();
        }
    }
}
