/*
 * Slip statuses reported by the FitBank API, with sparse values; 1, 3 and 6 have no member, so
 * casting those yields unnamed values.
 */
using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.FitBank.Enumeradores
{
    public enum EnumStatusBoletoFitBankApi
    {
        [Description("Criado")]
        Criado = 0,
        [Description("Registrado")]
        Registrado = 2,
        [Description("Rejeitado")]
        Rejeitado = 4,
        [Description("Pago")]
        Pago = 5,
        [Description("Cancelado")]
        Cancelado = 7,
        [Description("Erro Interno")]
        ErroInterno = 8,
        [Description("Erro Saldo")]
        ErroSaldo = 9
    }
}
