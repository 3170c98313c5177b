/*
 * Declares the billing-parameter repository, keyed by company id, user name and computer name, for
 * one company or several. Next to the exact ObterPor lookups, ObterPreferindoComputador variants
 * take the same keys. Incluir returns an integer, while update and remove each take a single
 * parameter.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca
{
    public interface ITodosOsParametroCobranca
    {
        ParametroCobranca ObterPor(int empresaId, string usuarioNome, string computador);
        List<ParametroCobranca> ObterPor(List<int> empresasIds, string usuarioNome, string computador);
        ParametroCobranca ObterPreferindoComputador(int empresaId, string usuarioNome, string computador);
        List<ParametroCobranca> ObterPreferindoComputador(List<int> empresasIds, string usuarioNome, string computador);
        int Incluir(ParametroCobranca parametro);
        void Atualizar(ParametroCobranca parametro);
        void Remover(ParametroCobranca parametro);
    }
}
