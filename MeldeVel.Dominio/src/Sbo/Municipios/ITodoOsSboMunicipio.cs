/*
 * Contract that reads SAP municipalities: all of them, by state, or by state plus a fragment of
 * the name.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Sbo.Municipios
{
    public interface ITodoOsSboMunicipio
    {
        List<SboMunicipio> ObterTodosPor(string bancoDeDados = null);
        List<SboMunicipio> ObterPor(string uf, string bancoDeDados);
        List<SboMunicipio> ObterPor(string uf, string trechoDoNome, string bancoDeDados);
    }
}
