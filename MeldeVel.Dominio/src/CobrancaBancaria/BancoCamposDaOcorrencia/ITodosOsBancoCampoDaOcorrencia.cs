/*
 * Reads a bank's occurrence fields by bank code, with a second query, ObterAgrupadoComNovosCampos,
 * also keyed by bank code.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.BancoCamposDaOcorrencia
{
    public interface ITodosOsBancoCampoDaOcorrencia
    {
        List<BancoCampoDaOcorrencia> ObterTodosPor(string bancoCodigo);

        List<BancoCampoDaOcorrencia> ObterAgrupadoComNovosCampos(string bancoCodigo);
    }
}
