using System.ComponentModel;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao
{
    /// <summary>
    /// What a consolidator is: an acquirer, a consolidator of several acquirers, or an acquirer
    /// that also acts as its own operator. For the last one, with its own layout, the import looks
    /// the card brands up by the operator's consolidator code.
    /// </summary>
    public enum TipoDeConsolidadorEnum
    {
        [Description("Não Informado")]
        NaoInformado = 0,
        [Description("Adquirente")]
        Adquirente = 1,
        [Description("Consolidador")]
        Consolidador = 2,
        [Description("Adquirente e Operadora")]
        AdquirenteEOperadora = 3
    }
}
