using System;
using System.Collections.Generic;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail
{
    /// <summary>
    /// A custom e-mail (or WhatsApp) message the service sends for slips or receivables: its
    /// subject and body, when it is sent, the companies it serves (TemplateEmailVinculoEmpresas)
    /// and the slip statuses and billing kinds it applies to (loaded apart).
    /// </summary>
    [Table(Name = "IV_IB_TemplateEmail")]
    public class TemplateEmail
    {
        public TemplateEmail()
        {
            TemplateEmailVinculoEmpresas = new List<TemplateEmailVinculoEmpresa>();
            StatusBoletos = new List<TemplateEmailStatusBoleto>();
            TipoCobrancas = new List<TemplateEmailTipoCobranca>();
        }

        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column] public string Descricao { get; set; }
        [Column] public DateTime DataCadastro { get; set; }
        [Column] public bool DiasParaEnvioAutomatico { get; set; }
        [Column] public int NumeroDiasParaEnvio { get; set; }
        [Column] public string EmailMensagemCustomizada { get; set; }
        [Column] public string EmailAssuntoCustomizado { get; set; }
        [Column] public bool EmailNaoEnviarDocumentoEmAnexo { get; set; }
        [Column] public bool Inativo { get; set; }
        [Column] public bool EnviarEmAnexoDanfeXml { get; set; }
        [Column] public bool EnviarEmAnexoXml { get; set; }
        [Column] public bool EnvioRecorrente { get; set; }
        [Column] public int DiasItervaloEnvioRecorrente { get; set; }
        [Column] public int TipoId { get; set; }
        [Column] public int TipoDeEnvio { get; set; }
        [Column] public string EmailQueryCustomizada { get; set; }

        [NotColumn] public List<TemplateEmailVinculoEmpresa> TemplateEmailVinculoEmpresas { get; set; }
        [NotColumn] public List<TemplateEmailStatusBoleto> StatusBoletos { get; set; }
        [NotColumn] public List<TemplateEmailTipoCobranca> TipoCobrancas { get; set; }

        /// <summary>
        /// Marked when the user picks this template for the selected slips.
        /// </summary>
        [NotColumn] public bool FoiSelecionadoBoletos { get; set; }

        [NotColumn]
        public TemplateEmailTipoEnum TipoEnum
        {
            get => (TemplateEmailTipoEnum)TipoId;
            set => TipoId = (int)value;
        }

        [NotColumn]
        public TemplateTipoEnvioEnum TipoDeEnvioEnum
        {
            get => (TemplateTipoEnvioEnum)TipoDeEnvio;
            set => TipoDeEnvio = (int)value;
        }
    }
}
