using System.Collections.Generic;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes;
using MeldeVel.Dominio.Sbo.PeriodosContabeis;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente
{
    public interface IServicoDeTransferenciaParaCliente
    {
        List<TransferenciaParaCliente> ObterPor(FiltroTransferenciaParaCliente filtro);
        List<TransferenciaParaCliente> ObterPor(List<int> ids, bool incluirParcelas = false);
        TransferenciaParaCliente ObterTransferenciaParaClientePor(int id);
        List<TransferenciaParaClienteParcela> ObterTransferenciaClienteParcelasPor(List<int> transferenciasIds);
        void Atualizar(List<TransferenciaParaCliente> transferencias);
        /// <summary>
        /// Fills the captions the screens show (contract, bank payment form, situation, status, transfer type).
        /// </summary>
        void PreencherCombos(List<TransferenciaParaCliente> transferencias);
        void AtualizarSituacao(List<int> ids, BoletoSituacao situacao);
        void Baixar(List<TransferenciaParaCliente> transferencias, RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento);
        /// <summary>
        /// The fields a journal remark template may name, with this transfer's values.
        /// </summary>
        Dictionary<string, object> ObterCamposDaTransferenciaParaClienteEValor(TransferenciaParaCliente transferencia);
        /// <summary>
        /// The transfers that the customers' instalments give under the parameters: Item1 those
        /// that can be generated, Item2 those that cannot, with the reason in Observacao.
        /// </summary>
        Tuple<List<TransferenciaParaCliente>, List<TransferenciaParaCliente>> ObterTransferenciaParaClienteDe(List<ParcelaCliente> parcelas, ParametrosTransferenciaParaCliente parametros);
        /// <summary>
        /// Stores each transfer with its instalments.
        /// </summary>
        void GerarTransferenciaParaClientes(List<TransferenciaParaCliente> transferencias);
        /// <summary>
        /// Cancels the transfers (and their SAP payments); those that fail come back with the reason in Observacao.
        /// </summary>
        List<TransferenciaParaCliente> Cancelar(List<TransferenciaParaCliente> transferencias);
    }
}
