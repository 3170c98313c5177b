/*
 * Holds the two-digit movement instruction codes for CNAB240 payment records, each as a
 * zero-padded string that can be written into the field as it is. The codes are grouped as
 * follows: inclusion (00 released, 09 blocked), changes of status, value or date (10 to 19),
 * portfolio handling (23 to 27), reversal (33), payer allegation (40) and exclusion of an earlier
 * detail (99).
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.CNAB240
{
    public static class CodigoDeInstrucaoParaMovimento
    {
        /// <value>00</value>
        public static string InclusaoDeRegistroDetalheLiberado = "00";

        /// <value>09</value>
        public static string InclusaoDeRegistroDetalheBloqueado = "09";

        /// <value>10</value>
        public static string AlteracaoDoPagamentoLiberadoParaBloqueado = "10";

        /// <value>11</value>
        public static string AlteracaoDoPagamentoBloqueadoParaLiberado = "11";

        /// <value>17</value>
        public static string AlteracaoDoValorDoTitulo = "17";

        /// <value>19</value>
        public static string AlteracaoDaDataDePagamento = "19";

        /// <value>23</value>
        public static string PagamentoDiretoAoFornecedorBaixar = "23";

        /// <value>25</value>
        public static string ManutencaoEmCarteiraNaoPagar = "25";

        /// <value>27</value>
        public static string RetiradaDeCarteiraNaoPagar = "27";

        /// <value>33</value>
        public static string EstornoPorDevolucaoDaCamaraCentralizadora = "33";

        /// <value>40</value>
        public static string AlegacaoDoPagador = "40";

        /// <value>99</value>
        public static string ExclusaoDoRegistroDetalheIncluidoAnteriormente = "99";
    }
}
