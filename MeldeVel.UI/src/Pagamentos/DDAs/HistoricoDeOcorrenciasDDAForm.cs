/*
 * Shows one DDA bill's occurrence history in a grid, with the bill's bank contract code and
 * description above it, and lets the user open the bank-contracts screen positioned on that
 * contract. The constructor stores every injected dependency, resolves the contract from the
 * bill's contract code, builds the grid columns and loads the rows, then fills the two contract
 * fields. Most dependencies are not used by this form itself; they are held only to be handed on
 * to ContratosBancariosForm when the link button is clicked. All loading happens synchronously
 * inside the constructor, before the form is shown.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.FiliaisDoContratoDePagamento;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Dominio.Pagamentos.DDAs.OnlinePorApi;
using MeldeVel.Dominio.Pagamentos.PagamentosOnline;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using System;
using System.Windows.Forms;
using MeldeVel.Dominio.AutorizacoesDeUsuario;using MeldeVel.Dominio.Bancos;using MeldeVel.Dominio.FormasDePagamento;using MeldeVel.Dominio.Parceiros.Filtros;using MeldeVel.Dominio.Comum.ListaDeSelecao;using MeldeVel.Dominio.DetalhesDaEmpresas;using MeldeVel.Dominio.Filiais;using MeldeVel.Dominio.IntegracaosVanOnline.Vans;using MeldeVel.Dominio.LogsCadastro;using MeldeVel.Dominio.Parceiros;using MeldeVel.Dominio.Pagamentos.Parametros;using MeldeVel.Dominio.Sbo.ContasContabils;using MeldeVel.Dominio.Sbo.ItensDeFormulario;using MeldeVel.Dominio.TiposDeEndereco;using MeldeVel.Dominio.WebHook;using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.UI.Pagamentos.DDAs
{
    public partial class HistoricoDeOcorrenciasDDAForm : Nampula.UI.Form
    {
        /// <summary>
        /// Source of the grid rows; PrepararTabelaDeOcorrencias queries it with the bill's own
        /// code.
        /// </summary>
        private readonly ITodasAsOcorrenciasDDA _todasOcorrenciasDda;
        /// <summary>
        /// Used twice: in the constructor to resolve the bill's contract, and again as an argument
        /// when the bank-contracts form is created.
        /// </summary>
        private readonly IServicoDoContrato _servicoDoContrato;

        /// <summary>
        /// This field and every other dependency down to _filtroParceiroPorLimitarLinha is read
        /// only by linkedButton2_Click, which forwards it to ContratosBancariosForm; nothing else
        /// in this form calls into them.
        /// </summary>
        private readonly IServicoDeTransferenciaEntreConta _servicoDeTransferenciaEntreConta;
        private readonly ITodasAsFiliais _todasAsFiliais;
        private readonly ITodosOsEnumeradores _todosOsEnumeradores;
        private readonly ITodosOsSboItensDeFormulario _todosOsSboItensDeFormulario;
        private readonly ITodosOsParametros _todosOsParametros;
        private readonly IPermissao _permissao;
        private readonly ITodosOsBancos _todosOsBancos;
        private readonly ITodasAsFormasDePagamento _todasAsFormasDePagamento;
        private readonly ITodasAsFormasDePagamentoDoContratoDePagamento _todasAsFormasDePagamentoDoContratoDePagamento;
        private readonly ITodosOsCodigosDeMovimentoDeRemessa _todosOsCodigosDeMovimentoDeRemessa;
        private readonly ITodosOsTipoDeEndereco _todosOsTipoDeEndereco;
        private readonly IEmpresaLogada _empresaLogada;
        private readonly IServicoApiDePagamentoOnline _servicoApiDePagamentoOnline;
        private readonly IServicoPagamentoOnline _servicoPagamentoOnline;
        private readonly ITodasAsFilialDoContratoDePagamento _todasAsFilialDoContratoDePagamento;
        private readonly IServicoDePagamento _servicoDePagamento;
        private readonly IServicoCertificado _servicoCertificado;
        private readonly IServicoDeTransferenciaParaCliente _servicoDeTransferenciaParaCliente;
        private readonly IServicoApiDeDdaOnline _servicoApiDeDdaOnline;
        private readonly IServicoDeDda _servicoDeDda;
        private readonly IServicoLogCadastro _servicoLogCadastro;
        private readonly ITodasListaDeSelecao<Filial> _listaDeSelecaoFilial;
        private readonly ITodasListaDeSelecao<ContaContabilDoSap> _listaDeSelecaoSboContaContabil;
        private readonly ITodosOsContratoBancarioDePagamentoParametroApi _todosOsContratoBancarioDePagamentoParametroApi;
        private readonly IServicoWebHook _servicoWebHook;
        
        private readonly IServicoVanOnlineApi _servicoVanOnlineApi;
        private readonly ITodasListaDeSelecao<ContaBancariaDaEmpresa> _listaDeSelecaoParaContaBancariaEmpresa;
        private readonly ITodasListaDeSelecao<Parceiro> _todasListaDeSelecaoParceiro;
        private readonly IFiltroParceiroPorLimitarLinha _filtroParceiroPorLimitarLinha;
        /// <summary>
        /// Resolved once, at construction, and never null thanks to the fallback; the displayed
        /// fields and the contract handed to FocarNoContrato come from this same instance, so later
        /// changes to the contract elsewhere are not reflected while this form is open.
        /// </summary>
        private readonly ContratoBancarioDePagamento _contratoSelecionadoDda;
        
        /// <summary>
        /// Only two members of the bill are read: CodigoDoContrato for the contract lookup and
        /// Codigo for the occurrence query.
        /// </summary>
        private readonly Dda _dda;

        /// <summary>
        /// A null dda fails with a NullReferenceException when dda.CodigoDoContrato is read, and
        /// any exception from the contract or occurrence queries propagates out of the constructor,
        /// so the form is never created in that case.
        /// </summary>
        public HistoricoDeOcorrenciasDDAForm(Dda dda
                                             , ITodasAsOcorrenciasDDA todasAsOcorrenciasDda
                                             , IServicoDoContrato servicoDoContrato
                                             , IServicoDeTransferenciaEntreConta servicoDeTransferenciaEntreConta
                                             , ITodasAsFiliais todasAsFiliais
                                             , ITodosOsEnumeradores todosOsEnumeradores
                                             , ITodosOsSboItensDeFormulario todosOsSboItensDeFormulario
                                             , ITodosOsParametros todosOsParametros
                                             , IPermissao permissao
                                             , ITodosOsBancos todosOsBancos, ITodasAsFormasDePagamento todasAsFormasDePagamento, ITodasAsFormasDePagamentoDoContratoDePagamento todasAsFormasDePagamentoDoContratoDePagamento, ITodosOsCodigosDeMovimentoDeRemessa todosOsCodigosDeMovimentoDeRemessa, ITodosOsTipoDeEndereco todosOsTipoDeEndereco, IEmpresaLogada empresaLogada, IServicoApiDePagamentoOnline servicoApiDePagamentoOnline, IServicoPagamentoOnline servicoPagamentoOnline, ITodasAsFilialDoContratoDePagamento todasAsFilialDoContratoDePagamento, IServicoDePagamento servicoDePagamento, IServicoCertificado servicoCertificado, IServicoDeTransferenciaParaCliente servicoDeTransferenciaParaCliente, IServicoApiDeDdaOnline servicoApiDeDdaOnline, IServicoDeDda servicoDeDda, IServicoLogCadastro servicoLogCadastro, ITodasListaDeSelecao<Filial> listaDeSelecaoFilial, ITodasListaDeSelecao<ContaContabilDoSap> listaDeSelecaoSboContaContabil, ITodosOsContratoBancarioDePagamentoParametroApi todosOsContratoBancarioDePagamentoParametroApi, IServicoWebHook servicoWebHook, IServicoVanOnlineApi servicoVanOnlineApi, ITodasListaDeSelecao<ContaBancariaDaEmpresa> listaDeSelecaoParaContaBancariaEmpresa, ITodasListaDeSelecao<Parceiro> todasListaDeSelecaoParceiro, IFiltroParceiroPorLimitarLinha filtroParceiroPorLimitarLinha)
        {
            // Must run first: PrepararTabelaDeOcorrencias and PreencherControles write into the
            // grid, its view and the edit boxes, which stay null until the designer code creates
            // them.
            InitializeComponent();

            _todasOcorrenciasDda = todasAsOcorrenciasDda;
            _servicoDoContrato = servicoDoContrato;
            _servicoDeTransferenciaEntreConta = servicoDeTransferenciaEntreConta;
            _todasAsFiliais = todasAsFiliais;
            _todosOsEnumeradores = todosOsEnumeradores;
            _todosOsSboItensDeFormulario = todosOsSboItensDeFormulario;
            _todosOsParametros = todosOsParametros;
            _permissao = permissao;
            _todosOsBancos = todosOsBancos; 
            _todasAsFormasDePagamento = todasAsFormasDePagamento; 
            _todasAsFormasDePagamentoDoContratoDePagamento = todasAsFormasDePagamentoDoContratoDePagamento; 
            _todosOsCodigosDeMovimentoDeRemessa = todosOsCodigosDeMovimentoDeRemessa; 
            _todosOsTipoDeEndereco = todosOsTipoDeEndereco; 
            _empresaLogada = empresaLogada; 
            _servicoApiDePagamentoOnline = servicoApiDePagamentoOnline; 
            _servicoPagamentoOnline = servicoPagamentoOnline; 
            _todasAsFilialDoContratoDePagamento = todasAsFilialDoContratoDePagamento; 
            _servicoDePagamento = servicoDePagamento; 
            _servicoCertificado = servicoCertificado; 
            _servicoDeTransferenciaParaCliente = servicoDeTransferenciaParaCliente; 
            _servicoApiDeDdaOnline = servicoApiDeDdaOnline; 
            _servicoDeDda = servicoDeDda; 
            _servicoLogCadastro = servicoLogCadastro; 
            _listaDeSelecaoFilial = listaDeSelecaoFilial; 
            _listaDeSelecaoSboContaContabil = listaDeSelecaoSboContaContabil; 
            _todosOsContratoBancarioDePagamentoParametroApi = todosOsContratoBancarioDePagamentoParametroApi; 
            _servicoWebHook = servicoWebHook; 
            
            _servicoVanOnlineApi = servicoVanOnlineApi; 
            _listaDeSelecaoParaContaBancariaEmpresa = listaDeSelecaoParaContaBancariaEmpresa; 
            _todasListaDeSelecaoParceiro = todasListaDeSelecaoParceiro;
            _filtroParceiroPorLimitarLinha = filtroParceiroPorLimitarLinha;
            // Assigned before PrepararTabelaDeOcorrencias runs, because that method reads
            // _dda.Codigo; moving the assignment below that call would dereference a null field.
            _dda = dda;
            // Falls back to an empty object when no contract matches, so the reads of Codigo and
            // Descricao in PreencherControles and the call that focuses the contract do not meet a
            // null when the bill's contract code is unknown.
            _contratoSelecionadoDda = servicoDoContrato.ObterPor(dda.CodigoDoContrato) ?? new ContratoBancarioDePagamento();
            // The contract must already be resolved when PreencherControles runs, since it reads
            // _contratoSelecionadoDda; the grid is filled before the header fields.
            PrepararTabelaDeOcorrencias();
            PreencherControles();
        }

        /// <summary>
        /// Copies the contract's code and description into the two edit boxes, which the designer
        /// leaves disabled, so they only display values; with the fallback empty contract they show
        /// that object's default values.
        /// </summary>
        private void PreencherControles()
        {
            editCodigoDoContrato.EditValue = _contratoSelecionadoDda.Codigo;
            editContratoDoDescricao.EditValue = _contratoSelecionadoDda.Descricao;
        }

        

        /// <summary>
        /// Columns are declared against OcorrenciasDDA properties and, because the designer turns
        /// AutoPopulateColumns off on this view, only these five appear; DataDeAlteracao is shown
        /// with a date-and-time format through ComoDataHora.
        /// </summary>
        public void PrepararTabelaDeOcorrencias()
        {
            gridViewDeHistoricoDda.DefinirColunasCom<OcorrenciasDDA>()
                .IncluirCampo(c => c.Codigo, "Número", false)
                .IncluirCampo(c => c.Mensagem, "Mensagem", false)
                .IncluirCampo(c => c.UsuarioDoProcesso, "Usuário", false)
                .IncluirCampo(c => c.DataDeAlteracao, "Data", false).ComoDataHora()
                .IncluirCampo(c => c.NomeDoArquivo, "Nome do Arquivo", false);
            // Binding happens after the columns are declared; the query key is the bill's Codigo,
            // not its contract code, so the history belongs to the bill even when its contract
            // cannot be found.
            gridDeHistoricoDda.DataSource = _todasOcorrenciasDda.ObterPor(_dda.Codigo);
        }

        /// <summary>
        /// Closes the form; any exception raised while closing is shown through ShowMessageError
        /// instead of escaping the event handler.
        /// </summary>
        private void cmdOk_Click(object sender, EventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception exception)
            {
                ShowMessageError(exception, false);
            }
        }

        /// <summary>
        /// Creates a new bank-contracts form on every click and opens it without blocking, so this
        /// history form stays open and usable alongside it.
        /// </summary>
        private void linkedButton2_Click(object sender, EventArgs e)
        {
            try
            {
                // The arguments follow the parameter order of ContratosBancariosForm's
                // constructor, which differs from this form's own constructor order, so reordering
                // either list means checking each position against the other signature.
                var contratosBancariosForm = new ContratosBancariosForm(_permissao
                                                    , _servicoDoContrato
                                                    , _todosOsBancos
                                                    , _todasAsFiliais
                                                    , _todasAsFormasDePagamento
                                                    , _todasAsFormasDePagamentoDoContratoDePagamento
                                                    , _todosOsCodigosDeMovimentoDeRemessa
                                                    , _todosOsTipoDeEndereco
                                                    , _empresaLogada
                                                    , _todosOsSboItensDeFormulario
                                                    , _servicoApiDePagamentoOnline
                                                    , _servicoPagamentoOnline
                                                    , _todasAsFilialDoContratoDePagamento
                                                    , _servicoDePagamento, _servicoCertificado
                                                    , _servicoDeTransferenciaParaCliente
                                                    , _servicoDeTransferenciaEntreConta
                                                    , _servicoApiDeDdaOnline
                                                    , _servicoDeDda
                                                    , _todosOsParametros
                                                    , _todosOsEnumeradores
                                                    , _servicoLogCadastro
                                                    , _listaDeSelecaoFilial
                                                    , _listaDeSelecaoSboContaContabil
                                                    , _todosOsContratoBancarioDePagamentoParametroApi
                                                    , _servicoWebHook
                                                    , _servicoVanOnlineApi
                                                    , _listaDeSelecaoParaContaBancariaEmpresa
                                                    , _todasListaDeSelecaoParceiro
                                                    , _filtroParceiroPorLimitarLinha);
                
                // Called before Show so the other form opens already positioned on this bill's
                // contract; when the lookup found nothing, the empty fallback contract is passed.
                contratosBancariosForm.FocarNoContrato(_contratoSelecionadoDda);
                
                contratosBancariosForm.Show();
                // Raises the new window above this one, since a form opened with Show could
                // otherwise appear behind it.
                contratosBancariosForm.BringToFront();
            }
            catch (Exception exception)
            {
                // Failures while building, focusing or showing the contracts form are reported
                // here, and this form stays open.
                ShowMessageError(exception, false);
            }
        }
    }
}
