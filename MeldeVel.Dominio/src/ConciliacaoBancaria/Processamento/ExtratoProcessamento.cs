using MeldeVel.Dominio.ConciliacaoBancaria.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using LinqToDB.Mapping;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Processamento
{
    /// <summary>
    /// One imported statement (a file or an API read) of a bank under a configuration, with its
    /// processing status. Its lines are not mapped; the service loads them by ProcessamentoId.
    /// </summary>
    [Table(Name = "IV_IB_ExtratoProcessamento")]
    public class ExtratoProcessamento
    {
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column] public string BancoCodigo { get; set; }
        [Column] public int ConfiguracaoExtratoId { get; set; }
        [Column] public DateTime DataExtrato { get; set; }
        [Column] public DateTime DataArquivo { get; set; }
        [Column] public DateTime DataDeCriacao { get; set; }
        [Column] public string Descricao { get; set; }
        [Column] public string UsuarioProcesso { get; set; }
        [Column] public int Status { get; set; }
        [NotColumn]
        public ExtratoProcessamentoStatusEnum StatusEnum
        {
            get { return (ExtratoProcessamentoStatusEnum)Status; }
            set { Status = (int)value; }
        }
        [NotColumn] public string StatusNome => StatusEnum.GetDescription();
        [Column] public string HashArquivo { get; set; }
        [Column] public decimal SaldoInicial { get; set; }
        [Column] public bool ErroDeProcessamento { get; set; }
        [Column] public int NrTentativaProcessamento { get; set; }

        [NotColumn] public List<ExtratoProcessamentoLinha> Linhas { get; set; } = new List<ExtratoProcessamentoLinha>();
        /// <summary>
        /// What the online read returned for this statement; saved in its own table after the
        /// statement, by its id.
        /// </summary>
        [NotColumn] public List<ExtratoProcessamentoHistorico> Historico { get; set; } = new List<ExtratoProcessamentoHistorico>();
    }
}
