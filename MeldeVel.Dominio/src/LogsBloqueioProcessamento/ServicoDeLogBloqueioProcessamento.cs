/*
 * Writes and reads processing-block log entries through the ITodosOsLogBloqueioProcessamento
 * repository. Each new entry records who produced it: the ChamdoPeloServico flag chooses between a
 * service label built from the machine name and the connected user's name. The flag is read on
 * every insert, so it must be set before the call and stays in effect until changed. Reads pass
 * straight through to the repository.
 */
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ContextoDaAplicacao;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.LogsBloqueioProcessamento
{
    public class ServicoDeLogBloqueioProcessamento : IServicoDeLogBloqueioProcessamento
    {
        private readonly ITodosOsLogBloqueioProcessamento _todosOsLogBloqueioProcessamento;
        private readonly IInformacoesAmbiente _informacoesAmbiente;
        private readonly IUsuarioConectado _usuarioConectado;
        /// <summary>
        /// Defaults to false, which attributes entries to the connected user.
        /// </summary>
        public bool ChamdoPeloServico { get; set; }

        public ServicoDeLogBloqueioProcessamento(
            ITodosOsLogBloqueioProcessamento todosOsLogBloqueioProcessamento,
            IInformacoesAmbiente informacoesAmbiente,
            IUsuarioConectado usuarioConectado)
        {
            _todosOsLogBloqueioProcessamento = todosOsLogBloqueioProcessamento;
            _informacoesAmbiente = informacoesAmbiente;
            _usuarioConectado = usuarioConectado;
        }

        /// <summary>
        /// Builds one LogBloqueioProcessamento, with the integer id turned into text and the local
        /// current time, then inserts it; nothing else is updated.
        /// </summary>
        public void AtualizarStatusProcessamentoEGerarLogBloqueio(int id, string mensagem, string processo)
        {
            var logBloqueioProcessamento = new LogBloqueioProcessamento
            {
                MensagemLog = mensagem,
                ObjetoId = id.ToString(),
                Processo = processo,
                Usuario = ObterUsuarioDoProcesso(),
                DataHora = DateTime.Now
            };

            _todosOsLogBloqueioProcessamento.Incluir(logBloqueioProcessamento);
        }

        private string ObterUsuarioDoProcesso()
        {
            // For a machine named APP01 with the flag set, this yields "SERVICO - APP01".
            return ChamdoPeloServico ? "SERVICO - " + _informacoesAmbiente.NomeMaquina : _usuarioConectado.UserName;
        }

        /// <summary>
        /// No filtering or sorting here; the repository's result is returned unchanged.
        /// </summary>
        public List<LogBloqueioProcessamento> ObterBloqueiosProcessamentosPorObjetosIds(List<string> objetosIds)
        {
            return _todosOsLogBloqueioProcessamento.ObterBloqueiosProcessamentosPorObjetosIds(objetosIds);
        }
    }
}
