using System.ComponentModel;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Enums
{
    /// <summary>
    /// Zero means no account source is set.
    /// </summary>
    public enum ExtratoOrigemDaContaContabilEnum
    {
        [Description("Nenhuma")]
        Nenhuma = 0,
        [Description("Origem Conta da Categoria")]
        OrigemContaDaCategoria = 1,
        // The name the repository tests (TortaRia.Infra.Bd.Teste) give the category's own account; same value.
        [Browsable(false)]
        ExtratoContaContabilDefinidaNaCategoria = OrigemContaDaCategoria,
        // Counterpart origins the line tests (TortaRia.Infra.Bd.Teste) store and read back.
        [Description("Movimento de Crédito Banco Pré")]
        MovimentoCreditoBancoPre = 2,
        [Description("TCC")]
        Tcc = 3,
    }
}
