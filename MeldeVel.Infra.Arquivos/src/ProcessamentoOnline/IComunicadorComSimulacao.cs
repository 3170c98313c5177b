/*
 * Gives a communicator one readable and writable SimulacaoDeApi property.
 */
namespace MeldeVel.Infra.Arquivos.ProcessamentoOnline
{
    public interface IComunicadorComSimulacao
    {
        SimulacaoDeApi Simulacao { get; set; }
    }
}
