namespace MeldeVel.Dominio.Comum.ListaDeSelecao
{
    /// <summary>
    /// How a condition joins the ones before it.
    /// </summary>
    public enum CriterioConsultaEnum
    {
        And,
        Or
    }
}
