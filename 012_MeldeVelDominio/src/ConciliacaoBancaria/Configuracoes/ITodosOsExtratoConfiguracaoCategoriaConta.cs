using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes
{
    /// <summary>
    /// Persistence for the accounts tied to each configuration category.
    /// </summary>
    public interface ITodosOsExtratoConfiguracaoCategoriaConta
    {

        /// <summary>
        /// Filtered by category ids, not by configuration ids.
        /// </summary>
        List<ExtratoConfiguracaoCategoriaConta> ObterTodosPor(int[] categoriasIds);

        void Incluir(ExtratoConfiguracaoCategoriaConta[] contas);

        void Atualizar(ExtratoConfiguracaoCategoriaConta[] contas);

        void Remover(ExtratoConfiguracaoCategoriaConta[] contas);
    }
}
