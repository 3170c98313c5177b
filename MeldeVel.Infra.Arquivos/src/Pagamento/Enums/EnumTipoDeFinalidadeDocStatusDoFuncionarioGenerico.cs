/*
 * DOC purpose codes 0 to 13. Values 0 to 12 match EnumFinalidadesDocCompeTedGenerico in meaning
 * and number, but 13 is Outros here and an income tax refund there.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Enums
{

    public enum EnumTipoDeFinalidadeDocStatusDoFuncionarioGenerico
    {
        CreditoEmConta = 0,
        PagamentoDeAluguelCondominio = 1,
        PagamentoDeDuplicataTitulos = 2,
        PagamentoDeDividendos = 3,
        PagamentoDeMensalidadeEscolar = 4,
        PagamentoDeSalarios = 5,
        PagamentoDeFornecedoresHonorarios = 6,
        OperacoesDeCambioFundos = 7,
        RepasseDeArrecadacaoPagamentoDeTributos = 8,
        TransferenciaInternacionalDeReais = 9,
        DocParaPoupanca = 10,
        DocParaDepositoJudicial = 11,
        PensaoAlimenticia = 12,
        Outros = 13
    }
}
