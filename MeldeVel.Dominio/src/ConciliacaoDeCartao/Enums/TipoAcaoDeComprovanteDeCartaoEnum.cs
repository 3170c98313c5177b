using System.ComponentModel;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.Enums
{
    /// <summary>
    /// What a reconciliation does to a receipt in SAP.
    /// </summary>
    public enum TipoAcaoDeComprovanteDeCartaoEnum
    {
        [Description("Nenhuma")]
        Nenhuma = 0,

        [Description("Reconhecer Venda")]
        ReconhecerVenda = 1,

        [Description("Reconhecer Pagamento")]
        ReconhecerPagamento = 2,

        [Description("Reconhecer Cancelamento")]
        ReconhecerCancelamento = 3,

        [Description("Processar Ajustes")]
        ProcessarAjustes = 4
    }
}
