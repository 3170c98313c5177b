/*
 * Declares storage for statement configuration accounts: list all, fetch one by id or several by
 * configuration ids, and insert, update or remove in lists.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes
{
    public interface ITodosOsExtratoConfiguracaoContas
    {
        List<ExtratoConfiguracaoContas> ObterTodos();

        ExtratoConfiguracaoContas ObterPor(int id);

        List<ExtratoConfiguracaoContas> ObterTodosPor(int[] configuracaoId);

        void Incluir(List<ExtratoConfiguracaoContas> extratoConfiguracaoContas);

        void Atualizar(List<ExtratoConfiguracaoContas> extratoConfiguracaoContas);

        void Remover(List<ExtratoConfiguracaoContas> extratoConfiguracaoContas);
    }
}
