/*
 * Bank-neutral purpose codes for DOC, COMPE and TED transfers, numbered contiguously from 0 to 65,
 * so every integer in that range maps to a named member.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Enums
{
    public enum EnumFinalidadesDocCompeTedGenerico
    {
        /// <summary>
        /// Zero value, so an unset purpose field reads as a plain current-account credit.
        /// </summary>
        CreditoEmContaCorrente = 0,
        PagamentoDeAluguelCondominios = 1,
        PagamentoDeDuplicatasTitulos = 2,
        PagamentoDeDividendos = 3,
        PagamentoDeMensalidadesEscolares = 4,
        PagamentoDeSalario = 5,
        PagamentoDeFornecHonor = 6,
        /// <summary>
        /// Member 7 bundles foreign exchange, funds and stock exchange operations under a single
        /// code.
        /// </summary>
        OperacoesDeCambioFundosBolsaDeValores = 7,
        RepasseDeArrecPagtoDeTributos = 8,
        TransferenciaInternacionalEmReais = 9,
        /// <summary>
        /// Members 10 and 11 name the destination account kind, savings or judicial deposit, rather
        /// than a reason for paying.
        /// </summary>
        DocCompeTedParaPoupanca = 10,
        DocCompeTedParaDepositoJudicial = 11,
        PensaoAlimenticia = 12,
        RestituicaoDeImpostoDeRenda = 13,
        OperacoesSeguroHabitSfh = 14,
        OperacoesDoFdsCaixa = 15,
        PagamentoDeOperacaoDeCredito = 16,
        TaxaDeAdministracao = 17,
        PagamentoAcordoExecucaoJudicial = 18,
        LiquidacaoDeEmprestimosConsignados = 19,
        PagamentoDeBolsaAuxilio = 20,
        RemuneracaoACooperado = 21,
        PagamentoDePrebenda = 22,
        PagamentoDeJurosSobreCapitalProprio = 23,
        PagamentoDeRendimentosOuAmortizacaoSemCotasEOuDebentures = 24,
        TaxaDeServico = 25,
        PagamentoDeJurosEOuAmortizacaoDeTitulosDepositadosEmGarantia = 26,
        EstornoOuRestituicaoDiversos = 27,
        /// <summary>
        /// Members 28 to 37 cover insurance, co-insurance and reinsurance premiums, claims,
        /// refunds, claim expenses and inspection costs.
        /// </summary>
        RestituicaoDePremiosDeSeguro = 28,
        PagamentoDeIndenizacaoSinistroSeguro = 29,
        PagamentoDePremioDeCoSeguro = 30,
        PagamentoDeIndenizacaoSinistroCoSeguro = 31,
        PagamentoDePremioDeResseguro = 32,
        RestituicaoDePremioDeResseguro = 33,
        PagamentoDeIndenizacaoSinistroResseguro = 34,
        RestituicaoIndenizacaoSinistroResseguro = 35,
        PagamentoDeDespesasComSinistro = 36,
        PagamentoDeInspecoesVistoriasPrevias = 37,
        /// <summary>
        /// Members 38 to 40 concern capitalization bonds, and 41 to 45 private pension
        /// contributions, benefits and redemptions.
        /// </summary>
        PagamentoDeResgateDeTituloDeCapitalizacao = 38,
        PagamentoDeSorteioDeTituloDeCapitalizacao = 39,
        DevolucaoMensalDeTituloDeCapitalizacao = 40,
        RestituicaoDeContribuicaoDePlanoPrevidenciario = 41,
        PagamentoDeBeneficioPrevidenciarioPeculio = 42,
        PagamentoDeBeneficioPrevidenciarioPensao = 43,
        PagamentoDeBeneficioPrevidenciarioAposentadoria = 44,
        PagamentoDeResgatePrevidenciario = 45,
        PagamentoDeComissaoDeCorretagem = 46,
        PagamentoDeTransferenciasPortabilidadeDeReservaSeguroPrevidencia = 47,
        PagamentoDeImpostos = 48,
        PagamentoDeServicosPublicos = 49,
        PagamentoDeHonorarios = 50,
        PagamentoDeCorretoras = 51,
        /// <summary>
        /// Members 52 and 53 both involve BNDES, one passing funds on and one settling obligations
        /// owed to it.
        /// </summary>
        RepasseDeValoresBndes = 52,
        LiquidacaoDeCompromissosComBndes = 53,
        CompraVendaDeAcoes = 54,
        ContratosReferenciadosEmAcoesOuIndicesDeAcoes = 55,
        OperacaoDeCambio = 56,
        PagamentoDeBoletoBancarioEmCartorio = 57,
        PagamentoDeTarifasPelaPrestacaoDeServicosDeArrecadacaoDeConvenios = 58,
        OperacoesNoMercadoDeRendaFixaEVariavelComUtilizacaoDeIntermediario = 59,
        OperacaoDeCambioMercadoInterbancarioInstituicoesSemReservasBancarias = 60,
        PagamentoDeOperacoesComIdentificacaoDeDestinatarioFinal = 61,
        OrdemBancariaDoTesouroObt = 62,
        RepasseDeValoresReferentesATitulosLiquidadosEmCartoriosDeProtesto = 63,
        LiberacaoDeOperacoesDeCredito = 64,
        /// <summary>
        /// PagamentoDeLojistas holds the highest value, 65; integers above it have no named member.
        /// </summary>
        PagamentoDeLojistas = 65
    }
}
