/*
 * Declares storage for processing lines: fetch by line ids, by bank account, or by one or more
 * processing ids, and insert, update or remove.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Processamento
{
    public interface ITodosOsExtratoProcessamentoLinha
    {
        List<ExtratoProcessamentoLinha> ObterPor(int[] ids);

        List<ExtratoProcessamentoLinha> ObterPorConta(string contaBancaria);

        List<ExtratoProcessamentoLinha> ObterTodosPor(int processamentoId);

        /// <summary>
        /// preLancamento defaults to false; the single-id overload takes no such flag.
        /// </summary>
        List<ExtratoProcessamentoLinha> ObterTodosPor(int[] processamentoId, bool preLancamento = false);

        void Incluir(params ExtratoProcessamentoLinha[] linhas);

        void Atualizar(params ExtratoProcessamentoLinha[] linhas);

        void Remover(params ExtratoProcessamentoLinha[] linhas);

        /// <summary>
        /// Removes by processing ids, whereas Remover takes the line objects.
        /// </summary>
        void RemoverTodos(int[] processamentoIds);

    }
}
