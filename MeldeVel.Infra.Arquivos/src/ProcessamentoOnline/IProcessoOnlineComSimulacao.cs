namespace MeldeVel.Infra.Arquivos.ProcessamentoOnline
{
    /// <summary>
    /// Online process that can take a simulated API in place of live calls.
    /// </summary>
    public interface IProcessoOnlineComSimulacao : IProcessoOnline
    {
        SimulacaoDeApi Simulacao { get; set; }
    }
}
