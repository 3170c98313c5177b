/*
 * Tribanco MultiPag movement codes as two-digit strings; each value matches the Sicredi code of
 * the same name: 00, 09, 10, 11, 99.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.TriBanco.Enumeradores
{
    public static class CodigoDeInstrucaoDeMovimentoTribancoMultiPag
    {
        public const string InclusaoDeRegistroDetalheLiberado = "00";
        public const string InclusaoDeRegistroDetalheBloqueado = "09";
        public const string AlteracaoDoPagamentoBloqueadoParaLiberado = "11";
        public const string AlteracaoDoPagamentoLiberadoParaBloqueado = "10";
        public const string ExclusaoDoRegistroDetalheIncluidoAnteriormente = "99";
    }
}
