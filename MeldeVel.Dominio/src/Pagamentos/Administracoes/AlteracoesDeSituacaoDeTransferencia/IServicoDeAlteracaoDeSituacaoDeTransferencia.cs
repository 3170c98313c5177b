/*
 * Contract for changing the situation of two kinds of transfer, each selected by a list of ids and
 * given one shared reason text.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.AprovacoesPagamento;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.AlteracoesDeSituacaoDeTransferencia
{
    public interface IServicoDeAlteracaoDeSituacaoDeTransferencia
    {
        /// <summary>
        /// Returns a list of TransferenciaComSituacaoNaoAlterada; motivo is a single text covering
        /// the whole list of ids.
        /// </summary>
        List<TransferenciaComSituacaoNaoAlterada> AlterarSituacaoDeTransferenciasEntreContas( List<int> idsDasTransferencias, string motivo);
        List<TransferenciaComSituacaoNaoAlterada> AlterarSituacaoDeTransferenciasParaCliente( List<int> idsDasTransferencias, string motivo);
    }
}
