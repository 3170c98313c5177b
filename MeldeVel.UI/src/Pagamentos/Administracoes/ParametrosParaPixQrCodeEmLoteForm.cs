/*
 * Collects the settings of a batch of Pix QR code payments in a dialog built on
 * ParametrosEmLoteForm. The base class supplies the contract, date, form item and project
 * controls; this class only adds the buttons. When PreencherParametro runs, it copies those
 * controls into a ParametroParaPixQrCodeEmLote. The caller reads the result from
 * ParametroParaPixQrCodeEmLote afterwards, and it stays null until PreencherParametro has run,
 * since no other shown code assigns it.
 */
using System;
using System.Collections.Generic;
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
using MeldeVel.Dominio.WebHook;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.Pagamentos.Administracoes
{
    /// <summary>
    /// The contract, payment date, form item and project of a batch of pix qr code em lote.
    /// </summary>
    public class ParametrosParaPixQrCodeEmLoteForm : ParametrosEmLoteForm
    {
        /// <summary>
        /// Set only by PreencherParametro, which replaces it with a new object on every call, so a
        /// caller must read it after the form has filled it rather than keep an earlier reference
        /// and expect updates.
        /// </summary>
        public ParametroParaPixQrCodeEmLote ParametroParaPixQrCodeEmLote { get; private set; }

        /// <summary>
        /// The base constructor receives the dialog title, the contract service, the form item
        /// repository, the branch, the project and the suggested date. The date already arrives
        /// nullable here, so unlike the transfer and tax forms there is no
        /// DateTime.MinValue-to-null conversion, and a null suggestion passes straight through.
        /// </summary>
        public ParametrosParaPixQrCodeEmLoteForm(
            List<Parcela> parcelas,
            string projeto,
            int filial,
            DateTime? dataDePagamentoSugerida,
            IServicoDoContrato servicoDoContrato,
            ITodosOsSboItensDeFormulario todosOsSboItensDeFormulario,
            ITodosOsParametros todosOsParametros,
            IFiltraContratoBancarioDePagamentoPorFilial filtraContratoBancarioDePagamentoPorFilial,
            IFiltraContratoBancarioDePagamentoPorStatus filtraContratoBancarioDePagamentoPorStatus,
            ITodosOsParametrosGerais todosOsParametrosGerais,
            IDetalhesDaEmpresa detalhesDaEmpresa,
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
            ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento,
            ITodosOsTiposDeFormasDePagamentoBanco todosOsTiposDeFormasDePagamentoBanco,
            IFiltroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento filtroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento,
            IFiltroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto,
            ITodasListaDeSelecao<Parceiro> todasListaDeSelecaoParceiro,
            IFiltroParceiroPorLimitarLinha filtroParceiroPorLimitarLinha)
            : base("Pix QR Code em Lote", servicoDoContrato, todosOsSboItensDeFormulario, filial, projeto, dataDePagamentoSugerida)
        {
            // Pix adds no fields of its own, so the buttons go straight after the base controls;
            // in the sibling forms the same call comes after every AdicionarCampo.
            AdicionarBotoes();
        }

        /// <summary>
        /// Turns the current control values into the parameter object, reading only base-class
        /// controls and doing no checks of its own, so whatever ContratoSelecionado holds,
        /// including null, is copied as is.
        /// </summary>
        protected override void PreencherParametro()
        {
            // The date keeps only its day part, so a picker value at 14:30 becomes midnight of the
            // same day. The form item is read back as the integer code of the combo's selected
            // item. The SugerirVencimentoCheck box maps to SugerirVencimentoComoDataDePagamento,
            // whereas the transfer form maps the same box to PagarNaDataVencimentoDaPacela.
            ParametroParaPixQrCodeEmLote = new ParametroParaPixQrCodeEmLote
            {
                Contrato = ContratoSelecionado,
                DataDoPagamento = DataDoPagamentoEdit.DateTime.Date,
                ItemDeFormulario = ItemDeFormularioCombo.ObterCodigo<int>(),
                PagarNoContratoPadraoDaFilial = PagarNoContratoPadraoDaFilialCheck.Checked,
                Projeto = ProjetoEdit.Text,
                RestringirProjeto = RestringirProjetoCheck.Checked,
                SugerirVencimentoComoDataDePagamento = SugerirVencimentoCheck.Checked
            };
        }
    }
}
