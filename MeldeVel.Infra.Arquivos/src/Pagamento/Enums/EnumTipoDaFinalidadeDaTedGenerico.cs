/*
 * Bank-neutral TED purpose codes, contiguous from 0 to 41. Names overlap with
 * EnumFinalidadesDocCompeTedGenerico but numbers differ, for example dividends are 2 here and 3
 * there, so converting between them goes by meaning, not by cast.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Enums
{
    public enum EnumTipoDaFinalidadeDaTedGenerico
    {
        /// <summary>
        /// Zero value, so an unset TED purpose reads as a tax or fee payment.
        /// </summary>
        PagamentoDeImpostosTributosTaxas = 0,
        PagamentoAConcessionariasDeServicoPublico = 1,
        /// <summary>
        /// The member name is spelled Pagamanto; code that looks members up by name must use it as
        /// written.
        /// </summary>
        PagamantoDeDividendos = 2,
        PagamentoDeSalarios = 3,
        PagamentoDeFornecedores = 4,
        PagamentoDeHonorarios = 5,
        PagamentoDeAlugueisTaxasCondominio = 6,
        PagamentoDeDuplicatasTitulos = 7,
        CreditoEmConta = 8,
        PagamentoACorretoras = 9,
        CreditoEmContaInvestimento = 10,
        DepositoJudicial = 11,
        PensaoAlimenticia = 12,
        TransferenciaInternacionalDeReais = 13,
        AjustePosicaoMercadoFuturo = 14,
        RepasseDeValoresDoBndes = 15,
        LiquidacaoDeCompromissoComBndes = 16,
        CompraVendaDeAcoesBolsasDeValoresMercadoDeBalcao = 17,
        ContratoReferenciadoEmAcoesIndicesDeAcoesBvBmf = 18,
        RestituicaoDeImpostoDeRenda = 19,
        /// <summary>
        /// Members 20 to 30 cover insurance, co-insurance and reinsurance premiums, claims,
        /// refunds, claim expenses and inspections.
        /// </summary>
        RestituicaoDePremiosDeSeguros = 20,
        PagamentoDeIndenizacaoDeSinistroDeSeguro = 21,
        PagamentoDePremioDeCoSeguro = 22,
        RestituicaodePremiodeCoSeguro = 23,
        PagamentoDeIndenizacaoDeCoSeguro = 24,
        PagamentoDePremioDeReseguro = 25,
        RestituicaodePremioDeResseguro = 26,
        PagamentoDeIndeniacaoDeSinistroDeResseguro = 27,
        RestituicaoDeIndeniacaoDeSinistroDeResseguro = 28,
        PagamentoDeDespesasComSinistros = 29,
        PagamentoDeInspecoesVistoriasPrevias = 30,
        PagamentoDeResgateDeTituloDeCapitalizacao = 31,
        PagamentoDeSorteioDeTituloDeCapitalizacao = 32,
        PagamentoDeDevolucaoDeMensalidadeDeTituloDeCapitalizacao = 33,
        RestituicaoDeContribuicaoDePlanoPrevidenciario = 34,
        PagamentoDeBeneficioPrevidenciarioDePeculio = 35,
        PagamentoDeBeneficioPrevidenciarioDePensao = 36,
        PagamentoDeBeneficioPrevidenciarioDeAposentadoria = 37,
        PagamentoDeResgatePrevidenciario = 38,
        PagamentoDeComissaoDeCorretagem = 39,
        PagamentoDeTransferenciasPortabilidadeDeReservaDeSeguroPrevidencia = 40,
        /// <summary>
        /// Outros, at 41, is the highest value.
        /// </summary>
        Outros = 41
    }
}
