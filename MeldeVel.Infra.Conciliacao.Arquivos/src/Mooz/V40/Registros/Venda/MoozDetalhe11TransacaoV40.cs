using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Mooz.V40.Registros.Venda
{
	/// <summary>
	/// Selected by the "11|" prefix. FileHelpers fills the fields in declaration order, so the
	/// order must match the pipe columns exactly.
	/// </summary>
	[DelimitedRecord("|")]		// Layout Versão 4.0
	public class MoozDetalhe11TransacaoV40
	{
		public string TipoDeRegistro;                       // 02 CARACTERES: 11
		public string CodigoLoja;                           // 12 CARACTERES: MERCHANT ID / CL_ID ID DA ARREQUAÇÃO
		public string CodigoEstabelecimento;                // 04 CARACTERES: LOJA / CLIENTE ID ID DO TITULAR
		public string NrTerminal;                           // 08 CARACTERES: TERMINAL
		public string DataTransacao;                        // 08 CARACTERES: AAAAMMDD
		public string HoraTransacao;                        // 06 CHARACTERES: HHMMSS
		/// <summary>
		/// This is the join key to the summary record 06. A transaction with no summary of the same
		/// number is never turned into a reconciliation entry.
		/// </summary>
		public string NrResumoVenda;                        // 06 CHARACTERES
		public string NrCartao;                             // 16 CHARACTERES
		public string CodigoAutorizacao;                    // 06 CHARACTERES
		/// <summary>
		/// Becomes NumeroCv of the reconciliation entry.
		/// </summary>
		public string Nsu;                                  // 06 CHARACTERES
		
		public string NrTransacao;                          // 12 CHARACTERES

		public string NrParcela;                            // 02 CHARACTERES
		public string TotalParcela;                         // 02 CHARACTERES
		public string SinalValorTotalTransacao;             // 01 CHARACTERE    :""+" | "-"
		public string ValorTotalTransacao;                  // 11 CHARACTERES   :: Tipo numérico com inclusão de zeros a esquerda, preenchido com o valor total da transação, sem pontuação, com ultimas 2 casas sendo decimais
		public string SinalValorParcela;                    // 01 CHARACTERE    :""+" | "-"
		/// <summary>
		/// Used as ValorVenda after dividing by 100, so "00000012345" becomes 123.45. The sign
		/// field is not applied anywhere, so negative values come out positive.
		/// </summary>
		public string ValorParcela;                         // 11 CHARACTERES   :: Tipo numérico com inclusão de zeros a esquerda, preenchido com o valor total da transação, sem pontuação, com ultimas 2 casas sendo decimais
		public string SinalTaxaDesconto;                    // 01 CHARACTERE    :""+" | "-"
		/// <summary>
		/// Divided by 1,000,000 when mapped, not by 100, so "00000012345" becomes 0.012345.
		/// </summary>
		public string ValorTaxaDesconto;                    // 11 CHARACTERES   :: Tipo numérico com inclusão de zeros a esquerda, preenchido com o desconto cobrado pela transação, sem pontuação, com ultimas 8 casas sendo decimais
		public string SinalValorLiquido;                    // 01 CHARACTER    :""+" | "-"
		/// <summary>
		/// Also divided by 1,000,000 when mapped, so "00000012345" becomes 0.012345 rather than
		/// 123.45.
		/// </summary>
		public string ValorLiquido;                         // 11 CHARACTERES   :: Tipo numérico com inclusão de zeros a esquerda, preenchido com o valor liquido ou liberado a ser creditado para a EC, sem pontuação, com ultimas 2 casas sendo decimais
		/// <summary>
		/// Divided by 1,000,000, so "01500000" becomes 1.5.
		/// </summary>
		public string TaxaDesconto;                         // 08 CHARACTERES   :: Tipo numérico com inclusão de zeros a esquerda, preenchido com o valor do percentual ou porcentagem de desconto e do sinal de negativo, caso seja um desconto sem pontuação, com ultimas 6 casas sendo decimais
		public string Tarifa;                               // 03 CHARACTERS    :: Tipo numérico com inclusão de zeros a esquerda, preenchido com o numero da tarifa na tabela de tarifas sem pontuação.
		/// <summary>
		/// Copied as is into TipoDeCaptura.
		/// </summary>
		public string TipoEquipamento;                      // 01 CHARACTERE    :: N - NFC ; L - LEITORA DE BANDAS MAGNETICAS ; S - SMARTPHONE/PN ; E - ECOMMERCE ; T - TABLET
		public string CodigoTipoEquipamento;                // 02 CHARACTERES   :: 95 - ARQUETE; 04 - NFC; 14 - LEITURA DE BANDA MAGNETICA; 10 - SMARTPHONE/PN; 00 - ECOMMERCE; 01 - TABLET

		public string CodigoEndToEnd;                       // 32 CARACTERES: Para Mooz enviar 'N'
		public string CampoIgnorado;                        // 009 CARACTERES: Para Mooz enviar 'N' e
	}
}
