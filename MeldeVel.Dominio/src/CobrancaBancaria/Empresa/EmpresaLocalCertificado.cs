/*
 * Maps a company's certificate record to the IV_IB_EmpresaLocalCertificado table through LinqToDB
 * attributes, with Codigo as the identity key and columns recording who created and last changed
 * it, and when. The password confirmation and the ArquivoCobranca object are marked NotColumn, so
 * they exist only in memory; the stored link to the file is ArquivoId and NomeDoArquivo.
 * SenhaConfirmada compares the two password properties with ordinal string equality, so two nulls
 * also count as a match.
 */
using System;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.CobrancaBancaria.Empresa
{
    [Table(Name = "IV_IB_EmpresaLocalCertificado")]
    public class EmpresaLocalCertificado 
    {
        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column]
        public int EmpresaCodigo { get; set; }
        [Column]
        public string Certificado { get; set; }
        [Column]
        public string SerieCertificado { get; set; }
        [Column]
        public DateTime DataDeExpiracao { get; set; }

        [Column]
        public string SenhaCertificado { get; set; }
        
        [NotColumn]
        public string ConfirmacaoSenhaCertificado { get; set; }
        
        [Column]
        public int ArquivoId { get; set; }
        [Column]
        public string NomeDoArquivo { get; set; }
        [NotColumn]
        public ArquivoCobranca ArquivoCobranca { get; set; }

        [Column]
        public DateTime DataCriacao { get; set; }
        [Column]
        public string UsuarioCriacao { get; set; }
        [Column]
        public DateTime DataAlteracao { get; set; }
        [Column]
        public string UsuarioAlteracao { get; set; }
        public bool SenhaConfirmada() => SenhaCertificado == ConfirmacaoSenhaCertificado; 
    }
}
