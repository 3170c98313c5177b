/*
 * One open debt record. Contract, type, creditor and location are strings, Valor is decimal to
 * avoid binary rounding, and both dates are nullable.
 */
using System;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito
{
    public class AnaliseCreditoScoreDebito
    {
        public string Contrato { get; set; }
        public string TipoDebito { get; set; }
        public DateTime? DataInclusao { get; set; }
        public DateTime? DataVencimento { get; set; }
        public decimal Valor { get; set; }
        public string Uf { get; set; }
        public string Cidade { get; set; }
        public string Credor { get; set; }
    }
}
