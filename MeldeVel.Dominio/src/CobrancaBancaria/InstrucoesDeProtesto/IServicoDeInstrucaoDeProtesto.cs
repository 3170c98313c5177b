/*
 * Declares the protest-instruction service. It reads and saves all instructions, and reads or
 * saves the per-partner entries selected by a contract id and an instruction id together.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.InstrucoesDeProtesto
{
    public interface IServicoDeInstrucaoDeProtesto
    {
        List<InstrucaoDeProtesto> ObterTodas();
        void Salvar(List<InstrucaoDeProtesto> instrucoes);
        List<InstrucaoDeProtestoDoParceiro> ObterInstrucaoDoParceiroPor(int contratoId, int instrucaoId);
        void SalvarInstrucaoDoParceiro(List<InstrucaoDeProtestoDoParceiro> instrucoesDoParceiro, int contratoId, int instrucaoId);
    }
}
