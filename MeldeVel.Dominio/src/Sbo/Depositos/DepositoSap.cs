/*
 * Holds one deposit header with its list of card lines. The commission has its own account, date
 * and value, and five cost-center slots sit beside the HabilitarCentrosDeCustos flag.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.Sbo.Depositos
{
    /// <summary>
    /// A deposit of the SAP company (ODPS), here one of card vouchers.
    /// </summary>
    public class DepositoSap
    {
        public DepositoSap()
        {
            // The card list starts empty, so lines can be added right after construction.
            DepositoCartoes = new List<DepositoCartaoSap>();
        }

        public int DepositoId { get; set; }
        public string Tipo { get; set; }
        public int Numero { get; set; }
        public DateTime Data { get; set; }
        public string ContaContabilBanco { get; set; }
        public string Historico { get; set; }
        public int TransacaoId { get; set; }
        public int FilialId { get; set; }
        public string ContaContabilComissao { get; set; }
        public DateTime DataComissao { get; set; }
        public decimal ValorComissao { get; set; }
        public bool HabilitarCentrosDeCustos { get; set; }
        public string CentroDeCustos1 { get; set; }
        public string CentroDeCustos2 { get; set; }
        public string CentroDeCustos3 { get; set; }
        public string CentroDeCustos4 { get; set; }
        public string CentroDeCustos5 { get; set; }
        public List<DepositoCartaoSap> DepositoCartoes { get; set; }
    }
}
