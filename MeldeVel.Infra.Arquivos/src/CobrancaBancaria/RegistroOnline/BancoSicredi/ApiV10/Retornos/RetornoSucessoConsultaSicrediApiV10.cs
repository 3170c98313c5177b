/*
 * Typed shape of the slip query reply: identifier, situation and dates as text, with an optional
 * settlement block. An absent block leaves dadosLiquidacao null, and an amount missing from it
 * keeps the default 0, so zero and missing look alike.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicredi.ApiV10.Retornos
{
    /// <summary>
    /// Query reply of a slip: its situation, dates (yyyy-MM-dd) and settlement data.
    /// </summary>
    public class RetornoSucessoConsultaSicrediApiV10
    {
        public string nossoNumero { get; set; }
        public string situacao { get; set; }
        public string dataVencimento { get; set; }
        public string dataPrevisaoPagamento { get; set; }
        public DadosLiquidacaoSicrediApiV10 dadosLiquidacao { get; set; }
    }

    public class DadosLiquidacaoSicrediApiV10
    {
        public string data { get; set; }
        public decimal valor { get; set; }
        public decimal juros { get; set; }
        public decimal multa { get; set; }
        public decimal desconto { get; set; }
        public decimal abatimento { get; set; }
    }
}
