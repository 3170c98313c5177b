/*
 * Sicoob CNAB 240 transfer purpose codes, running from tax payment (1) to income tax refund (300),
 * with gaps between groups such as 100, 200 and 300.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Sicoob.CNAB240
{
    public enum EnumFinalidadeSicoob
    {
        PagamentodeImpostosTributosETaxas = 1,
        PagamentoConcessionariasServicoPublico = 2,
        PagamentodeDividendos = 3,
        PagamentoDeSalarios = 4,
        PagamentoDeFornecedores = 5,
        PagamentosDeHonorarios = 6,
        PagamentoDeAluguelCondominios = 7,
        PagamentoDeDuplicatasTitulos = 8,
        PagamentoDeMensalidadesEscolares = 9,
        CreditoEmConta = 10,
        PagamentoACorretoras = 11,
        /// <summary>
        /// This member and the next differ only in the case of one letter, Cliente versus cliente,
        /// and hold 24 and 25; check the number when choosing between them.
        /// </summary>
        CreditoParaAplicacaoEmClienteDaInstituicaoFinanceiraDestinatariaContaDeInvestimento = 24,
        CreditoParaAplicacaoEmclienteDaInstituicaoFinanceiraDestinatariaContaDeInvestimento = 25,
        CreditoEmCiMantidaNaInstituicaoFinanceiraDestinatariaProvenienteDeInstituicao = 26,
        PagamentoDeAcordoExecucaoJudicial = 27,
        RetiradaDeRecursosDaContaDeInvestimento = 32,
        DepositoJudicial = 100,
        PensaoAlimenticia = 101,
        TransferenciaInternacionalDeReais = 200,
        AjustePosicaoMercadofuturo = 201,
        RepasseDeValoresDoBndes = 202,
        LiquidaCaoCompromissosBndes = 203,
        OperacoesDeCompraEVendaDeAcoesBolsasDeValoresEMercadoDeBalcao = 204,
        RestituicaoDeImpostoDeRenda = 300
    }
}
