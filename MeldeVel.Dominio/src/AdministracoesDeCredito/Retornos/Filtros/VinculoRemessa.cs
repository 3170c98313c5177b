using System.ComponentModel;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Retornos.Filtros
{
    /// <summary>
    /// The link to a reconciliation remessa a search asks for; the values are those stored in
    /// AdminCreditoRetorno.VinculadoRemConcilacao, and Todos asks for none.
    /// </summary>
    public enum VinculoRemessa
    {
        [Description("Todos")]
        Todos = -1,

        [Description("Não Vinculado")]
        NaoVinculado = 0,

        [Description("Vinculado")]
        Vinculado = 1
    }
}
