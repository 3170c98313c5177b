using System.Collections.Generic;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros;
using MeldeVel.Dominio.Sbo.PeriodosContabeis;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta
{
    public interface IServicoDeTransferenciaEntreConta
    {
        TransferenciaEntreConta ObterPor(int id);
        List<TransferenciaEntreConta> ObterPor(FiltroTransferenciaEntreConta filtro);
        void AtualizarSituacao(List<int> ids, BoletoSituacao situacao);
        void Baixar(List<TransferenciaEntreConta> transferencias, RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento, bool validarPeriodoContabil = true);
        void Baixar(List<TransferenciaEntreConta> transferencias, bool validarPeriodoContabil);
        void Cancelar(List<TransferenciaEntreConta> transferencias);
        void Salvar(TransferenciaEntreConta transferencia);
        /// <summary>
        /// Undoes the settlement of each paid transfer (its SAP payment is cancelled and it is
        /// open again); returns those that could not be reversed, each with its LogValidacao.
        /// </summary>
        List<TransferenciaEntreConta> Estornar(List<TransferenciaEntreConta> transferencias, System.Action<int, int, string> progresso = null);
        /// <summary>
        /// Deletes transfers that are not paid.
        /// </summary>
        void Remover(List<TransferenciaEntreConta> transferencias);
        /// <summary>
        /// The fields a journal remark template may name, with this transfer's values.
        /// </summary>
        Dictionary<string, object> ObterCamposDaTransferenciaEntreContaEValor(TransferenciaEntreConta transferencia);
    }
}
