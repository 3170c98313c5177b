/*
 * Holds the state of a payment service that implements IServicoDePagamento. Most of that state is
 * dozens of readonly references to interfaces (repositories, FluentValidation validators, filters
 * and other services) covering slips, contracts, installments, partners, bank settings and
 * accounting data. Because they are readonly, these references can only be set while the object is
 * being constructed. The rest is a few constants and three members that can change after
 * construction: _parametrosPagamento, EhTransferenciaDeContrato and ChamadoPeloServico. A value
 * stored in any of these three during one call stays on the instance and is seen by every later
 * call.
 */
using FluentValidation;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.VencimentosEmDiaUtils;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Licenciamentos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Administracoes.PagamentosManual;
using MeldeVel.Dominio.Pagamentos.Administracoes.PixQrCodes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.ContasAPagar;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento;
using MeldeVel.Dominio.Pagamentos.VinculosDeFormaDePgotEMeioDePgto;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.Adiantamentos;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using MeldeVel.Dominio.Sbo.ContasPagar;
using MeldeVel.Dominio.Sbo.ContasRecebers;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Dominio.Sbo.PeriodosContabeis;
using MeldeVel.Dominio.Sbo.PropriedadeDados;
using MeldeVel.Dominio.Sbo.Usuarios;
using MeldeVel.Dominio.Templates;

namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public partial class ServicoDePagamento : IServicoDePagamento
    {
        /// <summary>
        /// Dependencies are held by interface type, so any implementation can be supplied. Because
        /// each field is readonly, each reference is fixed once construction ends, though readonly
        /// does not stop the referenced object's own state from changing.
        /// </summary>
        private readonly ITodosOsBoletos _todosOsBoletos;
        private readonly ITodasAsContasAPagar _todasContasAPagar;
        private readonly ITodosOsVinculosDeFormaDePgtoETipoDeMeioDePgto _todosOsVinculosDeFormaDePgtoETipoDeMeioDePgto;
        /// <summary>
        /// FluentValidation validators are typed per model, so the Boleto validator cannot be given
        /// a MeioDePagamentoBoleto. The class therefore holds a separate validator for each of five
        /// types (Boleto, MeioDePagamentoBoleto, MeioDePagamentoTransferencia,
        /// MeioDePagamentoPixQrCode, PagamentoManual), declared here and further down the list.
        /// </summary>
        private readonly IValidator<Boleto> _validatorDePagamento;
        private readonly ITodosOsContratos _todosContratos;
        private readonly IControleDeTransacao _controleDeTransacao;
        private readonly ITodasAsTransacoesDeStatusDeBaixa _todasAsTransacoesDeStatusDeBaixa;
        private readonly ITodasOcorrenciasDoPagamento _todasOcorrenciasDoPagamento;
        private readonly IValidator<MeioDePagamentoBoleto> _validatorDeMeiodePagamento;
        private readonly IUsuarioConectado _usuarioConectado;
        private readonly IValidator<MeioDePagamentoTransferencia> _validadorDeTransferencia;
        private readonly ITodasAsConfiguracaoesDeBancos _todasAsConfiguracaoesDeBancos;
        private readonly ITodasAsFormasDePagamentoDoContratoDePagamento _todasAsFormasDePagamentoDoContratoDePagamento;
        private readonly ITodosOsTiposDeMeioDePgto _todosOsTiposDeMeioDePgto;
        private readonly ITodosOsParceiros _todosOsParceiros;
        private readonly ITodasAsContasBancariasDoParceiro _todasAsContasBancariasDoParceiro;
        private readonly ITodosOsLancamentoContabilDoSap _todosOsLancamentosContabil;
        private readonly IServicoDeFilial _servicoDeFilial;
        private readonly ITodosOsSboItensDeFormulario _todosOsSboItensDeFormulario;
        private readonly ITodosTipoDeTransferencia _todosTipoDeTransferencia;
        private readonly IValidadorDeLicenca _validadorDeLicenca;
        private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
        /// <summary>
        /// Three separate filter interfaces over the same bank payment form linked to a payment
        /// method. They select by payment method, by transfer type and by slip segment
        /// respectively.
        /// </summary>
        private readonly IFiltroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento _filtroFormaDePagamentoBancoComMeioDePagamentoPorMeio;
        private readonly IFiltroFormaDePagamentoBancoComMeioDePagamentoPorTipoDeTransferencia _filtroFormaDePagamentoBancoComMeioDePagamentoPorTipo;
        private readonly IFiltroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto _filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmento;
        private readonly ITodosOsTiposDeFormasDePagamentoBanco _todosOsTiposDeFormasDePagamentoBanco;
        private readonly ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento _todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento;
        private readonly ITodasAsFinalidadesDeTedOuDoc _todasAsFinalidadesDeTedOuDoc;
        private readonly IDataDoServidor _dataDoServidor;
        private readonly IServicoDeTransferenciaEntreConta _servicoDeTransferenciaEntreConta;
        private readonly IServicoDeParcela _servicoDeParcela;
        private readonly ITodasAsTaxaDeCambio _todasAsTaxaDeCambio;
        private readonly IDetalhesDaEmpresa _detalhesDaEmpresa;
        private readonly ITodosOsDetalhesDoFeriado _todosOsDetalhesDoFeriado;
        private readonly ITodosOsParceiroContato _todosOsParceiroContato;
        private readonly ITodasAsFiliais _todasAsFiliais;
        private readonly IEmpresaLogada _empresaLogada;
        private readonly IServicoDeTransferenciaParaCliente _servicoDeTransferenciaParaCliente;
        private readonly IFiltroPorChave _filtroPorChave;
        private readonly ITodasAsParcelas _todasAsParcelas;
        private readonly ITodosOsPagamento _todosOsPagamento;
        private readonly IValidator<MeioDePagamentoPixQrCode> _validadorMeioPagamentoPixQrCode;
        private readonly IServicoDoContrato _servicoDoContrato;
        private readonly ITodosOsBancos _todosOsBancos;
        private readonly IServicoDeParceiro _servicoDeParceiro;
        private readonly IServicoDeSboCentroDeCusto _servicoDeSboCentroDeCusto;
        private readonly ITodosOsContaPagarDoSap _todosOsContaPagarDoSap;
        private readonly ITodosOsContasAReceberDoSap _todosOsContasAReceberDoSap;
        private readonly IValidator<PagamentoManual> _validatorPagamentoManual;
        private readonly ITodosOsAdiantamentoFornecedor _todosOsAdiantamentoFornecedor;
        private readonly ITodasAsParcelasDosDocumentosDoSap _todasAsParcelasDosDocumentosDoSap;
        private readonly IFiltraContratoBancarioDePagamentoPorFilial _filtraContratoBancarioDePagamentoPorFilial;
        private readonly ITodosSboVersion _todosSboVersion;
        private readonly ITodasAsTemplateDeString _todasAsTemplateDeString;
        /// <summary>
        /// The first twelve of fifteen Boleto filter interfaces, one per criterion. Together with
        /// the last three further down, they match the fifteen Pagamento filters below criterion
        /// for criterion. The one difference is that the Boleto side filters by Fornecedor where
        /// the Pagamento side filters by Parceiro.
        /// </summary>
        private readonly IFiltroBoletoPorFilial _filtroBoletoPorFilial;
        private readonly IFiltroBoletoPorVencimento _filtroBoletoPorVencimento;
        private readonly IFiltroBoletoPorFornecedor _filtroBoletoPorFornecedor;
        private readonly IFiltroBoletoPorContrato _filtroBoletoPorContrato;
        private readonly IFiltroBoletoPorTipoPagamento _filtroBoletoPorTipoPagamento;
        private readonly IFiltroBoletoPorFormaDePagamentoBanco _filtroBoletoPorFormaDePagamentoBanco;
        private readonly IFiltroBoletoPorCodigoDeBarras _filtroBoletoPorCodigoDeBarras;
        private readonly IFiltroBoletoPorProjeto _filtroBoletoPorProjeto;
        private readonly IFiltroBoletoPorSituacao _filtroBoletoPorSituacao;
        private readonly IFiltroBoletoPorStatus _filtroBoletoPorStatus;
        private readonly IFiltroBoletoPorIds _filtroBoletoPorIds;
        private readonly IFiltroBoletoPorMeiosDePagamento _filtroBoletoPorMeiosDePagamento;
        private readonly ITodasAsPropriedadeDadoUsuario _todasAsPropriedadeDadoUsuario;
        private readonly ITodosOsDonosDoDocumentoDoSap _todosOsDonosDoDocumentoDoSap;
        private readonly ITodosOsUsuariosSbo _todosOsUsuariosSbo;
        private readonly ITodaValidacaoGeracaoPrevisaoPagamento _todaValidacaoGeracaoPrevisaoPagamento;
        private readonly ITodosOsPagamentoParcela _todosOsPagamentoParcela;
        /// <summary>
        /// Fifteen Pagamento filter interfaces, one per criterion. Supporting a new criterion on
        /// both entities means adding a field on this side and on the Boleto side.
        /// </summary>
        private readonly IFiltroPagamentoPorFilial _filtroPagamentoPorFilial;
        private readonly IFiltroPagamentoPorVencimento _filtroPagamentoPorVencimento;
        private readonly IFiltroPagamentoPorParceiro _filtroPagamentoPorParceiro;
        private readonly IFiltroPagamentoPorContrato _filtroPagamentoPorContrato;
        private readonly IFiltroPagamentoPorTipoPagamento _filtroPagamentoPorTipoPagamento;
        private readonly IFiltroPagamentoPorFormaDePagamentoBanco _filtroPagamentoPorFormaDePagamentoBanco;
        private readonly IFiltroPagamentoPorCodigoDeBarras _filtroPagamentoPorCodigoDeBarras;
        private readonly IFiltroPagamentoPorProjeto _filtroPagamentoPorProjeto;
        private readonly IFiltroPagamentoPorSituacao _filtroPagamentoPorSituacao;
        private readonly IFiltroPagamentoPorStatus _filtroPagamentoPorStatus;
        private readonly IFiltroPagamentoPorIds _filtroPagamentoPorIds;
        private readonly IFiltroPagamentoPorMeiosDePagamento _filtroPagamentoPorMeiosDePagamento;
        private readonly IFiltroPagamentoPorGeradoPeloAddOn _filtroPagamentoPorGeradoPeloAddOn;
        private readonly IFiltroPagamentoPorProtocoloPagamentoOnline _filtroPagamentoPorProtocoloPagamentoOnline;
        private readonly IFiltroPagamentoPorGrupoParceiro _filtroPagamentoPorGrupoParceiro;
        private readonly ITodasAsContasBancariasDaEmpresa _todasAsContasBancariasDaEmpresa;
        private readonly IServicoVencimentoDiaUtil _servicoVencimentoDiaUtil;
        /// <summary>
        /// The last three Boleto filters, declared apart from the other twelve. They pair with the
        /// last three Pagamento filters above: generated by the add-on, online payment protocol and
        /// partner group.
        /// </summary>
        private readonly IFiltroBoletoPorGeradoPeloAddOn _filtroBoletoPorGeradoPeloAddOn;
        private readonly IFiltroBoletoPorProtocoloPagamentoOnline _filtroBoletoPorProtocoloPagamentoOnline;
        private readonly IFiltroBoletoPorGrupoParceiro _filtroBoletoPorGrupoParceiro;

        /// <summary>
        /// Not readonly, so it can be assigned after construction. It holds its type's default
        /// value until something assigns it. Whatever it holds is shared by every later call on
        /// this instance.
        /// </summary>
        private Parametro _parametrosPagamento;
        /// <summary>
        /// A named zero. Being const, it is replaced by the literal 0 at each use at compile time.
        /// </summary>
        private const int NumeroZero = 0;
        private readonly ITodosOsParametros _todosOsParametros;
        /// <summary>
        /// ParametroGeral and DetalheDaEmpresa are held as concrete types rather than interfaces.
        /// The reference assigned at construction stays the same for the instance's life.
        /// </summary>
        private readonly ParametroGeral _parametroGeral;
        private readonly DetalheDaEmpresa _detalheDaEmpresa;
        private readonly ITodosOsLancamentoPagamento _todosOsLancamentoPagamento;
        /// <summary>
        /// Two limits, 49 and 249, kept as private constants. As const values they are inlined at
        /// every use when compiled, so changing one only requires rebuilding this class.
        /// </summary>
        private const int MaximoHistSap09 = 49;
        private const int MaximoHistSap10 = 249;
        /// <summary>
        /// User-facing Portuguese text. It states that dynamic PIX QR codes are not paid by the
        /// product, and advises using the document's barcode or paying directly at the bank.
        /// </summary>
        private const string MensagemDeQrCodePixDinamicoNaoSuportado = "Este QR Code PIX é dinâmico e o TortaRia não realiza o pagamento deste tipo de cobrança. Utilize o código de barras do documento ou faça o pagamento diretamente no banco.";
        /// <summary>
        /// Mutable private flag, false by default. A value set during one call is not reset
        /// automatically, so later calls on the same instance see it until code sets it back.
        /// </summary>
        private bool EhTransferenciaDeContrato;
        /// <summary>
        /// More readonly dependencies declared after the constants. Field order has no effect on
        /// behaviour; it only groups the declarations.
        /// </summary>
        private readonly ITodosTipoSegmentoDeBoleto _todosTipoSegmentoDeBoleto;
        private readonly ITodosOsTiposDeBoleto _todosOsTiposDeBoleto;
        private readonly IInformacoesAmbiente _informacoesAmbiente;
        private readonly IServicoDeAutorizacaoDePeriodoContabil _servicoDeAutorizacaoDePeriodoContabil;

        /// <summary>
        /// Public settable flag, false until a caller sets it. Unlike EhTransferenciaDeContrato,
        /// code outside the class can switch it, and the value persists for the lifetime of the
        /// instance.
        /// </summary>
        public bool ChamadoPeloServico { get; set; }
    }
}
