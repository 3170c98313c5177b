/*
 * Holds two enums with display text in DescriptionAttribute: one choosing which dates from a
 * return are taken as posting, document and due dates, the other choosing where a discount
 * percentage or value comes from. The first has explicit values 0 to 3; the second relies on
 * implicit numbering.
 */
using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums
{
	public enum TipoDataBaixaRetornoEnum
	{
		[Description("Data da Ocorrência")] DataDaOcorrencia = 0,
		[Description("Data do Crédito")] DataDoCredito = 1,

		/// <summary>
		/// Options 2 and 3 split the dates, while the first two members name a single date.
		/// </summary>
		[Description("Data de Lançamento = data da ocorrência e data do documento = data do crédito")]
		DataOcorrenciaEDataCredito = 2,

		[Description("Data de Lançamento e Documento = data do crédito e Data de Vencimento = vencimento do boleto")]
		DataCreditoEDataVencimento = 3,
	}

	/// <summary>
	/// Members have no explicit values, so they number 0 to 13 in declaration order: NaoDefinido is
	/// 0, PercentualFixo 1 and PorFaixaDevalorDoCampoDoUsuario 13. Inserting a member anywhere but
	/// the end shifts every later value and changes what stored integers mean.
	/// </summary>
	public enum TipoDeDescontoAvancadoEnum
	{
		[Description("Não definido")] NaoDefinido,
		[Description("Percentual fixo")] PercentualFixo,
		[Description("Do percentual informado no campo de usuário da parcela")] CampoDeUsuarioParcela,
		[Description("Do percentual do desconto atribuído no parceiro")] PercentualNoParceiro,
		[Description("Do percentual do desconto atribuído na condição de pagamento")] PercentualCondicaoPagamento,

		[Description("Campo de usuário no cabeçalho do documento / Linha do LCM")]
		CampoDeUsuarioCabecalhoDocumento,

		[Description("Campo de usuário no cabeçalho do documento / Cabeçalho do LCM")]
		CampoDeUsuarioCabecalhoDoLcm,
		[Description("Do valor informado no campo de usuário da parcela")] ValorDoCampoDeUsuarioDaParcela,
		[Description("Campo de usuário da nota fiscal de saída por entrega / Linha do LCM")] NotaFiscalSaidaEntrega,
		[Description("Por faixa de valor do saldo")] PorFaixaDevalorDoSaldo,
		[Description("Por faixa de valor da parcela")] PorFaixaDevalorDaParcela,
		[Description("Por faixa de valor da parcela e valor fixo")] PorFaixaDevalorDaParcelaEValorFixo,
		[Description("Por faixa de valor do saldo e percentual do frete")] PorFaixaDevalorDoSaldoPercentualFrete,
		[Description("Por faixa de valor do campo de usuário")] PorFaixaDevalorDoCampoDoUsuario,
	}
}
