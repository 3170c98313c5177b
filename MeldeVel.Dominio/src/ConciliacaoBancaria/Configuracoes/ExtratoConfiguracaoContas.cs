using LinqToDB.Mapping;
using System;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes
{
    /// <summary>
    /// A bank account read under a configuration, with its branch and, when the configuration
    /// authenticates per account, its own API keys and token.
    /// </summary>
    [Table(Name = "IV_IB_ExtratoConfiguracaoContas")]
    public class ExtratoConfiguracaoContas
    {
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column] public int IdDaConfiguracao { get; set; }
        [Column] public string BancoCodigo { get; set; }
        [Column] public string Agencia { get; set; }
        [Column] public string Conta { get; set; }
        [Column] public int CodigoDaFilial { get; set; }
        [Column] public string ChaveAutenticacao1Api { get; set; }
        [Column] public string ChaveAutenticacao2Api { get; set; }
        [Column] public string ChaveAutenticacao3Api { get; set; }
        [Column] public string TokenApi { get; set; }
        [Column] public DateTime ValidadeTokenApi { get; set; }
        [Column] public int CertificadoApi { get; set; }
        /// <summary>
        /// The statement file name that the VAN API expects for this account; shown only, not stored.
        /// </summary>
        [NotColumn] public string NomeArquivosVan { get; set; }
    }
}
