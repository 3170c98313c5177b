/*
 * Movement instruction codes as two-character strings, from "00" for including a released detail
 * to "99" for excluding a previously included one; compare them as exact strings.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.BancoAbc.Enumeradores
{
	public static class CodigoDeInstrucaoDeMovimentoBancoAbc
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
