/*
 * Declares storage for category accounts; every method takes a params array, so a caller may pass
 * one item, several, or an existing array.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes
{
    public interface ITodosOsExtratoConfiguracaoCategoriaConta
    {

        List<ExtratoConfiguracaoCategoriaConta> ObterTodosPor(params int[] categoriasIds);

        void Incluir(params ExtratoConfiguracaoCategoriaConta[] contas);

        void Atualizar(params ExtratoConfiguracaoCategoriaConta[] contas);

        void Remover(params ExtratoConfiguracaoCategoriaConta[] contas);
    }
}
