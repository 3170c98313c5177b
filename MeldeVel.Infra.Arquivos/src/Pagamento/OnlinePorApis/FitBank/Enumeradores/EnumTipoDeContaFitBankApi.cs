/*
 * Two account actions for the FitBank API, verify (0) and save (1), each with a Description text.
 */
using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.FitBank.Enumeradores
{
    public enum EnumTipoDeContaFitBankApi
    {
        [Description("Verificar Conta")]
        VerificarConta = 0,
        [Description("Salvar Conta")]
        SalvarConta = 1,
    }
}
