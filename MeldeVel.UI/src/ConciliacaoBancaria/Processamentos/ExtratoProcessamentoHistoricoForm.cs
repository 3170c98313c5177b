/*
 * Shows the processing history of bank statements in a grid with a close button. The caller fills
 * it through ExibirTodosOsExtratosProcessamentoHistorico. That method defines the columns, fetches
 * history records from the injected repository using the given filter, and binds them to the grid.
 */
using DevExpress.XtraEditors.Repository;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using System;

namespace MeldeVel.UI.ConciliacaoBancaria.Processamentos
{
    public partial class ExtratoProcessamentoHistoricoForm : Form
    {
        private readonly ITodosOsProcessamentoExtratoHistorico _todosOsProcessamentoExtratoHistorico;

        /// <summary>
        /// InitializeComponent runs first so the grid and view exist before any other member
        /// touches them.
        /// </summary>
        public ExtratoProcessamentoHistoricoForm(ITodosOsProcessamentoExtratoHistorico todosOsProcessamentoExtratoHistorico)
        {
            InitializeComponent();

            _todosOsProcessamentoExtratoHistorico = todosOsProcessamentoExtratoHistorico;
        }

        private void AoClicarEmFechar(object sender, EventArgs e)
        {
            try
            {
                DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
        }

        /// <summary>
        /// Columns are declared against ExtratoProcessamentoHistorico properties. The returned JSON
        /// column is then looked up by its property name and given a memo editor so it can show
        /// multi-line text.
        /// </summary>
        public void FormatarGridExtratoProcessamentoHistorico()
        {
            viewExtratoProcessamentoHistorico
               .DefinirColunasCom<ExtratoProcessamentoHistorico>()
               .IncluirCampo(e => e.ExtratoId, headerText: "N°")
               .IncluirCampo(e => e.DataHora, "Data").ComoDataHora()
               .IncluirCampo(e => e.UsuarioProcesso, "Usuário")
               .IncluirCampo(e => e.Mensagem, "Mensagem")
               .IncluirCampo(e => e.JsonRetorno, "Json de Retorno");

            var colunaJson = viewExtratoProcessamentoHistorico.Columns[nameof(ExtratoProcessamentoHistorico.JsonRetorno)];

            colunaJson.ColumnEdit = new RepositoryItemMemoEdit();

            colunaJson.AtribuirTamanhoMaximo();
            colunaJson.PermitirCopiar();
        }

        public void ExibirTodosOsExtratosProcessamentoHistorico(FiltraExtratoProcessamentoHistorico filtro)
        {
            // Formatting comes before binding and BestFitColumns after it, so column widths are
            // sized to the loaded rows.
            FormatarGridExtratoProcessamentoHistorico();

            var lista = _todosOsProcessamentoExtratoHistorico.ObterPor(filtro);

            gridExtratoProcessamentoHistorico.DataSource = lista;
            viewExtratoProcessamentoHistorico.BestFitColumns();
        }
    }
}
