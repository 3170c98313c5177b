/*
 * Thrown by SimulacaoDeApi in pre-send mode right after the request body has been recorded.
 * Callers can tell it apart from other simulation errors by its type or by its constant message.
 */
namespace MeldeVel.Infra.Arquivos.ProcessamentoOnline
{
    /// <summary>
    /// Lançada quando o JSON gerado é registrado na simulação pré-envio, interrompendo a chamada
    /// antes da comunicação com o banco. É uma exceção de controle de fluxo (não um erro da
    /// simulação), para que as telas parem a rotina sem mostrar erro e possam exibir/copiar o
    /// JSON já gerado. Derivada de <see cref="SimulacaoDeApiException"/>.
    /// </summary>
    public class EnvioSimuladoException : SimulacaoDeApiException
    {
        /// <summary>
        /// Identificação textual da exceção usada pelos pontos que tratam o fluxo de simulação.
        /// </summary>
        public const string MensagemEnvioSimulado = "Simulação de API: envio interrompido antes da comunicação com o banco. JSON gerado registrado.";

        /// <summary>
        /// It always uses the fixed message, so code that compares against MensagemEnvioSimulado
        /// matches every instance.
        /// </summary>
        public EnvioSimuladoException() : base(MensagemEnvioSimulado)
        {
        }
    }
}
