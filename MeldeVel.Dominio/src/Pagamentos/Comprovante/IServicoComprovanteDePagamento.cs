/*
 * Defines the payment receipt service for boletos and client transfers: print, emit, generate and
 * email receipts, plus helpers that build template fields and subjects, and a test receipt path.
 * ChamadoPeloServico is a settable flag held on the service instance.
 */
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Infra.Arquivos.Pagamento.Comprovantes;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Comprovante
{
    public interface IServicoComprovanteDePagamento
    {
        void ImprimirComprovante(List<Boleto> boletos);
        void EmitirComprovante(List<Boleto> boletos);

        void ImprimirComprovante(List<TransferenciaParaCliente> transferenciaParaClientes);
        void EmitirComprovante(List<TransferenciaParaCliente> transferenciaParaClientes);

        /// <summary>
        /// These overloads take diretorioDestino so the caller can choose the output folder; the
        /// one-argument versions take no folder.
        /// </summary>
        void ImprimirComprovante(List<Boleto> boletos, string diretorioDestino);
        void ImprimirComprovante(List<TransferenciaParaCliente> transferenciaParaClientes, string diretorioDestino);

        /// <summary>
        /// The boleto path returns ComprovanteExcecao entries, while the transfer overload returns
        /// Parceiro objects. Both take an optional progress callback that defaults to null, and
        /// only the boleto path has usarEmailSolicitante, which defaults to false.
        /// </summary>
        List<ComprovanteExcecao> EnviarEmailComprovante(List<Boleto> boletos, Action<ProgressoEnvioComprovante> acaoProcesso = null, bool usarEmailSolicitante = false);
        List<Parceiro> EnviarEmailComprovante(List<TransferenciaParaCliente> transferenciaParaClientes, Action<ProgressoEnvioComprovante> acaoProcesso = null);

        void EnviarEmailComprovanteTeste();

        /// <summary>
        /// ehTeste defaults to false in both template helpers; ObterAssunto also takes the template
        /// text it works from.
        /// </summary>
        Dictionary<string, object> ObterCamposEValoresParaComprovante(ComprovantePagamento comprovantePagamento, bool ehTeste = false);
        string ObterAssunto(ComprovantePagamento comprovantePagamento, string template, bool ehTeste = false);

        PagamentoComprovante ObterComprovanteParaTeste();
        List<PagamentoComprovante> GerarComprovantes(List<Boleto> boletos);

        List<PagamentoComprovante> GerarComprovantes(List<TransferenciaParaCliente> transferenciaParaClientes);

        /// <summary>
        /// For transfers between accounts this service offers only this print overload with a
        /// destination folder; there is no emit, email or generate member for them.
        /// </summary>
        void ImprimirComprovante(List<TransferenciaEntreConta> transferenciaEntreContas, string diretorioDestino);

        bool ChamadoPeloServico { get; set; }
    }
}
