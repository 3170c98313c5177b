/*
 * Declares storage for ParceiroContato: insert returning an int, single and list lookups by codes,
 * and filtered queries through IFiltroParceiroContato.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.Parceiros.Filtros;

namespace MeldeVel.Dominio.Parceiros
{
    public interface ITodosOsParceiroContato
    {
        int Incluir(ParceiroContato parceiroContato);

        /// <summary>
        /// Here bancoDeDados has no default, unlike the other overloads, so callers must pass it.
        /// </summary>
        ParceiroContato ObterPor(int codigo, string bancoDeDados);

        ParceiroContato ObterPor(string contatoId, string parceiroCodigo, string bancoDeDados = null);
        /// <summary>
        /// beneficiarioPagemento defaults to true and bancoDeDados to null.
        /// </summary>
        List<ParceiroContato> ObterTodosPor(List<string> parceirosCodigo, bool beneficiarioPagemento = true, string bancoDeDados = null);
        List<ParceiroContato> ObterPor(List<string> parceirosCodigo, string bancoDeDados = null);
        List<ParceiroContato> ObterPor(List<int> codigosContatos, string bancoDeDados = null);
        List<ParceiroContato> ObterPor(params IFiltroParceiroContato[] filtros);
        List<ParceiroContato> ObterContatoParaApiPor(params IFiltroParceiroContato[] filtros);
    }
}
