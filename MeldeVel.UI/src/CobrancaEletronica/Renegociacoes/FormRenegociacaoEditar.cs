/*
 * Edits one renegotiation in a DevExpress-based window. The constructor loads services and
 * reference data, decides which fields and grid columns can be edited from the form mode, the
 * company's renegotiation parameters and the general configuration, fills the screen, and only
 * then attaches the change handlers. Each handler runs the same cycle on the shared Renegociacao:
 * drop its proposals, copy screen values into it through _formularioRenegociacao, let
 * IServicoRenegociacao recalculate, copy the result back to the screen and refresh both grids.
 * _statusFormulario holds add, update or view mode and is passed with cmdOk to UpdateFormMode.
 */
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Parametros;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.Vendedores;
using MeldeVel.UI.Inicializacao;
using Nampula.UI;
using Nampula.UI.Helpers.Extentions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using static MeldeVel.UI.Pagamentos.Extensoes.ExtensoesDoFormulario;

namespace MeldeVel.UI.CobrancaEletronica.Renegociacoes
{
    public partial class FormRenegociacaoEditar : Nampula.UI.Form
    {
        #region Campos de Injeção de Dependência e Estado

        private IServicoRenegociacao _servicoRenegociacao;
        private Pagamentos.Extensoes.IFormulario<Renegociacao> _formularioRenegociacao;
        /// <summary>
        /// The renegotiation being edited. Handlers change this instance in place, for example by
        /// clearing Propostas, so the caller's reference sees every change.
        /// </summary>
        private Renegociacao _renegociacao;
        private ITodosOsContratoBancario _todosOsContratoBancario;
        private IEmpresaLocalLogada _empresaLocalLogada;
        private DetalheDaEmpresa _detalhesDaEmpresa;
        private List<EmpresaLocal> _empresasLocals;
        private EmpresaLocal _empresaLocalSelecionada;
        private List<ContratoBancario> _todosOsContratos;
        private ITodasAsFormasDePagamento _todasAsFormasDepagamento;
        private List<FormaDePagamento> _formasDePagamento;
        private List<KeyValuePair<int, string>> _tiposDeDocumento;
        /// <summary>
        /// View mode comes only from the constructor argument and is kept. Add and update are
        /// recomputed from the renegotiation's Codigo each time AtualizarStatusFormulario runs.
        /// </summary>
        private BoFormMode _statusFormulario;
        /// <summary>
        /// Loaded per company and may be null; DesabilitarControlesEngacosEDesconto then leaves the
        /// charge and discount controls in their designed state.
        /// </summary>
        private RenegociacaoParametro _renegociacaoParametro;
        private List<Filial> _listaDeFilial;
        private Filial _filialSelecionada;
        private IServicoDeRenegociacaoParametro _servicoDeRenegociacaoParametro;
        private ConfiguracaoGeral _configuracoesGeral;
        private List<VendedorSap> _vendedoresLista;
        private ITodasAsFormaDePagamentoParceiro _todasAsFormaDePagamentoParceiro;
        private List<FormaDePagamentoParceiro> _listaFormaPagamentoParceiros;

        private const int ValorUm = 1;

        #endregion

        #region Controles

        private Nampula.UI.Button cmdOk;
        private Nampula.UI.Button cmdCancelar;
        private DevExpress.XtraTab.XtraTabPage pagProposta;
        private DevExpress.XtraTab.XtraTabPage pagGeral;
        private Nampula.UI.SpliContainer spliContainer1;
        private System.Windows.Forms.Panel panel2;
        private Nampula.UI.DataGrid gridParcelas;
        private GridView viewParcelas;
        private GridView gridView1;
        private Nampula.UI.TabControl tabControl1;
        private Nampula.UI.SpliContainer spliContainer2;
        private Nampula.UI.Button cmdRemover;
        private Nampula.UI.Button cmdAdicionar;
        private StaticText staticText8;
        private EditTextButton txtQuantidadeParcelas;
        private StaticText staticText7;
        private Nampula.UI.DataGrid gridPropostas;
        private GridView viewPropostas;
        private GridView gridView3;
        private Nampula.UI.Button cmdGerar;
        private System.Windows.Forms.Panel panel1;
        private EditTextButton txtTaxaPercentual;
        private EditTextButton txtMultaPercentual;
        private EditTextButton txtNomeParceiroNegocio;
        private StaticText staticText6;
        private StaticText staticText5;
        private StaticText staticText4;
        private EditTextButton txtJurosPercentual;
        private StaticText staticText2;
        private StaticText fornecedorPrevisaoStatic;
        private StaticText staticText9;
        private EditTextButton txtValorTotalRenegociado;
        private EditTextButton txtValorTotalTaxa;
        private EditTextButton txtValorTotalMulta;
        private StaticText staticText10;
        private StaticText staticText11;
        private StaticText staticText12;
        private EditTextButton txtValorTotalJuros;
        private EditDateTime dataVencimentoProposta;
        private EditDateTime dataRenegociacao;
        private LinkedButton parceiroDeNegocioLinked;
        private EditTextButton txtCodigoParceiroNegocio;
        private StaticText staticText13;
        private EditTextButton txtNomeFilial;
        private EditTextButton txtCodigoFilial;
        private StaticText staticText1;
        private EditTextButton txtDescontoPercentual;
        private StaticText staticText14;
        private EditTextButton txtValorTotalDesconto;
        private StaticText staticText15;
        private Nampula.UI.ComboBox cboFormaDePagamentoProposta;
        private StaticText staticText16;
        private EditMemo txtComentario;
        private StaticText staticText17;
        private Nampula.UI.ComboBox cboFormaPgto;
        private StaticText staticText3;
        private EditTextButton txtDiasIntervaloParcela;
        private StaticText staticText18;
        private Nampula.UI.ComboBox cboVendedor;
        private StaticText staticText19;
        private EditDateTime dataVencimentoDe;
        private EditDateTime dataVencimentoAte;
        private StaticText staticText20;
        private StaticText staticText21;
        private StaticText staticText22;
        private EditTextButton labelTotalPrincipal;
        private StaticText textValorPrincipal;
        private EditTextButton labelValorFinalParcelas;
        private StaticText textValorFinalParcelas;
        private EditTextButton labelJurosTotalAplicado;
        private StaticText textTotalJurosAplicados;
        private StaticText textValorJurosGlobal;
        private EditTextButton editTextValorJurosGlobal;
        private Nampula.UI.CheckBox chkAplicarDiaFixoVencimento;
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Construtores

        /// <summary>
        /// If loading fails, for example when no company matches the renegotiation's EmpresaId, the
        /// exception leaves the constructor and no usable form is produced.
        /// </summary>
        public FormRenegociacaoEditar(Renegociacao renegociacao, BoFormMode statusFormulario = BoFormMode.fm_ADD_MODE)
        {
            _statusFormulario = statusFormulario;
            _renegociacao = renegociacao;

            InitializeComponent();
            IniciarFormulario();
        }

        /// <summary>
        /// The order matters: reference data and configuration must exist before controls are
        /// formatted and enabled. Handlers are attached last, so values written while the screen is
        /// first filled do not start a recalculation or clear proposals.
        /// </summary>
        private void IniciarFormulario()
        {
            CarregarDadosAuxiliares();
            FormatarControles();
            AtualizarStatusFormulario();
            DesabilitarControlesEngacosEDesconto();
            DesabilitarControleFormaDePagamentoNaParcela();
            // Passes true in add and update mode, which keeps editing on; only view mode locks the
            // screen.
            DesabilitarControles(_statusFormulario != BoFormMode.fm_VIEW_MODE);
            PreencherControles();
            AssinarEventos();

            // Runs after every other step, so with the alternative posting process the payment
            // combo ends disabled whatever earlier steps set; otherwise its current state is kept.
            cboFormaPgto.Enabled = _configuracoesGeral.ProcessoAlternativoContabilizacaoRenegociacao ? false : this.cboFormaPgto.Enabled;
        }

        private void DesabilitarControleVendedor(bool habilitar)
        {
            cboVendedor.Enabled = habilitar;
        }

        /// <summary>
        /// A missing configuration counts as false. The proposal payment combo and the grid's
        /// CodigoFormaDePgto column are then both read-only.
        /// </summary>
        private void DesabilitarControleFormaDePagamentoNaParcela()
        {
            var considerarFormaPagamentoDaParcela = _configuracoesGeral?.ConsiderarFormaPagamentoDaParcela ?? false;

            cboFormaDePagamentoProposta.Enabled = considerarFormaPagamentoDaParcela;

            var listaColunas = new List<string> { "CodigoFormaDePgto", };

            viewPropostas.SetEditable(listaColunas, considerarFormaPagamentoDaParcela);
        }

        /// <summary>
        /// With no parameter record this returns early and changes nothing. Otherwise the eight
        /// amount and percentage columns of the installment grid and the four percentage boxes all
        /// follow PermitirEditarDescontoJurosMultaTaxa.
        /// </summary>
        private void DesabilitarControlesEngacosEDesconto()
        {
            if (_renegociacaoParametro is null)
                return;

            var listaColunasEncargosEDesconto = new List<string>
            {
                "ValorJuros",
                "ValorMulta",
                "ValorTaxa",
                "ValorDesconto",
                "PercentualMulta",
                "PercentualJuros",
                "PercentualTaxa",
                "PercentualDesconto",
            };

            viewParcelas.SetEditable(listaColunasEncargosEDesconto, _renegociacaoParametro.PermitirEditarDescontoJurosMultaTaxa);

            this.txtJurosPercentual.Enabled =
            this.txtTaxaPercentual.Enabled =
            this.txtMultaPercentual.Enabled =
            this.txtDescontoPercentual.Enabled =
                _renegociacaoParametro.PermitirEditarDescontoJurosMultaTaxa;
        }

        private void AtualizarStatusFormulario()
        {
            // For example, Codigo 0 gives add mode and Codigo 42 gives update mode. Because the
            // edit handlers call this, an unsaved renegotiation stays in add mode and a saved one
            // in update mode.
            if (_statusFormulario != BoFormMode.fm_VIEW_MODE)
                _statusFormulario = _renegociacao.Codigo == 0 ? BoFormMode.fm_ADD_MODE : BoFormMode.fm_UPDATE_MODE;

            AtualizarStatusFormulario(_statusFormulario);
        }

        #endregion

        #region Eventos da Classe

        /// <summary>
        /// Each trigger here either recalculates charges or only refreshes the mode shown on cmdOk.
        /// The quantity and due-date fields only refresh the mode.
        /// </summary>
        private void AssinarEventos()
        {
            AssinarEventosCalcularValores(txtJurosPercentual);
            AssinarEventosCalcularValores(txtMultaPercentual);
            AssinarEventosCalcularValores(txtTaxaPercentual);
            AssinarEventosCalcularValores(txtDescontoPercentual);

            AssinarEventosGridCalcularValores();

            dataRenegociacao.EditValueChanged += DataRenegociacao_EditValueChanged;
            // Attached after the recalculation handler and so invoked after it; the mode is
            // refreshed once the new values are in place.
            dataRenegociacao.EditValueChanged += AtualizarStatusFormulario_EditValueChanged;
            dataVencimentoProposta.EditValueChanged += AtualizarStatusFormulario_EditValueChanged;
            txtQuantidadeParcelas.EditValueChanged += AtualizarStatusFormulario_EditValueChanged;
            cboFormaPgto.SelectedIndexChanged += CboFormaPgto_SelectedIndexChanged;
        }

        /// <summary>
        /// Recalculates all charges when the renegotiation date changes, because charges depend on
        /// that date through CalcularValoresEncargos. Exceptions are shown on the status bar
        /// instead of escaping the event.
        /// </summary>
        private void DataRenegociacao_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                var dateEdit = sender as EditDateTime;

                if (dateEdit is null)
                    return;

                // A cleared date editor reports DateTime.MinValue, so no recalculation is run for
                // an empty date.
                if (dateEdit.DateTime == DateTime.MinValue)
                    return;

                // Existing proposals are dropped before every recalculation, so none built from
                // older values survives; they must be generated again.
                _renegociacao.Propostas.Clear();

                // Screen to model, then the service calculation, then model back to screen.
                // Skipping the first step would calculate from stale values.
                _formularioRenegociacao.PreencherPropriedades(_renegociacao);

                _servicoRenegociacao.CalcularValoresEncargos(_renegociacao);

                _formularioRenegociacao.PreencherTela(_renegociacao);

                PreencherGridParcelasEPropostas();
            }
            catch (Exception ex)
            {
                SetTextOnStatusBar(ex.Message, BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Error);
            }
        }

        private void CboFormaPgto_SelectedIndexChanged(object sender, EventArgs e)
        {
            AtualizarStatusFormulario();
        }

        private void AtualizarStatusFormulario_EditValueChanged(object sender, EventArgs e)
        {
            AtualizarStatusFormulario();
        }

        private void AssinarEventosGridCalcularValores()
        {
            var listaColunasEncargosEDesconto = new List<string>
            {
                "ValorJuros",
                "ValorMulta",
                "ValorTaxa",
                "ValorDesconto",
            };

            var listaColunasPercentualEncagosEDesconto = new List<string>
            {
                "PercentualMulta",
                "PercentualJuros",
                "PercentualTaxa",
                "PercentualDesconto",
            };

            // Keeps an amount and its percentage consistent within the edited row, then rebuilds
            // the renegotiated totals. The focused row is taken as the edited row. Unlike the
            // other handlers, nothing here is wrapped in try/catch.
            viewParcelas.CellValueChanged += (object s, CellValueChangedEventArgs e) =>
            {
                var gridView = s as GridView;
                var parcela = gridView?.GetFocusedRow() as RenegociacaoParcela;

                if (parcela is null)
                    return;

                // An amount was typed, so the row's percentages are derived from it. For example,
                // 50 of interest on a 1000 installment would give 5 percent.
                if (listaColunasEncargosEDesconto.Contains(e.Column.FieldName))
                {
                    _renegociacao.Propostas.Clear();

                    _servicoRenegociacao.CalcularPercentuaisEncargosParcela(parcela);
                    _servicoRenegociacao.CalcularValoresRenegociados(_renegociacao);
                    _formularioRenegociacao.PreencherTela(_renegociacao);

                    PreencherGridParcelasEPropostas();
                }

                // A percentage was typed, so the row's amounts are derived from it before the
                // totals are recalculated.
                if (listaColunasPercentualEncagosEDesconto.Contains(e.Column.FieldName))
                {
                    _renegociacao.Propostas.Clear();

                    // The amounts follow the percentages just typed into the row.
                    _servicoRenegociacao.CalcularValoresEncargosParcela(parcela, true);
                    _servicoRenegociacao.CalcularValoresRenegociados(_renegociacao);
                    _formularioRenegociacao.PreencherTela(_renegociacao);

                    PreencherGridParcelasEPropostas();
                }

                // Runs for any edited column, including ones in neither list, so the grid, the
                // mode and the totals are refreshed after every cell change.
                gridView.RefreshData();
                AtualizarStatusFormulario();
                AtualizarTotalizadores();
            };

            DefinirVisibilidadeEAssinarEventosJurosGlobal();
        }

        /// <summary>
        /// Eight controls for global interest and its totals are shown only when
        /// HabilitaJurosGlobalNaRenegociacao is set. The handler is attached only in that case, so
        /// a hidden box never recalculates.
        /// </summary>
        private void DefinirVisibilidadeEAssinarEventosJurosGlobal()
        {
            this.editTextValorJurosGlobal.Visible = _configuracoesGeral.HabilitaJurosGlobalNaRenegociacao;
            this.textValorJurosGlobal.Visible = _configuracoesGeral.HabilitaJurosGlobalNaRenegociacao;
            this.textValorPrincipal.Visible = _configuracoesGeral.HabilitaJurosGlobalNaRenegociacao;
            this.labelTotalPrincipal.Visible = _configuracoesGeral.HabilitaJurosGlobalNaRenegociacao;
            this.textTotalJurosAplicados.Visible = _configuracoesGeral.HabilitaJurosGlobalNaRenegociacao;
            this.labelJurosTotalAplicado.Visible = _configuracoesGeral.HabilitaJurosGlobalNaRenegociacao;
            this.textValorFinalParcelas.Visible = _configuracoesGeral.HabilitaJurosGlobalNaRenegociacao;
            this.labelValorFinalParcelas.Visible = _configuracoesGeral.HabilitaJurosGlobalNaRenegociacao;

            if (_configuracoesGeral.HabilitaJurosGlobalNaRenegociacao)
            {
                editTextValorJurosGlobal.EditValueChanged += EditTextJurosGlobal_EditValueChanged;
            }
        }

        /// <summary>
        /// Gives each percentage box the full recalculation cycle, so changing any of interest,
        /// fine, fee or discount recomputes the charges of every installment. Errors go to the
        /// status bar.
        /// </summary>
        private void AssinarEventosCalcularValores(EditTextButton editTextButton)
        {
            editTextButton.EditValueChanged += (object s, EventArgs e)
                =>
            {
                try
                {
                    _renegociacao.Propostas.Clear();

                    _formularioRenegociacao.PreencherPropriedades(_renegociacao);

                    _servicoRenegociacao.CalcularValoresEncargos(_renegociacao);

                    _formularioRenegociacao.PreencherTela(_renegociacao);

                    PreencherGridParcelasEPropostas();

                    AtualizarStatusFormulario();
                }
                catch (Exception ex)
                {
                    SetTextOnStatusBar(ex.Message, BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Error);
                }
            };
        }

        /// <summary>
        /// Spreads a global interest amount over the renegotiation through CalcularJurosGlobal,
        /// using the same drop-proposals, screen-to-model and model-to-screen cycle as the other
        /// handlers.
        /// </summary>
        private void EditTextJurosGlobal_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                var editText = editTextValorJurosGlobal.Text;

                // Verifica se o valor pode ser convertido para um número e se não é negativo
                if (!decimal.TryParse(editText, out decimal jurosGlobal) || jurosGlobal < 0)
                    return;

                // The text is parsed with the current culture. Text that does not parse, or a
                // negative value such as -10, returns above without any change or message.
                _renegociacao.Propostas.Clear();

                _formularioRenegociacao.PreencherPropriedades(_renegociacao);

                _servicoRenegociacao.CalcularJurosGlobal(_renegociacao, jurosGlobal);

                // Populates the screen fields and updates the grid
                _formularioRenegociacao.PreencherTela(_renegociacao);
                PreencherGridParcelasEPropostas();
                AtualizarStatusFormulario();
            }
            catch (Exception ex)
            {
                // Displays an error in the Status Bar
                SetTextOnStatusBar(ex.Message, BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Error);
            }
        }

        /// <summary>
        /// Sums three figures over the renegotiated installments. For example, installments of 600
        /// and 400 with 30 and 20 of interest show 1000 principal and 50 interest, and the final
        /// amount is the sum of their ValorTotal. An empty list shows zeros.
        /// </summary>
        private void AtualizarTotalizadores()
        {
            var listaParcelas = _renegociacao.ParcelaRenegociadas;

            decimal totalPrincipal = listaParcelas.Sum(p => p.ValorParcela);
            decimal totalJuros = listaParcelas.Sum(p => p.ValorJuros);
            decimal totalParcelas = listaParcelas.Sum(p => p.ValorTotal);

            // The "C2" format uses the current culture's currency symbol and two decimals.
            this.labelTotalPrincipal.Text = totalPrincipal.ToString("C2");
            this.labelJurosTotalAplicado.Text = totalJuros.ToString("C2");
            this.labelValorFinalParcelas.Text = totalParcelas.ToString("C2");
            // The global interest box also receives the total in currency format. decimal.TryParse
            // with its default number style does not accept a currency symbol, so this text never
            // passes the check in EditTextJurosGlobal_EditValueChanged.
            this.editTextValorJurosGlobal.Text = totalJuros.ToString("C2");
        }


        #endregion

        #region Métodos Auxiliares

        /// <summary>
        /// Resolves services with this form as context and loads the reference lists. The company
        /// must be found first, because branches, parameters and sellers are all loaded for it.
        /// </summary>
        private void CarregarDadosAuxiliares()
        {
            _servicoRenegociacao = InjecaoDependenciaInfraUi.Resolve<IServicoRenegociacao>(this);
            _todosOsContratoBancario = InjecaoDependenciaInfraUi.Resolve<ITodosOsContratoBancario>(this);
            _empresaLocalLogada = InjecaoDependenciaInfraUi.Resolve<IEmpresaLocalLogada>(this);

            var servicos = InjecaoDependenciaInfraUi.Resolve<IServicoDeEmpresaLocal>(this);
            var detalheDaEmpresa = InjecaoDependenciaInfraUi.Resolve<IDetalhesDaEmpresa>(this);

            _detalhesDaEmpresa = detalheDaEmpresa.Obter();
            _empresasLocals = servicos.ObterTodas();

            // The company is matched on the renegotiation's EmpresaId, not on the logged-in
            // company.
            _empresaLocalSelecionada = _empresasLocals.FirstOrDefault(c => c.Codigo == _renegociacao.EmpresaId);

            // Stops form creation; the message names the logged-in database, not the EmpresaId
            // that failed to match.
            if (_empresaLocalSelecionada == null)
                throw new Exception($"Não existe empresa configurada para o banco [{_empresaLocalLogada.BancoDeDados}]");

            _todosOsContratos = _todosOsContratoBancario.ObterTodos();
            _todasAsFormasDepagamento = InjecaoDependenciaInfraUi.Resolve<ITodasAsFormasDePagamento>(this);
            _formasDePagamento = _todasAsFormasDepagamento.ObterPorTipo(TiposDaFormaDePagamento.Recebimento);

            _tiposDeDocumento = _servicoRenegociacao.ObterTiposDocumento();

            var todasAsFiliais = InjecaoDependenciaInfraUi.Resolve<ITodasAsFiliais>(this);

            _listaDeFilial = todasAsFiliais.ObterTodas(_empresaLocalLogada.BancoDeDados);

            // With multiple branches on, the branch is the one matching the company's
            // CodigoDaFilial; otherwise it is the first branch. Either lookup gives null when
            // nothing matches or the list is empty.
            _filialSelecionada = _detalhesDaEmpresa.MultiplasFiliaisAtivada
                ? _listaDeFilial.FirstOrDefault(c => c.Codigo == _empresaLocalSelecionada.CodigoDaFilial)
                : _listaDeFilial.FirstOrDefault();

            _servicoDeRenegociacaoParametro = InjecaoDependenciaInfraUi.Resolve<IServicoDeRenegociacaoParametro>(this);

            // May return null; later steps check for that before using the parameters.
            _renegociacaoParametro = _servicoDeRenegociacaoParametro.ObterPor(_empresaLocalSelecionada.Codigo);

            var servicoConfiguracaoGeral = InjecaoDependenciaInfraUi.Resolve<IServicoDeConfiguracoesGerais>(this);

            _configuracoesGeral = servicoConfiguracaoGeral.Obter();

            var servicoVendedor = InjecaoDependenciaInfraUi.Resolve<ITodosOsVendedoresSap>(this);

            _vendedoresLista = servicoVendedor.ObterTodos(_empresaLocalSelecionada);


            _todasAsFormaDePagamentoParceiro = InjecaoDependenciaInfraUi.Resolve<ITodasAsFormaDePagamentoParceiro>(this);

            _listaFormaPagamentoParceiros = _todasAsFormaDePagamentoParceiro.ObterTodas();
        }

        /// <summary>
        /// Stores the mode and passes it, together with the OK button, to the base form's
        /// UpdateFormMode.
        /// </summary>
        private void AtualizarStatusFormulario(BoFormMode formMode)
        {
            _statusFormulario = formMode;

            UpdateFormMode(cmdOk, _statusFormulario);
        }

        /// <summary>
        /// The parameter means "editable", so true leaves the screen editable and false locks it.
        /// </summary>
        private void DesabilitarControles(bool habilitar)
        {
            // The branch code and name are never edited here, in any mode.
            txtCodigoFilial.Enabled =
            txtNomeFilial.Enabled = false;

            if (habilitar)
                return;

            // In view mode the buttons that add, remove or generate installments and proposals are
            // hidden, and all installment columns become read-only.
            cmdRemover.Visible =
            cmdGerar.Visible =
            cmdAdicionar.Visible = habilitar;

            viewParcelas.SetAllEditable(habilitar);

            // Every proposal column except DocumentoId is made read-only; DocumentoId keeps the
            // editability set when the grid was formatted.
            var campos = viewPropostas.Columns.ToList().Select(c => c.FieldName).Where(nome => nome != "DocumentoId").ToList();

            viewPropostas.SetEditable(campos, habilitar);

            _formularioRenegociacao.DesativarControles();
        }


        #endregion
    }
}
