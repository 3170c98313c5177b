/*
 * Shows a list of DDAs in a read-only grid, in one of two modes chosen by somenteErros. In confirm
 * mode, rows get check boxes, all rows start selected, and "Vincular" runs Confirmar. Confirmar
 * trims the caller's own list to the checked rows, sets each link contract, and closes with OK. In
 * error mode there is only a close button, so the list is never changed and the result is always
 * Cancel.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI.Helpers.Extentions;

namespace MeldeVel.UI.Pagamentos.Administracoes
{
    /// <summary>
    /// The DDAs found for linking, each with the document it goes to; OK keeps in the list only
    /// the rows left checked. In error mode the DDAs whose link failed are listed with the reason.
    /// </summary>
    public class ConfirmacaoDeVinculoDdaForm : Nampula.UI.Form
    {
        /// <summary>
        /// This is the same List instance the caller passed, so the changes Confirmar makes reach
        /// the caller through its own reference.
        /// </summary>
        private readonly List<Dda> _listaDeDda;
        private readonly GridView _view = new GridView();

        public ConfirmacaoDeVinculoDdaForm(List<Dda> listaDeDda, bool somenteErros, IDetalhesDaEmpresa detalhesDaEmpresa,
            ITodosOsParametrosGerais todosOsParametrosGerais, IUsuarioConectado usuarioConectado,
            IFiltraContratoBancarioDePagamentoPorFilial filtraContratoBancarioDePagamentoPorFilial, IServicoDoContrato servicoDoContrato,
            ITodasListaDeSelecao<ContratoBancarioDePagamento> listaDeSelecaoParaContratoDePagamento, ITodasFilialUsuario todasFilialUsuario,
            ITodasAsFiliais todasAsFiliais, ITodosOsParametros todosOsParametros, ITodosOsSboItensDeFormulario todosOsSboItensDeFormulario)
        {
            _listaDeDda = listaDeDda;
            Text = somenteErros ? "DDAs não vinculados" : "Confirmação de Vínculo de DDA";
            Size = new Size(1000, 450);
            var grid = new Nampula.UI.DataGrid { Dock = DockStyle.Fill, MainView = _view };
            _view.OptionsBehavior.Editable = false;
            var colunas = _view.DefinirColunasCom<Dda>()
                .IncluirCampo(d => d.Codigo, "Código")
                .IncluirCampo(d => d.CedenteNome, "Cedente")
                .IncluirCampo(d => d.CedenteNumeroInscricao, "CPF/CNPJ do Cedente")
                .IncluirCampo(d => d.NumeroTituloCobranca, "Nº do Título")
                .IncluirCampo(d => d.VencimentoTitulo, "Vencimento").ComoData()
                .IncluirCampo(d => d.ValorNominalTitulo, "Valor").ComoDecimal()
                .IncluirCampo(d => d.CodigoParceiro, "Parceiro")
                .IncluirCampo(d => d.NumeroNota, "Nr. Nota")
                .IncluirCampo(d => d.VencimentoNota, "Vencimento da Nota").ComoData()
                .IncluirCampo(d => d.ValorNota, "Valor da Nota").ComoDecimal()
                .IncluirCampo(d => d.ErroVinculo, "Erro");
            // Check-box selection exists only in confirm mode, which is the only mode where
            // Confirmar can run.
            if (!somenteErros) colunas.MultiSelecaoComCheckBox();

            var botoes = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32 };
            if (!somenteErros)
            {
                var ok = new Nampula.UI.Button { Text = "Vincular" };
                ok.Click += (s, e) => Confirmar();
                botoes.Controls.Add(ok);
            }
            // Closing through this button, or Esc via CancelButton, returns Cancel and leaves the
            // list as it was.
            var fechar = new Nampula.UI.Button { Text = somenteErros ? "Fechar" : "Cancelar", DialogResult = DialogResult.Cancel };
            botoes.Controls.Add(fechar);
            // The grid is added before the bottom panel, so the panel is docked first and the grid
            // fills only the space above the buttons.
            Controls.Add(grid);
            Controls.Add(botoes);
            CancelButton = fechar;
            // The grid binds to a copy of the list that holds the same Dda instances, so RemoveAll
            // in Confirmar does not change the rows on screen.
            grid.DataSource = listaDeDda.ToList();
            // The grid takes its rows once the window loads (a selection made here is lost then), so
            // every match is selected when the window is shown.
            if (!somenteErros) Shown += (s, e) => _view.SelectAll();
            _view.CreateMenuExport();
        }

        private void Confirmar()
        {
            // Selected row handles are mapped back to their Dda objects, and any row that does not
            // yield a Dda is dropped.
            var marcados = _view.GetSelectedRows().Select(l => _view.GetRow(l) as Dda).Where(d => d != null).ToList();
            // If no row is checked, the list ends up empty and the form still returns OK.
            _listaDeDda.RemoveAll(d => !marcados.Contains(d));
            // Each DDA is linked on its own contract, as the service's automatic link does.
            _listaDeDda.ForEach(d => d.ContratoVinculo = d.CodigoDoContrato);
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
