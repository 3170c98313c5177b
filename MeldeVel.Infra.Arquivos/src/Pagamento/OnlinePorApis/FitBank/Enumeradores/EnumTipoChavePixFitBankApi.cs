/*
 * Names the Pix key kinds used with the FitBank API, numbered 0 to 4, with a Description text on
 * each for display.
 */
using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.FitBank.Enumeradores
{
    public enum EnumTipoChavePixFitBankApi
    {
        [Description("Seguro Social")]
        SeguroSocial = 0,
        [Description("Cpf/Cnpj")]
        CpfCnpj = 1,
        [Description("Email")]
        Email = 2,
        [Description("Número Telefone")]
        NumeroTelefone = 3,
        [Description("Cheve Aleatória")]
        CheveAleatoria = 4,
    }
}
