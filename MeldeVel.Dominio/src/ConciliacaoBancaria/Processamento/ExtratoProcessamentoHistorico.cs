using LinqToDB.Mapping;
using System;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Processamento
{
    /// <summary>
    /// What an online statement read returned (the raw JSON), who ran it and when.
    /// </summary>
    [Table(Name = "IV_IB_ExtratoProcessamentoHistorico")]
    public class ExtratoProcessamentoHistorico
    {
        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public long Codigo { get; set; }
        [Column] public long ExtratoId { get; set; }
        [Column] public string JsonRetorno { get; set; }
        [Column] public DateTime DataHora { get; set; }
        [Column] public string UsuarioProcesso { get; set; }
        [Column] public string Mensagem { get; set; }
    }
}
