using InventApp.Client.ServicesConnection;

namespace MeldeVel.Dominio.Comum
{
    /// <summary>
    /// Facts about the machine and process the add-on runs in.
    /// </summary>
    public interface IInformacoesAmbiente
    {
        string NomeMaquina { get; set; }

        /// <summary>
        /// The registered service (connections, log database) the process was started for.
        /// </summary>
        Service ServicoDeConexao { get; set; }

        /// <summary>
        /// True when the API simulation is unlocked on this machine.
        /// </summary>
        bool SimulacaoDeApiHabilitada();
    }
}
