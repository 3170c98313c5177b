namespace MeldeVel.Dominio.Sbo.ItensDeFormulario
{
    /// <summary>
    /// Creation of the SAP user field and formatted search of the cash-flow item, registered in the
    /// container; nothing calls a member yet.
    /// </summary>
    public interface ICriarCampoItemDeFluxoSbo
    {
    }
}
