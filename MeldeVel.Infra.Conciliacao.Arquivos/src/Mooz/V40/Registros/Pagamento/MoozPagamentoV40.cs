using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Mooz.V40.Registros.Pagamento
{
	/// <summary>
	/// Payment record 15. Columns are read strictly by position, so the fields without width
	/// comments still take a column each.
	/// </summary>
	[DelimitedRecord("|")]		// Layout Versão 4.0
	public class MoozPagamentoV40
	{
		public string TipoDeRegistro;              // 02 CARACTERES: 15
		public string CodigoLoja;                  // 12 CARACTERES: CL_ID = CODIGO ARREQUAÇÃO
		public string NrAgrupamentoPagamento;      // 10 CARACTERES: CUSTOMER_ID = Conta do cliente na compensadora
		public string DataPagamento;               // 08 CARACTERES: AAAAMMDD
		public string IndicadorCentralizacaoPagamento;
		
		public string SinalValorBruto;             // 01 CHARACTERE    :""+" | "-"
		public string ValorBruto;                  // 11 CHARACTERES   :: Tipo numérico com inclusão de zeros a esquerda, preenchido com o valor total da transação, sem pontuação, com ultimas 2 casas sendo decimais
		public string SinalTaxaDesconto;           // 01 CHARACTERE    :""+" | "-"
		public string ValorTaxaDesconto;              // 11 CHARACTERES   :: Tipo numérico com inclusão de zeros a esquerda, preenchido com o valor total da transação, sem pontuação, com ultimas 2 casas sendo decimais
		public string SinalValorTaxaDescontoAntecipacoes;                // 01 CHARACTERE    :""+" | "-"
		public string ValorTaxaDescontoAntecipacoes;                     // 11 CHARACTERES   :: Tipo numérico com inclusão de zeros a esquerda, preenchido com o desconto cobrado pela transação, sem pontuação, com ultimas 8 casas sendo decimais
		public string SinalValorLiquido;                 // 01 CHARACTERE    :""+" | "-"
		public string ValorLiquido;                   // 11 CHARACTERES   :: Tipo numérico com inclusão de zeros a esquerda, preenchido com o valor liquido ou liberado a ser creditado para a EC, sem pontuação, com ultimas 2 casas sendo decimais
		public string DomicilioBancario;   // 15 CARACTERES : PIX key do estabelecimento SOMENTE se houver partição entre contas da EC 15 BRANCOS
		public string Descricao;                 // 60 CARACTERES: MENSAGENs do provedor (MOOZ)
		public string Antecipacao; // 05 CARACTERES: Conforme combinado Mooz, preencher '90.113'
		public string TaxaAntecipacao;
		/// <summary>
		/// Type 2 marks auto invest. Per the comment, its presence goes with an extra lot in detail
		/// 40.
		/// </summary>
		public string TipoVenda;				// 01 CARACTERES : 1 Venda Normal, 2 - Venda do AutoInvest, Obs: Sempre que tiver um lote adicional no detalhe 40, Mooz identifica como auto invest
		public string IdentificadorPagamento;				// 30 Caracter: ID do pagamento DIA DD 2 POS
		public string EfeitoContrato;				// 15 Caracter: EfeitoContrato2
		public string CpnjTitular;				// 15 Caracter: CnpjTitular
		public string IdentificadorEfeitoContrato;				// 16 Caracter: IdentificadorEfeitoContrato
		
		public string CampoIgnorado;               // 029 CARACTERES: LIVRE
	}
}
