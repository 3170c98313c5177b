/*
 * Each email in the dictionary is stamped with the given database and with its dictionary key as
 * project, then validated. The whole batch is validated before any repository call. Stored rows of
 * that database are then compared by Id: Id 0 means a new row, a positive Id means an existing
 * one. Repository calls run in the order remove, insert, update, and each is skipped when its set
 * is empty.
 */
using System.Collections.Generic;
using System.Linq;
using FluentValidation;

namespace MeldeVel.Dominio.CobrancaBancaria.Empresa
{
    /// <summary>
    /// E-mails per project of one company database. Salvar receives the database's whole list:
    /// new rows are inserted, known rows updated and stored rows left out of the list removed.
    /// </summary>
    public class ServicoEmpresaEmailPorProjeto : IServicoEmpresaEmailPorProjeto
    {
        private readonly ITodasAsEmpresaEmailPorProjeto _todasAsEmpresaEmailPorProjeto;
        private readonly IValidator<EmpresaEmailPorProjeto> _validadorDeEmpresaEmailPorProjeto;

        public ServicoEmpresaEmailPorProjeto(ITodasAsEmpresaEmailPorProjeto todasAsEmpresaEmailPorProjeto,
            IValidator<EmpresaEmailPorProjeto> validadorDeEmpresaEmailPorProjeto)
        {
            _todasAsEmpresaEmailPorProjeto = todasAsEmpresaEmailPorProjeto;
            _validadorDeEmpresaEmailPorProjeto = validadorDeEmpresaEmailPorProjeto;
        }

        /// <summary>
        /// The repository query takes a list of projects, so the single project is wrapped in a
        /// one-element list.
        /// </summary>
        public List<EmpresaEmailPorProjeto> ObterPor(string bancoDeDados, string projeto) =>
            _todasAsEmpresaEmailPorProjeto.ObterPor(bancoDeDados, new List<string> { projeto });

        public List<EmpresaEmailPorProjeto> ObterTodos() => _todasAsEmpresaEmailPorProjeto.ObterTodos();

        public void Salvar(string bancoDeDados, Dictionary<string, List<EmpresaEmailPorProjeto>> emailsPorProjeto)
        {
            var emails = new List<EmpresaEmailPorProjeto>();
            // A null dictionary or a null list counts as empty, so Salvar(banco, null) leaves the
            // list empty and every stored row of that database is removed.
            foreach (var emailsDoProjeto in emailsPorProjeto ?? new Dictionary<string, List<EmpresaEmailPorProjeto>>())
            {
                foreach (var email in emailsDoProjeto.Value ?? new List<EmpresaEmailPorProjeto>())
                {
                    // Database and project are overwritten from the arguments, so a row filed
                    // under another key is saved under that key's project.
                    email.BancoDeDadosDaEmpresa = bancoDeDados;
                    email.Projeto = emailsDoProjeto.Key;
                    // Throws on the first invalid email, before any read or write, so nothing is
                    // stored for the batch.
                    _validadorDeEmpresaEmailPorProjeto.ValidateAndThrow(email);
                    emails.Add(email);
                }
            }

            var emailsGravados = _todasAsEmpresaEmailPorProjeto.ObterTodosPor(bancoDeDados);
            // Example: stored Ids 3, 5, 8 and given Ids 0, 5, 8 remove 3, insert the Id 0 row and
            // update 5 and 8.
            var idsInformados = emails.Where(e => e.Id > 0).Select(e => e.Id).ToList();

            var paraRemover = emailsGravados.Where(e => !idsInformados.Contains(e.Id)).ToArray();
            var paraIncluir = emails.Where(e => e.Id == 0).ToArray();
            var paraAtualizar = emails.Where(e => e.Id > 0).ToArray();

            if (paraRemover.Any()) _todasAsEmpresaEmailPorProjeto.Remover(paraRemover);
            if (paraIncluir.Any()) _todasAsEmpresaEmailPorProjeto.Incluir(paraIncluir);
            if (paraAtualizar.Any()) _todasAsEmpresaEmailPorProjeto.Atualizar(paraAtualizar);
        }
    }
}
