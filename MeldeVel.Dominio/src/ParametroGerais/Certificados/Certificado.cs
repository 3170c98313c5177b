using System;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.ParametroGerais.Certificados
{
    /// <summary>
    /// A digital certificate kept for a branch; its file is stored apart and linked by ArquivoId.
    /// The key is not an identity column, so the code supplies it.
    /// </summary>
    [Table("IV_IB_Certificado")]
    public class Certificado
    {
        [Column("Codigo", IsPrimaryKey = true)]
        public int Codigo { get; set; }
        [Column("Descricao")]
        public string Descricao { get; set; }
        [Column("SerieCertificado")]
        public string SerieCertificado { get; set; }
        [Column("DataDeExpiracao")]
        public DateTime DataDeExpiracao { get; set; }
        [Column("SenhaCertificado")]
        public string SenhaCertificado { get; set; }
        [NotColumn]
        public string ConfirmacaoSenhaCertificado { get; set; }
        [Column("FilialCodigo")]
        public int FilialCodigo { get; set; }
        [NotColumn]
        public string Filial { get; set; }
        [Column("ArquivoId")]
        public int ArquivoId { get; set; }
        [Column("NomeDoArquivo")]
        public string NomeDoArquivo { get; set; }
        [NotColumn]
        public ArquivoCobranca Arquivo { get; set; }
        [Column("DataCriacao")]
        public DateTime DataCriacao { get; set; }
        [Column("UsuarioCriacao")]
        public string UsuarioCriacao { get; set; }
        [Column("DataAlteracao")]
        public DateTime DataAlteracao { get; set; }
        [Column("UsuarioAlteracao")]
        public string UsuarioAlteracao { get; set; }
    }
}
