/*
 * Declares storage for statement configuration categories: one by id, all for a set of
 * configuration ids, and insert, update or remove.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes
{
    public interface ITodosOsExtratoConfiguracaoCategoria
    {
        ExtratoConfiguracaoCategoria ObterPor(int id);

        List<ExtratoConfiguracaoCategoria> ObterTodosPor(int[] configuracoesId);

        /// <summary>
        /// Two Incluir overloads: the single form returns an int, the list form returns nothing.
        /// </summary>
        int Incluir(ExtratoConfiguracaoCategoria categoria);

        void Incluir(List<ExtratoConfiguracaoCategoria> categorias);

        void Atualizar(ExtratoConfiguracaoCategoria[] categorias);

        void Remover(ExtratoConfiguracaoCategoria[] categorias);
    }
}
