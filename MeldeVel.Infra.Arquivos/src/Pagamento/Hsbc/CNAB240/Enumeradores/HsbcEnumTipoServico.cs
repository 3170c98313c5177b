/*
 * Service type codes for this bank's CNAB 240 batches, sparse values from 1 to 95.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Hsbc.CNAB240.Enumeradores
{
    public enum HsbcEnumTipoServico
    {
        LiquidacaoDeTituloHsbceOutroBanco = 1,
        PagamentoDividendos = 10,
        VendaDeAcoes = 11,
        PagamentoFornecedores = 20,
        PagamentoContasTributosImpostosBarrasEdarfCampoAcampo = 22,
        PagamentoEmprestimos = 34,
        PagamentoDeComissoes = 36,
        PagamentoLojistas = 40,
        /// <summary>
        /// This identifier and member 60 contain accented letters, so name matching must keep them.
        /// </summary>
        TransferênciaDeTitularidade = 50,
        PagamentoDespesaViajanteEmTrânsito = 60,
        PagamentoAdiantamentoAcertoDespesaDeViagens = 61,
        ReembolsoDeDespesa = 62,
        PagamentoAutorizado = 70,
        PagamentoBeneficios = 90,
        PagamentoAssistenciaMedicaOdontologica = 91,
        PagamentoPisPasep = 92,
        PagamentoDaGuiaDaPrevidenciaSocial = 95
    }
}
