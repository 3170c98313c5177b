using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using LinqToDB.Mapping;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao
{
    /// <summary>
    /// One imported card statement (a file or a web service read) of a consolidator. Its lines
    /// and the raw answers kept from the web service are not mapped; they are stored under
    /// ImportacaoId and MovimentoId.
    /// </summary>
    [Table(Name = "IV_IB_ImportacaoDeMovimentoDeCartao")]
    public class ImportacaoDeMovimentoDeCartao
    {
        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column] public string ConsolidadorCodigo { get; set; }
        [Column] public string NomeDoArquivo { get; set; }
        [Column] public string LayoutDoArquivo { get; set; }
        [Column] public DateTime DataDoArquivo { get; set; }
        [Column] public DateTime DataDeCriacao { get; set; }
        [Column] public string UsuarioDoProcesso { get; set; }
        [Column] public int Status { get; set; }
        [NotColumn]
        public StatusDoMovimentoDeCartaoEnum StatusEnum
        {
            get { return (StatusDoMovimentoDeCartaoEnum)Status; }
            set { Status = (int)value; }
        }
        [Column] public int TipoDeConciliacao { get; set; }
        [NotColumn]
        public TipoDeConciliacao TipoDeConciliacaoEnum
        {
            get { return (TipoDeConciliacao)TipoDeConciliacao; }
            set { TipoDeConciliacao = (int)value; }
        }
        [NotColumn] public TipoDeProcessamentoEnum TipoDeProcessamentoEnum { get; set; }

        [NotColumn] public List<ImportacaoDeMovimentoDeCartaoLinha> Linhas { get; set; } = new List<ImportacaoDeMovimentoDeCartaoLinha>();
        [NotColumn] public List<MovimentoDeCartaoHistorico> Historico { get; set; } = new List<MovimentoDeCartaoHistorico>();
    }
}
