using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Mooz.V40.Registros.Pagamento
{
	/// <summary>
	/// Payment summary record 16. It is internal, so only this assembly can register it with an
	/// engine.
	/// </summary>
	[DelimitedRecord("|")]		// Layout Versão 2.6
	internal class MoozResumoPagamentoV40
	{
		public string TipoDeRegistro;               // 02 CARACTERES: 16
		public string NrAgrupamentoPagamento;      // 10 CARACTERES: CUSTOMER_ID = Conta do cliente na compensadora
		
		public string CnpjEmpresa;                  // 15 CARACTERES: NUMERO DO CNPJ DA EC
		public string CodigoLoja;                   // 12 CARACTERES: CL_ID = CODIGO ARREQUAÇÃO
		/// <summary>
		/// Carries the same resume number as the sales summaries, which allows matching the two.
		/// </summary>
		public string NrResumoVenda;                 // 06 CARACTERES
		public string DataProcessamento;            // 14 CARACTERES : AAAAMMDDHHMMSS
		public string DataPagamento;             // 08 CARACTERES : AAAAMMDD, COLOCAR IGUAL A DATA DE PROCESSAMENTO
		
		public string TipoLote;                       // 02 CARACTERES : 01 - VENDA, 02 - AJUSTE, 03 - CHARGEBACK, 04 - CANCELADO, 05 - ACELERAÇÃO DE PAGAMENTO, 06 - TARIFA, 07 - MENSALIDADE
		public string Bandeira;                       // 02 CARACTERES : 01 - VISA, 02 - MASTERCARD
		public string TipoTransacao;				  // 02 CARACTERES : 01 - DEBITO, 02 - CREDITO A VISTA, 03 - CREDITO PARCELADO
		
		public string NrParcela;                      // 02 CARACTERES
		public string TotalParcela;                   // 02 CARACTERES
		public string SinalValorBruto;                // 01 CHARACTERE    :""+" | "-"
		public string ValorBruto;                     // 11 CHARACTERES   :: Tipo numérico com inclusão de zeros a esquerda, preenchido com o valor bruto com ultimas 2 casas sendo decimais
		public string SinalTaxaDesconto;              // 01 CHARACTERE    :""+" | "-"
		public string ValorTaxaDesconto;              // 11 CHARACTERES   :: Tipo numérico com inclusão de zeros a esquerda, preenchido com o desconto cobrado pela transação, sem pontuação, com ultimas 8 casas sendo decimais
		public string SinalValorLiquido;              // 01 CHARACTERE    :""+" | "-"
		public string ValorLiquido;                   // 11 CHARACTERES   :: Tipo numérico com inclusão de zeros a esquerda, preenchido com o valor liquido com ultimas 2 casas sendo decimais
		/// <summary>
		/// As in the sales summary, the Codigo fields repeat the earlier type fields, and the two
		/// can differ.
		/// </summary>
		public string CodigoTipoLote;                 // 02 CARACTERES : 01 - VENDA, 02 - AJUSTE, 03 - CHARGEBACK, 04 - CANCELADO, 05 - ACELERAÇÃO DE PAGAMENTO, 06 - TARIFA, 07 - MENSALIDADE
		public string CodigoBandeira;                 // 02 CARACTERES : 01 - VISA, 02 - MASTERCARD
		public string CodigoTipoTransacao;			  // 02 CARACTERES : 01 - DEBITO, 02 - CREDITO A VISTA, 03 - CREDITO PARCELADO
		
		public string Antecipacao;				  // 05 CARACTERES: Conforme combinado Mooz, preencher '90.113'
		
		public string CampoIgnorado;                  // 035 CARACTERES: LIVRE

	}
}
