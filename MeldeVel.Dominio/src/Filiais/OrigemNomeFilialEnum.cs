/*
 * Enumerates where a branch name comes from. The values are implicit, running from NomeFantasia at
 * 0 to NomeRazaoSocialFantasiaDocFantasia at 3, and each Description holds the member's display
 * text.
 */
using System.ComponentModel;

namespace MeldeVel.Dominio.Filiais;

public enum OrigemNomeFilialEnum
{
    [Description("Nome Fantasia")]
    NomeFantasia,

    [Description("Nome da Filial")]
    NomeRazaoSocial,

    [Description("Telas: Nome da Filial + Fantasia, Documento: Nome da Filial")]
    NomeRazaoSocialFantasiaDocRazao,

    [Description("Telas: Nome da Filial + Fantasia, Documento: Nome Fantasia")]
    NomeRazaoSocialFantasiaDocFantasia,
}
