/*
 * Holds one credit-bureau agreement as a LinqToDB row. Integer columns are also exposed as enums
 * through [NotColumn] casts. The API fields are what the score service copies into the online
 * integration before each call, and the branch and layout lists live only in memory.
 */
using MeldeVel.Dominio.AdministracoesDeCredito.Enums;
using LinqToDB.Mapping;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito
{
    /// <summary>
    /// An agreement with a credit bureau: the company's code there, how documents are identified,
    /// and either file layouts or the bureau's API. Branches and layouts are not mapped; the
    /// service loads them by ConvenioCodigo.
    /// </summary>
    [Table(Name = "IV_IB_ConvenioAdministracaoDeCredito")]
    public class ConvenioAdminCredito
    {
        [Column("Codigo", IsPrimaryKey = true, IsIdentity = true)]
        public int Codigo { get; set; }
        [Column] public string Convenio { get; set; }
        [Column] public DateTime DataConvenio { get; set; }
        [Column] public int EntidadeId { get; set; }
        [NotColumn]
        public EntidadeAdminEnum EntidadeEnum
        {
            // Unchecked cast in both directions; EntidadeId is the value actually stored.
            get { return (EntidadeAdminEnum)EntidadeId; }
            set { EntidadeId = (int)value; }
        }
        [Column] public string Descricao { get; set; }
        [Column] public bool Inativo { get; set; }
        /// <summary>
        /// Kept as text (yyyyMMdd), as the bureau files carry it.
        /// </summary>
        [Column] public string DataInativacao { get; set; }
        [Column] public int EmpresaId { get; set; }
        [Column] public int DiasBoletosVencidos { get; set; }
        [Column] public string OutrasInformacoes1 { get; set; }
        [Column] public string OutrasInformacoes2 { get; set; }
        [Column] public string OutrasInformacoes3 { get; set; }
        [Column] public string SerieDoCliente { get; set; }
        [Column] public int Identificador { get; set; }
        [Column] public int TipoRelatorio { get; set; }
        /// <summary>
        /// When true, ProcessarScore passes consulted companies whose answer carried no partner
        /// code on to CadastarParceiroNoSap.
        /// </summary>
        [Column] public bool CadastrarPnDaConsulta { get; set; }
        /// <summary>
        /// These two values become the address names (CodigoDoEndereco) of the delivery and billing
        /// copies that CriarParceiro builds when a consulted company is registered.
        /// </summary>
        [Column] public string EnderecoDeEntrega { get; set; }
        [Column] public string EnderecoDeCobranca { get; set; }
        [Column] public bool HabilitaOnlineApi { get; set; }
        /// <summary>
        /// Copied to the integration's CodigoApi; TipoAmbienteApi and TipoRelatorio are turned into
        /// enums there by plain casts, with no range check.
        /// </summary>
        [Column] public string VersaoApi { get; set; }
        [Column] public int TipoAmbienteApi { get; set; }
        [Column] public string ChaveAutenticacao1Api { get; set; }
        [Column] public string ChaveAutenticacao2Api { get; set; }
        [Column] public string ChaveAutenticacao3Api { get; set; }
        [Column] public string UrlTokenApi { get; set; }
        [Column] public string UrlProcessoApi { get; set; }
        /// <summary>
        /// The token and its validity reach the integration exactly as stored here, on every
        /// configuration.
        /// </summary>
        [Column] public string TokenApi { get; set; }
        [Column] public DateTime ValidadeTokenApi { get; set; }
        [Column] public int CertificadoApi { get; set; }

        /// <summary>
        /// Both lists start empty, so reading them never gives null unless a caller assigns null.
        /// </summary>
        [NotColumn] public List<ConvenioAdminCreditoFilial> FiliaisDoConvenio { get; set; } = new List<ConvenioAdminCreditoFilial>();
        [NotColumn] public List<ConvenioAdminCreditoLayout> LayoutsDoConvenio { get; set; } = new List<ConvenioAdminCreditoLayout>();
    }
}
