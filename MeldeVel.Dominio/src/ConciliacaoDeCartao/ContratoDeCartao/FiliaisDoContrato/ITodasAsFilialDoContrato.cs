/*
 * Repository contract for the branch lines of card contracts: reads by one contract code or by a
 * list of codes, and writes whole lists. ServicoDeContratoDeCartaoDeCredito calls the write
 * methods inside its transaction and only with non-empty lists.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.FiliaisDoContrato
{
    /// <summary>
    /// Persistence of the branches of the card contracts.
    /// </summary>
    public interface ITodasAsFilialDoContrato
    {
        List<FilialDoContrato> ObterPor(int contratoCodigo);
        List<FilialDoContrato> ObterTodosPorContrato(List<int> contratosCodigos);
        void Incluir(List<FilialDoContrato> filiais);
        void Atualizar(List<FilialDoContrato> filiais);
        void Remover(List<FilialDoContrato> filiais);
    }
}
