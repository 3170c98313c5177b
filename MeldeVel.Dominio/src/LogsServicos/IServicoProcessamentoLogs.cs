/*
 * Declares one log call; the message and file name default to empty strings.
 */
namespace MeldeVel.Dominio.LogsServicos
{
    public interface IServicoProcessamentoLogs
    {
        void GravarLogCasoNecessario(string origem, object erro, string mensagem = "", string nomeArquivo = "");
    }
}
