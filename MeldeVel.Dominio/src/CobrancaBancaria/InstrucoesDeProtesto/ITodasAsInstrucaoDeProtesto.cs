/*
 * Declares storage operations for protest instructions: fetching all of them or one by its integer
 * id, and list-based insert, update and removal, alongside the selection-list contract it extends.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.InstrucoesDeProtesto
{
    /// <summary>
    /// Repository for protest instructions.
    /// </summary>
    public interface ITodasAsInstrucaoDeProtesto : MeldeVel.Dominio.Comum.ListaDeSelecao.ITodasListaDeSelecao<InstrucaoDeProtesto>
    {
        List<InstrucaoDeProtesto> ObterTodas();
        void Incluir(List<InstrucaoDeProtesto> instrucoes);
        void Atualizar(List<InstrucaoDeProtesto> instrucoes);
        void Remover(List<InstrucaoDeProtesto> instrucoes);
        InstrucaoDeProtesto ObterPor(int instrucaoProtestoId);
    }
}
