/*
 * String codes for the bank's wallets; the layout uses each one as both Codigo and Tipo.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoLuso
{
    internal class TipoDeCarteiraBancoLuso
    {
        public const string CobrancaSimples = "1";
        public const string CobrancaVinculada = "2";
        public const string CobrancaCaucionada = "3";
        public const string TituloDescontado = "4";
        public const string CobrancaExpressa = "6";
    }
}
