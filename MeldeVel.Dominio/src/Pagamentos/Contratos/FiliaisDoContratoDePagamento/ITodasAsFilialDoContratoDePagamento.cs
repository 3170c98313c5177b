/*
 * Defines the storage for a payment contract's branches. They are read per contract code or for
 * several contracts at once, with batch add, update and remove, and removal by contract code.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Contratos.FiliaisDoContratoDePagamento
{
    public interface ITodasAsFilialDoContratoDePagamento
    {
        List<FilialDoContratoDePagamento> ObterPor(int codigoDoContrato);
        void Adicionar(List<FilialDoContratoDePagamento> filiais);
        void Atualizar(List<FilialDoContratoDePagamento> filiais);
        void Remover(List<FilialDoContratoDePagamento> filiais);
        void RemoverPor(int codigoDoContrato);
        List<FilialDoContratoDePagamento> ObterTodosPorContrato(List<int> codigosDosContratos);
    }
}
