using FileHelpers;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Mooz.V40.Registros.Pagamento
{
	/// <summary>
	/// Field order must match the pipe columns, since FileHelpers assigns them by position.
	/// </summary>
	[DelimitedRecord("|")]		// Layout Versão 4.0
	public class MoozDetalhe10TransacaoV40
	{
		public string TipoDeRegistro;                       // 02 CARACTERES: 10
		public string CodigoLoja;                           // 12 CARACTERES: MERCHANT ID / CL_ID ID DA ARREQUAÇÃO
		public string CodigoEstabelecimento;                // 04 CARACTERES: LOJA / CLIENTE ID ID DO TITULAR
		public string NrTerminal;                           // 08 CARACTERES: TERMINAL
		public string DataTransacao;                        // 08 CARACTERES: AAAAMMDD
		public string HoraTransacao;                        // 06 CHARACTERES: HHMMSS
		public string NrResumoVenda;                        // 06 CHARACTERES
		public string NrCartao;                             // 16 CHARACTERES
		public string CodigoAutorizacao;                    // 06 CHARACTERES
		public string Nsu;                                  // 06 CHARACTERES
		
		public string NrTransacao;                          // 12 CHARACTERES

		public string NrParcela;                            // 02 CHARACTERES
		public string TotalParcela;                         // 02 CHARACTERES
		public string SinalValorTotalTransacao;             // 01 CHARACTERE    :""+" | "-"
		public string ValorTotalTransacao;                  // 11 CHARACTERES   :: Tipo numérico com inclusão de zeros a esquerda, preenchido com o valor total da transação, sem pontuação, com ultimas 2 casas sendo decimais
		public string SinalValorParcela;                    // 01 CHARACTERE    :""+" | "-"
		/// <summary>
		/// Mirrors record 11 of the sales file, so any change to the scales there should be weighed
		/// here too.
		/// </summary>
		public string ValorParcela;                         // 11 CHARACTERES   :: Tipo numérico com inclusão de zeros a esquerda, preenchido com o valor total da transação, sem pontuação, com ultimas 2 casas sendo decimais
		public string SinalTaxaDesconto;                    // 01 CHARACTERE    :""+" | "-"
		public string ValorTaxaDesconto;                    // 11 CHARACTERES   :: Tipo numérico com inclusão de zeros a esquerda, preenchido com o desconto cobrado pela transação, sem pontuação, com ultimas 8 casas sendo decimais
		public string SinalValorLiquido;                    // 01 CHARACTER    :""+" | "-"
		public string ValorLiquido;                         // 11 CHARACTERES   :: Tipo numérico com inclusão de zeros a esquerda, preenchido com o valor liquido ou liberado a ser creditado para a EC, sem pontuação, com ultimas 2 casas sendo decimais
		public string TaxaDesconto;                         // 08 CHARACTERES   :: Tipo numérico com inclusão de zeros a esquerda, preenchido com o valor do percentual ou porcentagem de desconto e do sinal de negativo, caso seja um desconto sem pontuação, com ultimas 6 casas sendo decimais
		/// <summary>
		/// The value uses the "90.113" convention given in this layout's comment.
		/// </summary>
		public string Antecipacao;							// 03 CHARACTERS    :: Tipo numérico com inclusão de zeros a esquerda 90.113 conforme tarifa Mooz

		public string CodigoEndToEnd;                       // 32 CARACTERES: Para Mooz enviar 'N'
		public string CampoIgnorado;                        // 011 CARACTERES: Para Mooz enviar 'N' e
	}
}
