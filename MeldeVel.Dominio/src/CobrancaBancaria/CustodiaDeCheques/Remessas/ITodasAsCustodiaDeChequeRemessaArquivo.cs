/*
 * Persistence for remittance files: list by remittance id, insert or remove one file, or remove by
 * remittance id.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Remessas
{
    public interface ITodasAsCustodiaDeChequeRemessaArquivo 
    {
        List<CustodiaDeChequeRemessaArquivo> ObterPor(int remessaId);
        void Incluir(CustodiaDeChequeRemessaArquivo remessaArquivo);
        void Remover(CustodiaDeChequeRemessaArquivo remessaArquivo);
        
        void Remover(int remessaId);
    }
}
