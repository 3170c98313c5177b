/*
 * Declares the repository for per-project company emails. Entries are looked up by database with a
 * list of projects, or as all entries of one database. Include, update and remove each take an
 * array. The service looks up by a single project, while this repository takes a list.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.Empresa
{
    public interface ITodasAsEmpresaEmailPorProjeto
    {
        List<EmpresaEmailPorProjeto> ObterPor(string bancoDeDados, List<string> projetos);
        List<EmpresaEmailPorProjeto> ObterTodos();
        void Incluir(EmpresaEmailPorProjeto[] emailsPorProjeto);
        void Atualizar(EmpresaEmailPorProjeto[] emailsPorProjeto);
        void Remover(EmpresaEmailPorProjeto[] emailsPorProjeto);
        List<EmpresaEmailPorProjeto> ObterTodosPor(string empresaBancoDados);
    }
}
