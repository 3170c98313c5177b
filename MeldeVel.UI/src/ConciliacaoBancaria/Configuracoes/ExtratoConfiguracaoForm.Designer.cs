using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.XtraTab;
using Nampula.UI;
using Nampula.UI.Helpers.Extentions;
using Nampula.Framework;
using MeldeVel.UI.Inicializacao;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using MeldeVel.Dominio.IntegracaosVanOnline.Vans;
using MeldeVel.Dominio.ConciliacaoBancaria;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ConciliacaoBancaria.ExtratosOnline;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.LogsCadastro;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.UI.ConciliacaoBancaria.Configuracoes
{
    public partial class ExtratoConfiguracaoForm : Nampula.UI.Form
    {
        private IServicoDeExtratoConfiguracao _servicoDeExtratoConfiguracao;

        private IServicoDeExtratoBancario _servicoDeExtratoBancario;
        private IEmpresaLogada _empresaLogada;
        private IServicoApiDeExtratoBancarioOnline _servicoApiDeExtratoBancarioOnline;
        private IServicoLogCadastro _servicoLogCadastro;
        private ITodosOsSboItensDeFormulario _todosOsSboItensDeFormulario;
        private readonly ITodasAsContasBancariasDaEmpresa _todasAsContasBancariasDaEmpresa;

        private IFormulario<MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes.ExtratoConfiguracao> _formularioDeConfiguracao;
        private MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes.ExtratoConfiguracao _configuracaoDeExtratoCorrente;
        private readonly int _houseBankAccounts = 231;

        private MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes.ExtratoConfiguracaoCategoria
            _configuracaoCategoriaDeExtratoCorrente;

        private bool _extratoConfiguracaoOnFocus;

        private MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.IExtratoBancarioOnlineApi _apiSelecionada;

        private readonly MeldeVel.Dominio.AutorizacoesDeUsuario.IPermissao _permissao;
        private IServicoVanOnlineApi _servicoVanOnlineApi;
        private ITodasAsTemplateDeString _todasAsTemplateDeString;
        private ITodosOsEnumeradores _todosOsEnumeradores;

        private readonly MeldeVel.Dominio.Comum.ListaDeSelecao.ITodasListaDeSelecao<
            Dominio.Sbo.ContasContabils.ContaContabilDoSap> _listaDeSelecaoSboContaContabil;

        private readonly MeldeVel.Dominio.Comum.ListaDeSelecao.ITodasListaDeSelecao<Dominio.Sbo.Projetos.SboProjeto> _listaDeSelecaSboProjeto;

        private readonly MeldeVel.Dominio.Comum.ListaDeSelecao.ITodasListaDeSelecao<
            Dominio.Sbo.CodigosTransacao.CodigoTransacao> _listaDeSelecaSboCodigoTransacao;

        private readonly MeldeVel.Dominio.Comum.ListaDeSelecao.ITodasListaDeSelecao<
            Dominio.Sbo.CentrosDeCusto.SboCentroDeCusto> _listaDeSelecaSboCentroDeCusto;

        private readonly MeldeVel.Dominio.Comum.ListaDeSelecao.ITodasListaDeSelecao<
            MeldeVel.Dominio.DetalhesDaEmpresas.ContaBancariaDaEmpresa> _listaDeSelecaContaBancariaDaEmpresa;

        private readonly MeldeVel.Dominio.Filiais.ITodasAsFiliais _todasAsFiliais;

        private readonly MeldeVel.Dominio.Comum.ListaDeSelecao.ITodasListaDeSelecao<
            MeldeVel.Dominio.Filiais.Filial> _listaDeSelecaoFilial;

        private readonly
            MeldeVel.Dominio.ParametroGerais.Certificados.IServicoCertificado
            _servicoCertificado;

        private bool _carregandoBancos;
        private StaticText staticText4;
        private StaticText staticText5;
        private Button cmdParametroApi;
        private SpliContainer divisaoDeContrato;
        private CheckBox ckbExibirVinculadosParcelas;
        private DevExpress.XtraGrid.GridControl gridDeConfiguracao;
        private DevExpress.XtraGrid.Views.Grid.GridView viewDeConfiguracao;
        private StaticText bancoStatic;
        private Button cancelButton;
        private Button salvarButton;
        private StaticText staticText1;
        private TabControl paginasDeBanco;
        private XtraTabPage paginaEmAberto;
        private XtraTabPage paginaDeFinalidade;
        private DevExpress.XtraGrid.GridControl gridDeCategorias;
        private DevExpress.XtraGrid.Views.Grid.GridView viewDeCategorias;
        private System.Windows.Forms.Panel panel1;
        private Button carregarFinalidadeDoBanocButton;
        private ComboBoxSimple cbBancos;
        private CheckBox chkProcessarPeloServico;
        private CheckBox chkConcatenarHistoricoComNrDocumentoNoRetorno;
        private ComboBox cbLayout;
        private EditText diretorioRetornoEdit;
        private StaticText staticText3;
        private StaticText staticText2;
        private ChooseButton selecionarDiretorioEdit;
        private CheckBox chkDefinirComoPadrao;
        private StaticText staticText12;
        private EditText filtroParaArquivoEdit;
        private CheckBox chkConciliacaoAutomatica;
        private GroupBox gbContasDaCategoria;
        private DevExpress.XtraGrid.GridControl gridDeContas;
        private DevExpress.XtraGrid.Views.Grid.GridView viewDeContas;
        private CheckBox chkPermitirAlteracaoNoProcessamento;
        private CheckBox chkPermitirAlterarOperacaoNoProcessamento;
        private CheckBox chkAlterProjetoEDimensoesProcessamento;
        private CheckBox chkConcatenarDescricaoHistoricoComplamentoExtrato;
        private Button cmdLog;
        private CheckBox chkUsarAgenciaParaIdentificacaoDaContaBancaria;
        private XtraTabPage tabPageApi;
        private CheckBox chkExtratoOnlineApi;
        private StaticText lbChaveAutenticacao1Api;
        private StaticText lbChaveAutenticacao2Api;
        private StaticText lbValidadeToken;
        private StaticText lbChaveAutenticacao3Api;
        private StaticText lbUrlToken;
        private StaticText lbUrlProcessoApi;
        private StaticText lbToken;
        private EditText edChaveAutenticacao1Api;
        private EditText edChaveAutenticacao2Api;
        private EditText edValidadeTokenApi;
        private EditText edChaveAutenticacao3Api;
        private EditText edUrlTokenApi;
        private StaticText lbVersaoApi;
        private StaticText lbCertificado;
        private StaticText lbTipoAmbienteApi;
        private EditText edUrlProcessoApi;
        private ComboBox cbVersaoApi;
        private ComboBox cbCertificadoApi;
        private ComboBox cbTipoAmbienteApi;
        private Button cmdTesteComunicacaoAPI;
        private GroupBox gbParamApi;
        private EditMemo edTokenApi;
        private CheckBox chkIntegracaoVanApi;
        private CheckBox chkBuscarArquivoRetornoPorNomeConfigurado;
        private StaticText txtTemplateNomeArquivoRetornoVan;
        private EditText lblTemplateNomeArquivoRetornoVan;
        private StaticText txtNomeArquivoRetornoEsperadoVan;
        private EditText lblNomeArquivoRetornoEsperadoVan;
        private ComboBox cbVanApiCodigo;
        private CheckBox chkConcatenarCodigoHistoricoCategoriaLancamento;
        private CheckBox chkPermitirImportarArquivosComMesmoNome;
        private CheckBox chkConcatenarCodigoLancamentoAoHistorico;
        private CheckBox chkPreencheRef1NumDocumento;
        private CheckBox chkNaoImportarLoteDeExtratoDeFilialNaoCadastrada;
        private Button cmdContas;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private CheckBox chkHabilitarAutenticacaoApiPorContaBacaria;
        private Button cmdContasApi;
        private CheckBox chk_ConsiderarFilialDaContaBancaria;
        private Button cmdCredenciarApi;
        private CheckBox chkConsideraCodigoOperacao;
        private Button duplicarButton;
        private Button novoButton;
        private Button removerButton;

        public ExtratoConfiguracaoForm(
            IServicoApiDeExtratoBancarioOnline servicoApiDeExtratoBancarioOnline,
            IServicoLogCadastro servicoLogCadastro,
            IServicoDeExtratoConfiguracao servicoDeExtratoConfiguracao,
            IServicoDeExtratoBancario
                servicoDeExtratoBancario,
            IServicoDeSboCentroDeCusto servicoDeSboCentroDeCusto, IEmpresaLogada empresaLogada,
            ITodosOsSboItensDeFormulario todosOsSboItensDeFormulario,
            MeldeVel.Dominio.ParametroGerais.Certificados.IServicoCertificado
                servicoCertificado,
            MeldeVel.Dominio.AutorizacoesDeUsuario.IPermissao permissao,
            IServicoVanOnlineApi servicoVanOnlineApi,
            ITodosOsEnumeradores todosOsEnumeradores,
            MeldeVel.Dominio.Comum.ListaDeSelecao.ITodasListaDeSelecao<
                Dominio.Sbo.ContasContabils.ContaContabilDoSap> listaDeSelecaoSboContaContabil,
            MeldeVel.Dominio.Comum.ListaDeSelecao.ITodasListaDeSelecao<Dominio.Sbo.Projetos.SboProjeto>
                listaDeSelecaSboProjeto,
            MeldeVel.Dominio.Comum.ListaDeSelecao.ITodasListaDeSelecao<
                Dominio.Sbo.CodigosTransacao.CodigoTransacao> listaDeSelecaSboCodigoTransacao,
            MeldeVel.Dominio.Comum.ListaDeSelecao.ITodasListaDeSelecao<
                Dominio.Sbo.CentrosDeCusto.SboCentroDeCusto> listaDeSelecaSboCentroDeCusto,
            MeldeVel.Dominio.Comum.ListaDeSelecao.ITodasListaDeSelecao<
                MeldeVel.Dominio.DetalhesDaEmpresas.ContaBancariaDaEmpresa>
                listaDeSelecaContaBancariaDaEmpresa,
            MeldeVel.Dominio.Filiais.ITodasAsFiliais todasAsFiliais,
            MeldeVel.Dominio.Comum.ListaDeSelecao.ITodasListaDeSelecao<MeldeVel.Dominio.Filiais.Filial>
                listaDeSelecaoFilial, ITodasAsContasBancariasDaEmpresa todasAsContasBancariasDaEmpresa)
        {
            InitializeComponent();

            _todasAsTemplateDeString = InjecaoDependenciaInfraUi.Resolve<ITodasAsTemplateDeString>(this);
            _servicoVanOnlineApi = servicoVanOnlineApi;
            _todosOsEnumeradores = todosOsEnumeradores;
            _listaDeSelecaoSboContaContabil = listaDeSelecaoSboContaContabil;
            _listaDeSelecaSboProjeto = listaDeSelecaSboProjeto;
            _listaDeSelecaSboCodigoTransacao = listaDeSelecaSboCodigoTransacao;
            _listaDeSelecaSboCentroDeCusto = listaDeSelecaSboCentroDeCusto;
            _listaDeSelecaContaBancariaDaEmpresa = listaDeSelecaContaBancariaDaEmpresa;
            _todasAsFiliais = todasAsFiliais;
            _listaDeSelecaoFilial = listaDeSelecaoFilial;
            _todasAsContasBancariasDaEmpresa = todasAsContasBancariasDaEmpresa;
            _permissao = permissao;

            _permissao.TemPermisssao(MeldeVel.Dominio.AutorizacoesDeUsuario.Seguranca.ConciliacaoBancariaConfigExtrato,
                MeldeVel.Dominio.AutorizacoesDeUsuario.TipoDePermissaoEnum.Completa, true);

            _servicoDeExtratoConfiguracao = servicoDeExtratoConfiguracao;
            _servicoDeExtratoBancario = servicoDeExtratoBancario;
            _servicoDeSboCentroDeCusto = servicoDeSboCentroDeCusto;
            _empresaLogada = empresaLogada;
            _servicoApiDeExtratoBancarioOnline = servicoApiDeExtratoBancarioOnline;
            _servicoLogCadastro = servicoLogCadastro;
            _todosOsSboItensDeFormulario = todosOsSboItensDeFormulario;
            _servicoCertificado = servicoCertificado;

            chkHabilitarAutenticacaoApiPorContaBacaria.CheckedChanged +=
                ChkHabilitarAutenticacaoApiPorContaBacaria_CheckedChanged;

            PrepararTela();
            PreencherConfiguracoesDeExtrato();
            AtualizarModoParaOk();
            PreencherComboVersaoApiSeNecessario();
            chkProcessarPeloServico.CheckStateChanged += ChkProcessarPeloServico_CheckStateChanged;
            chkExtratoOnlineApi.CheckStateChanged += chkExtratoOnlineApi_CheckStateChanged;
            cbVersaoApi.SelectedValueChanged += CbVersaoApiOnSelectedValueChanged;
            cbTipoAmbienteApi.SelectedValueChanged += CbTipoAmbienteApi_EditValueChanged;
            chkIntegracaoVanApi.CheckStateChanged += ChkIntegracaoVanApiOnCheckStateChanged;
            chkBuscarArquivoRetornoPorNomeConfigurado.CheckStateChanged +=
                ChkBuscarArquivoRetornoPorNomeConfiguradoOnCheckStateChanged;
            lblTemplateNomeArquivoRetornoVan.Leave += LblTemplateNomeArquivoRetornoVanOnLeave;
            cbVanApiCodigo.SelectedValueChanged += CbVanApiCodigoOnSelectedValueChanged;
            cmdContas.Click += cmdContas_Click;
            cmdContasApi.Click += cmdContas_Click;
            Closing += ExtratoConfiguracaoForm_Closing;
            cmdLog.Click += cmdLog_Click;
            _formularioDeConfiguracao.AdicionarControleDeAlteracao((s, e) => AtualizarModoParaUpdate());
        }

        private void ChkHabilitarAutenticacaoApiPorContaBacaria_CheckedChanged(object sender, EventArgs e)
        {
            var value = sender as CheckBox;
            if (value == null) return;

            _configuracaoDeExtratoCorrente.HabilitarAutenticacaoApiPorContaBacaria = value.Checked;
            cmdContasApi.Visible = _configuracaoDeExtratoCorrente.HabilitarAutenticacaoApiPorContaBacaria;
            PreencherPropriedadesApi();
            MostraOuEsconderChavesDeAutenticacaoApiECertificado(value.Checked);
        }

        private void MostraOuEsconderChavesDeAutenticacaoApiECertificado(bool exibir)
        {
            if (!_configuracaoDeExtratoCorrente.ExtratoOnlineApi || exibir)
            {
                EscontederTodosCamposApiPorConta();
            }
            else
            {
                var versao = !string.IsNullOrEmpty(_configuracaoDeExtratoCorrente?.VersaoApi?.Trim())
                    ? _configuracaoDeExtratoCorrente.VersaoApi?.Trim()
                    : "0";

                CarregarApiSelecionada(versao);
            }
        }

        public void EscontederTodosCamposApiPorConta()
        {
            var exibir = lbCertificado.Visible = cbCertificadoApi.Visible = false;
            edChaveAutenticacao2Api.Visible = exibir;
            lbChaveAutenticacao2Api.Visible = exibir;
            edChaveAutenticacao1Api.Visible = exibir;
            lbChaveAutenticacao1Api.Visible = exibir;
            edValidadeTokenApi.Visible = exibir;
            lbValidadeToken.Visible = exibir;
            edChaveAutenticacao3Api.Visible = exibir;
            lbChaveAutenticacao3Api.Visible = exibir;
        }

        private void ChkIntegracaoVanApiOnCheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                var value = sender as CheckBox;
                if (value == null) return;

                MostrarEsconderIntegracaoVanApi(value.Checked);
                PreencherNomeArquivoRetornoVanSeNecessario(value.Checked);
            }
            catch (Exception exc)
            {
                ShowMessageError(exc);
            }
        }

        private void MostrarEsconderIntegracaoVanApi(bool exibir)
        {
            txtNomeArquivoRetornoEsperadoVan.Visible = lblNomeArquivoRetornoEsperadoVan.Visible = exibir;
            lblTemplateNomeArquivoRetornoVan.Visible = txtTemplateNomeArquivoRetornoVan.Visible =
                chkBuscarArquivoRetornoPorNomeConfigurado.Visible = cbVanApiCodigo.Visible = exibir;
            lblTemplateNomeArquivoRetornoVan.ReadOnly =
                !exibir || !chkBuscarArquivoRetornoPorNomeConfigurado.Checked;
            lblNomeArquivoRetornoEsperadoVan.ReadOnly = true;
        }

        private void ChkBuscarArquivoRetornoPorNomeConfiguradoOnCheckStateChanged(object sender, EventArgs e)
        {
            var value = sender as CheckBox;
            if (value == null) return;

            lblTemplateNomeArquivoRetornoVan.ReadOnly = !value.Checked;

            if (!value.Checked)
                PreencherNomeArquivoRetornoVanSeNecessario(chkIntegracaoVanApi.Checked);
        }

        private void CbVanApiCodigoOnSelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                PreencherNomeArquivoRetornoVanSeNecessario(chkIntegracaoVanApi.Checked);
            }
            catch (Exception exc)
            {
                ShowMessageError(exc);
            }
        }

        private void LblTemplateNomeArquivoRetornoVanOnLeave(object sender, EventArgs e)
        {
            try
            {
                if (!chkBuscarArquivoRetornoPorNomeConfigurado.Checked)
                    return;

                var value = sender as EditText;
                if (value == null) return;

                lblNomeArquivoRetornoEsperadoVan.Text =
                    FormatarTemplateNomeArquivoVan(value.Text);
            }
            catch (Exception exc)
            {
                ShowMessageError(exc);
            }
        }

        private void PreencherNomeArquivoRetornoVanSeNecessario(bool habilitaIntegracaoVan)
        {
            if (!habilitaIntegracaoVan) return;
            var vanCodigo = cbVanApiCodigo.Selected?.Value?.To<int?>() ?? 0;
            if (vanCodigo == 0)
            {
                lblTemplateNomeArquivoRetornoVan.Text = string.Empty;
                lblNomeArquivoRetornoEsperadoVan.Text = string.Empty;
                return;
            }

            var conta = _configuracaoDeExtratoCorrente?.Contas?.FirstOrDefault();
            var templates = _servicoVanOnlineApi.ObterTemplatesDoNomeDoArquivoVan((int)vanCodigo);
            var template = templates.FirstOrDefault(x => x.Contains("EXT"));
            var nomeDoArquivo = _servicoVanOnlineApi.ObterSugestaoDeNomeParaRemessaVan(template);
            var templateDoNomeDoArquivo = lblTemplateNomeArquivoRetornoVan.Text;
            if (chkBuscarArquivoRetornoPorNomeConfigurado.Checked &&
                !string.IsNullOrWhiteSpace(templateDoNomeDoArquivo))
                nomeDoArquivo = templateDoNomeDoArquivo;

            lblTemplateNomeArquivoRetornoVan.Text = nomeDoArquivo;
            lblNomeArquivoRetornoEsperadoVan.Text = FormatarTemplateNomeArquivoVan(nomeDoArquivo, conta);
        }

        private string FormatarTemplateNomeArquivoVan(string template,
            Dominio.ConciliacaoBancaria.Configuracoes.ExtratoConfiguracaoContas conta = null)
        {
            if (!string.IsNullOrWhiteSpace(template))
                _servicoVanOnlineApi.ValidarTemplateDoNomeDoArquivoVan(template);

            conta = conta ?? _configuracaoDeExtratoCorrente?.Contas?.FirstOrDefault();
            var variaveis = new Dictionary<string, object>
            {
                { "Banco", _configuracaoDeExtratoCorrente?.BancoCodigo?.Split('-')[0] ?? string.Empty },
                { "Agencia", conta?.Agencia?.Split('-')[0].RemovaSimbolos() ?? string.Empty },
                { "Conta", conta?.Conta?.RemovaSimbolos() ?? string.Empty }
            };

            var templateFormatado = _todasAsTemplateDeString.ObterTemplateDaString(variaveis, template);
            return new
                    MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Arquivos.NomeDeArquivoDeRemessa()
                {
                    SequenciaDaRemessa = 1,
                    SequenciaDoArquivo = 1,
                    TeamplateDoArquivo = templateFormatado,
                    TipoDaRemessa =
                        Dominio.Pagamentos.OrdemDePagamento.TipoDaOrdemDePagamentoEnum.InclusaoDePagamento
                }
                .ObternhaUmNomeValido();
        }

        private void ExtratoConfiguracaoForm_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                if (FormMode == BoFormMode.fm_UPDATE_MODE || FormMode == BoFormMode.fm_ADD_MODE)
                    e.Cancel =
                        (this.ConfirmQuertion(
                            "Dados não gravados serão perdidos. Deseja continuar?") == false);
            }
            catch (Exception ecx)
            {
                ShowMessageError(ecx);
            }
        }

        private void ChkProcessarPeloServico_CheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                if (!chkProcessarPeloServico.Checked && chkConciliacaoAutomatica.Checked)
                    chkConciliacaoAutomatica.Checked = chkProcessarPeloServico.Checked;

                ExibirConciliacaoAutomatica(chkProcessarPeloServico.Checked);
            }
            catch (Exception exc)
            {
                ShowMessageError(exc);
            }
        }

        private void ExibirConciliacaoAutomatica(bool exibir)
        {
            try
            {
                chkConciliacaoAutomatica.Visible = exibir;
            }
            catch (Exception exc)
            {
                ShowMessageError(exc);
            }
        }

        private void PreencherConfiguracoesDeExtrato(int rowhandle = 0, int categoriaRowhandle = 0)
        {
            var todosOsExtratosConfiguracao = _servicoDeExtratoConfiguracao.ObterTodos(true, false, true, null)
                .ToList();

            gridDeConfiguracao.DataSource = todosOsExtratosConfiguracao;
            AjustarColunas();
            RestaurarFoco(rowhandle, categoriaRowhandle);
        }

        private void AjustarColunas()
        {
            viewDeConfiguracao.OptionsView.ColumnAutoWidth = false;
            viewDeConfiguracao.OptionsView.BestFitMode = DevExpress.XtraGrid.Views.Grid.GridBestFitMode.Full;
            foreach (DevExpress.XtraGrid.Columns.GridColumn col in viewDeConfiguracao.Columns)
            {
                col.BestFit();
            }
        }
    }
}
