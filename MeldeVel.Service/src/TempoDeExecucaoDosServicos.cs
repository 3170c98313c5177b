namespace MeldeVel.Service;

/// <summary>
/// The schedule of the registered services.
/// </summary>
public static class TempoDeExecucaoDosServicos
{
    /// <summary>
    /// A run is due once the service's interval, in minutes, has passed since the last run.
    /// </summary>
    public static bool EhHoraDeExecutar(InventApp.Client.ServicesConnection.Service servico, DateTime ultimaExecucao)
    {
        return DateTime.Now >= ultimaExecucao.AddMinutes(servico.IntervaloEmMinutos);
    }
}
