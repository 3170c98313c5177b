/*
 * Reads and writes field-level change-log items through ITodosOsLogCadastro. On insert, every item
 * in a batch is stamped with the same version, time and user, and its old and new values are cut
 * to 4000 characters. On read, items sharing version, user and time are folded back into one
 * LogCadastro per batch that holds them in LogItems. Removal delegates directly to the repository.
 */
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.Tipos.LogsCadastro;

namespace MeldeVel.Dominio.LogsCadastro
{
    public class ServicoLogCadastro : IServicoLogCadastro
    {
        private readonly ITodosOsLogCadastro _todosOsLogCadastro;
        private readonly IUsuarioConectado _usuarioConectado;

        public ServicoLogCadastro(ITodosOsLogCadastro todosOsLogCadastro, IUsuarioConectado usuarioConectado)
        {
            _todosOsLogCadastro = todosOsLogCadastro;
            _usuarioConectado = usuarioConectado;
        }

        public List<LogCadastro> ObterPor(string ambiente, string classe, string objeto)
        {
            var logsCadastros = _todosOsLogCadastro.ObterPor(ambiente, classe, objeto);

            // A batch written by Incluir shares all three keys, so it forms one group. Versions
            // are fixed-width yyyyMMddHHmmss strings, so the descending string sort puts the
            // newest batch first.
            var logsAgrupados = logsCadastros.GroupBy(x => new { x.Versao, x.Usuario, x.DataHora })
                                                   .Select(x => new LogCadastro
                                                   {
                                                       Versao = x.Key.Versao,
                                                       Usuario = x.Key.Usuario,
                                                       DataHora = x.Key.DataHora,
                                                       LogItems = x.ToList()
                                                   })
                                                   .OrderByDescending(x => x.Versao)
                                                   .ToList();    

            return logsAgrupados;
        }

        public void Incluir(List<LogCadastro> logsCadastro)
        {
            // Now is read once, so every item gets an identical Versao and DataHora; the grouping
            // in ObterPor depends on that.
            var dataHora = System.DateTime.Now;
            var version = dataHora.ToString("yyyyMMddHHmmss");
            // Mutates the caller's items in place before saving, so the caller sees the stamped
            // and truncated values afterwards.
            logsCadastro.ForEach(f => { 
                f.Versao = version;
                f.DataHora = dataHora;
                f.Usuario = _usuarioConectado.UserName;
                f.ValorAntigo = Truncate(f.ValorAntigo, 4000);
                f.ValorNovo = Truncate(f.ValorNovo, 4000);
            });

            _todosOsLogCadastro.Incluir(logsCadastro);
        }

        /// <summary>
        /// Null or empty input is returned as is; a 4500-character value keeps its first 4000
        /// characters. Length counts UTF-16 code units.
        /// </summary>
        private string Truncate(string valor, int tamanhoMaximo)
        {
            if (string.IsNullOrEmpty(valor)) return valor;

            return valor.Length <= tamanhoMaximo ? valor : valor.Substring(0, tamanhoMaximo);
        }

        public void Remover(List<LogCadastro> logsCadastro)
        {
            _todosOsLogCadastro.Remover(logsCadastro);      
        }
    }
}
