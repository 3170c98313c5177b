using LinqToDB.Mapping;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using System;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc
{
    /// <summary>
    /// A return file of account debits (IV_IB_RetornoDeDebitoCc) read for a bank contract; its
    /// status takes the values of the billing returns.
    /// </summary>
    [Table(Name = "IV_IB_RetornoDeDebitoCc")]
    public class RetornoDeDebitoCc
    {
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column] public int ContratoId { get; set; }
        [Column] public string Descricao { get; set; }
        [Column] public DateTime DataDoArquivo { get; set; }
        [Column] public DateTime DataDoProcesso { get; set; }
        [Column] public string UsuarioProcesso { get; set; }
        [Column] public int Status { get; set; }

        [NotColumn]
        public RetornoCobrancaStatusEnum StatusEnum
        {
            get => (RetornoCobrancaStatusEnum)Status;
            set => Status = (int)value;
        }
    }
}
