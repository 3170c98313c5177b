/*
 * LinqToDB maps the import header to IV_IB_BoletosImportacao, and the database assigns its
 * identity Codigo on insert; Linhas is not stored and is filled separately from the line table.
 */
using System;
using System.Collections.Generic;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.CobrancaBancaria.ImportacoesBoletos
{
    /// <summary>
    /// One file of slips imported by a user, with its lines.
    /// </summary>
    [Table(Name = "IV_IB_BoletosImportacao")]
    public class BoletosImportacao
    {
        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column] public DateTime DataImportacao { get; set; }
        [Column] public string NomeArquivo { get; set; }
        [Column] public string NomeUsuario { get; set; }
        [Column] public int CodigoStatus { get; set; }

        /// <summary>
        /// The enum is a cast view over CodigoStatus, which is the only stored value; an integer
        /// with no named member casts to an unnamed enum value.
        /// </summary>
        [NotColumn]
        public StatusBoletoImportacaoEnum StatusEnum
        {
            get => (StatusBoletoImportacaoEnum)CodigoStatus;
            set => CodigoStatus = (int)value;
        }

        [NotColumn] public List<BoletosImportacaoLinha> Linhas { get; set; } = new List<BoletosImportacaoLinha>();
    }
}
