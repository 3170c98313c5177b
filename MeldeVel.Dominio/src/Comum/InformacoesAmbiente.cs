/*
 * Carries the machine name and connection service of the running environment. The simulation check
 * asks TravaDeSimulacaoDeApi again on every call.
 */
using InventApp.Client.ServicesConnection;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Dominio.Comum
{
    public class InformacoesAmbiente : IInformacoesAmbiente
    {
        public string NomeMaquina { get; set; }
        public Service ServicoDeConexao { get; set; }
        public bool SimulacaoDeApiHabilitada() => TravaDeSimulacaoDeApi.Habilitada();
    }
}
