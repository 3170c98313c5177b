using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Mooz.V40.Registros.Venda
{
	/// <summary>
	/// Selected by the "06|" prefix. Each summary drives the loop that collects its record 11
	/// transactions by NrResumoVenda.
	/// </summary>
	[DelimitedRecord("|")]		// Layout Versão 2.6
	public class MoozResumoVendaV40
	{
		public string TipoDeRegistro;                       // 02 CARACTERES : 06
		public string CnpjEmpresa;                          // 15 CARACTERES
		public string CodigoLoja;                           // 12 CARACTERES
		public string NrResumoVenda;                        // 06 CARACTERES
		/// <summary>
		/// Parsed with the default ConverteStringParaData format, unlike the header date, which
		/// uses "yyyyMMddHHmmss".
		/// </summary>
		public string DataProcessamento;                    // 14 CARACTERES : AAAAMMDDHHMMSS
		public string DataPagamentoPrevista;                // 08 CARACTERES : AAAAMMDD, COLOCAR IGUAL A DATA DE PROCESSAMENTO

		public string TipoLote;                             // 02 CARACTERES : 01 - VENDA, 02 - AJUSTE, 03 - CHARGEBACK, 04 - CANCELADO, 05 - ACELERAÇÃO DE PAGAMENTO, 06 - TARIFA, 07 - MENSALIDADE
		/// <summary>
		/// Used as both Bandeira and Produto of each entry.
		/// </summary>
		public string Bandeira;                             // 02 CARACTERES : 01 - VISA, 02 - MASTERCARD
		public string TipoTransacao;						// 02 CARACTERES : 01 - DEBITO, 02 - CREDITO A VISTA, 03 - CREDITO PARCELADO

		public string NrParcela;                            // 02 CARACTERES
		public string TotalParcela;                         // 02 CHARACTERES
		public string SinalValorBruto;                      // 01 CHARACTERE    :""+" | "-"
		public string ValorBruto;                           // 11 CHARACTERES   :: Tipo numérico com inclusão de zeros a esquerda, preenchido com o valor bruto com ultimas 2 casas sendo decimais
		public string SinalTaxaDesconto;                    // 01 CHARACTERE    :""+" | "-"
		public string ValorTaxaDesconto;                    // 11 CHARACTERES   :: Tipo numérico com inclusão de zeros a esquerda, preenchido com o desconto cobrado pela transação, sem pontuação, com ultimas 8 casas sendo decimais
		public string SinalValorLiquido;                    // 01 CHARACTERE    :""+" | "-"
		public string ValorLiquido;                         // 11 CHARACTERES   :: Tipo numérico com inclusão de zeros a esquerda, preenchido com o valor liquido com ultimas 2 casas sendo decimais

		public string DescricaoAdicionalDoLote;				// 60 CARACTERES LIVRE

		/// <summary>
		/// These Codigo fields, not TipoLote or TipoTransacao, decide the operation type, so the
		/// two groups can disagree without any effect.
		/// </summary>
		public string CodigoTipoLote;                       // 02 CARACTERES : 01 - VENDA, 02 - AJUSTE, 03 - CHARGEBACK, 04 - CANCELADO, 05 - ACELERAÇÃO DE PAGAMENTO, 06 - TARIFA, 07 - MENSALIDADE
		public string CodigoBandeira;                       // 02 CARACTERES : 01 - VISA, 02 - MASTERCARD
		public string CodigoTipoTransacao;					// 02 CARACTERES : 01 - DEBITO, 02 - CREDITO A VISTA, 03 - CREDITO PARCELADO

		public string CampoIgnorado;                        // 002 CARACTERES: LIVRE
	}
}
