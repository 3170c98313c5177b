/*
 * Drives the payment conciliation screen. The constructor keeps the services and reads the
 * branches once. It then fills the file-status checklist, the combos and the grids, builds the
 * import menu and wires the buttons. Listing files filters what the import service returns on the
 * screen: by conciliation type, checked statuses, consolidator and two date ranges compared by
 * day. It then empties the lines grid, and focusing a file reloads its lines. Listing the
 * conciliation builds one movement filter, makes one service call and splits the result between
 * the open grid and the conciliated grid.
 */
using DevExpress.XtraEditors.Controls;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.TiposDeExtrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Layouts;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro;
using MeldeVel.Dominio.ConciliacaoDeCartao.Operadoras;
using MeldeVel.Dominio.ConciliacaoDeCartao.StatusDeMovimentosDeCartao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.UI.ConciliacaoDeCartao.ConciliacaoVenda;
using MeldeVel.UI.ConciliacaoDeCartao.Extensoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace MeldeVel.UI.ConciliacaoDeCartao.ConciliacaoPagamento
{
    /// <summary>
    /// The screen's services and set-up: the import menu, the payment files with their lines and
    /// the conciliation tab's movements.
    /// </summary>
    public partial class ConciliacaoDePagamentoForm
    {
        /// <summary>
        /// The services the screen uses for its whole life; each is set once in the constructor
        /// and, being readonly, never replaced.
        /// </summary>
        private readonly IPermissao _permissao;
        private readonly ITodosConsolidadorDeCartao _todosConsolidadorDeCartao;
        private readonly IServicoDeImportacaoDeMovimentoDeCartao _servicoDeImportacaoDeMovimentoDeCartao;
        private readonly ITodosOsContratosDeCartaoDeCredito _todosOsContratosDeCartaoDeCredito;
        private readonly IDetalhesDaEmpresa _detalhesDaEmpresa;
        private readonly List<Filial> _filiais;
        private readonly IServicoDeContratoDeCartaoDeCredito _servicoDeContratoDeCartaoDeCredito;
        private readonly ITodasAsOperadoras _todasAsOperadoras;
        private readonly ITodosComprovanteDeCartaoDoSap _todosComprovanteDeCartaoDoSap;
        private readonly ITodosComprovanteDeCartaoLog _todosComprovanteDeCartaoLog;
        private readonly ITodoTipoDeConciliacaoDeCartao _todoTipoDeConciliacaoDeCartao;
        private readonly IFabricaDeOrigemDeImportacaoDeCartao _fabricaDeOrigemDeImportacaoDeCartao;
        private readonly ITodasImportacaoDeMovimentoDeCartaoLinha _todasImportacaoDeMovimentoDeCartaoLinha;
        private readonly ITodosOsTiposDeExtratoDoContrato _todosOsTiposDeExtratoDoContrato;
        private readonly IServicoDeMovimentoDeCartao _servicoDeMovimentoDeCartao;

        /// <summary>
        /// The "all contracts" entry of the contract filter; 0 is no specific contract.
        /// </summary>
        private readonly int _codigoParaTodosOsContratos = 0;

        public ConciliacaoDePagamentoForm(IPermissao permissao,
            ITodosConsolidadorDeCartao todosConsolidadorDeCartao,
            IServicoDeImportacaoDeMovimentoDeCartao servicoDeImportacaoDeMovimentoDeCartao,
            ITodosOsContratosDeCartaoDeCredito todosOsContratosDeCartaoDeCredito,
            IDetalhesDaEmpresa detalhesDaEmpresa,
            ITodasAsFiliais todasAsFiliais,
            IServicoDeContratoDeCartaoDeCredito servicoDeContratoDeCartaoDeCredito,
            ITodasAsOperadoras todasAsOperadoras,
            ITodosComprovanteDeCartaoDoSap todosComprovanteDeCartaoDoSap,
            ITodosComprovanteDeCartaoLog todosComprovanteDeCartaoLog,
            ITodoTipoDeConciliacaoDeCartao todoTipoDeConciliacaoDeCartao,
            IFabricaDeOrigemDeImportacaoDeCartao fabricaDeOrigemDeImportacaoDeCartao,
            ITodosStatusDoMovimentoDeCartao todosStatusDoMovimentoDeCartao,
            ITodasImportacaoDeMovimentoDeCartaoLinha todasImportacaoDeMovimentoDeCartaoLinha,
            ITodosOsTiposDeExtratoDoContrato todosOsTiposDeExtratoDoContrato,
            IServicoDeMovimentoDeCartao servicoDeMovimentoDeCartao)
        {
            // Creates the controls, so it must run before any of them is filled or wired below.
            InitializeComponent();

            _permissao = permissao;
            _todosConsolidadorDeCartao = todosConsolidadorDeCartao;
            _servicoDeImportacaoDeMovimentoDeCartao = servicoDeImportacaoDeMovimentoDeCartao;
            _todosOsContratosDeCartaoDeCredito = todosOsContratosDeCartaoDeCredito;
            _detalhesDaEmpresa = detalhesDaEmpresa;
            // Only the branch list is kept, not the repository: it is read here once and never
            // refreshed by this code.
            _filiais = todasAsFiliais.ObterTodas();
            _servicoDeContratoDeCartaoDeCredito = servicoDeContratoDeCartaoDeCredito;
            _todasAsOperadoras = todasAsOperadoras;
            _todosComprovanteDeCartaoDoSap = todosComprovanteDeCartaoDoSap;
            _todosComprovanteDeCartaoLog = todosComprovanteDeCartaoLog;
            _todoTipoDeConciliacaoDeCartao = todoTipoDeConciliacaoDeCartao;
            _fabricaDeOrigemDeImportacaoDeCartao = fabricaDeOrigemDeImportacaoDeCartao;
            _todasImportacaoDeMovimentoDeCartaoLinha = todasImportacaoDeMovimentoDeCartaoLinha;
            _todosOsTiposDeExtratoDoContrato = todosOsTiposDeExtratoDoContrato;
            _servicoDeMovimentoDeCartao = servicoDeMovimentoDeCartao;

            // Every status but Cancelado, all checked, as the sales screen lists its files.
            foreach (var status in todosStatusDoMovimentoDeCartao.ObterTodosChavesEValores().Where(x => x.Key != (int)StatusDoMovimentoDeCartaoEnum.Cancelado))
                ckbComboBoxEditArquivoStatus.Properties.Items.Add(new CheckedListBoxItem(status.Key, status.Value, CheckState.Checked));

            PreencherComboFilial();
            PreencherConsolidadores();
            FormataGrid();
            CriaMenuDeImportacao();

            cmdOK.Click += (sender, args) => Close();
            // Both list buttons go through ExecutarComMensagem, so a failing query shows a message
            // instead of escaping the click handler; Limpar calls its method directly.
            cmdListarArquivo.Click += (sender, args) => ExecutarComMensagem(AplicarFiltroDeImportacaoDeArquivo);
            cmdLimparArquivo.Click += (sender, args) => DefinirLimpezaDeFiltrosDeArquivo();
            cmdListarConciliacao.Click += (sender, args) => ExecutarComMensagem(AplicarFiltroDeMovimentoDeCartao);
            cmdVisualizarLog.Click += VisualizarLogMovimentoConciliado_Click;
            ViewMovimentoConciliado.RowStyle += ViewMovimentoConciliado_RowStyle;
        }

        /// <summary>
        /// The import button's menu: one entry a payment origin, then the import of every pending
        /// file of the consolidator chosen.
        /// </summary>
        private void CriaMenuDeImportacao()
        {
            var menu = new ContextMenuStrip();
            // MontaLista is called with Pagamento before the origins are read, so the menu lists
            // what the factory holds after that call, in the dictionary's order.
            _fabricaDeOrigemDeImportacaoDeCartao.MontaLista(TipoDeConciliacao.Pagamento);
            // One item per origin, captioned with its description; Tag carries the origin object
            // itself, and every origin item shares origemDaImportacaoDeCartaoMenu_Click.
            foreach (var origem in _fabricaDeOrigemDeImportacaoDeCartao.OrigensDeImportacaoDeCartao.Values)
                menu.Items.Add(new ToolStripMenuItem(origem.Descricao, ObterImagemParaOMenu(origem), origemDaImportacaoDeCartaoMenu_Click) { Tag = origem });
            // A fixed last item, always after every origin, with its own handler.
            menu.Items.Add(new ToolStripMenuItem("Todos os arquivos do consolidador", null, todosOsArquivosDoConsolidador_Click));
            // Attached as the button's context menu, so a right click opens it; the next line
            // makes a left click show the same menu at the pointer.
            cmdImportar.ContextMenuStrip = menu;
            cmdImportar.Click += (sender, args) => menu.Show(Cursor.Position);
        }

        /// <summary>
        /// Runs a listing under the wait cursor; an exception is shown by ShowMessageError and not
        /// rethrown, and finally puts the default cursor back even when the action fails.
        /// </summary>
        private void ExecutarComMensagem(Action acao)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                acao();
            }
            catch (Exception erro)
            {
                ShowMessageError(erro);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// The statement types of the consolidator's contracts, one entry a code.
        /// </summary>
        private void PreecherTipoDeExtratoCombo(ConsolidadorDeCartao consolidador)
        {
            // Codes of every contract of the consolidator, so their statement types come from one
            // query.
            var contratos = _servicoDeContratoDeCartaoDeCredito.ObterPorConsoliador(consolidador.Codigo).Select(c => c.Codigo).ToList();
            // Types are deduplicated by Codigo, keeping the first: two contracts that both have
            // type code 3 give a single entry 3 in the combo.
            var tipos = _todosOsTiposDeExtratoDoContrato.ObterTodosPorContrato(contratos)
                .GroupBy(t => t.Codigo).Select(g => g.First()).ToList();
            // Captions come from ConciliacaoDeVendaForm.FormataTipoDeExtrato, so this screen and
            // the sales screen show a type the same way.
            tipoDeExtratoCombo.PreencherComboCom(tipos, t => t.Codigo, (TipoDeExtratoDoContrato t) => ConciliacaoDeVendaForm.FormataTipoDeExtrato(t));
        }

        /// <summary>
        /// The payment files that meet the filters; a statement type chosen narrows them to its
        /// conciliation type.
        /// </summary>
        private void AplicarFiltroDeImportacaoDeArquivo()
        {
            // The checked statuses as int keys; with none checked the list is empty and no file
            // matches.
            var status = ckbComboBoxEditArquivoStatus.Properties.Items
                .Where(i => i.CheckState == CheckState.Checked).Select(i => Convert.ToInt32(i.Value)).ToList();
            // A null or empty consolidator code puts no limit on the consolidator.
            var consolidador = consolidadorCombo.EditValue == null ? null : consolidadorCombo.ObterCodigoGenerico<string>();
            // Without a statement type, files of conciliation type Pagamento are listed; with one,
            // only files whose TipoDeConciliacao equals that type's Tipo.
            var tipo = tipoDeExtratoCombo.EditValue == null ? (int)TipoDeConciliacao.Pagamento : tipoDeExtratoCombo.ObterSelecionadoGenerico<TipoDeExtratoDoContrato>().Tipo;
            // An EditValue that is not a DateTime, as when the field is empty, becomes null and
            // that bound is dropped.
            var criacaoInicial = dataDeCriacaoInicialEdit.EditValue as DateTime?;
            var criacaoFinal = dataDeCriacaoFinalEdit.EditValue as DateTime?;
            var extratoInicial = dataDoExtratoInicialEdit.EditValue as DateTime?;
            var extratoFinal = dataDoExtratoFinalEdit.EditValue as DateTime?;

            // Every bound is compared by day, so both ends are inclusive: a final creation date of
            // the 10th still keeps a file created on the 10th at 23:59.
            ViewArquivos.GridControl.DataSource = _servicoDeImportacaoDeMovimentoDeCartao.ObterPor()
                .Where(a => a.TipoDeConciliacao == tipo && status.Contains(a.Status))
                .Where(a => string.IsNullOrEmpty(consolidador) || a.ConsolidadorCodigo == consolidador)
                .Where(a => (criacaoInicial == null || a.DataDeCriacao.Date >= criacaoInicial.Value.Date) && (criacaoFinal == null || a.DataDeCriacao.Date <= criacaoFinal.Value.Date))
                .Where(a => (extratoInicial == null || a.DataDoArquivo.Date >= extratoInicial.Value.Date) && (extratoFinal == null || a.DataDoArquivo.Date <= extratoFinal.Value.Date))
                .ToList();
            // Clears the lines so none from a file of the earlier list stay on screen; they come
            // back when a file gets focus.
            ViewArquivoLinhas.GridControl.DataSource = new List<ImportacaoDeMovimentoDeCartaoLinha>();
        }

        /// <summary>
        /// The payment movements that meet the conciliation filters: the open ones in the acquirer's
        /// statement, the processed (conciliated) ones below.
        /// </summary>
        private void AplicarFiltroDeMovimentoDeCartao()
        {
            // Origem is always Pagamento here; the consolidator, the acquirer and the debit/credit
            // dates stay null when their fields are empty.
            var filtro = new FiltroMovimentoDeCartao
            {
                Origem = (int)TipoDeConciliacao.Pagamento,
                ConsolidadorCodigo = consolidadorConciliacaoCombo.EditValue == null ? null : consolidadorConciliacaoCombo.ObterCodigoGenerico<string>(),
                Operadora = operadoraConciliacaoCombo.EditValue == null ? null : operadoraConciliacaoCombo.ObterCodigoGenerico<string>(),
                DataDebitoCreditoInicio = debitoCreditoInicioEdit.EditValue as DateTime?,
                DataDebitoCreditoTermino = debitoCreditoFinalEdit.EditValue as DateTime?
            };
            // An empty contract combo counts as 0, the all-contracts code; only another code sets
            // ContratoIds, holding that one contract.
            var contrato = contratosCombo.EditValue == null ? _codigoParaTodosOsContratos : contratosCombo.ObterCodigoGenerico<int>();
            if (contrato != _codigoParaTodosOsContratos) filtro.ContratoIds = [contrato];
            // A branch limits the query only while its combo is enabled and has a value; otherwise
            // FilialIds stays unset.
            if (filialCombo.Enabled && filialCombo.EditValue != null) filtro.FilialIds = [filialCombo.ObterCodigoGenerico<int>()];

            // One call feeds both grids, split by status below.
            var movimentos = _servicoDeMovimentoDeCartao.ObterPor(filtro);
            // Everything not Processado goes to the acquirer's statement and Processado goes to
            // the conciliated grid, so each movement shows in exactly one of them.
            ViewExtratoAdquirente.GridControl.DataSource = movimentos.Where(m => m.StatusEnum != StatusDoMovimentoDeCartaoEnum.Processado).ToList();
            ViewMovimentoConciliado.GridControl.DataSource = movimentos.Where(m => m.StatusEnum == StatusDoMovimentoDeCartaoEnum.Processado).ToList();
        }

        /// <summary>
        /// The files; the lines of the file in focus below.
        /// </summary>
        private void FormataGridArquivos()
        {
            ViewArquivos.DefinirColunasCom<ImportacaoDeMovimentoDeCartao>()
                .IncluirCampo(a => a.Codigo, "Nº")
                .IncluirCampo(a => a.ConsolidadorCodigo, "Consolidador")
                .IncluirCampo(a => a.NomeDoArquivo, "Arquivo")
                .IncluirCampo(a => a.DataDoArquivo, "Data do Extrato")
                .IncluirCampo(a => a.DataDeCriacao, "Data de Criação")
                .IncluirCampo(a => a.UsuarioDoProcesso, "Usuário")
                .IncluirCampo(a => a.StatusEnum, "Status");
            // Loads the lines of the file that gets focus by its Codigo; when the focused row is
            // not a file, as when nothing is focused, the lines grid keeps what it had.
            ViewArquivos.FocusedRowChanged += (sender, args) =>
            {
                if (ViewArquivos.GetFocusedRow() is not ImportacaoDeMovimentoDeCartao arquivo) return;
                ViewArquivoLinhas.GridControl.DataSource = _todasImportacaoDeMovimentoDeCartaoLinha.ObterPorMovimento(arquivo.Codigo);
            };
        }

        private void FormataGridArquivoLinhas()
        {
            // Columns of one imported file's lines, which the focus handler above fills.
            ViewArquivoLinhas.DefinirColunasCom<ImportacaoDeMovimentoDeCartaoLinha>()
                .IncluirCampo(l => l.Id, "Nº")
                .IncluirCampo(l => l.Operadora, "Operadora")
                .IncluirCampo(l => l.ContratoCodigo, "Contrato")
                .IncluirCampo(l => l.NumeroDoResumo, "Resumo")
                .IncluirCampo(l => l.NumeroDoComprovante, "Comprovante")
                .IncluirCampo(l => l.DataDaTransacao, "Data da Venda")
                .IncluirCampo(l => l.NumeroDaParcela, "Parcela")
                .IncluirCampo(l => l.DataDeVencimento, "Vencimento");
        }

        /// <summary>
        /// Both movement grids share one column set through FormataGridDeMovimentos, so a column
        /// change reaches both.
        /// </summary>
        private void FormataGridExtratoAdquirente() => FormataGridDeMovimentos(ViewExtratoAdquirente);

        private void FormataGridMovimentoConciliado() => FormataGridDeMovimentos(ViewMovimentoConciliado);

        /// <summary>
        /// Static, because it only shapes the view it is given and reads no form state.
        /// </summary>
        private static void FormataGridDeMovimentos(DevExpress.XtraGrid.Views.Grid.GridView view)
        {
            view.DefinirColunasCom<MovimentoDeCartao>()
                .IncluirCampo(m => m.Id, "Nº")
                .IncluirCampo(m => m.Operadora, "Operadora")
                .IncluirCampo(m => m.ContratoCodigo, "Contrato")
                .IncluirCampo(m => m.NumeroDoComprovante, "Comprovante")
                .IncluirCampo(m => m.NumeroDaParcela, "Parcela")
                .IncluirCampo(m => m.DataDaTransacao, "Data da Venda")
                .IncluirCampo(m => m.DataDebitoCredito, "Débito/Crédito")
                .IncluirCampo(m => m.ValorDaParcela, "Valor da Parcela")
                .IncluirCampo(m => m.StatusEnum, "Status");
        }

        private void FormataGridComprovanteCartao()
        {
            // Columns for the SAP card receipts, one row per receipt installment.
            ViewComprovanteCartao.DefinirColunasCom<ComprovanteDeCartaoSap>()
                .IncluirCampo(c => c.DocNumero, "Documento")
                .IncluirCampo(c => c.NomeDoParceiro, "Parceiro")
                .IncluirCampo(c => c.Comprovante, "Comprovante")
                .IncluirCampo(c => c.Parcela, "Parcela")
                .IncluirCampo(c => c.DataDeVencimento, "Vencimento")
                .IncluirCampo(c => c.ValorDaParcela, "Valor da Parcela");
        }
    }
}
