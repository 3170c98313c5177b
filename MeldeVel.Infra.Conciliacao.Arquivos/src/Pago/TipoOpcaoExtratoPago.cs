/*
 * Holds the single Pago statement layout code, "V1.07", and its display text as constants.
 */
namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Pago
{
    public static class TipoOpcaoExtratoPago
    {
        public const string ExtratoEletronicoPagoV107 = "V1.07";
        public const string DescricaoExtratoEletronicoPagoV107 = "Extrato Eletrônico Pago V1.07";
    }
}
