/*
 * LinqToDB mapping of one VAN's API settings. The origin factory matches these rows by Id and
 * skips any row with Inativo set.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Arquivos.VansOnlinePorApi;
using LinqToDB.Mapping;
using System;

namespace MeldeVel.Dominio.IntegracaosVanOnline.Vans
{
    /// <summary>
    /// Settings of one bank network (VAN) reached through its API, stored in IV_IB_VanOnlineApi.
    /// </summary>
    [Table(Name = "IV_IB_VanOnlineApi")]
    public class VanOnlineApi
    {
        /// <summary>
        /// Compared with the VanApiCodigo of contracts and statement setups when origins are built.
        /// </summary>
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column]
        public string VersaoApi { get; set; }
        [Column]
        public string DescricaoApi { get; set; }
        [Column]
        public bool Inativo { get; set; }
        [Column]
        public int TipoAmbienteApi { get; set; }
        /// <summary>
        /// Not mapped; reads and writes go through TipoAmbienteApi, which holds the stored value.
        /// </summary>
        [NotColumn]
        public EnumTipoAmbienteProcessoApi TipoAmbienteApiEnum
        {
            // Casts the stored int in both directions with no range check, so an int outside the
            // enum passes through unchanged.
            get { return (EnumTipoAmbienteProcessoApi)TipoAmbienteApi; }
            set { TipoAmbienteApi = (int)value; }
        }
        [Column]
        public string ChaveAutenticacao1Api { get; set; }
        [Column]
        public string ChaveAutenticacao2Api { get; set; }
        [Column]
        public string ChaveAutenticacao3Api { get; set; }
        [Column]
        public string UrlTokenApi { get; set; }
        [Column]
        public string UrlProcessoApi { get; set; }
        [Column]
        public string TokenApi { get; set; }
        [Column]
        public DateTime ValidadeTokenApi { get; set; }
        [Column]
        public int CertificadoApi { get; set; }
        [Column]
        public string Usuario { get; set; }
        [Column]
        public DateTime DataAlteracao { get; set; }
        /// <summary>
        /// The integration that matches VersaoApi; filled by the service, not stored.
        /// </summary>
        [NotColumn]
        public IIntegracaoVanOnlineApi IntegracaoVanOnlineApi { get; set; }
    }
}
