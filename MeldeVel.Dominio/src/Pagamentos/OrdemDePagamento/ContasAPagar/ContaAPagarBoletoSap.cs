/*
 * Holds one payable slip together with its partner, bank contract, posting and due dates, the
 * Boleto being paid and its installments, as plain settable properties with no logic.
 */
using System;
using System.Collections.Generic;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Parcelas;

namespace MeldeVel.Dominio.Pagamentos.OrdemDePagamento.ContasAPagar
{
    public class ContaAPagarBoletoSap
    {
        public int Codigo { get; set; }

        public string CodigoDoParceiro { get; set; }

        public string NomeDoParceiro { get; set; }

        public int CodigoDoBoleto { get; set; }
        /// <summary>
        /// The payable (outgoing payment) that a bank return settles for this slip.
        /// </summary>
        public int? CodigoContasAPagar { get; set; }

        public string FormaDePagamentoDoBoleto { get; set; }

        public DateTime DataDeVencimentoDoBoleto { get; set; }

        public Decimal ValorTotalDoBoleto { get; set; }

        public string Observacoes { get; set; }

        public ContratoBancarioDePagamento Contrato { get; set; }

        public int CodigoDaFilial { get; set; }

        public DateTime DataDeLancamento { get; set; }

        public DateTime DataDoDocumento { get; set; }

        public DateTime DataDeVencimento { get; set; }

        public string ObervacoesDoDiario { get; set; }

        public Boleto Pagamento { get; set; }

        /// <summary>
        /// Not initialized here, so it stays null until a caller assigns a list.
        /// </summary>
        public List<Parcela> Parcelas { get; set; }
    }
}
