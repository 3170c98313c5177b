/*
 * Groups a batch of payables with the origin and destination settlement status, payment date and
 * bank contract they share, as plain settable properties.
 */
using System;
using System.Collections.Generic;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Enums;

namespace MeldeVel.Dominio.Pagamentos.OrdemDePagamento.ContasAPagar
{
    public class TransacaoDeStatusDeBaixa
    {
        public StatusDasTransacaosDeBaixa StatusDeOrigem { get; set; }

        public StatusDasTransacaosDeBaixa StatusDeDestino { get; set; }

        public DateTime DataPagamento { get; set; }

        public List<ContaAPagarBoletoSap> ContasAPagas { get; set; }

        public ContratoBancarioDePagamento Contrato { get; set; }
    }
}
