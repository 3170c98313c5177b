/*
 * Holds the situation strings of a Safra v3.0 boleto. "BAIXADO PIX" contains "BAIXADO", so a
 * prefix or contains test would match both values.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSafra.ApiV30
{
    public class SituacaoBoletoSafraApiV30
    {
        public const string EmAberto = "EM ABERTO";
        public const string Baixado = "BAIXADO";
        public const string BaixadoPix = "BAIXADO PIX";
        public const string Liquidado = "LIQUIDADO";
    }
}
