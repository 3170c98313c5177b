/*
 * Shows a grid for editing the bank accounts of one statement configuration and writes the changes
 * back into that configuration's Contas list. The constructor builds the columns, drops the API
 * and file-name columns the configuration does not use, binds the grid to the list and fills in
 * the expected statement file names. Rows are added in four ways: typing on the new-item row,
 * choosing a branch, choosing an account from a picker, or importing from the bank. Each of these
 * switches the form to update mode. Ok keeps only rows that have both agency and account.
 */
namespace MeldeVel.UI.ConciliacaoBancaria.Configuracoes
{
    using DevExpress.XtraEditors;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;
    using MeldeVel.Dominio.Comum.ListaDeSelecao;
    using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
    using MeldeVel.Dominio.ContextoDaAplicacao;
    using MeldeVel.Dominio.DetalhesDaEmpresas;
    using MeldeVel.Dominio.Filiais;
    using MeldeVel.Dominio.IntegracaosVanOnline.Vans;
    using MeldeVel.Dominio.ParametroGerais.Certificados;
    using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis;
    using MeldeVel.Infra.Tipos.Extensoes;
    using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
    using MeldeVel.UI.Pagamentos.Extensoes;
    using MeldeVel.UI.Sbo;
    using Nampula.UI.Helpers.Extentions;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    public class FormExtratoConfiguracaoContasVan : Nampula.UI.Form
    {
        /// <summary>
        /// The configuration whose Contas list the grid edits. Its flags decide which columns stay
        /// visible.
        /// </summary>
        private readonly ExtratoConfiguracao _extratoConfiguracao;
        /// <summary>
        /// The chosen online-statement API. It supplies the column labels and says which key and
        /// certificate columns are shown or masked. It is dereferenced without a null check when
        /// per-account API authentication is enabled.
        /// </summary>
        private readonly IExtratoBancarioOnlineApi _apiSelecionada;
        public IServicoCertificado ServicoCertificado { get; }
        private readonly IServicoCertificado _servicoCertificado;
        private readonly IEmpresaLogada _empresaLogada;
        private readonly ITodasAsFiliais _todasAsFiliais;
        private readonly ITodasListaDeSelecao<Filial> _listaDeSelecaoFilial;
        private readonly ITodasListaDeSelecao<ContaBancariaDaEmpresa> _listaDeSelecaContaBancariaDaEmpresa;
        private readonly IServicoVanOnlineApi _servicoVanOnlineApi;
        private readonly ITodasAsContasBancariasDaEmpresa _todasAsContasBancariasDaEmpresa;
        /// <summary>
        /// Code of the VAN integration. Zero clears every account's expected file name instead of
        /// asking the VAN service for one.
        /// </summary>
        private readonly int VanApiCodigo;
        /// <summary>
        /// Cast to Nampula.UI.BoLinkedObject to give the agency and account columns their
        /// orange-arrow link.
        /// </summary>
        private readonly int _houseBankAccounts = 231;

        private Nampula.UI.DataGrid dataGridExtratoConfiguracaoContas;
        private GridView viewExtratoConfiguracaoContas;
        private Nampula.UI.Button cmdCancel;
        private Nampula.UI.Button cmdOk;
        private Nampula.UI.Button btn_ImportarDoBanco;

        private System.ComponentModel.IContainer components = null;

        public FormExtratoConfiguracaoContasVan(
            ExtratoConfiguracao extratoConfiguracao,
            IExtratoBancarioOnlineApi apiSelecionada,
            IServicoCertificado servicoCertificado,
            IEmpresaLogada empresaLogada,
            ITodasAsFiliais todasAsFiliais,
            ITodasListaDeSelecao<Filial> listaDeSelecaoFilial,
            ITodasListaDeSelecao<ContaBancariaDaEmpresa> listaDeSelecaContaBancariaDaEmpresa,
            IServicoVanOnlineApi servicoVanOnlineApi,
            ITodasAsContasBancariasDaEmpresa todasAsContasBancariasDaEmpresa,
            int vanApiCodigo)
        {
            // Must run first, because every later step uses the grid view it creates.
            InitializeComponent();
            ServicoCertificado = servicoCertificado;
            _extratoConfiguracao = extratoConfiguracao;
            _apiSelecionada = apiSelecionada;
            _servicoCertificado = servicoCertificado;
            _empresaLogada = empresaLogada;
            _todasAsFiliais = todasAsFiliais;
            _listaDeSelecaoFilial = listaDeSelecaoFilial;
            _listaDeSelecaContaBancariaDaEmpresa = listaDeSelecaContaBancariaDaEmpresa;
            _todasAsContasBancariasDaEmpresa = todasAsContasBancariasDaEmpresa;
            _servicoVanOnlineApi = servicoVanOnlineApi;
            VanApiCodigo = vanApiCodigo;
            // The form starts in OK mode. Each edit handler later moves it to update mode through
            // AtualizarModoParaUpdate.
            FormMode = Nampula.UI.BoFormMode.fm_OK_MODE;
            // Columns are defined and pruned before the data is bound in
            // PreencherGridParametrosApis.
            FormatarControles();
            PreencherGridParametrosApis();
            // Passing null makes the method fill in file names for every account in the
            // configuration.
            PreencherNomeDosArquivosVanSeNecessario(null);
        }

        /// <summary>
        /// Sets NomeArquivosVan on accounts, but only when the configuration uses the VAN API. A
        /// null or empty argument means every account in the configuration; a non-empty list limits
        /// the work to those rows. For example, the constructor passes null and all rows are
        /// filled, while the account picker passes just the row it edited.
        /// </summary>
        public void PreencherNomeDosArquivosVanSeNecessario(List<ExtratoConfiguracaoContas> extratoConfiguracaoContas = null)
        {
            if (!_extratoConfiguracao.IntegracaoVanApi) return;
            List<ExtratoConfiguracaoContas> contasVan = extratoConfiguracaoContas != null && extratoConfiguracaoContas.Any() ? extratoConfiguracaoContas : _extratoConfiguracao.Contas;
            contasVan.ForEach(conta =>
            {
                if (VanApiCodigo == 0)
                    conta.NomeArquivosVan = string.Empty;
                else
                {
                    // Asks the VAN service for the file names that match this VAN, bank, agency
                    // and account.
                    List<string> nomeArquivosVan = _servicoVanOnlineApi.ObterNomeDoArquivoVan(VanApiCodigo, _extratoConfiguracao?.BancoCodigo, conta.Agencia, conta.Conta);
                    // Takes the first name containing "EXT". When none matches, FirstOrDefault
                    // gives null and the row's file name becomes null.
                    string nomeArquivoVanFiltrado = nomeArquivosVan.FirstOrDefault(x => x.Contains("EXT"));
                    conta.NomeArquivosVan = nomeArquivoVanFiltrado;
                }
            });
        }

        /// <summary>
        /// Builds the grid columns, including combos for branch and certificate, prunes unused
        /// columns, then hooks the change, delete and picker handlers. The pruning and the handlers
        /// look columns up by property name, so they depend on the field names set here.
        /// </summary>
        private void FormatarControles()
        {
            List<Filial> todasAsFiliais = _todasAsFiliais.ObterTodas();

            // A branch code of zero loads certificates from all branches; any other code loads
            // only that branch's certificates.
            List<Certificado> certificados = _empresaLogada.CodigoDaFilial != 0 ?
                                                    _servicoCertificado.ObterTodosPor(_empresaLogada.CodigoDaFilial, false) :
                                                    _servicoCertificado.ObterTodos(false);
            // Combo items pair each certificate code with text such as "Data Expiracao:31/12/2025
            // - " followed by its description passed through MaxLength(80).
            List<KeyValuePair<int, string>> valoresComplementar = certificados.Select(certificado => new KeyValuePair<int, string>(certificado.Codigo, $"Data Expiracao:{certificado.DataDeExpiracao:dd/MM/yyyy} - " + certificado.Descricao.MaxLength(80))).ToList();

            viewExtratoConfiguracaoContas.DefinirColunasCom<ExtratoConfiguracaoContas>()
                                         .IncluirCampo<ExtratoConfiguracaoContas, string>(p => p.Agencia, "Agência")
                                         .PermitirEdicao<ExtratoConfiguracaoContas>()
                                         .IncluirCampo<ExtratoConfiguracaoContas, string>(p => p.Conta, "Conta Bancária")
                                         .PermitirEdicao<ExtratoConfiguracaoContas>()
                                         .IncluirCampo<ExtratoConfiguracaoContas, int>(p => p.CodigoDaFilial, "Filial")
                                         .PermitirEdicao<ExtratoConfiguracaoContas>()
                                         .ComoCombo(todasAsFiliais, c => c.Codigo, c => $"{c.Codigo} - {c.NomeDaEmpresa}")
                                         .IncluirCampo<ExtratoConfiguracaoContas, string>(p => p.ChaveAutenticacao1Api, _apiSelecionada?.LabelChaveAutenticacao1)
                                         .PermitirEdicao<ExtratoConfiguracaoContas>()
                                         .IncluirCampo<ExtratoConfiguracaoContas, string>(p => p.ChaveAutenticacao2Api, _apiSelecionada?.LabelChaveAutenticacao2)
                                         .PermitirEdicao<ExtratoConfiguracaoContas>()
                                         .IncluirCampo<ExtratoConfiguracaoContas, string>(p => p.ChaveAutenticacao3Api, _apiSelecionada?.LabelChaveAutenticacao3)
                                         .PermitirEdicao<ExtratoConfiguracaoContas>()
                                         .IncluirCampo<ExtratoConfiguracaoContas, int>(p => p.CertificadoApi, string.IsNullOrEmpty(_apiSelecionada?.LabelToken) ? "Certificado" : _apiSelecionada.LabelCertificado)
                                         .PermitirEdicao<ExtratoConfiguracaoContas>()
                                         .ComoCombo(valoresComplementar, c => c.Key, c => c.Value)
                                         .IncluirCampo<ExtratoConfiguracaoContas, string>(p => p.NomeArquivosVan, "Nome do arquivo esperado")
                                         .PermitirEdicao<ExtratoConfiguracaoContas>();

            // Runs after the columns exist, because it removes or resizes them by name.
            ConfiguraOuRemoverCamposApiSeNecessario();
            if (!_extratoConfiguracao.IntegracaoVanApi)
                viewExtratoConfiguracaoContas.Columns.Remove(viewExtratoConfiguracaoContas.Columns["NomeArquivosVan"]);

            viewExtratoConfiguracaoContas.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridViewExtratoConfiguracaoContas_CellValueChanged);
            // Deleting a row through the grid menu also counts as a change and switches the form
            // to update mode.
            viewExtratoConfiguracaoContas.IncluirMenuDeExclusao((s, e) => AtualizarModoParaUpdate());

            // The pickers attach to columns that must still exist at this point: Agencia, Conta
            // and CodigoDaFilial. The pruning steps above never remove these.
            CriarListaDeSelecaoESetaLaranjaParaCategoriaConta();
            CriarListaDeSelecaoParaFilial();
        }

        /// <summary>
        /// When per-account API authentication is off, or the configuration is not an online API,
        /// every API column is removed and the API object is never read. Otherwise the API decides
        /// which key columns are masked as passwords and widened to 400, and which key and
        /// certificate columns are removed.
        /// </summary>
        private void ConfiguraOuRemoverCamposApiSeNecessario()
        {
            if (!_extratoConfiguracao.HabilitarAutenticacaoApiPorContaBacaria || !_extratoConfiguracao.ExtratoOnlineApi)
            {
                RemoverCampoApiSeNecessario();
                return;
            }
            if (_apiSelecionada.ChaveAutenticacao1EhSenha)
                viewExtratoConfiguracaoContas.Columns["ChaveAutenticacao1Api"].ComoSenha().DefinirTamnhoColuna(400);
            if (_apiSelecionada.ChaveAutenticacao2EhSenha)
                viewExtratoConfiguracaoContas.Columns["ChaveAutenticacao2Api"].ComoSenha().DefinirTamnhoColuna(400);
            if (_apiSelecionada.ChaveAutenticacao3EhSenha)
                viewExtratoConfiguracaoContas.Columns["ChaveAutenticacao3Api"].ComoSenha().DefinirTamnhoColuna(400);

            if (!_apiSelecionada.HabilitaChaveAutenticacao1)
                viewExtratoConfiguracaoContas.Columns.Remove(viewExtratoConfiguracaoContas.Columns["ChaveAutenticacao1Api"]);

            if (!_apiSelecionada.HabilitaChaveAutenticacao2)
                viewExtratoConfiguracaoContas.Columns.Remove(viewExtratoConfiguracaoContas.Columns["ChaveAutenticacao2Api"]);

            if (!_apiSelecionada.HabilitaChaveAutenticacao3)
                viewExtratoConfiguracaoContas.Columns.Remove(viewExtratoConfiguracaoContas.Columns["ChaveAutenticacao3Api"]);

            if (!_apiSelecionada.HabilitaCertificado)
                viewExtratoConfiguracaoContas.Columns.Remove(viewExtratoConfiguracaoContas.Columns["CertificadoApi"]);
        }

        /// <summary>
        /// Removes the three key columns, the certificate column and the token and token-validity
        /// columns together.
        /// </summary>
        private void RemoverCampoApiSeNecessario()
        {
            List<string> camposApiRemover = new List<string>() {
                nameof(ExtratoConfiguracaoContas.ChaveAutenticacao1Api),
                nameof(ExtratoConfiguracaoContas.ChaveAutenticacao2Api),
                nameof(ExtratoConfiguracaoContas.ChaveAutenticacao3Api),
                nameof(ExtratoConfiguracaoContas.CertificadoApi),
                nameof(ExtratoConfiguracaoContas.TokenApi),
                nameof(ExtratoConfiguracaoContas.ValidadeTokenApi)};

            camposApiRemover.ForEach(coluna => viewExtratoConfiguracaoContas.Columns.Remove(viewExtratoConfiguracaoContas.Columns[coluna]));
        }

        /// <summary>
        /// Attaches a branch picker to the branch column and keys the choice by Filial.Codigo.
        /// AposSelecionarFilial handles the result.
        /// </summary>
        private void CriarListaDeSelecaoParaFilial()
        {
            var listaDeSelecaoFilial = new ListaDeSelecaoParametroFilial(nameof(Filial.Codigo));
            GridColumn colunaEmpresa = viewExtratoConfiguracaoContas.Columns[nameof(ExtratoConfiguracaoContas.CodigoDaFilial)];

            colunaEmpresa.CriarListaDeSelecaoPara<Filial>(viewExtratoConfiguracaoContas, this, _listaDeSelecaoFilial, listaDeSelecaoFilial, antesDeSelecionar: null, AposSelecionarFilial);
        }

        /// <summary>
        /// Writes the chosen branch code into the focused row. On the new-item row there is no
        /// object yet, so a new one is created and appended to the bound list. A null selection
        /// does nothing.
        /// </summary>
        private void AposSelecionarFilial(object arg1, ListaDeSelecaoEventArg<Filial> filialArg)
        {
            try
            {
                if (filialArg.ObjetoSelecionado == null) return;
                var linhaPagamentoGuiaPagamento = (ExtratoConfiguracaoContas)viewExtratoConfiguracaoContas.GetFocusedRow();
                if (linhaPagamentoGuiaPagamento == null)
                {
                    linhaPagamentoGuiaPagamento = new ExtratoConfiguracaoContas();
                    var linhasPagamentoGuiaPagamento = (List<ExtratoConfiguracaoContas>)viewExtratoConfiguracaoContas.DataSource ?? new List<ExtratoConfiguracaoContas>();
                    linhasPagamentoGuiaPagamento.Add(linhaPagamentoGuiaPagamento);
                }

                linhaPagamentoGuiaPagamento.CodigoDaFilial = filialArg.ObjetoSelecionado.Codigo;

                // Refreshes so the grid shows the changed branch code or the appended row.
                viewExtratoConfiguracaoContas.RefreshData();

                AtualizarModoParaUpdate();
            }
            catch (Exception ex)
            {
                // Any error is shown to the user rather than passed on to the picker.
                base.ShowMessageError(ex);
            }

        }

        /// <summary>
        /// Puts the same account picker and orange-arrow link on both the Agencia column (held in
        /// colunaConta) and the Conta column (held in colunaAgencia). Choosing from either column
        /// fills in both fields.
        /// </summary>
        private void CriarListaDeSelecaoESetaLaranjaParaCategoriaConta()
        {
            // The picker is keyed by the account number of ContaBancariaDaEmpresa.
            var listaDeSelecaoContaBancariaDaEmpresa = new ListaDeSelecaoParametroContaBancariaDaEmpresa(nameof(ContaBancariaDaEmpresa.NumeroDaConta));
            GridColumn colunaConta = viewExtratoConfiguracaoContas.Columns[nameof(ExtratoConfiguracaoContas.Agencia)];

            colunaConta.CriarListaDeSelecaoPara(viewExtratoConfiguracaoContas, this, _listaDeSelecaContaBancariaDaEmpresa, listaDeSelecaoContaBancariaDaEmpresa, AntesDeSelecionarContaBancaria, AposSelecionarContaBancariaDaEmpresa);
            colunaConta.ComoSetaLaranja((Nampula.UI.BoLinkedObject)_houseBankAccounts);

            GridColumn colunaAgencia = viewExtratoConfiguracaoContas.Columns[nameof(ExtratoConfiguracaoContas.Conta)];

            colunaAgencia.CriarListaDeSelecaoPara(viewExtratoConfiguracaoContas, this, _listaDeSelecaContaBancariaDaEmpresa, listaDeSelecaoContaBancariaDaEmpresa, AntesDeSelecionarContaBancaria, AposSelecionarContaBancariaDaEmpresa);
            colunaAgencia.ComoSetaLaranja((Nampula.UI.BoLinkedObject)_houseBankAccounts);
        }

        /// <summary>
        /// Runs before the account picker opens. With no bank on the configuration, it sets
        /// PararExecucao and then throws, so the picker does not open and the message reaches the
        /// user. Otherwise it limits the list to accounts whose CodigoDoBanco equals the
        /// configuration's bank code.
        /// </summary>
        private void AntesDeSelecionarContaBancaria(object arg1, ListaDeSelecaoEventArg<ContaBancariaDaEmpresa> contaBancariaArgs)
        {
            if (_extratoConfiguracao?.BancoCodigo == null)
            {
                contaBancariaArgs.PararExecucao = true;
                throw new Exception("Por favor selecione um banco");
            }

            var condicao = new List<CondicaoListaDeSelecao>
            {
                new CondicaoListaDeSelecao
                {
                    Operacao = CondicaoOperacaoEnum.Igual,
                    Propriedade = nameof(ContaBancariaDaEmpresa.CodigoDoBanco),
                    ValorDaPropriedade = _extratoConfiguracao.BancoCodigo
                }
            };

            contaBancariaArgs.CondicaoLista = condicao;
        }

        /// <summary>
        /// Fills agency and account from the chosen company bank account, recomputes that row's VAN
        /// file name, then refreshes and refocuses the row.
        /// </summary>
        private void AposSelecionarContaBancariaDaEmpresa(object arg1, ListaDeSelecaoEventArg<ContaBancariaDaEmpresa> contaBancariaArg)
        {
            try
            {
                if (contaBancariaArg.ObjetoSelecionado == null) return;

                var lista = (List<ExtratoConfiguracaoContas>)viewExtratoConfiguracaoContas.DataSource ?? new List<ExtratoConfiguracaoContas>();
                // Looks up the edited object from the focused row. With no object yet (new-item
                // row), a new entry is created and appended to the bound list.
                var contaBancariaSelecionada = viewExtratoConfiguracaoContas.GetFocusedRow() as ExtratoConfiguracaoContas;
                if (contaBancariaSelecionada == null)
                {
                    contaBancariaSelecionada = new ExtratoConfiguracaoContas();
                    lista.Add(contaBancariaSelecionada);
                }

                // Both fields always come from the same chosen account, whichever of the two
                // columns opened the picker.
                contaBancariaSelecionada.Agencia = contaBancariaArg.ObjetoSelecionado.NumeroDaAgencia;
                contaBancariaSelecionada.Conta = contaBancariaArg.ObjetoSelecionado.NumeroDaConta;

                // Only this row's file name is recomputed, so other rows keep theirs.
                PreencherNomeDosArquivosVanSeNecessario(new List<ExtratoConfiguracaoContas> { contaBancariaSelecionada });

                viewExtratoConfiguracaoContas.RefreshData();
                // RefreshData can move focus, so the edited row is focused again.
                viewExtratoConfiguracaoContas.FocusedRowHandle = viewExtratoConfiguracaoContas.GetRowHandle(lista.IndexOf(contaBancariaSelecionada));
                AtualizarModoParaUpdate();
            }
            catch (Exception ex)
            {
                base.ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Every cell edit first switches the form to update mode. Edits on a row that is already
        /// bound end there, because the grid writes those values into the object itself.
        /// </summary>
        private void gridViewExtratoConfiguracaoContas_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            try
            {
                AtualizarModoParaUpdate();
                if (viewExtratoConfiguracaoContas.GetRow(e.RowHandle) is ExtratoConfiguracaoContas) return;

                // When the row has no object yet (the new-item row), the typed value is read from
                // the active editor, since there is no bound object to hold it.
                var colunaEditor = (sender as DevExpress.XtraGrid.Views.Grid.GridView)?.ActiveEditor;

                var extratoConfiguracaoContas = new ExtratoConfiguracaoContas();

                var pagamentos = (List<ExtratoConfiguracaoContas>)viewExtratoConfiguracaoContas.DataSource ?? new List<ExtratoConfiguracaoContas>();

                pagamentos.Add(extratoConfiguracaoContas);

                // The column's FieldName is matched to an ExtratoConfiguracaoContas property by
                // reflection. The value is copied only when that property exists and the editor
                // value is non-null.
                var propriedade = extratoConfiguracaoContas.GetType().GetProperty(e.Column.FieldName);

                if (propriedade != null && colunaEditor?.EditValue != null)
                {
                    propriedade.SetPropertyValue(extratoConfiguracaoContas, colunaEditor?.EditValue);
                }

                viewExtratoConfiguracaoContas.RefreshData();
                // Focuses the last entry of the bound list, which is the row just appended.
                viewExtratoConfiguracaoContas.FocusedRowHandle = pagamentos.Count - 1;
            }
            catch (Exception ex)
            {
                base.ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Puts the form into update mode through cmdOk, the same path every edit handler uses to
        /// mark unsaved changes.
        /// </summary>
        private void AtualizarModoParaUpdate()
        {
            UpdateFormMode(cmdOk, Nampula.UI.BoFormMode.fm_UPDATE_MODE);
        }

        private void PreencherGridParametrosApis()
        {
            // The grid is bound to the configuration's own Contas list. Handlers that cast
            // DataSource back to a list therefore add rows to that same list.
            dataGridExtratoConfiguracaoContas.DataSource = _extratoConfiguracao.Contas;
            viewExtratoConfiguracaoContas.BestFitColumns();
        }

        /// <summary>
        /// Sets the OK result, then removes incomplete rows before closing. If an exception is
        /// thrown, it is shown and the form stays open.
        /// </summary>
        private void cmdOk_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.OK;

                RemoverLinhasInvalidas();

                Close();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Closes with a Cancel result and leaves the Contas list as it is.
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Replaces Contas with a new list holding only rows that have both Conta and Agencia. For
        /// example, with three rows where one has an empty agency, two are kept. The grid's earlier
        /// DataSource still points to the old list object.
        /// </summary>
        private void RemoverLinhasInvalidas()
        {
            var contasValidas = _extratoConfiguracao.Contas.Where(x => !String.IsNullOrEmpty(x.Conta) && !String.IsNullOrEmpty(x.Agencia)).ToList();

            _extratoConfiguracao.Contas = contasValidas;
        }

        /// <summary>
        /// Opens an import dialog filtered by the configuration's bank code. On OK, each selected
        /// company account is appended as a new row carrying its bank code, account and agency. The
        /// last row is focused and the form switches to update mode. Imported rows do not get a VAN
        /// file name here.
        /// </summary>
        private void btn_ImportarDoBanco_Click(object sender, EventArgs e)
        {
            try
            {
                ExtratoConfiguracaoContasImportarDoBancoForm form = new ExtratoConfiguracaoContasImportarDoBancoForm(_todasAsContasBancariasDaEmpresa, _extratoConfiguracao.BancoCodigo);

                // Anything other than OK from the dialog leaves the grid unchanged.
                if (form.ShowDialog(this) != DialogResult.OK) return;

                var extratoContas = (List<ExtratoConfiguracaoContas>)viewExtratoConfiguracaoContas.DataSource ?? new List<ExtratoConfiguracaoContas>();

                List<ContaBancariaDaEmpresa> contasSelecionadas = form.ContasBancariasDaEmpresa;

                extratoContas.AddRange(contasSelecionadas.Select(c => new ExtratoConfiguracaoContas { BancoCodigo = c.CodigoDoBanco, Conta = c.NumeroDaConta, Agencia = c.NumeroDaAgencia }));

                viewExtratoConfiguracaoContas.RefreshData();

                viewExtratoConfiguracaoContas.FocusedRowHandle = viewExtratoConfiguracaoContas.RowCount - 1;

                AtualizarModoParaUpdate();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer component container only on an explicit dispose, then lets the
            // base form release its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dataGridExtratoConfiguracaoContas = new Nampula.UI.DataGrid();
            this.viewExtratoConfiguracaoContas = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.cmdCancel = new Nampula.UI.Button();
            this.cmdOk = new Nampula.UI.Button();
            this.btn_ImportarDoBanco = new Nampula.UI.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridExtratoConfiguracaoContas)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewExtratoConfiguracaoContas)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridExtratoConfiguracaoContas
            // 
            this.dataGridExtratoConfiguracaoContas.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.dataGridExtratoConfiguracaoContas.DontSavePosition = false;
            this.dataGridExtratoConfiguracaoContas.Font = new System.Drawing.Font("Tahoma", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.dataGridExtratoConfiguracaoContas.Location = new System.Drawing.Point(0, 1);
            this.dataGridExtratoConfiguracaoContas.MainView = this.viewExtratoConfiguracaoContas;
            this.dataGridExtratoConfiguracaoContas.Name = "dataGridExtratoConfiguracaoContas";
            this.dataGridExtratoConfiguracaoContas.Size = new System.Drawing.Size(1116, 381);
            this.dataGridExtratoConfiguracaoContas.TabIndex = 94;
            this.dataGridExtratoConfiguracaoContas.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewExtratoConfiguracaoContas});
            // 
            // viewExtratoConfiguracaoContas
            // 
            this.viewExtratoConfiguracaoContas.Appearance.FocusedCell.BackColor = Color.FromArgb(244, 231, 156);
            this.viewExtratoConfiguracaoContas.Appearance.FocusedCell.ForeColor = Color.Black;
            this.viewExtratoConfiguracaoContas.Appearance.FocusedCell.Options.UseBackColor = true;
            this.viewExtratoConfiguracaoContas.Appearance.FocusedCell.Options.UseForeColor = true;
            this.viewExtratoConfiguracaoContas.Appearance.FocusedRow.BackColor = Color.FromArgb(244, 231, 156);
            this.viewExtratoConfiguracaoContas.Appearance.FocusedRow.ForeColor = Color.Black;
            this.viewExtratoConfiguracaoContas.Appearance.FocusedRow.Options.UseBackColor = true;
            this.viewExtratoConfiguracaoContas.Appearance.FocusedRow.Options.UseForeColor = true;
            this.viewExtratoConfiguracaoContas.Appearance.HideSelectionRow.BackColor = Color.FromArgb(244, 231, 156);
            this.viewExtratoConfiguracaoContas.Appearance.HideSelectionRow.ForeColor = Color.Black;
            this.viewExtratoConfiguracaoContas.Appearance.HideSelectionRow.Options.UseBackColor = true;
            this.viewExtratoConfiguracaoContas.Appearance.HideSelectionRow.Options.UseForeColor = true;
            this.viewExtratoConfiguracaoContas.Appearance.SelectedRow.BackColor = Color.FromArgb(244, 231, 156);
            this.viewExtratoConfiguracaoContas.Appearance.SelectedRow.ForeColor = Color.Black;
            this.viewExtratoConfiguracaoContas.Appearance.SelectedRow.Options.UseBackColor = true;
            this.viewExtratoConfiguracaoContas.Appearance.SelectedRow.Options.UseForeColor = true;
            this.viewExtratoConfiguracaoContas.GridControl = this.dataGridExtratoConfiguracaoContas;
            this.viewExtratoConfiguracaoContas.GroupPanelText = "Arraste as colunas aqui para poder agrupa-las";
            this.viewExtratoConfiguracaoContas.Name = "viewExtratoConfiguracaoContas";
            this.viewExtratoConfiguracaoContas.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            this.viewExtratoConfiguracaoContas.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            this.viewExtratoConfiguracaoContas.OptionsView.ColumnAutoWidth = false;
            this.viewExtratoConfiguracaoContas.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
            this.viewExtratoConfiguracaoContas.OptionsView.ShowGroupPanel = false;
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.cmdCancel.Location = new System.Drawing.Point(82, 385);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.cmdCancel.TabIndex = 96;
            this.cmdCancel.Text = "Cancelar";
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdOk
            // 
            this.cmdOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.cmdOk.Location = new System.Drawing.Point(1, 385);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(75, 23);
            this.cmdOk.TabIndex = 95;
            this.cmdOk.Text = "Ok";
            this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
            // 
            // btn_ImportarDoBanco
            // 
            this.btn_ImportarDoBanco.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btn_ImportarDoBanco.Location = new System.Drawing.Point(163, 385);
            this.btn_ImportarDoBanco.Name = "btn_ImportarDoBanco";
            this.btn_ImportarDoBanco.Size = new System.Drawing.Size(108, 23);
            this.btn_ImportarDoBanco.TabIndex = 97;
            this.btn_ImportarDoBanco.Text = "Importar do banco";
            this.btn_ImportarDoBanco.Click += new System.EventHandler(this.btn_ImportarDoBanco_Click);
            // 
            // FormExtratoConfiguracaoContasVan
            // 
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1120, 420);
            this.Controls.Add(this.btn_ImportarDoBanco);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOk);
            this.Controls.Add(this.dataGridExtratoConfiguracaoContas);
            this.IconOptions.ShowIcon = false;
            this.Name = "FormExtratoConfiguracaoContasVan";
            this.Text = "Contas Bancárias";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridExtratoConfiguracaoContas)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewExtratoConfiguracaoContas)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
