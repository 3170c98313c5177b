/*
 * Declares the processing-block log service: it updates a record's processing status with a
 * message and process name, and fetches block logs by object ids.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.LogsBloqueioProcessamento
{
    public interface IServicoDeLogBloqueioProcessamento
    {
        bool ChamdoPeloServico { get; set; }
        void AtualizarStatusProcessamentoEGerarLogBloqueio(int id, string mensagem, string processo);
        List<LogBloqueioProcessamento> ObterBloqueiosProcessamentosPorObjetosIds(List<string> objetosIds);
    }
}
