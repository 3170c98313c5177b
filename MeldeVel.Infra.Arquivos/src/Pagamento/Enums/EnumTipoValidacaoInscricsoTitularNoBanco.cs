/*
 * Whether the bank checks the account holder's CNPJ, in full or by root; Description attributes
 * supply display labels.
 */
using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.Pagamento.Enums
{
    public enum EnumTipoValidacaoInscricsoTitularNoBanco
    {
        [Description("Não Validar")]
        NaoValidar = 0,
        [Description("Validar Cnpj Completo")]
        ValidarCnpjCompleto = 1,
        [Description("Validar Cnpj Raiz")]
        ValidarCnpjRaiz = 2
    }
}
