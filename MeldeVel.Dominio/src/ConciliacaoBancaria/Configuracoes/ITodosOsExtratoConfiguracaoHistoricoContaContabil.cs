/*
 * Declares storage for accounting-account history entries of statement configurations: list all or
 * fetch one by id, look up by category ids or by account ids, and write through params arrays.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes
{

    public interface ITodosOsExtratoConfiguracaoHistoricoContaContabil
    {
        List<ExtratoConfiguracaoHistoricoContaContabil> ObterTodos();

        ExtratoConfiguracaoHistoricoContaContabil ObterPor(int Id);

        /// <summary>
        /// Two lookups differ only in the key set: this one takes category ids, the next one
        /// account ids.
        /// </summary>
        List<ExtratoConfiguracaoHistoricoContaContabil> ObterTodosPor(int[] categoriasId);

        List<ExtratoConfiguracaoHistoricoContaContabil> ObterTodosPorContasIds(int[] contasIds);

        void Incluir(params ExtratoConfiguracaoHistoricoContaContabil[] historicoContaContabil);

        void Atualizar(params ExtratoConfiguracaoHistoricoContaContabil[] historicoContaContabil);

        void Remover(params ExtratoConfiguracaoHistoricoContaContabil[] historicoContaContabil);
    }

}
