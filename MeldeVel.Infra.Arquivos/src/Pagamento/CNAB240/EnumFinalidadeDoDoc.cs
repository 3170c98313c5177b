namespace MeldeVel.Infra.Arquivos.Pagamento.CNAB240
{
    /// <summary>
    /// DOC purpose codes of the CNAB 240 segment A; the integer value is what the file carries.
    /// </summary>
    public enum EnumFinalidadeDoDoc
    {
        CreditoEmConta = 1,
        PagamentoDeAluguelCondominio = 2,
        PagamentoDeDuplicataTitulos = 3,
        PagamentoDeDividendos = 5,
        PagamentoDeMensalidadeEscolar = 6,
        PagamentoDeSalarios = 7,
        PagamentoDeFornecedoresHonorarios = 8,
        OperacoesDeCambioFundos = 9,
        RepasseDeArrecadacaoPagamentoDeTributos = 10,
        DocParaPoupanca = 12,
        DocParaDepositoJudicial = 13,
        PensaoAlimenticia = 14,
        RestiruicaoDeImpostoDeRenda = 15,
        Outros = 99
    }
}
