/*
 * Groups the inputs used to build an OrdemDePagamentoADisposicao payment: the contract as an
 * object, a code and a combo string, along with the payment date, project restriction, form item
 * and grouping flags. It has no behavior, and nothing here keeps ContratoCodigo consistent with
 * Contrato.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using System;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.OrdensDePagamentoADisposicao
{
    public class ParametroDaOrdemDePagamentoADisposicao
    {
        public ContratoBancarioDePagamento Contrato { get; set; }
        public DateTime DataDoPagamento { get; set; }
        public bool AgrupaPorParceiro { get; set; }
        public bool RestringirProjeto { get; set; }
        public string Projeto { get; set; }
        public Int32 ItemDeFormulario { get; set; }
        public bool PagarNoContratoPadraoDaFilial { get; set; }
        public Int32 ContratoCodigo { get; set; }
        public string ContratoCombo { get; set; }
    }
}
