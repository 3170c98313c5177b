/*
 * Declares storage for API parameters keyed by category id: read for one or many categories, add
 * or update lists, and remove by category or by the given items.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes
{
    public interface ITodosOsExtratoConfiguracaoParametroApi
    {
        List<ExtratoConfiguracaoParametroApi> ObterTodosPor(List<int> idDaCategoria);

        /// <summary>
        /// Returns a list even for a single category id; the plural form takes a List of ids.
        /// </summary>
        List<ExtratoConfiguracaoParametroApi> ObterPor(int idDaCategoria);

        void Adicionar(List<ExtratoConfiguracaoParametroApi> parametrosApi);

        void Atualizar(List<ExtratoConfiguracaoParametroApi> parametrosApi);

        void RemoverPor(int idDaCategoria);

        void RemoverPor(List<ExtratoConfiguracaoParametroApi> parametrosApi);
    }
}
