/*
 * Maps a row of IV_IB_AdministracaoAprovacaoCobranca through LinqToDB: a database-generated
 * Codigo, a company id, an effective date and a required signature count. Linhas and EmpresaCombo
 * are marked NotColumn, so they are never read or written with the row.
 */
using LinqToDB.Mapping;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.AdministracoesDeAprovacao
{
    [Table("IV_IB_AdministracaoAprovacaoCobranca")]
    public class AdministracaoAprovacaoCobranca
    {
        public AdministracaoAprovacaoCobranca()
        {
            Linhas = new List<AdministracaoAprovacaoCobrancaLinha>();
        }

        [Column]
        [PrimaryKey]
        [Identity]
        public int Codigo { get; set; }

        [Column]
        public int EmpresaId { get; set; }

        [Column]
        public DateTime DataVigencia { get; set; }

        [Column]
        public int QuantidadeAssinaturas { get; set; }

        [NotColumn]
        public List<AdministracaoAprovacaoCobrancaLinha> Linhas { get; set; }

        [NotColumn]
        public string EmpresaCombo { get; set; }
    }
}
