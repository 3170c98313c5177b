/*
 * Declares the service for per-project company emails. Salvar takes a database name and a
 * dictionary keyed by string, where each entry holds its own list of email records.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.Empresa
{
    public interface IServicoEmpresaEmailPorProjeto
    {
        List<EmpresaEmailPorProjeto> ObterPor(string bancoDeDados, string projeto);
        List<EmpresaEmailPorProjeto> ObterTodos();
        void Salvar(string bancoDeDados, Dictionary<string, List<EmpresaEmailPorProjeto>> emailsPorProjeto);
    }
}
