/*
 * Single-character Banco Rendimento carteira codes; CobrancaExpressa's value, "6", is the one the
 * boleto processor rewrites as "121".
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoRendimento
{
    internal class TipoDeCarteiraBancoRendimento
    {
        public const string CobrancaSimples = "1";
        public const string CobrancaVinculada = "2";
        public const string CobrancaCaucionada = "3";
        public const string TituloDescontado = "4";
        public const string CobrancaExpressa = "6";
        public const string CobrancaExclusivaProprioBanco = "5";
    }
}
