/*
 * Optional query inputs with explicit, non-contiguous values; casting any other integer gives an
 * unnamed value rather than an error.
 */
using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.OnlineApis.SpcBrasil.V3
{
    public enum InsumoOpcionalSpcV3Enum
    {
        [Description("Pendência Financeira")]
        PendenciaFinanceira = 55,
        [Description("Score Pessoa Jurídica")]
        ScorePessoaJuridica = 5229
    }
}
