/*
 * Tells normal DARF (0) from simple DARF (1) for the FitBank API.
 */
using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.FitBank.Enumeradores
{
    public enum EnumTipoDarfFitBankApi
    {
        [Description("Normal")]
        Normal = 0,
        [Description("Simples")]
        Simples = 1,
    }
}
