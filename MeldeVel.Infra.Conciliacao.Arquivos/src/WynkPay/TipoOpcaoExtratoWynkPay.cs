/*
 * Holds the one WynkPay layout code and its display text. The code starts with "VW" rather than
 * the plain "V" that Safrapay codes use.
 */
namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.WynkPay
{
    public static class TipoOpcaoExtratoWynkPay
    {
        public const string ExtratoEletronicoWynkPayV0020              = "VW002.0";
        public const string DescricaoExtratoEletronicoWynkPayV0020     = "Extrato Eletrônico WynkPay V002.0";
    }
}
