/*
 * Saves service error records to the database only when the general parameters enable
 * SalvaLogNoBanco. Before an insert it may purge old records, at most once per calendar day per
 * process. The purge date and its lock are static, so every instance shares them.
 */
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Infra.Tipos.Extensoes;
using System;

namespace MeldeVel.Dominio.LogsServicos
{
    public class ServicoProcessamentoLogs : IServicoProcessamentoLogs
    {
        private readonly ITodosOsLogsServicosErros _todosOsLogsServicosErros;
        private readonly IServicoDeParametrosGerais _servicoDeParametrosGerais;
        /// <summary>
        /// Retention window in days, used to compute the purge cutoff.
        /// </summary>
        private const int DiasDeRetencaoDosLogs = 7;
        private static readonly object BloqueioDaLimpeza = new object();
        /// <summary>
        /// Starts at MinValue, so the first logging call in a process always triggers a purge.
        /// </summary>
        private static DateTime _dataDaUltimaLimpeza = DateTime.MinValue;

        public ServicoProcessamentoLogs(ITodosOsLogsServicosErros todosOsLogsServicosErros, IServicoDeParametrosGerais servicoDeParametrosGerais)
        {
            _todosOsLogsServicosErros = todosOsLogsServicosErros;
            _servicoDeParametrosGerais = servicoDeParametrosGerais;
        }

        /// <summary>
        /// Missing parameters or a disabled flag return early, skipping both the purge and the
        /// insert. erro must not be null, because ToString is called on it; each text passes
        /// through MaxLength with 500 or 4000.
        /// </summary>
        public void GravarLogCasoNecessario(string origem, object erro, string mensagem = "", string nomeArquivo = "")
        {
            var parametroGeral = _servicoDeParametrosGerais.Obter();

            if (parametroGeral == null) return;

            if (!parametroGeral.SalvaLogNoBanco) return;

            RemoverLogsAntigosUmaVezPorDia();

            _todosOsLogsServicosErros.Incluir(new LogServicoErro
            {
                NomeServico = origem.MaxLength(500),
                MensagemErro = mensagem.MaxLength(4000),
                Erro = erro.ToString().MaxLength(4000),
                IdArquivo = nomeArquivo.MaxLength(4000),
                DataErro = DateTime.Now
            });
        }

        private void RemoverLogsAntigosUmaVezPorDia()
        {
            lock (BloqueioDaLimpeza)
            {
                // The check runs inside the lock, so two concurrent callers cannot both purge on
                // the same day.
                if (_dataDaUltimaLimpeza == DateTime.Today) return;

                // If today is the 10th, the cutoff is the 3rd, adjusted by FirstHour and handed to
                // RemoverPor.
                _todosOsLogsServicosErros.RemoverPor(DateTime.Today.AddDays(-DiasDeRetencaoDosLogs).FirstHour());
                _dataDaUltimaLimpeza = DateTime.Today;
            }
        }
    }
}
