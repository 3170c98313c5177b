/*
 * Storage of the instalments a transfer pays. The service stamps each instalment's TransferenciaId
 * with the new transfer's id before Incluir, then reads instalments back for one transfer or for
 * many at once.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente
{
    public interface ITodasAsTransferenciaParaClienteParcela
    {
        List<TransferenciaParaClienteParcela> ObterPor(int transferenciaParaClienteId);
        List<TransferenciaParaClienteParcela> ObterParcelaVinculadaATransfClientePor(List<int> transferenciasIds);
        void Incluir(List<TransferenciaParaClienteParcela> parcelas);
        void Atualizar(List<TransferenciaParaClienteParcela> parcelas);
        void Remover(List<TransferenciaParaClienteParcela> parcelas);
    }
}
