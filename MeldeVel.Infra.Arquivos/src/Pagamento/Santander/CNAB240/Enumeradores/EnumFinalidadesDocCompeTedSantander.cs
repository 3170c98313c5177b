/*
 * Santander CNAB 240 purpose codes for DOC/COMPE transfers (the first block) and for TED (members
 * prefixed Ted), kept together in one enum.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Santander.CNAB240.Enumeradores
{
    public enum EnumFinalidadesDocCompeTedSantander
    {
        CreditoEmContaCorrente = 1,
        PagamentoDeAluguelCondominio = 2,
        PagamentoDeDuplicatasETitulos = 3,
        PagamentoDeDividendos = 4,
        PagamentoDeMensalidadesEscolares = 5,
        PagamentoDeSalario = 6,
        PagamentoAFornecedorHonorarios = 7,
        PagamentoDeCambioFundosBolsas = 8,
        RepasseDeArrecadacaoPagamentoDeTributos = 9,
        DOCTEDParaPoupanca = 11,
        DOCTEDParaDepositoJudicial = 12,
        PensaoAlimenticia = 13,
        RestituicaoDeImpostoDeRenda = 14,
        Outros = 99,

        /// <summary>
        /// TED codes reuse DOC numbers, so 1 is both CreditoEmContaCorrente and
        /// TedPagamentoDeImpostosTributosETaxas; such members compare equal, and ToString on a
        /// shared value may give either name.
        /// </summary>
        TedPagamentoDeImpostosTributosETaxas = 1,
        TedPagamentoAConcessionariasServicoPublico = 2,
        TedPagamentoDeDividendos = 3,
        TedPagamentoAFornecedores = 5,
        TedPagamentoDeHonorarios = 6,
        TedPagamentoDeAlugueisETaxasCondominio = 7,
        TedPagamentoDeDuplicatasETitulos = 8,
        TedPagamentoDeMensalidadeEscolar = 9,
        TedCreditoEmConta = 10,
        TedDepositoJudicial = 12,
        TedPensaoAlimenticia = 101,
        TedOutros = 99999,
    }
}
