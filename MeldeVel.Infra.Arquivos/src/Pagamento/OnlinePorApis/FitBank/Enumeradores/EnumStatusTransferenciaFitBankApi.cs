/*
 * Lists the states a transfer through the FitBank API can be in, numbered 0 to 5, each with a
 * Description text for display.
 */
using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.FitBank.Enumeradores
{
    public enum EnumStatusTransferenciaFitBankApi
    {
        [Description("Criado")]
        Criado = 0,
        [Description("Enviado")]
        Enviado = 1,
        [Description("Pago")]
        Pago = 2,
        [Description("Pode Ser Envido")]
        PodeSerEnvido = 3,
        [Description("Erro Saldo")]
        ErroSaldo = 4,
        [Description("Cancelado")]
        Cancelado = 5,
    }
}
