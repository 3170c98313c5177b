/*
 * Sicredi movement instruction codes as two-digit strings: include released or blocked (00, 09),
 * switch between released and blocked (10, 11), change the value (17) or the date (19), and delete
 * (99).
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.Sicredi.Enumeradores
{
    public static class CodigoDeInstrucaoDeMovimentoSicredi
    {
        public const string InclusaoDeRegistroDetalheLiberado = "00";
        public const string InclusaoDeRegistroDetalheBloqueado = "09";
        public const string AlteracaoDoPagamentoLiberadoParaBloqueado = "10";
        public const string AlteracaoDoPagamentoBloqueadoParaLiberado = "11";
        public const string AlteracaoDoValorDoTitulo = "17";
        public const string AlteracaoDaDataDoPagamento = "19";
        public const string ExclusaoDoRegistroDetalheIncluidoAnteriormente = "99";
    }
}
