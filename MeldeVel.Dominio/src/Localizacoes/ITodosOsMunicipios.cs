/*
 * Declares municipality lookups by code, by a list of codes, or by state and name; each takes an
 * optional database name that defaults to null.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Localizacoes
{
    public interface ITodosOsMunicipios
    {
        Municipio ObterPor(string codigoDoMunicipio, string bancoDeDados = null);
        List<Municipio> ObterTodosPor(string bancoDeDados = null);
        List<Municipio> ObterTodosPor(List<string> codigosDosMunicipios, string bancoDeDados = null);
        List<Municipio> ObterPor(string codigoEstado, string nomeMunicipio, string bancoDeDados = null);
    }
}
