/*
 * This form filters receivable installments, shows them in a grid and recalculates discount,
 * interest and fine on them from percentage fields and a posting date. The constructor checks
 * read-only permission, then loads data, prepares the screen, fills the controls, subscribes
 * handlers and finally enables or locks the charge fields from the general configuration. All
 * handlers share one BaixarContaAReceber instance, which holds the percentages, posting date and
 * installment list. Each recalculation calls CalcularEncagos with a field-name key, refreshes the
 * grid and sets the form to update mode. Loading installments requires both due-date limits and
 * applies any nonzero percentages before binding the grid.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers;
using MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Dominio.Sbo.Municipios;
using MeldeVel.Dominio.Sbo.Projetos;
using MeldeVel.Dominio.Sbo.Vendedores;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Inicializacao;
using MeldeVel.UI.Pagamentos;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using Nampula.UI.Helpers.Extentions;
using System.Windows.Forms;


namespace MeldeVel.UI.CobrancaEletronica.BaixarDeContasAReceber
{
    public partial class FormContaAReceber : Nampula.UI.Form
    {
        private const int VendedorPadrao = 0;
        private IEmpresaLocalLogada _empresaLocalLogada;
        private List<EmpresaLocal> _empresasLocals;
        private IUsuarioConectado _usuarioConectado;
        private readonly ITodosOsSboProjeto _todosOsSboProjeto;
        private readonly ITodosOsVendedoresSap _todosOsVendedoresSap;
        private readonly ITodasFilialUsuario _todasFilialUsuario;
        private ParametroGeral _parametroGeral;
        private DetalheDaEmpresa _detalheDaEmpresa;
        private bool _exibirSomenteTituloFilialUsuario;
        private List<KeyValuePair<int, string>> _tiposDeDocumento;
        private List<SboEstado> _listaEstadosSbo;
        private List<SboMunicipio> _listaMunicipiosSbo;
        private List<ContratoBancario> _todosOsContratos;
        private List<FilialUsuario> _filiaisUsuario;
        private EmpresaLocal _empresaLocalSelecionada;
        private readonly ITodasAsFormasDePagamento _todasAsFormasDepagamento;
        private readonly ITodasListaDeSelecao<SboProjeto> _todasListaDeSelecaoSboProjeto;
        private readonly ITodasListaDeSelecao<Parceiro> _todasListaDeSelecaoParceiro;
        private List<FormaDePagamento> _formasDePagamento;
        private readonly IServicoDeBaixarContaAReceber _servicoDeBaixarContaAReceber;
        private readonly ITodoOsSboMunicipio _todoOsSboMunicipio;
        private ITodasAsFiliais _todasAsFiliais;
        private readonly ITodosOsSboEstado _todosOsSboEstado;
        private List<Filial> _listaDeFiliais;
        private List<ModeloDoDocumentoSap> _modelosDeDocumento;
        private List<SboProjeto> _projetosDaEmpresa;
        private List<VendedorSap> _vendedoresLista;
        /// <summary>
        /// Shared state for the screen. The filter replaces its Parcelas list, and every
        /// recalculation handler writes its posting date and percentages before calling
        /// CalcularEncagos.
        /// </summary>
        private BaixarContaAReceber _baixarContaAReceber;
        /// <summary>
        /// Starts as an empty list, so the first note selection dialog gets an empty selection
        /// rather than null. The list is replaced only when that dialog is confirmed.
        /// </summary>
        private List<NumeroDocumento> _numerosNotas = new();
        /// <summary>
        /// May be null. The configuration-dependent methods fall back to defaults instead of
        /// failing: charge fields are locked and the configured percentages are not applied.
        /// </summary>
        private ConfiguracaoGeral _configuracaoGeral;
        private readonly ITodosOsModeloDeDocumentoDoSap _todosOsModeloDeDocumentoDoSap;
        private readonly ITodasAsBoletoDeCobrancaSituacao _todasAsBoletoDeCobrancaSituacao;
        private readonly ITodosOsEnumeradores _todosOsEnumeradores;
        private readonly IServicoDeConfiguracoesGerais _servicoDeConfiguracoesGerais;
        private readonly IServicoDeTemplateEmail _servicoDeTemplateEmail;
        private List<BoletoDeCobrancaSituacao> _situacoesBoleto;
        private List<BaseParaEnumerador<StatusDeBoletoEnum>> _statusDeBoleto;
        /// <summary>
        /// Moves values between the screen controls and the shared BaixarContaAReceber instance
        /// (PreencherTela, PreencherPropriedades). It also turns the charge controls on or off as a
        /// group.
        /// </summary>
        private IFormulario<BaixarContaAReceber> _formularioBaixarContaAReceber;
        private List<TemplateEmail> _templateEmail;
        private readonly IPermissao _permissao;
        private readonly ITodosOsParametrosGerais _todosOsParametrosGerais;
        private readonly IServicoDeEmpresaLocal _servicoDeEmpresaLocal;
        private readonly ITodosOsContratoBancario _todosOsContratoBancario;
        private readonly IDetalhesDaEmpresa _detalhesDaEmpresa;
        private readonly ITodosOsSboItensDeFormulario _todosOsSboItensDeFormulario;
        private SpliContainer spliContainer1;
        private Panel panel1;
        private Panel panel2;
        private Nampula.UI.Button cmdLimpar;
        private Nampula.UI.Button cmdListar;
        private Nampula.UI.ComboBox cboMunicipio;
        private Nampula.UI.ComboBox cboUf;
        private Nampula.UI.ComboBox cboPayCode;
        private Nampula.UI.ComboBox cboModel;
        private Nampula.UI.ComboBox cboBplId;
        private EditDateTime txtDataVencimentoDe;
        private EditDateTime txtDocDateStart;
        private EditDateTime txtDataVencimentoAte;
        private EditDateTime txtDocDateEnd;
        private StaticText staticText7;
        private EditTextButton txtProjeto;
        private EditTextButton txtProjetoNome;
        private EditTextButton txtCardName;
        private StaticText lblPayCode;
        private StaticText staticText19;
        private StaticText staticText18;
        private StaticText staticText6;
        private StaticText lblModel;
        private StaticText staticText8;
        private StaticText staticText10;
        private StaticText lblDocEntry;
        private EditText txtDocEntry;
        private StaticText staticText1;
        private StaticText staticText9;
        private StaticText lblDocDate;
        private EditTextButton txtCardCode;
        private StaticText lblBP;
        private SpliContainer spliContainer2;
        private StaticText staticText4;
        private StaticText staticText5;
        private StaticText staticText14;
        private Nampula.UI.DataGrid gridParcelas;
        private GridView viewParcelas;
        private GridView gridView1;
        private Nampula.UI.Button cmdOk;
        private EditTextButton txtDescontoPercentual;
        private EditTextButton txtJurosPercentual;
        private EditTextButton txtMultaPercentual;
        private DevExpress.XtraEditors.ButtonEdit txtSerial;
        private Nampula.UI.Button cmdCancelar;
        private LinkedButton parceiroDeNegocioLinked;
        private StaticText lblSumDocTotal;
        private Nampula.UI.Button cmdEnviarEmail;
        private Nampula.UI.ComboBox cboVendedor;
        private StaticText staticText3;
        private Nampula.UI.Button cmdResumo;
        private EditDateTime txtDataLancamento;
        private StaticText lbDataLancamento;
        private StaticText staticText2;
        private EditText txtNumeroNfeNfse;
        private Nampula.UI.ComboBox cboStatus;
        private StaticText staticText11;
        private Nampula.UI.ComboBox cboBoeStatus;
        private StaticText lblBoeStatus;
        private System.Windows.Forms.Label lblPDocuments;
        private Nampula.UI.DataGrid grdObjType;
        private GridView ViewObjType;
        private GridView gridView2;
        private System.ComponentModel.IContainer components = null;

        public FormContaAReceber(IPermissao permissao,
            ITodosOsParametrosGerais todosOsParametrosGerais,
            IDetalhesDaEmpresa detalhesDaEmpresa,
            IServicoDeEmpresaLocal servicoDeEmpresaLocal,
            ITodosOsContratoBancario todosOsContratoBancario,
            ITodosOsModeloDeDocumentoDoSap todosOsModeloDeDocumentoDoSap,
            ITodasAsBoletoDeCobrancaSituacao todasAsBoletoDeCobrancaSituacao,
            ITodosOsEnumeradores todosOsEnumeradores,
            IServicoDeConfiguracoesGerais servicoDeConfiguracoesGerais,
            IServicoDeBaixarContaAReceber servicoDeBaixarContaAReceber,
            ITodasAsFiliais todasAsFiliais,
            ITodosOsSboEstado todosOsSboEstado,
            ITodoOsSboMunicipio todoOsSboMunicipio,
            IServicoDeTemplateEmail servicoDeTemplateEmail,
            ITodasAsFormasDePagamento todasAsFormasDepagamento,
            ITodasListaDeSelecao<SboProjeto> todasListaDeSelecaoSboProjeto,
            ITodasListaDeSelecao<Parceiro> todasListaDeSelecaoParceiro,
            IEmpresaLocalLogada empresaLocalLogada,
            IUsuarioConectado usuarioConectado,
            ITodosOsSboProjeto todosOsSboProjeto,
            ITodosOsVendedoresSap todosOsVendedoresSap,
            ITodasFilialUsuario todasFilialUsuario,
            ITodosOsSboItensDeFormulario todosOsSboItensDeFormulario)
        {
            InitializeComponent();
            _detalhesDaEmpresa = detalhesDaEmpresa;
            _permissao = permissao;
            _todosOsParametrosGerais = todosOsParametrosGerais;
            _servicoDeEmpresaLocal = servicoDeEmpresaLocal;
            _todosOsContratoBancario = todosOsContratoBancario;
            _todosOsModeloDeDocumentoDoSap = todosOsModeloDeDocumentoDoSap;
            _todasAsBoletoDeCobrancaSituacao = todasAsBoletoDeCobrancaSituacao;
            _todosOsEnumeradores = todosOsEnumeradores;
            _servicoDeConfiguracoesGerais = servicoDeConfiguracoesGerais;
            _servicoDeBaixarContaAReceber = servicoDeBaixarContaAReceber;
            _todasAsFiliais = todasAsFiliais;
            _todosOsSboEstado = todosOsSboEstado;
            _todoOsSboMunicipio = todoOsSboMunicipio;
            _servicoDeTemplateEmail = servicoDeTemplateEmail;
            _todasAsFormasDepagamento = todasAsFormasDepagamento;
            _todasListaDeSelecaoSboProjeto = todasListaDeSelecaoSboProjeto;
            _todasListaDeSelecaoParceiro = todasListaDeSelecaoParceiro;
            _empresaLocalLogada = empresaLocalLogada;
            _usuarioConectado = usuarioConectado;
            _todosOsSboProjeto = todosOsSboProjeto;
            _todosOsVendedoresSap = todosOsVendedoresSap;
            _todasFilialUsuario = todasFilialUsuario;

            // The permission check uses the instance resolved for this form, which replaces the
            // injected permissao assigned above.
            _permissao = InjecaoDependenciaInfraUi.Resolve<IPermissao>(this);
            _permissao.TemPermisssao(Seguranca.BaixarContaAReceber, TipoDePermissaoEnum.SomenteLeitura, true);

            _todosOsSboItensDeFormulario = todosOsSboItensDeFormulario;
            
            // These steps run in a fixed order. PreencherControles dereferences
            // _formularioBaixarContaAReceber and, when configuration exists, _baixarContaAReceber,
            // so both must be set before it runs. Handlers are subscribed only after the controls
            // are filled. As a result, setting the posting date to today and filling the
            // percentage fields does not start a recalculation.
            CarregarDadosAuxiliares();
            PrepararTela();
            PreencherControles();
            AssinarEventosControles();
            DesativaControlesCasoNecessario();
        }

        /// <summary>
        /// Applies the general configuration's permission to edit discount, interest and fine to
        /// the grid columns and the form controls. With no configuration loaded, the value falls
        /// back to false and everything is locked.
        /// </summary>
        private void DesativaControlesCasoNecessario()
        {
            var permitirAlterarValores = _configuracaoGeral?.PermitirEditarDescontoJurosMulta ?? false;
            // The names must match the grid column field names, because SetEditable works on those
            // columns. They are the same keys that CalcularEncagos receives elsewhere in the form.
            var camposGrid = new List<string>{"PercentualJuroAoMes", "TotalJuros", "ValorMulta", "ValorDesconto", "PercentualMulta", "PercentualDesconto"};
            viewParcelas.SetEditable(camposGrid, permitirAlterarValores);
            if(permitirAlterarValores) _formularioBaixarContaAReceber.AtivarControles();
            else _formularioBaixarContaAReceber.DesativarControles();
        }

        /// <summary>
        /// The three percentage fields share one handler, which tells them apart by control name.
        /// The serial button opens note selection, and the posting date has its own recalculation
        /// handler.
        /// </summary>
        private void AssinarEventosControles()
        {
            txtMultaPercentual.EditValueChanged += CalcularEncagos_EditValueChanged;
            txtJurosPercentual.EditValueChanged += CalcularEncagos_EditValueChanged;
            txtDescontoPercentual.EditValueChanged += CalcularEncagos_EditValueChanged;
            txtSerial.ButtonClick += NumeroNotaEditOnButtonClick;
            txtDataLancamento.EditValueChanged += TxtDataLancamento_EditValueChanged;
        }

        /// <summary>
        /// A new posting date is copied into the shared instance, and charges are recalculated only
        /// under the interest key. Unlike the percentage handler, it does not first copy the other
        /// screen values into the instance. Errors go to the status bar instead of a dialog, so the
        /// user can keep editing.
        /// </summary>
        private void TxtDataLancamento_EditValueChanged(object? sender, EventArgs e)
        {
            try
            {
                _baixarContaAReceber.DataLancamento = txtDataLancamento.DateTime;
                _servicoDeBaixarContaAReceber.CalcularEncagos(_baixarContaAReceber,"PercentualJuroAoMes");
                viewParcelas.RefreshData();
                AtualizarStatusFormulario(BoFormMode.fm_UPDATE_MODE);
            }
            catch (Exception ex)
            {
                SetTextOnStatusBar(ex.Message, BoMessageTime.bmt_Long,BoStatusBarMessageType.smt_Error);
            }
        }
        /// <summary>
        /// Opens the selection dialog with the current note list. Only an OK result replaces the
        /// list, so cancelling keeps the previous selection.
        /// </summary>
        private void NumeroNotaEditOnButtonClick(object? sender, ButtonPressedEventArgs e)
        {
            try
            {
                var formSelecaoDocumento = new FormSelecaoDocumento(_numerosNotas, "Seleção de Notas");
                if (formSelecaoDocumento.ShowDialog(this) == DialogResult.OK)
                {
                    _numerosNotas = formSelecaoDocumento.NumerosDeDocumento;
                }
            }
            catch (Exception ex)
            {
                // Unlike the calculation handlers, a failure here is shown with ShowMessageError
                // rather than written to the status bar.
                ShowMessageError(ex, false);
            }
        }
        /// <summary>
        /// Recalculates charges after any percentage field changes. It first copies all screen
        /// values into the shared instance, so the service sees every current percentage and the
        /// posting date, not just the edited one.
        /// </summary>
        private void CalcularEncagos_EditValueChanged(object? sender, EventArgs e)
        {
            try
            {
                var controle = sender as EditTextButton;
                // Only EditTextButton senders are handled. Anything else returns without
                // recalculating and without changing the form mode.
                if (controle == null) return;
                _formularioBaixarContaAReceber.PreencherPropriedades(_baixarContaAReceber);
                _baixarContaAReceber.DataLancamento = txtDataLancamento.DateTime;
                var tipoCalculo = string.Empty;
                // Maps the control's designer name to the calculation key. For example, editing
                // txtJurosPercentual sends "PercentualJuroAoMes". A control whose name matches no
                // case leaves tipoCalculo empty, and that value is still passed to the service.
                // Renaming one of these controls therefore changes the key it sends.
                switch (controle.Name)
                {
                    case "txtMultaPercentual":
                        tipoCalculo = "PercentualMulta";
                        break;
                    case "txtJurosPercentual":
                        tipoCalculo = "PercentualJuroAoMes";
                        break;
                    case "txtDescontoPercentual":
                        tipoCalculo = "PercentualDesconto";
                        break;
                }
                _servicoDeBaixarContaAReceber.CalcularEncagos(_baixarContaAReceber,tipoCalculo);
                // The grid is refreshed instead of rebound, so the recalculated values appear
                // without resetting the grid's binding.
                viewParcelas.RefreshData();
                AtualizarStatusFormulario(BoFormMode.fm_UPDATE_MODE);
            }
            catch (Exception exception)
            {
                SetTextOnStatusBar(exception.Message, BoMessageTime.bmt_Long, BoStatusBarMessageType.smt_Error);
            }
        }

        /// <summary>
        /// Configuration defaults are written into the shared instance before PreencherTela. This
        /// way the screen shows the configured percentages and diary note template.
        /// </summary>
        private void PreencherControles()
        {
            PreencherPropriedadeDeAcordoConfiguracaoGeral();
            _formularioBaixarContaAReceber.PreencherTela(_baixarContaAReceber);
            txtDataLancamento.EditValue = DateTime.Today;
            // Every row in the object-type grid starts selected, so the initial state covers all
            // listed types.
            PreencherGridDeObjetos();
            ViewObjType.SelectAll();
        }

        /// <summary>
        /// With no configuration loaded, nothing changes. The posting date keeps its designer
        /// visibility and the percentages stay as they were.
        /// </summary>
        private void PreencherPropriedadeDeAcordoConfiguracaoGeral()
        {
            if (_configuracaoGeral == null) return;
            // The posting date field and its label are shown only when the configuration enables
            // updating interest by posting date.
            txtDataLancamento.Visible = lbDataLancamento.Visible = _configuracaoGeral.AtualizarValorJurosDataLancamento;
            _baixarContaAReceber.PercentualDesconto = _configuracaoGeral.DescontoPercentual;
            _baixarContaAReceber.PercentualJuros = _configuracaoGeral.JurosPercentual;
            _baixarContaAReceber.PercentualMulta = _configuracaoGeral.MultaPercentual;
            _baixarContaAReceber.TeplateObservacaoDiario = _configuracaoGeral.ObservacaoDoDiario;
        }

        /// <summary>
        /// Exceptions propagate to the caller. The total label is hidden before validation, so a
        /// failed call leaves it hidden and leaves the installments and grid untouched.
        /// </summary>
        private void AplicarFiltroParcelas()
        {
            lblSumDocTotal.Visible = false;
            var filtros = ObterFitros();
            // Both due-date limits are required. A range with either end empty throws before the
            // service is queried.
            if (!filtros.DataVencimentoInicial.HasValue || !filtros.DataVencimentoFinal.HasValue)
            {
                throw new Exception("Os campos do periodo Data de Vencimento são obrigatórios.");
            }
            // The installment list is replaced as a whole by the service result for the current
            // filters.
            _baixarContaAReceber.Parcelas = _servicoDeBaixarContaAReceber.ObterParcelasParaBaixar(filtros);
            
            CalcularValoresCasoNecessario();
            
            PreencherGridParcelas();
        }

        /// <summary>
        /// Each charge whose percentage is above zero is applied in this order: discount, interest,
        /// fine. For example, with discount 0, interest 2 and fine 0, only the
        /// "PercentualJuroAoMes" calculation runs. Zero or negative percentages are skipped.
        /// </summary>
        private void CalcularValoresCasoNecessario()
        {
            if(_baixarContaAReceber.PercentualDesconto > 0) _servicoDeBaixarContaAReceber.CalcularEncagos(_baixarContaAReceber, "PercentualDesconto");
            // The PercentualJuros property is calculated under the "PercentualJuroAoMes" key. This
            // is the same key the grid and the interest field use.
            if(_baixarContaAReceber.PercentualJuros > 0) _servicoDeBaixarContaAReceber.CalcularEncagos(_baixarContaAReceber, "PercentualJuroAoMes");
            if(_baixarContaAReceber.PercentualMulta > 0) _servicoDeBaixarContaAReceber.CalcularEncagos(_baixarContaAReceber, "PercentualMulta");
            
        }

        /// <summary>
        /// Rebuilds the combo from _statusDeBoleto, using each entry's ID converted to int as the
        /// value. It then preselects Confirmado by value.
        /// </summary>
        private void FormatarComboStatus()
        {
            // Clearing first prevents duplicate entries if the combo is formatted more than once.
            cboStatus.ValidValues.Clear();
            _statusDeBoleto.ForEach(e => { cboStatus.ValidValues.Add(e.ID.To<int>(), e.Description); });
            cboStatus.Select(StatusDeBoletoEnum.Confirmado.To<int>(),BoSearchKey.psk_ByValue);
        }
        
        /// <summary>
        /// The grid is cleared before it is bound to the current installment list. BestFitColumns
        /// then sizes the columns to the loaded content.
        /// </summary>
        private void PreencherGridParcelas()
        {
            LimparGridParcela();
            gridParcelas.DataSource = _baixarContaAReceber.Parcelas;
            viewParcelas.RefreshData();
            viewParcelas.BestFitColumns();
        }
    }
}
