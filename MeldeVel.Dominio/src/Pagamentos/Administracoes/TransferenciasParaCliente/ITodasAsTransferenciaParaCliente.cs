/*
 * Storage of transfers to customers, read by id, transfer number, id list or any set of filters,
 * and written in lists. The service passes its filter objects to the params overload. It treats
 * the int returned by Incluir as the new transfer's id and stamps that id on the transfer's
 * instalments.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente
{
    public interface ITodasAsTransferenciaParaCliente
    {
        TransferenciaParaCliente ObterPor(int id);
        TransferenciaParaCliente ObterPor(string nrTransferencia);
        List<TransferenciaParaCliente> ObterPor(List<int> ids);
        List<TransferenciaParaCliente> ObterTransferenciaNaoCancelada();
        /// <summary>
        /// The service calls this with an empty array when its search sets no criterion.
        /// </summary>
        List<TransferenciaParaCliente> ObterPor(params IFiltraTransferenciaParaCliente[] filtros);
        int Incluir(TransferenciaParaCliente transferenciaParaCliente);
        void Atualizar(List<TransferenciaParaCliente> transferenciasParaCliente);
        void Remover(List<TransferenciaParaCliente> transferenciasParaCliente);
        void RemoverPor(TransferenciaParaCliente transferenciaParaCliente);
        void AtualizarSituacao(List<int> ids, BoletoSituacao situacao);
        void AtualizarSituacaoDeProcessamento(int id, int idDaSituacao);
        Dictionary<string, object> ObterCamposDaTransferenciaParaClienteEValor(TransferenciaParaCliente transferenciaParaCliente);
    }
}
