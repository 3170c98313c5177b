/*
 * Declares the repository for objects linked to a billing parameter, read by one or several
 * parameter ids and added or removed as lists.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca
{
    public interface ITodosOsParametroCobrancaObjeto
    {
        List<ParametroCobrancaObjeto> ObterPor(int parametroId);
        List<ParametroCobrancaObjeto> ObterPor(List<int> parametrosIds);
        void Incluir(List<ParametroCobrancaObjeto> objetos);
        void Remover(List<ParametroCobrancaObjeto> objetos);
    }
}
