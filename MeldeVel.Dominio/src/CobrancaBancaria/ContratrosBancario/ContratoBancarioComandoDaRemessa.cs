/*
 * Unmapped models for choosing remittance commands. ContratoBancarioComandoDaRemessa holds a
 * command code, its description and change flags, and a list of
 * ContratoBancarioComandoDaRemessaStatus entries. Each entry has its own Sel flag, integer Codigo
 * and the same flags. These flags share their names with the flags stored per code and status in
 * ContratoBancarioAcoesDaRemessa.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public class ContratoBancarioComandoDaRemessa
    {
        public ContratoBancarioComandoDaRemessa()
        {
            // Status starts as an empty list, so entries can be added or iterated without a null
            // check unless a caller later assigns null.
            Status = new List<ContratoBancarioComandoDaRemessaStatus>();
        }
        public bool Sel { get; set; }
        public string Codigo { get; set; }
        public string Descricao { get; set; }
        public bool AlteraVencimento { get; set; }
        public bool AlteraCampo { get; set; }
        public bool AlteraDesconto { get; set; }
        public bool AteraAbatimento { get; set; }
        public List<ContratoBancarioComandoDaRemessaStatus> Status { get; set; }
        public bool ProcessamentoAutomatico { get; set; }

        public bool InclusaoDeProtestoNegativacao { get; set; }

        public bool InclusaoDeVendor { get; set; }
    }
    public class ContratoBancarioComandoDaRemessaStatus
    {
        public bool Sel { get; set; }
        public int Codigo { get; set; }
        public string Comando { get; set; }
        public string Descricao { get; set; }
        public bool AlteraVencimento { get; set; }
        public bool AlteraCampo { get; set; }
        public bool AlteraDesconto { get; set; }
        public bool AlteraAbatimento { get; set; }
        public bool ProcessamentoAutomatico { get; set; }

        public bool InclusaoDeProtestoNegativacao { get; set; }

        public bool InclusaoDeVendor { get; set; }
    }
}
