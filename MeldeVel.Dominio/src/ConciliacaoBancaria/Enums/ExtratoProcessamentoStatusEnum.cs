using System.ComponentModel;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Enums
{
    /// <summary>
    /// No value is explicit, so the numbers follow declaration order from 0; reordering changes the
    /// stored numbers.
    /// </summary>
    public enum ExtratoProcessamentoStatusEnum
    {
        /// <summary>
        /// The default, zero.
        /// </summary>
        [Description("Não informado")]
        NaoInformado,
        [Description("Aberto")]
        Aberto,
        [Description("Processado")]
        Processado,
        [Description("Conciliado")]
        Conciliado,
        /// <summary>
        /// EmProcessamento is number 4, even though in the workflow it sits between Aberto
        /// and Processado.
        /// </summary>
        [Description("Em Processamento")]
        EmProcessamento,
        /// <summary>
        /// Cancelled, 5: like Processado, a cancelled statement cannot be processed again.
        /// </summary>
        [Description("Cancelado")]
        Cancelado,
        [Description("Conciliado Parcial")]
        ConciliadosParcial,
        [Description("Erro para Processar")]
        ErroParaProcessar
    }
}
