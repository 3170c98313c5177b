/*
 * Storage of the files written for remittances: read all files of one remittance, add one, and
 * remove either one file or every file of a remittance by its id.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca
{
    /// <summary>
    /// The files written for remittances.
    /// </summary>
    public interface ITodasAsRemessaCobrancaArquivo
    {
        List<RemessaCobrancaArquivo> ObterPor(int remessaId);
        void Incluir(RemessaCobrancaArquivo remessaArquivo);
        void Remover(RemessaCobrancaArquivo remessaArquivo);
        void Remover(int remessaId);
    }
}
