/*
 * Collects the settings of a batch of taxes paid without a barcode. The base ParametrosEmLoteForm
 * supplies the contract, date, form item and project controls. The constructor hides the due-date
 * suggestion box and adds a combo of tax payment kinds drawn from the bank payment form kinds.
 * PreencherParametro refuses to build the parameter until a kind is chosen, then stores the kind
 * both as its integer id and as the TiposDeFormaDePagamentoBancoEnum value cast from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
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
using MeldeVel.Dominio.Pagamentos.Administracoes.PixQrCodes;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.FiliaisDoContratoDePagamento;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Dominio.Pagamentos.DDAs.OnlinePorApi;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using MeldeVel.Dominio.Pagamentos.PagamentosOnline;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Parceiros.Filtros;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Dominio.TiposDeEndereco;
using MeldeVel.Dominio.Pagamentos.Administracoes.TributosSemCodigoDeBarras;
using MeldeVel.Dominio.WebHook;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.Pagamentos.Administracoes
{
    /// <summary>
    /// The contract, payment date, form item, project and tax kind (the bank's tax payment forms)
    /// of a batch of taxes paid without a barcode.
    /// </summary>
    public class ParametrosTributoSemBarrasEmLoteForm : ParametrosEmLoteForm
    {
        /// <summary>
        /// Keyed by the integer of each bank payment form kind; only tax kinds and traffic fines
        /// are loaded into it.
        /// </summary>
        private readonly Nampula.UI.ComboBoxSimple _tipoDeTributo = new Nampula.UI.ComboBoxSimple();

        /// <summary>
        /// Null until PreencherParametro completes; when it throws for a missing tax kind, the
        /// previous value, if any, is left unchanged.
        /// </summary>
        public ParametroDaTributoSemCodigoDeBarraEmLote ParametroDoTributosSemCodigoDeBarraEmLote { get; private set; }

        /// <summary>
        /// As in the transfer form, a DateTime.MinValue suggestion reaches the base as null, and
        /// any other value arrives as its day only.
        /// </summary>
        public ParametrosTributoSemBarrasEmLoteForm(
            List<Parcela> parcelas,
            DateTime dataDePagamentoSugerida,
            string projeto,
            int filial,
            IServicoDoContrato servicoDoContrato,
            ITodosOsSboItensDeFormulario todosOsSboItensDeFormulario,
            ITodosOsParametros todosOsParametros,
            ITodosOsParametrosGerais todosOsParametrosGerais,
            IDetalhesDaEmpresa detalhesDaEmpresa,
            IFiltraContratoBancarioDePagamentoPorFilial filtraContratoBancarioDePagamentoPorFilial,
            IFiltraContratoBancarioDePagamentoPorStatus filtraContratoBancarioDePagamentoPorStatus,
            IUsuarioConectado usuarioConectado,
            ITodasFilialUsuario todasFilialUsuario,
            ITodasListaDeSelecao<ContratoBancarioDePagamento> listaDeSelecaoParaContratoDePagamento,
            IPermissao permissao,
            ITodosOsBancos todosOsBancos,
            ITodasAsFiliais todasAsFiliais,
            ITodasAsFormasDePagamento todasAsFormasDePagamento,
            ITodasAsFormasDePagamentoDoContratoDePagamento todasAsFormasDePagamentoDoContratoDePagamento,
            ITodosOsCodigosDeMovimentoDeRemessa todosOsCodigosDeMovimentoDeRemessa,
            ITodosOsTipoDeEndereco todosOsTipoDeEndereco,
            IEmpresaLogada empresaLogada,
            IServicoApiDePagamentoOnline servicoApiDePagamentoOnline,
            IServicoPagamentoOnline servicoPagamentoOnline,
            ITodasAsFilialDoContratoDePagamento todasAsFilialDoContratoDePagamento,
            IServicoDePagamento servicoDePagamento,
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
            ITodosOsTiposDeFormasDePagamentoBanco todosOsTiposDeFormasDePagamentoBanco,
            ITodasListaDeSelecao<Parceiro> todasListaDeSelecaoParceiro,
            IFiltroParceiroPorLimitarLinha filtroParceiroPorLimitarLinha)
            : base("Tributos sem Código de Barras em Lote", servicoDoContrato, todosOsSboItensDeFormulario, filial, projeto,
                dataDePagamentoSugerida == DateTime.MinValue ? (DateTime?)null : dataDePagamentoSugerida.Date)
        {
            // PreencherParametro never reads this box, so it is hidden rather than left as a
            // setting with no effect.
            SugerirVencimentoCheck.Visible = false;
            // A kind is kept when its key is a defined member of TiposDeFormaDePagamentoBancoEnum
            // and either that member's name starts with "Tributo" or it is MultaDeTransito. The
            // IsDefined test comes first, so an unknown key, whose cast would print as a bare
            // number, is dropped before the name check. Each kept kind is keyed by its Key and
            // shown with its Value text.
            _tipoDeTributo.PreencherComboCom(todosOsTiposDeFormasDePagamentoBanco.ObterTodos()
                .Where(f => Enum.IsDefined(typeof(TiposDeFormaDePagamentoBancoEnum), f.Key)
                    && (((TiposDeFormaDePagamentoBancoEnum)f.Key).ToString().StartsWith("Tributo") || f.Key == (int)TiposDeFormaDePagamentoBancoEnum.MultaDeTransito)),
                f => f.Key, f => f.Value);
            // Added before AdicionarBotoes, the same order in which the other batch forms add
            // their fields.
            AdicionarCampo("Tipo de Tributo", _tipoDeTributo);
            AdicionarBotoes();
        }

        /// <summary>
        /// The only batch form here that checks a field before building its parameter.
        /// </summary>
        protected override void PreencherParametro()
        {
            // The code treats 0 as no tax kind chosen.
            var tipoDeTributo = _tipoDeTributo.ObterCodigo<int>();
            // Throwing here happens before the parameter object is built, so
            // ParametroDoTributosSemCodigoDeBarraEmLote is not replaced, and the message names
            // what is missing.
            if (tipoDeTributo == 0) throw new Exception("Selecione o tipo de tributo!");
            // ContratoCodigo falls back to 0 when no contract is selected, so it has a value even
            // when Contrato is null. The same integer feeds TiposDeFormaDePagamentoId and, cast,
            // TiposDeFormaDePagamentoBancoEnum, so the two always agree; picking the
            // MultaDeTransito entry stores its integer and MultaDeTransito.
            ParametroDoTributosSemCodigoDeBarraEmLote = new ParametroDaTributoSemCodigoDeBarraEmLote
            {
                Contrato = ContratoSelecionado,
                ContratoCodigo = ContratoSelecionado?.Codigo ?? 0,
                DataDoPagamento = DataDoPagamentoEdit.DateTime.Date,
                ItemDeFormulario = ItemDeFormularioCombo.ObterCodigo<int>(),
                PagarNoContratoPadraoDaFilial = PagarNoContratoPadraoDaFilialCheck.Checked,
                Projeto = ProjetoEdit.Text,
                RestringirProjeto = RestringirProjetoCheck.Checked,
                TiposDeFormaDePagamentoId = tipoDeTributo,
                TiposDeFormaDePagamentoBancoEnum = (TiposDeFormaDePagamentoBancoEnum)tipoDeTributo
            };
        }
    }
}
