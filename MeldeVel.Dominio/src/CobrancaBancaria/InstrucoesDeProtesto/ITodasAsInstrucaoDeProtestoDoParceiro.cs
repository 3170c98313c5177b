/*
 * Declares the repository for per-partner protest instructions. Entries are found by contract id
 * alone, by contract and instruction ids, or by contract id and partner code. Include, update and
 * remove each take a list.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.InstrucoesDeProtesto
{
    public interface ITodasAsInstrucaoDeProtestoDoParceiro
    {
        List<InstrucaoDeProtestoDoParceiro> ObterTodasPor(int contratoId);
        List<InstrucaoDeProtestoDoParceiro> ObterTodasPor(int contratoId, int instrucaoId);
        void Incluir(List<InstrucaoDeProtestoDoParceiro> instrucoesDoParceiro);
        void Atualizar(List<InstrucaoDeProtestoDoParceiro> instrucoesDoParceiro);
        void Remover(List<InstrucaoDeProtestoDoParceiro> instrucoesDoParceiro);
        List<InstrucaoDeProtestoDoParceiro> ObterTodasPor(int contratoId, string parceiroCodigo);
    }
}
