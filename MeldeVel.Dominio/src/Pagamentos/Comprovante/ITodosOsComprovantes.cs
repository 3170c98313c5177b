/*
 * Defines the receipt store for boletos, client transfers and transfers between accounts. It
 * mirrors most print, emit and generate members of the receipt service. Unlike that service, it
 * also generates receipts for transfers between accounts, with an optional output folder.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Infra.Arquivos.Pagamento.Comprovantes;
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Comprovante
{
    public interface ITodosOsComprovantes
    {
        void ImprimirComprovante(List<Boleto> boletos);
        void EmitirComprovante(List<Boleto> boletos);
        void ImprimirComprovante(List<TransferenciaParaCliente> transferenciaParaClientes);
        void EmitirComprovante(List<TransferenciaParaCliente> transferenciaParaClientes);

        void ImprimirComprovante(List<Boleto> boletos, string diretorioDestino);
        void ImprimirComprovante(List<TransferenciaParaCliente> transferenciaParaClientes, string diretorioDestino);

        List<PagamentoComprovante> GerarComprovantes(List<Boleto> boletos);
        List<PagamentoComprovante> GerarComprovantes(List<TransferenciaParaCliente> transferenciaParaClientes);
        List<PagamentoComprovante> GerarComprovantes(List<TransferenciaEntreConta> transferenciaEntreContas, string diretorioDestino = null);
        /// <summary>
        /// Returns a list for the test receipt, whereas the service's counterpart returns a single
        /// PagamentoComprovante.
        /// </summary>
        List<PagamentoComprovante> ObterComprovanteParaTeste();

        /// <summary>
        /// Same signature as the service's field helper, including ehTeste defaulting to false.
        /// </summary>
        Dictionary<string, object> ObterCamposEValoresParaComprovante(ComprovantePagamento comprovantePagamento, bool ehTeste = false);

        void ImprimirComprovante(List<TransferenciaEntreConta> transferenciaEntreContas, string diretorioDestino);
    }
}
