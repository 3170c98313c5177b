using System.ComponentModel;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.Enums
{
    /// <summary>
    /// What a manual reconciliation does: match the receipts, or post a journal entry.
    /// </summary>
    public enum TipoDeConciliacaoManualEnum
    {
        [Description("Conciliar")]
        Conciliar = 0,

        [Description("Gerar Lançamento Contábil")]
        GerarLcm = 1
    }
}
