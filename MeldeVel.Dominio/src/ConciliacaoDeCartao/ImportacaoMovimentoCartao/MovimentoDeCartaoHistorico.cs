using LinqToDB.Mapping;
using System;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao
{
    /// <summary>
    /// What a card web service answered (the raw JSON) for an import, who ran it and when.
    /// </summary>
    [Table(Name = "IV_IB_MovimentoDeCartaoHistorico")]
    public class MovimentoDeCartaoHistorico
    {
        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public long Codigo { get; set; }
        [Column] public long MovimentoId { get; set; }
        [Column] public string JsonRetorno { get; set; }
        [Column] public DateTime DataHora { get; set; }
        [Column] public string UsuarioProcesso { get; set; }
    }
}
