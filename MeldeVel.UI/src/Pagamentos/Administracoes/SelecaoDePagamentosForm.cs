/*
 * Lets the user gather slips, transfers between accounts and transfers to customers of one active
 * contract. The constructor builds a filter bar, three read-only grids on tabs, and OK/Cancel
 * buttons. Buscar fills all three grids from the payment services for the chosen contract and
 * due-date range. The OK handler copies the selected rows of each grid into the Boletos,
 * TransferenciasEntreContas and TransferenciasParaClientes lists. Buscar must run before OK for
 * those lists to hold anything, because the grids start with no data source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.IntegracaosVanOnline.Vans;
using MeldeVel.Dominio.LogsCadastro;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.FiliaisDoContratoDePagamento;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Dominio.Pagamentos.DDAs.OnlinePorApi;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.PagamentosOnline;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Parceiros.Filtros;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Dominio.TiposDeEndereco;
using MeldeVel.Dominio.WebHook;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.Pagamentos.Administracoes
{
    /// <summary>
    /// Picks the payments of a contract (slips, transfers between accounts, transfers to customers)
    /// for an online operation when nothing is selected on the screen: the user searches by contract
    /// and due dates, selects rows in each grid and confirms; the selected rows are handed back.
    /// </summary>
    public class SelecaoDePagamentosForm : Nampula.UI.Form
    {
        /// <summary>
        /// The three services are kept because Buscar queries them on every search, long after the
        /// constructor ends.
        /// </summary>
        private readonly IServicoDePagamento _servicoDePagamento;
        private readonly IServicoDeTransferenciaEntreConta _servicoDeTransferenciaEntreConta;
        private readonly IServicoDeTransferenciaParaCliente _servicoDeTransferenciaParaCliente;
        private readonly Nampula.UI.ComboBoxSimple _contratoCombo = new Nampula.UI.ComboBoxSimple();
        private readonly Nampula.UI.EditDateTime _vencimentoDeEdit = new Nampula.UI.EditDateTime();
        private readonly Nampula.UI.EditDateTime _vencimentoAteEdit = new Nampula.UI.EditDateTime();
        /// <summary>
        /// All three grids come from NovaGrade, so they share the same read-only, full-row
        /// multi-select setup that Selecionados relies on.
        /// </summary>
        private readonly DataGridView _boletosGrid = NovaGrade();
        private readonly DataGridView _transferenciasEntreContasGrid = NovaGrade();
        private readonly DataGridView _transferenciasParaClientesGrid = NovaGrade();

        /// <summary>
        /// The three lists start empty, not null, so a caller reading them after Cancel gets empty
        /// lists; only the OK handler replaces them.
        /// </summary>
        public List<Boleto> Boletos { get; private set; } = new List<Boleto>();
        public List<TransferenciaEntreConta> TransferenciasEntreContas { get; private set; } = new List<TransferenciaEntreConta>();
        public List<TransferenciaParaCliente> TransferenciasParaClientes { get; private set; } = new List<TransferenciaParaCliente>();

        /// <summary>
        /// The given contract is only preselected in the combo, and desabilitarCombosContrato locks
        /// the combo so every search uses that contract; tagPagamentoOnline only extends the window
        /// title.
        /// </summary>
        public SelecaoDePagamentosForm(ContratoBancarioDePagamento contratoSelecionado, bool desabilitarCombosContrato, string tagPagamentoOnline,
            bool apenasPagamentosOnlineAptosParaConsulta,
            ITodosOsTiposDeMeioDePgto todosOsTiposDeMeioPgto,
            IServicoDoContrato servicoDoContrato,
            ITodosOsBoletoStatus todosOsBoletoStatus,
            ITodasAsSituacoesDoBoleto todasAsSituacoesDoBoleto,
            IServicoDePagamento servicoDePagamento,
            ITodosOsTiposDeFormasDePagamentoBanco todosOsTiposDeFormasDePagamentoBanco,
            IFiltraContratoBancarioDePagamentoPorFilial filtraContratoBancarioDePagamentoPorFilial,
            ITodosOsParametros todosOsParametros,
            ITodosOsParametrosGerais todosOsParametrosGerais,
            IDetalhesDaEmpresa detalhesDaEmpresa,
            IUsuarioConectado usuarioConectado,
            ITodasFilialUsuario todasFilialUsuario,
            IServicoDeParametrosGerais servicoDeParametrosGerais,
            IPermissao permissao,
            ITodosOsBancos todosOsBancos,
            ITodasAsFiliais todasAsFiliais,
            ITodasAsFormasDePagamento todasAsFormasDePagamento,
            ITodasAsFormasDePagamentoDoContratoDePagamento todasAsFormasDePagamentoDoContratoDePagamento,
            ITodosOsCodigosDeMovimentoDeRemessa todosOsCodigosDeMovimentoDeRemessa,
            ITodosOsTipoDeEndereco todosOsTipoDeEndereco,
            IEmpresaLogada empresaLogada,
            ITodosOsSboItensDeFormulario todosOsSboItensDeFormulario,
            IServicoApiDePagamentoOnline servicoApiDePagamentoOnline,
            IServicoPagamentoOnline servicoPagamentoOnline,
            ITodasAsFilialDoContratoDePagamento todasAsFilialDoContratoDePagamento,
            IServicoCertificado servicoCertificado,
            IServicoDeTransferenciaParaCliente servicoDeTransferenciaParaCliente,
            IServicoDeTransferenciaEntreConta servicoDeTransferenciaEntreConta,
            IServicoApiDeDdaOnline servicoApiDeDdaOnline,
            IServicoDeDda servicoDeDda,
            ITodosOsEnumeradores todosOsEnumeradores,
            IServicoLogCadastro servicoLogCadastro,
            ITodasListaDeSelecao<Filial> listaDeSelecaoFilial,
            ITodasListaDeSelecao<ContaContabilDoSap> listaDeSelecaoSboContaContabil,
            ITodosOsContratoBancarioDePagamentoParametroApi todosOsContratoBancarioDePagamentoParametroApi,
            IServicoWebHook servicoWebHook,
            IServicoVanOnlineApi servicoVanOnlineApi,
            ITodasListaDeSelecao<ContaBancariaDaEmpresa> todasListaSelecaoContasBancariasEmpresa,
            ITodasListaDeSelecao<ContratoBancarioDePagamento> listaDeSelecaoParaContratoDePagamento,
            ITodasListaDeSelecao<Parceiro> todasListaDeSelecaoParceiro,
            IFiltroParceiroPorLimitarLinha filtroParceiroPorLimitarLinha)
        {
            _servicoDePagamento = servicoDePagamento;
            _servicoDeTransferenciaEntreConta = servicoDeTransferenciaEntreConta;
            _servicoDeTransferenciaParaCliente = servicoDeTransferenciaParaCliente;
            Text = "Seleção de Pagamentos - " + tagPagamentoOnline;
            ClientSize = new System.Drawing.Size(800, 480);

            // Unlike SelecaoDeContratoForm, this combo lists every active contract with no branch
            // filter.
            _contratoCombo.PreencherComboCom(servicoDoContrato.ObterTodos().Where(c => !c.Inativo), c => c.Codigo, c => $"{c.Codigo} - {c.DescricaoComContaEBanco}");
            _contratoCombo.AtribuirElementoPorCodigo(contratoSelecionado?.Codigo);
            _contratoCombo.Enabled = !desabilitarCombosContrato;
            // The default range runs from 30 days before to 30 days after today, 61 days counting
            // both ends.
            _vencimentoDeEdit.DateTime = DateTime.Today.AddDays(-30);
            _vencimentoAteEdit.DateTime = DateTime.Today.AddDays(30);

            var filtros = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
            _contratoCombo.Width = 300;
            var buscar = new Nampula.UI.Button { Text = "Buscar" };
            // Nothing loads until the user presses Buscar, so the grids stay empty until then.
            buscar.Click += (s, e) => Buscar();
            filtros.Controls.AddRange(new Control[] { new Nampula.UI.StaticText { Text = "Contrato" }, _contratoCombo,
                new Nampula.UI.StaticText { Text = "Vencimento de" }, _vencimentoDeEdit, new Nampula.UI.StaticText { Text = "até" }, _vencimentoAteEdit, buscar });

            var abas = new TabControl { Dock = DockStyle.Fill };
            AdicionarAba(abas, "Boletos", _boletosGrid);
            AdicionarAba(abas, "Transferências entre contas", _transferenciasEntreContasGrid);
            AdicionarAba(abas, "Transferências para clientes", _transferenciasParaClientesGrid);

            var botoes = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36 };
            var ok = new Nampula.UI.Button { Text = "OK" };
            ok.Click += cmdOk_Click;
            var cancelar = new Nampula.UI.Button { Text = "Cancelar", DialogResult = DialogResult.Cancel };
            botoes.Controls.AddRange(new Control[] { ok, cancelar });
            // Order matters for WinForms docking: controls added later are docked first. The top
            // filter bar and bottom button bar therefore claim their edges before the tab control,
            // whose DockStyle.Fill takes only the space left. Adding abas last would let it spread
            // under the bars.
            Controls.Add(abas);
            Controls.Add(filtros);
            Controls.Add(botoes);
            CancelButton = cancelar;
        }

        /// <summary>
        /// ReadOnly and no added or deleted rows keep the grid showing the service results as they
        /// are. FullRowSelect with MultiSelect makes SelectedRows hold every highlighted row, which
        /// Selecionados reads.
        /// </summary>
        private static DataGridView NovaGrade() => new DataGridView
        {
            ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, MultiSelect = true,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect, Dock = DockStyle.Fill
        };

        /// <summary>
        /// Puts one grid into a new tab page, which the grid fills because NovaGrade docks it with
        /// Fill.
        /// </summary>
        private static void AdicionarAba(TabControl abas, string titulo, Control grade)
        {
            var aba = new TabPage(titulo);
            aba.Controls.Add(grade);
            abas.TabPages.Add(aba);
        }

        /// <summary>
        /// Each search replaces the grids' data sources one after another, so earlier row
        /// selections are lost. An error from a missing contract or from a service is shown as a
        /// message, and any grid not yet reached keeps its previous rows.
        /// </summary>
        private void Buscar()
        {
            try
            {
                var contrato = _contratoCombo.ObterSelecionado<ContratoBancarioDePagamento>();
                if (contrato == null)
                    throw new Exception("Selecione o contrato!");
                // The same range is sent to all three queries: as
                // VencimentoInicio/VencimentoTermino in the slip filter and as
                // DataVencimentoDe/DataVencimentoAte in the transfer filters.
                DateTime de = _vencimentoDeEdit.DateTime, ate = _vencimentoAteEdit.DateTime;
                _boletosGrid.DataSource = _servicoDePagamento.ObterPor(new FiltroBoletoPagamento { ContratoCodigo = contrato.Codigo, VencimentoInicio = de, VencimentoTermino = ate });
                // The transfer filters take a list of contract codes, so the single chosen code is
                // wrapped in a one-item list shared by both queries.
                var contratos = new List<int> { contrato.Codigo };
                _transferenciasEntreContasGrid.DataSource = _servicoDeTransferenciaEntreConta.ObterPor(
                    new FiltroTransferenciaEntreConta { ContratosCodigo = contratos, DataVencimentoDe = de, DataVencimentoAte = ate });
                _transferenciasParaClientesGrid.DataSource = _servicoDeTransferenciaParaCliente.ObterPor(
                    new FiltroTransferenciaParaCliente { ContratosCodigo = contratos, DataVencimentoDe = de, DataVencimentoAte = ate });
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Takes each selected row's bound object and keeps only those of type T, so a grid with no
        /// rows or no selection yields an empty list rather than null.
        /// </summary>
        private static List<T> Selecionados<T>(DataGridView grade) =>
            grade.SelectedRows.Cast<DataGridViewRow>().Select(l => l.DataBoundItem).OfType<T>().ToList();

        /// <summary>
        /// OK is accepted with no rows selected, in which case all three lists come back empty.
        /// Each list is rebuilt from the current selection, so rows chosen before the last search
        /// are not included.
        /// </summary>
        private void cmdOk_Click(object sender, EventArgs e)
        {
            Boletos = Selecionados<Boleto>(_boletosGrid);
            TransferenciasEntreContas = Selecionados<TransferenciaEntreConta>(_transferenciasEntreContasGrid);
            TransferenciasParaClientes = Selecionados<TransferenciaParaCliente>(_transferenciasParaClientesGrid);
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
