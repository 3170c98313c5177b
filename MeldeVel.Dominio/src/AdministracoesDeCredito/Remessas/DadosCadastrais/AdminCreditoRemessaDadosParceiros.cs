/*
 * LinqToDB table mappings for a partner-data remittance: a header row, its attached file links and
 * one line per partner. The child rows carry a RemessaId column. The header's Arquivos and Linhas
 * lists are marked NotColumn, so they are not read or written with the header row and must be
 * loaded and saved on their own.
 */
using MeldeVel.Dominio.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using LinqToDB.Mapping;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Remessas.DadosCadastrais
{
    [Table(Name = "IV_IB_AdminCreditoRemessaDadosParceiros")]
    public class AdminCreditoRemessaDadosParceiros
    {
        /// <summary>
        /// Both child lists start empty, so callers can add items without checking for null.
        /// </summary>
        public AdminCreditoRemessaDadosParceiros()
        {
            Arquivos = new();
            Linhas = new();
        }

        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }

        [Column] public string Descricao { get; set; }

        [Column] public DateTime DataRemessa { get; set; }

        [Column] public int ConvenioId { get; set; }

        [Column] public int Status { get; set; }

        /// <summary>
        /// The cast does no range check, so any integer held in Status yields an enum value, even
        /// one the enum does not define.
        /// </summary>
        [NotColumn] public RemessaCobrancaStatusEnum StatusEnum { get => (RemessaCobrancaStatusEnum)Status; set => Status = (int)value; }

        [Column] public string Usuario { get; set; }

        [Column] public int SequenciaRemessa { get; set; }

        [Column] public string LayoutRemessa { get; set; }

        [Column] public int TipoMovimentoId { get; set; }

        [NotColumn] public List<RemessaDadosParceirosArquivo> Arquivos { get; set; }

        [NotColumn] public List<RemessaDadosParceirosLinha> Linhas { get; set; }
    }

    [Table(Name = "IV_IB_RemessaDadosParceirosArquivo")]
    public class RemessaDadosParceirosArquivo
    {
        public RemessaDadosParceirosArquivo()
        {
            // Each new file link starts with an empty Arquivo. Nothing here keeps ArquivoId in
            // step with that object's contents.
            ArquivoAdminCredito = new Arquivo();
        }

        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }

        [Column] public int RemessaId { get; set; }

        [Column] public int ArquivoId { get; set; }

        [NotColumn] public Arquivo ArquivoAdminCredito { get; set; }
    }

    [Table(Name = "IV_IB_RemessaDadosParceirosLinha")]
    public class RemessaDadosParceirosLinha
    {
        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }

        [Column] public int RemessaId { get; set; }

        [Column] public string ParceiroCodigo { get; set; }

        [Column] public string ParceiroNome { get; set; }

        [Column] public string NomeFantasia { get; set; }

        [Column] public string CpfCnpj { get; set; }

        [Column] public string EstadoUf { get; set; }

        /// <summary>
        /// Stored as a raw integer, with no enum wrapper like the header's StatusEnum.
        /// </summary>
        [Column] public int AdminCreditoStatus { get; set; }
    }
}
