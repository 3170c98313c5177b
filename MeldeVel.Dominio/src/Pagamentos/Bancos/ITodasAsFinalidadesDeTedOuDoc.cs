/*
 * Defines the storage contract for TED or DOC purpose records, grouped by bank code, with lookups
 * and single or batch inserts and removals.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Bancos
{
    public interface ITodasAsFinalidadesDeTedOuDoc
    {
        List<FinalidadeDocOuTed> ObterTodos();
        List<FinalidadeDocOuTed> ObterPor(string codigoDoBanco);
        FinalidadeDocOuTed ObterPor(string codigoDoBanco, string codigoDaFinalidade);
        void Incluir(FinalidadeDocOuTed finalidadeDocOuTed);
        void Incluir(List<FinalidadeDocOuTed> finalidadesDocOuTed);
        void Remover(FinalidadeDocOuTed finalidade);
        void Remover(List<FinalidadeDocOuTed> finalidadesDocOuTed);
        /// <summary>
        /// Takes only a bank code, unlike the Remover overloads, which take the records themselves.
        /// </summary>
        void RemoverPor(string codigoDoBanco);
        List<FinalidadeDocOuTed> ObterPor(List<string> codigosDosBancos);
    }
}
