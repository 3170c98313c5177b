/*
 * A Windows Forms dialog that edits a boleto payment method for the payment administration screen
 * that hosts it. It picks a default bank payment contract through a chain of fallbacks: the first
 * selected installment's branch, then the branch chosen in the host's filter, then the user's
 * branches or the global default. Two lookup edits (code and description) also let the user pick a
 * contract, limited by conditions built just before the list opens. Whichever contract wins, its
 * project restriction and project are copied onto the boleto, and it decides whether the due date
 * stays editable. AdministracaoPagamentoForm and the boleto must be assigned before the contract
 * logic runs, because both are read without null checks on several paths.
 */
using DevExpress.XtraEditors;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using Nampula.UI.Helpers.Extentions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace MeldeVel.UI.Pagamentos.Administracoes.MeiosDePagamento.Boletos
{
    public partial class DadosBoletoForm : Nampula.UI.Form, IControleDeMeioDePagamento
    {
        public AdministracaoPagamentoForm AdministracaoPagamentoForm { get; set; }
        private readonly MeldeVel.Dominio.Bancos.ITodosOsBancos _todosOsBancos;
        private UI.Pagamentos.Extensoes.IFormulario<MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.MeioDePagamentoBoleto> _controleDeFormulario;
        private MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.MeioDePagamentoBoleto _meioDePagamentoBoleto;
        public MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Boleto Pagamento { get; set; }

        private readonly MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.ITodosTipoSegmentoDeBoleto _todosTipoSegmentoDeBoleto;
        private readonly MeldeVel.Dominio.Pagamentos.Administracoes.ITodosOsTiposDeFormasDePagamentoBanco _todosOsTiposDeFormasDePagamentoBanco;
        private readonly MeldeVel.Dominio.Parceiros.ITodosOsParceiroContato _todosOsParceiroContato;
        private readonly MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento _todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento;
        private readonly MeldeVel.Dominio.Pagamentos.Contratos.IServicoDoContrato _servicoDoContrato;
        private readonly MeldeVel.Dominio.Sbo.ItensDeFormulario.ITodosOsSboItensDeFormulario _todosOsSboItensDeFormulario;
        /// <summary>
        /// Never null after construction: the constructor falls back to a default-constructed
        /// Parametro when none is stored, so later reads of its flags need no null guard.
        /// </summary>
        private readonly MeldeVel.Dominio.Pagamentos.Parametros.Parametro _parametro;
        private MeldeVel.Dominio.Pagamentos.Contratos.ContratoBancarioDePagamento _contratoSelecionado;
        public List<MeldeVel.Dominio.Pagamentos.Parcelas.Parcela> ParcelasSelecionadas { get; set; }
        public ItemDeTipoDePagamento ItemDeTipoDePagamento { get; set; }

        /// <summary>
        /// Created once with the form and never reassigned. Its BoletoTemVencimento flag, together
        /// with the chosen contract, decides whether the due date is locked.
        /// </summary>
        private readonly MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.LinhaDigitavelDoBoleto _linhaDigitavelDoBoleto = new MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.LinhaDigitavelDoBoleto();

        /// <summary>
        /// True only when the general parameter asks to show only the user's branch titles and the
        /// company has multiple branches enabled. When true, contract queries and lookup lists are
        /// limited to _filiaisUsuario.
        /// </summary>
        private readonly bool _exibirSomenteTituloFilialUsuario;
        /// <summary>
        /// Stays null unless _exibirSomenteTituloFilialUsuario is true. Every read of it in this
        /// class sits behind that same flag.
        /// </summary>
        private List<FilialUsuario> _filiaisUsuario;
        private readonly MeldeVel.Dominio.ContextoDaAplicacao.IUsuarioConectado _usuarioConectado;
        private readonly MeldeVel.Dominio.Comum.ListaDeSelecao.ITodasListaDeSelecao<ContratoBancarioDePagamento> _listaDeSelecaoParaContratoDePagamento;
        private bool _ehParaValidar;
        /// <summary>
        /// The form keeps and reuses this filter instance. Both SetContratoPadrao and
        /// AntesDeSelecionarUmContrato overwrite its CodigoFilial before use, so its value reflects
        /// the last caller.
        /// </summary>
        private readonly MeldeVel.Dominio.Pagamentos.Contratos.Filtros.IFiltraContratoBancarioDePagamentoPorFilial _filtraContratoBancarioDePagamentoPorFilial;
        private readonly MeldeVel.Dominio.Pagamentos.Contratos.Filtros.IFiltraContratoBancarioDePagamentoPorStatus _filtraContratoBancarioDePagamentoPorStatus;
        private readonly MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros.IFiltroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento _filtroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento;
        private readonly MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros.IFiltroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto _filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto;

        #region designer 

        private Nampula.UI.EditDateTime vencimentoEdit;
        private Nampula.UI.StaticText lbBeneficiario;
        private Nampula.UI.ComboBoxSimple cbBeneficiario;
        private Nampula.UI.StaticText itemDeFormulariotxt;
        private Nampula.UI.ComboBox ItemFormularioCombo;
        private Nampula.UI.StaticText staticText1;
        private Nampula.UI.EditMemo oberservacoesEdit;
        private Nampula.UI.EditTextButton codigoDoContratoEdit;
        private Nampula.UI.EditTextButton nomeDoContratoEdit;
        private Nampula.UI.CheckBox ckbBarras;
        private Nampula.UI.CheckBox chkNaoValidarCredito;
        private Nampula.UI.CheckBox chkPermitirPagaBoletoMultaJuros;
        private Nampula.UI.CheckBox ckbDescontoPorInstrucao;
        private Nampula.UI.CheckBox ckbLinha;
        private Nampula.UI.ComboBoxSimple formaDePagamentoBancoCombo;
        private Nampula.UI.ComboBoxSimple segmentoBoletoCombo;
        private Nampula.UI.StaticText contratoStatic;
        private Nampula.UI.EditText identificadorFgtsEdit;
        private Nampula.UI.EditText codigoDaReceitaEdit;
        private Nampula.UI.EditText valorDoBoletoEdit;
        private Nampula.UI.StaticText identificadorFgtsStatic;
        private Nampula.UI.StaticText codigoDaReceitaStatic;
        private Nampula.UI.StaticText valorBoletoLabel;
        private Nampula.UI.StaticText dataPagamentoLavel;
        private Nampula.UI.EditDateTime dataDoPagamentoEdit;
        private Nampula.UI.StaticText formaDePagamentoBancoStatic;
        private Nampula.UI.StaticText vencimentoStatic;
        private Nampula.UI.OptionBtn boletoConcessionariaOption;
        private Nampula.UI.OptionBtn boletoBancarioOption;
        private Nampula.UI.StaticText obervacoesLabel;
        private Nampula.UI.EditText bancoEdit;
        private Nampula.UI.EditTextButton nomeDoBancoEdit;
        private Nampula.UI.StaticText bancoLabel;
        private Nampula.UI.EditText linhaDigitavalEdit;
        private Nampula.UI.StaticText linhaDigitavelLabel;
        private Nampula.UI.EditText codigoDeBarrasEdit;
        private Nampula.UI.StaticText codigoDeBarrasLabel;
        private Nampula.UI.Button cancelarPrevisaoButton;
        private Nampula.UI.Button salvarPrevisaoButton;
        private readonly ITodasFilialUsuario _todasFilialUsuario;
        private readonly IServicoDePagamento _servicoDePagamento;

        private System.ComponentModel.IContainer components = null;

        #endregion

        /// <summary>
        /// Dependencies must be stored before PreencherFilialDoUsuario runs, since that method
        /// reads _todasFilialUsuario and _usuarioConectado. The branch flag must likewise be final
        /// before it runs, or the user's branches would not be loaded.
        /// </summary>
        public DadosBoletoForm
        (
            MeldeVel.Dominio.Bancos.ITodosOsBancos todosOsBancos,
            MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.ITodosTipoSegmentoDeBoleto todosTipoSegmentoDeBoleto,
            MeldeVel.Dominio.Pagamentos.Administracoes.ITodosOsTiposDeFormasDePagamentoBanco todosOsTiposDeFormasDePagamentoBanco,
            MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento,
            MeldeVel.Dominio.Pagamentos.Contratos.IServicoDoContrato servicoDoContrato,
            MeldeVel.Dominio.Sbo.ItensDeFormulario.ITodosOsSboItensDeFormulario todosOsSboItensDeFormulario,
            MeldeVel.Dominio.Pagamentos.Parametros.ITodosOsParametros todosOsParametros,
            MeldeVel.Dominio.Parceiros.ITodosOsParceiroContato todosOsParceiroContato,
            MeldeVel.Dominio.Pagamentos.Administracoes.IServicoDePagamento servicoDePagamento,
            MeldeVel.Dominio.ContextoDaAplicacao.IUsuarioConectado usuarioConectado,
            MeldeVel.Dominio.Comum.ListaDeSelecao.ITodasListaDeSelecao<ContratoBancarioDePagamento> listaDeSelecaoParaContratoDePagamento,
            MeldeVel.Dominio.ParametroGerais.ITodosOsParametrosGerais todosOsParametrosGerais,
            MeldeVel.Dominio.DetalhesDaEmpresas.IDetalhesDaEmpresa detalhesDaEmpresa,
            MeldeVel.Dominio.Pagamentos.Contratos.Filtros.IFiltraContratoBancarioDePagamentoPorFilial filtraContratoBancarioDePagamentoPorFilial,
            MeldeVel.Dominio.Pagamentos.Contratos.Filtros.IFiltraContratoBancarioDePagamentoPorStatus filtraContratoBancarioDePagamentoPorStatus,
            MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros.IFiltroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento filtroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento,
            MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros.IFiltroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto,
            ITodasFilialUsuario todasFilialUsuario
        )
        {
            InitializeComponent();

            Log.Info("[INICIO]");

            this._todosOsBancos = todosOsBancos;
            this._todosTipoSegmentoDeBoleto = todosTipoSegmentoDeBoleto;
            this._todosOsTiposDeFormasDePagamentoBanco = todosOsTiposDeFormasDePagamentoBanco;
            this._todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento = todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento;
            this._servicoDoContrato = servicoDoContrato;
            this._todosOsSboItensDeFormulario = todosOsSboItensDeFormulario;
            this._todosOsParceiroContato = todosOsParceiroContato;
            this._servicoDePagamento = servicoDePagamento;
            this._usuarioConectado = usuarioConectado;
            this._listaDeSelecaoParaContratoDePagamento = listaDeSelecaoParaContratoDePagamento;
            this._filtraContratoBancarioDePagamentoPorFilial = filtraContratoBancarioDePagamentoPorFilial;
            this._filtraContratoBancarioDePagamentoPorStatus = filtraContratoBancarioDePagamentoPorStatus;
            this._filtroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento = filtroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento;
            this._filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto = filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto;
            this._todasFilialUsuario = todasFilialUsuario;
            _parametro = todosOsParametros.Obter() ?? new MeldeVel.Dominio.Pagamentos.Parametros.Parametro();

            var parametroGeral = todosOsParametrosGerais.Obter();
            // Starts from the general parameter. A missing parameter row counts as false, not as
            // an error.
            _exibirSomenteTituloFilialUsuario = parametroGeral != null && parametroGeral.ExibirSomenteTituloFilialUsuario;
            var detalheDaEmpresa = detalhesDaEmpresa.Obter(null);
            // Narrows the flag further, so both conditions must hold. Example: if the parameter is
            // on but MultiplasFiliaisAtivada is false, the flag ends false and no branch
            // restriction is applied anywhere.
            _exibirSomenteTituloFilialUsuario = _exibirSomenteTituloFilialUsuario && detalheDaEmpresa != null && detalheDaEmpresa.MultiplasFiliaisAtivada;
            PreencherFilialDoUsuario();

            this.ckbBarras.CheckedChanged += new System.EventHandler(ckbBarras_CheckedChanged);
            this.ckbLinha.CheckedChanged += new System.EventHandler(ckbLinha_CheckedChanged);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(DadosBoletoForm_FormClosing);
            this.codigoDoContratoEdit.EditValueChanged += new System.EventHandler(ContratoCombo_EditValueChanged);
            // The option to skip credit validation is shown only when payments to suppliers with
            // credit are configured not to be generated.
            this.chkNaoValidarCredito.Visible = this._parametro.NaoGerarPagamentoParaFornecedorComCredito;
            _ehParaValidar = true;
            PrepararTela();

            Log.Info("FIM");
        }

        /// <summary>
        /// While false, closing the window by any means asks the user for confirmation first.
        /// </summary>
        private bool _chamadoPeloCancelarDoBotao = false;

        /// <summary>
        /// Both outcomes leave the flag false, so the next close attempt asks again unless the flag
        /// is set before it.
        /// </summary>
        private void DadosBoletoForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!this._chamadoPeloCancelarDoBotao)
            {
                // A negative answer sets e.Cancel, which keeps the dialog open with its edits
                // intact.
                if (!this.ConfirmQuertion("Deseja cancelar a edição do meio de pagamento?"))
                {
                    e.Cancel = true;
                    _chamadoPeloCancelarDoBotao = false;
                }
                else
                    _chamadoPeloCancelarDoBotao = false;
            }
        }

        /// <summary>
        /// Explicit interface implementation, so it is reachable only through an
        /// IControleDeMeioDePagamento reference.
        /// </summary>
        MeldeVel.Dominio.Pagamentos.Administracoes.IMeioDePagamento IControleDeMeioDePagamento.MeioDePagamento
        {
            get { return this._meioDePagamentoBoleto; }
            set
            {
                // This is a direct cast. Assigning any IMeioDePagamento that is not a
                // MeioDePagamentoBoleto throws InvalidCastException, while null is stored as null.
                this._meioDePagamentoBoleto = (MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.MeioDePagamentoBoleto)value;
            }
        }

        private void PreencherFilialDoUsuario()
        {
            if (!this._exibirSomenteTituloFilialUsuario) return;

            // Loads the branch list once per form instance, keyed by the connected user's name.
            _filiaisUsuario = _todasFilialUsuario.ObterPor(_usuarioConectado.UserName);
        }

        /// <summary>
        /// Chooses a default contract and stops at the first step that yields one. First it tries a
        /// branch-default contract in the first selected installment's branch, then the filter's
        /// branch, then the user's branches or the global default. The project parameter may then
        /// override that choice. Requires AdministracaoPagamentoForm to be set.
        /// </summary>
        private void SetContratoPadrao()
        {
            MeldeVel.Dominio.Pagamentos.Contratos.ContratoBancarioDePagamento contratoDePagamento = null;
            var parcelas = this.AdministracaoPagamentoForm.ObtemParcelasSeleciondas();
            // With no selected installments the branch code becomes 0, and contracts are queried
            // for branch 0.
            int codigoFilial = parcelas.FirstOrDefault()?.CodigoDaFilial ?? default(int);
            var contratosPorFilial = _servicoDoContrato.ObterPorFilial(codigoFilial);

            if (contratosPorFilial.Any())
            {
                // Picks the first contract marked as the branch default. If none is marked, the
                // result stays null and the next fallback runs.
                var contratosPorFilialPadrao = contratosPorFilial.Where(x => x.ContratoPadraoDaFilial).ToList();
                contratoDePagamento = contratosPorFilialPadrao.FirstOrDefault();
            }

            var filialSelecionada = this.AdministracaoPagamentoForm.ObterFilialSelecionadaNoFiltro();

            // The filter branch is only consulted when it is positive and the installment branch
            // gave no default. Example: installments in branch 3 with no default and a filter on
            // branch 5 load branch 5's contracts, and contratosPorFilial now holds that list.
            if (filialSelecionada > default(int) && contratoDePagamento == null)
            {
                contratosPorFilial = _servicoDoContrato.ObterPorFilial(filialSelecionada);
                var contratosPorFilialPadrao = contratosPorFilial.Where(x => x.ContratoPadraoDaFilial).ToList();
                contratoDePagamento = contratosPorFilialPadrao.FirstOrDefault();

                if (contratoDePagamento == null)
                {
                    // Sorting a bool in descending order puts contracts with ContratoPadrao true
                    // first. So the general default wins inside this branch, and otherwise any
                    // contract of the branch is taken.
                    contratosPorFilial = contratosPorFilial.OrderByDescending(x => x.ContratoPadrao).ToList();
                    contratoDePagamento = contratosPorFilial.FirstOrDefault();
                }
            }
            else if (contratoDePagamento == null)
            {
                if (this._exibirSomenteTituloFilialUsuario)
                {
                    // Restricts the query to the codes of the user's branches, and the next line
                    // limits it to active contracts.
                    this._filtraContratoBancarioDePagamentoPorFilial.CodigoFilial = this._filiaisUsuario.Select(x => x.FilialCodigo).ToList();
                    this._filtraContratoBancarioDePagamentoPorStatus.Ativo = true;
                    var contratoDePagamentos = _servicoDoContrato.ObterPor(new MeldeVel.Dominio.Pagamentos.Contratos.Filtros.IFiltraContratoBancarioDePagamento[] { _filtraContratoBancarioDePagamentoPorFilial, _filtraContratoBancarioDePagamentoPorStatus }, false);
                    contratoDePagamentos = contratoDePagamentos.OrderByDescending(x => x.ContratoPadrao).ToList();
                    contratoDePagamento = contratoDePagamentos.FirstOrDefault();
                }
                else
                {
                    // Used only when no filter branch is set and the user is not restricted to
                    // their own branches.
                    contratoDePagamento = _servicoDoContrato.ObterPadrao();
                }
            }

            //Aplica filtro sobre o contrato pelo projeto do meio de pagamento, caso o parametro estiver ativado
            if (_parametro != null && _parametro.FiltrarContratosPorProjetoProvisaoPagamento)
            {
                // Searches contratosPorFilial, which is either the installment branch's or the
                // filter branch's list, never the user-branch list. _meioDePagamentoBoleto must be
                // assigned here because its Projeto is read.
                MeldeVel.Dominio.Pagamentos.Contratos.ContratoBancarioDePagamento contratoPorProjetoPadrao = contratosPorFilial.FirstOrDefault(c => c.Projeto == _meioDePagamentoBoleto.Projeto);
                if(contratoPorProjetoPadrao != null)
                {
                    contratoDePagamento = contratoPorProjetoPadrao;
                }
            }

            if (contratoDePagamento != null)
            {
                // Reloads the chosen contract by code with the true flag before showing it, so the
                // displayed and stored instance comes from this call rather than from the list.
                contratoDePagamento = _servicoDoContrato.ObterPorCodigo(contratoDePagamento.Codigo, true);
                this.codigoDoContratoEdit.EditValue = contratoDePagamento.Codigo;
                this.nomeDoContratoEdit.EditValue = contratoDePagamento.DescricaoComContaEBanco;
                _contratoSelecionado = contratoDePagamento;
            }

            // Runs even when no contract was found. AtualizaParametroDeContrato then returns early
            // on a missing or zero-code contract.
            AtualizaParametroDeContrato();
        }

        /// <summary>
        /// Prefers the stored contract when it has a positive code. A null stored contract compares
        /// false, so the method falls back to the code edit's text.
        /// </summary>
        public MeldeVel.Dominio.Pagamentos.Contratos.ContratoBancarioDePagamento ObterContratoSelecionado()
        {
            if (_contratoSelecionado?.Codigo > 0) return _contratoSelecionado;

            // Empty text or the zero code yields a blank contract rather than null, which callers
            // treat as no contract selected.
            if (String.IsNullOrEmpty(this.codigoDoContratoEdit.Text) || this.codigoDoContratoEdit.Text.Equals(((decimal)0).To<int>().ToString()))
                return new MeldeVel.Dominio.Pagamentos.Contratos.ContratoBancarioDePagamento();

            // Non-numeric text in the code edit makes Convert.ToInt32 throw FormatException. This
            // path loads with the false flag, unlike the reload in SetContratoPadrao.
            MeldeVel.Dominio.Pagamentos.Contratos.ContratoBancarioDePagamento contratoDePagamento = _servicoDoContrato.ObterPorCodigo(Convert.ToInt32(this.codigoDoContratoEdit.Text), false);
            return contratoDePagamento;
        }

        /// <summary>
        /// Wired only to the code edit in the constructor. A cleared value is ignored, so the
        /// boleto keeps the project taken from the previous contract.
        /// </summary>
        private void ContratoCombo_EditValueChanged(object sender, EventArgs e)
        {
            // If the sender is not an EditText, the as-cast gives null and the handler returns
            // without updating anything.
            var edit = sender as Nampula.UI.EditText;
            if (String.IsNullOrEmpty(edit?.EditValue?.ToString()))
                return;

            AtualizaParametroDeContrato();
        }

        /// <summary>
        /// Copies the contract's project rules onto the boleto and decides whether the due date may
        /// be edited. It returns without changes when there is no contract, the contract code is 0,
        /// or no boleto is assigned.
        /// </summary>
        private void AtualizaParametroDeContrato()
        {
            var contratoPagamento = ObterContratoSelecionado();
            if (contratoPagamento == null || contratoPagamento.Codigo == 0) //Contrato banco não é obrigatório
                return;

            if (this._meioDePagamentoBoleto == null)
                return;

            //Deve restringir os pagamentos para um projeto de acordo com o contrato bancário de pagamento escolhido
            this._meioDePagamentoBoleto.RestrigirProjeto = contratoPagamento.RestringirProjeto;
            this._meioDePagamentoBoleto.Projeto = contratoPagamento.Projeto;

            // Example: with BoletoTemVencimento true and NaoBloquearBoletoVencido false the due
            // date becomes read-only; if the contract sets NaoBloquearBoletoVencido, it stays
            // editable. With no due date on the boleto it is always editable.
            if (this._linhaDigitavelDoBoleto != null)
                this.vencimentoEdit.Properties.ReadOnly = this._linhaDigitavelDoBoleto.BoletoTemVencimento && !contratoPagamento.NaoBloquearBoletoVencido;
        }

        /// <summary>
        /// Both edits share one selection source and the same before and after callbacks; they
        /// differ only in the column they search, code or description.
        /// </summary>
        private void PrepararListaDeSelecaoDeContrato()
        {
            var parametroParaContrato = new ListaDeSelecaoParametroContratoDePagamento("Codigo");
            var parametrosParaContrato = new ListaDeSelecaoParametroContratoDePagamento("Descricao");

            this.codigoDoContratoEdit.CriarListaDeSelecaoPara(this.AdministracaoPagamentoForm, this._listaDeSelecaoParaContratoDePagamento, parametroParaContrato, AntesDeSelecionarUmContrato, AposSelecionarUmContrato);
            this.nomeDoContratoEdit.CriarListaDeSelecaoPara(this.AdministracaoPagamentoForm, this._listaDeSelecaoParaContratoDePagamento, parametrosParaContrato, AntesDeSelecionarUmContrato, AposSelecionarUmContrato);

            // Resets the stored contract to a blank instance. Until one is picked,
            // ObterContratoSelecionado falls back to reading the code edit's text.
            _contratoSelecionado = new ContratoBancarioDePagamento();
        }

        /// <summary>
        /// Builds the conditions the selection list applies before it shows contracts. They are
        /// combined from active status, the user's branches, the filter branch and the boleto's
        /// project, each added only when its setting applies.
        /// </summary>
        private void AntesDeSelecionarUmContrato(object arg1, Dominio.Comum.ListaDeSelecao.ListaDeSelecaoEventArg<ContratoBancarioDePagamento> contratoEventArg)
        {
            try
            {
                var condicoes = new List<MeldeVel.Dominio.Comum.ListaDeSelecao.CondicaoListaDeSelecao>();

                // Compares Inativo with false converted to int, so only contracts not marked
                // inactive are listed.
                condicoes.Add(new Dominio.Comum.ListaDeSelecao.CondicaoListaDeSelecao()
                {
                    Operacao = Dominio.Comum.ListaDeSelecao.CondicaoOperacaoEnum.Igual,
                    Propriedade = nameof(ContratoBancarioDePagamento.Inativo),
                    ValorDaPropriedade = false.To<int>()
                });

                // Passes the shared branch filter object as a condition instead of a property
                // comparison, reusing the branch list loaded at construction.
                if (this._exibirSomenteTituloFilialUsuario)
                {
                    this._filtraContratoBancarioDePagamentoPorFilial.CodigoFilial = this._filiaisUsuario.Select(x => x.FilialCodigo).ToList();
                    condicoes.Add(new Dominio.Comum.ListaDeSelecao.CondicaoListaDeSelecao()
                    {
                        Filtros = new List<object>() {
                        this._filtraContratoBancarioDePagamentoPorFilial
                    }
                    });

                }

                // A filter branch of 0 or less adds no branch condition, so contracts from every
                // branch allowed by the other conditions are listed.
                int codigoDaFilial = this.AdministracaoPagamentoForm.ObterFilialSelecionadaNoFiltro();
                if (codigoDaFilial > 0)
                {
                    condicoes.Add(new Dominio.Comum.ListaDeSelecao.CondicaoListaDeSelecao()
                    {
                        Operacao = Dominio.Comum.ListaDeSelecao.CondicaoOperacaoEnum.Igual,
                        Propriedade = "CodigoDaFilial",
                        ValorDaPropriedade = codigoDaFilial
                    });
                }

                // _meioDePagamentoBoleto must be assigned when project filtering is on, since its
                // Projeto supplies the value to compare.
                if (_parametro != null)
                {
                    if (_parametro.FiltrarContratosPorProjetoProvisaoPagamento)
                    {
                        condicoes.Add(new MeldeVel.Dominio.Comum.ListaDeSelecao.CondicaoListaDeSelecao()
                        {
                            Operacao = Dominio.Comum.ListaDeSelecao.CondicaoOperacaoEnum.Igual,
                            Propriedade = nameof(ContratoBancarioDePagamento.Projeto),
                            ValorDaPropriedade = this._meioDePagamentoBoleto.Projeto
                        });
                    }
                }                

                // The conditions reach the list only through the event argument, and they replace
                // whatever CondicaoLista held before.
                contratoEventArg.CondicaoLista = condicoes;
            }
            catch (Exception ex)
            {
                // Any exception while building the conditions is shown to the user and not
                // rethrown. In that case CondicaoLista is left unassigned.
                ShowMessageError(ex);
            }
        }
    }
}
