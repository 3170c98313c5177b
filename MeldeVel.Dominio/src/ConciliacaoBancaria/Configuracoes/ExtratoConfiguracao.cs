using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using LinqToDB.Mapping;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes
{
    /// <summary>
    /// How one bank's statements are read: from files in a folder (Layout), from the bank's API or
    /// from a VAN, and how their entries are posted and reconciled. The categories, accounts and API
    /// parameters are not mapped; the service loads them.
    /// </summary>
    [Table(Name = "IV_IB_ExtratoConfiguracao")]
    public class ExtratoConfiguracao
    {
        [Column("Id", IsPrimaryKey = true, IsIdentity = true)]
        public int Id { get; set; }
        [Column] public string BancoCodigo { get; set; }
        [Column] public string BancoNome { get; set; }
        [Column] public string Layout { get; set; }
        [Column] public bool ProcessarPeloServico { get; set; }
        [Column] public bool ConciliacaoAutomatica { get; set; }
        [Column] public string DiretorioRetorno { get; set; }
        [Column] public string FiltroParaArquivo { get; set; }
        [Column] public bool ConcatenarHistoricoComNrDocumentoNoRetorno { get; set; }
        [Column] public bool DefinirComoPadrao { get; set; }
        [Column] public bool PermitirAlteracaoNoProcessamento { get; set; }
        [Column] public bool PermitirAlterarOperacaoNoProcessamento { get; set; }
        [Column] public bool AlterProjetoEDimensoesProcessamento { get; set; }
        [Column] public bool ConcatenarDescricaoHistoricoComplamentoExtrato { get; set; }
        [Column] public bool ConcatenarCodigoHistoricoCategoriaLancamento { get; set; }
        [Column] public bool UsarAgenciaParaIdentificacaoDaContaBancaria { get; set; }
        [Column] public bool ExtratoOnlineApi { get; set; }
        [Column] public int TipoAmbienteApi { get; set; }
        [NotColumn]
        public EnumTipoAmbienteProcessoApi TipoAmbienteApiEnum
        {
            get { return (EnumTipoAmbienteProcessoApi)TipoAmbienteApi; }
            set { TipoAmbienteApi = (int)value; }
        }
        [Column] public string VersaoApi { get; set; }
        [Column] public string ChaveAutenticacao1Api { get; set; }
        [Column] public string ChaveAutenticacao2Api { get; set; }
        [Column] public string ChaveAutenticacao3Api { get; set; }
        [Column] public string UrlTokenApi { get; set; }
        [Column] public string UrlProcessoApi { get; set; }
        [Column] public string TokenApi { get; set; }
        [Column] public DateTime ValidadeTokenApi { get; set; }
        [Column] public int CertificadoApi { get; set; }
        [Column] public bool IntegracaoVanApi { get; set; }
        [Column] public int VanApiCodigo { get; set; }
        [Column] public bool BuscarArquivoRetornoPorNomeConfigurado { get; set; }
        [Column] public string TemplateNomeArquivoRetornoVan { get; set; }
        [Column] public bool PermitirImportarArquivosComMesmoNome { get; set; }
        [Column] public bool ConcatenarCodigoLancamentoHistorico { get; set; }
        [Column] public bool PreencheRef1NumDocumento { get; set; }
        [Column] public bool ConsiderarFilialDaContaBancaria { get; set; }
        [Column] public bool NaoImportarLoteDeExtratoDeFilialNaoCadastrada { get; set; }
        /// <summary>
        /// When set, the API keys and token live on each account (Contas) instead of this row.
        /// </summary>
        [Column] public bool HabilitarAutenticacaoApiPorContaBacaria { get; set; }
        [Column] public bool ConsideraCodigoOperacaoAoIdentificarConta { get; set; }

        /// <summary>
        /// "code - name" of the bank, filled for the screens' combos.
        /// </summary>
        [NotColumn] public string BancoDescricao { get; set; }
        /// <summary>
        /// Set by the screen on the rows the user changed; Salvar writes only those.
        /// </summary>
        [NotColumn] public bool FoiEditado { get; set; }
        [NotColumn] public List<ExtratoConfiguracaoCategoria> Categorias { get; set; } = new List<ExtratoConfiguracaoCategoria>();
        [NotColumn] public List<ExtratoConfiguracaoContas> Contas { get; set; } = new List<ExtratoConfiguracaoContas>();
        [NotColumn] public List<ExtratoConfiguracaoParametroApi> ParametrosApi { get; set; } = new List<ExtratoConfiguracaoParametroApi>();
    }
}
