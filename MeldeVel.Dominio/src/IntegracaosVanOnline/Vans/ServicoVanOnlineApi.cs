/*
 * Manages stored VAN online API configurations. Reads return them with their authentication keys
 * decrypted and their integration definition attached. Saves run inside a transaction with
 * validation, key encryption and a field-level change log, and the class also removes records and
 * runs a connection test. Reads go through the ITodasAsVanOnlineApi repository and then
 * PreencherIntegracaoVan, which looks up the integration definition by VersaoApi. Salvar loads the
 * stored copy first and lets SavarIncluir or SalvarAtualizar act depending on whether one exists,
 * while the remaining methods collect VAN codes in use and build or check remittance file names
 * through ServicoDeNomeArquivoVan.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using MeldeVel.Dominio.Comum.Validacoes;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.IntegracaosVanOnline.Layouts;
using MeldeVel.Dominio.LogsCadastro;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Arquivos.VansOnlinePorApi;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Tipos.LogsCadastro;

namespace MeldeVel.Dominio.IntegracaosVanOnline.Vans
{
    public class ServicoVanOnlineApi : IServicoVanOnlineApi
    {
        private readonly ITodasAsVanOnlineApi _todasAsVanOnlineApi;
        private readonly IServicoApiDeIntegracaoVanOnline _servicoApiDeIntegracaoVanOnline;
        private readonly IControleDeTransacao _controleDeTransacao;
        private readonly IValidator<VanOnlineApi> _validadorDeVanOnlineApi;
        private readonly IIntegracaoVanOnline _integracaoVanOnline;
        private readonly ITodosOsContratos _todosOsContratos;
        private readonly IServicoDeContratoBancario _servicoDeContratoBancario;
        private readonly ITodosOsExtratoConfiguracao _todosOsExtratoConfiguracao;
        private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
        private readonly IUsuarioConectado _usuarioConectado;
        private readonly IServicoLogCadastro _servicoLogCadastro;
        /// <summary>
        /// Created here rather than injected; every file-name template call in this class goes
        /// through this one instance.
        /// </summary>
        private readonly ServicoDeNomeArquivoVan _servicoDeNomeArquivoVan = new ServicoDeNomeArquivoVan();

        public ServicoVanOnlineApi(ITodasAsVanOnlineApi todasAsVanOnlineApi,
                                   IServicoApiDeIntegracaoVanOnline servicoApiDeIntegracaoVanOnline,
                                   IControleDeTransacao controleDeTransacao,
                                   IValidator<VanOnlineApi> validadorDeVanOnlineApi,
                                   IUsuarioConectado usuarioConectado,
                                   IIntegracaoVanOnline integracaoVanOnline,
                                   ITodosOsContratos todosOsContratos,
                                   IServicoDeContratoBancario servicoDeContratoBancario,
                                   ITodosOsExtratoConfiguracao todosOsExtratoConfiguracao,
                                   IEmpresaDoSapConectada empresaDoSapConectada,
                                   IServicoLogCadastro servicoLogCadastro)
        {
            _todasAsVanOnlineApi = todasAsVanOnlineApi;
            _servicoApiDeIntegracaoVanOnline = servicoApiDeIntegracaoVanOnline;
            _controleDeTransacao = controleDeTransacao;
            _validadorDeVanOnlineApi = validadorDeVanOnlineApi;
            _integracaoVanOnline = integracaoVanOnline;
            _todosOsContratos = todosOsContratos;
            _servicoDeContratoBancario = servicoDeContratoBancario;
            _todosOsExtratoConfiguracao = todosOsExtratoConfiguracao;
            _empresaDoSapConectada = empresaDoSapConectada;
            _usuarioConectado = usuarioConectado;
            _servicoLogCadastro = servicoLogCadastro;
        }

        /// <summary>
        /// Returns null when the repository has no record for the id; otherwise the three key
        /// fields come back passed through DecryptStringAndNotError and IntegracaoVanOnlineApi is
        /// filled from VersaoApi.
        /// </summary>
        public VanOnlineApi ObterPor(int id)
        {
            var vanOnlineApi = _todasAsVanOnlineApi.ObterPor(id);
            
            if (vanOnlineApi == null)
                return null;

            DescriptografaChavesESenhasCasoNecessario(vanOnlineApi);
            PreencherIntegracaoVan(vanOnlineApi);
            return vanOnlineApi;
        }

        /// <summary>
        /// Replaces each of the three key fields in place on the given object, so every holder of
        /// that object sees the changed values.
        /// </summary>
        private void DescriptografaChavesESenhasCasoNecessario(VanOnlineApi vanOnlineApi)
        {
            vanOnlineApi.ChaveAutenticacao1Api = vanOnlineApi.ChaveAutenticacao1Api.DecryptStringAndNotError();
            vanOnlineApi.ChaveAutenticacao2Api = vanOnlineApi.ChaveAutenticacao2Api.DecryptStringAndNotError();
            vanOnlineApi.ChaveAutenticacao3Api = vanOnlineApi.ChaveAutenticacao3Api.DecryptStringAndNotError();
        }

        /// <summary>
        /// IntegracaoVanOnlineApi is stored exactly as the lookup returns it;
        /// ValidadorDeVanOnlineApi treats a null value as an unknown API version.
        /// </summary>
        private void PreencherIntegracaoVan(VanOnlineApi vanOnlineApi)
        {
            DescriptografaChavesESenhasCasoNecessario(vanOnlineApi);
            vanOnlineApi.IntegracaoVanOnlineApi = _servicoApiDeIntegracaoVanOnline.ObterPor(vanOnlineApi.VersaoApi);
        }

        /// <summary>
        /// Loads every stored record and filters in memory by Id, so ids without a record are
        /// simply absent and duplicate ids do not duplicate results; each match then gets its
        /// integration definition.
        /// </summary>
        public List<VanOnlineApi> ObterPor(List<int> ids)
        {
            var vansOnline = _todasAsVanOnlineApi.ObterTodas().Where(x => ids.Contains(x.Id)).ToList();
            vansOnline.ForEach(PreencherIntegracaoVan);
            return vansOnline;
        }

        /// <summary>
        /// Returns the repository's list with the three key fields passed through EncryptString,
        /// modified in place, and without filling IntegracaoVanOnlineApi.
        /// </summary>
        public List<VanOnlineApi> ObterTodas()
        {
            var vanOnlineApis = _todasAsVanOnlineApi.ObterTodas();
            vanOnlineApis.ForEach(CriptografaChaveESenhasCasoNecessario);
            return vanOnlineApis;
        }

        /// <summary>
        /// The integration definition is attached first so the validator can check required keys
        /// and certificate against it; the stored copy is read through ObterPor, so its keys are in
        /// decrypted form.
        /// </summary>
        public void Salvar(VanOnlineApi vanOnlineApi)
        {
            var integracaoVanOnlineApi = _servicoApiDeIntegracaoVanOnline.ObterPor(vanOnlineApi.VersaoApi);
            vanOnlineApi.IntegracaoVanOnlineApi = integracaoVanOnlineApi;

            var vanOnlineApiDoBanco = ObterPor(vanOnlineApi.Id);
            // Insert or update and the change log share one transaction; if anything throws before
            // Complete, nothing is committed.
            using (var controleDeTransacao = _controleDeTransacao.Crie())
            {
                // An unset validity (DateTime.MinValue) is stored as yesterday, e.g. saving on the
                // 10th stores the 9th, so the saved date is already past.
                if (vanOnlineApi.ValidadeTokenApi == DateTime.MinValue)
                {
                    vanOnlineApi.ValidadeTokenApi = DateTime.Today.AddDays(-1);
                }
                
                vanOnlineApi.DataAlteracao = DateTime.Now;
                vanOnlineApi.Usuario = _usuarioConectado.UserName;
                // Only one of these two calls acts: SavarIncluir when no stored record exists for
                // the Id, SalvarAtualizar when one does.
                SavarIncluir(vanOnlineApi, vanOnlineApiDoBanco);
                SalvarAtualizar(vanOnlineApi, vanOnlineApiDoBanco);

                controleDeTransacao.Complete();
            }
        }

        /// <summary>
        /// Validation sees the plain keys because it runs before encryption; after this call the
        /// passed object holds the encrypted keys.
        /// </summary>
        private void SavarIncluir(VanOnlineApi vanOnlineApi, VanOnlineApi vanOnlineApiDoBanco)
        {
            if (vanOnlineApiDoBanco != null)
                return;

            _validadorDeVanOnlineApi.ValideParaIncluir(vanOnlineApi);
            CriptografaChaveESenhasCasoNecessario(vanOnlineApi);
            _todasAsVanOnlineApi.Incluir(vanOnlineApi);
        }

        private void CriptografaChaveESenhasCasoNecessario(VanOnlineApi vanOnlineApi)
        {
            vanOnlineApi.ChaveAutenticacao1Api = vanOnlineApi.ChaveAutenticacao1Api.EncryptString();
            vanOnlineApi.ChaveAutenticacao2Api = vanOnlineApi.ChaveAutenticacao2Api.EncryptString();
            vanOnlineApi.ChaveAutenticacao3Api = vanOnlineApi.ChaveAutenticacao3Api.EncryptString();
        }

        private void SalvarAtualizar(VanOnlineApi vanOnlineApi, VanOnlineApi vanOnlineApiDoBanco)
        {
            var listaParaLog = new List<LogCadastro>();

            if (vanOnlineApiDoBanco == null)
                return;

            // When the incoming object equals the stored copy on its public instance properties,
            // nothing is validated, written or logged.
            var houveAlteracao = !vanOnlineApi.PublicInstancePropertiesEqual(vanOnlineApiDoBanco);
            if (!houveAlteracao)
                return;

            _validadorDeVanOnlineApi.ValideParaAtualizar(vanOnlineApi);
            CriptografaChaveESenhasCasoNecessario(vanOnlineApi);
            _todasAsVanOnlineApi.Atualizar(vanOnlineApi);

            // Each difference becomes a log entry tagged with the record Id and with Campo
            // prefixed by its class, e.g. Classe "VanOnlineApi" and Campo "DescricaoApi" give
            // "VanOnlineApi => DescricaoApi".
            var listaDeAlteracoes = vanOnlineApi.PropriedadePublicaDiferente(vanOnlineApiDoBanco);
            listaDeAlteracoes.ForEach(f =>
            {
                f.Objeto = vanOnlineApi.Id.ToString();
                f.Campo = f.Classe + " => " + f.Campo;
            });

            listaParaLog.AddRange(listaDeAlteracoes);

            SalvarLogSeNecessario(listaParaLog);
        }

        /// <summary>
        /// An empty list writes nothing; otherwise every entry is stamped with the connected
        /// company's CompanyDb before all are saved in one call.
        /// </summary>
        private void SalvarLogSeNecessario(List<LogCadastro> listaParaLog)
        {
            if (!listaParaLog.Any())
                return;

            listaParaLog.ForEach(f => f.Ambiente = _empresaDoSapConectada.CompanyDb);
            _servicoLogCadastro.Incluir(listaParaLog);
        }

        /// <summary>
        /// The repository delete runs only if ValidParaRemover returns normally.
        /// </summary>
        public void Remover(VanOnlineApi vanOnlineApi)
        {
            _validadorDeVanOnlineApi.ValidParaRemover(vanOnlineApi);
            _todasAsVanOnlineApi.Remover(vanOnlineApi);
        }

        /// <summary>
        /// Fills the injected IIntegracaoVanOnline with a fixed credit request for today plus this
        /// VAN's environment, keys, token and URLs, then returns the result of
        /// TestarComunicacaoComWebService. The integration object is a field, so these settings
        /// persist on it between calls on this instance.
        /// </summary>
        public string TesteDeComunicacao(VanOnlineApi vanOnlineApi)
        {
            _integracaoVanOnline.CodigoApi = vanOnlineApi.VersaoApi;
            
            _integracaoVanOnline.ProcessoVan = ProcessoVanEnum.ObterCredito;
            _integracaoVanOnline.BancoCodigo = "999";
            _integracaoVanOnline.Agencia = "9999";
            _integracaoVanOnline.ContaBancaria = "999999";
            _integracaoVanOnline.DataInicial = DateTime.Today;
            _integracaoVanOnline.DataFinal = DateTime.Today;
            _integracaoVanOnline.TipoDeAmbiente = vanOnlineApi.TipoAmbienteApiEnum;
            _integracaoVanOnline.ChaveAutenticacao1 = vanOnlineApi.ChaveAutenticacao1Api;
            _integracaoVanOnline.ChaveAutenticacao2 = vanOnlineApi.ChaveAutenticacao2Api;
            _integracaoVanOnline.ChaveAutenticacao3 = vanOnlineApi.ChaveAutenticacao3Api;
            _integracaoVanOnline.Token = vanOnlineApi.TokenApi;
            _integracaoVanOnline.ValidadeToken = vanOnlineApi.ValidadeTokenApi;
            _integracaoVanOnline.WsUriRegistro = vanOnlineApi.UrlProcessoApi;
            _integracaoVanOnline.WsUriToken = vanOnlineApi.UrlTokenApi;

            // The certificate step runs only when an integration definition exists and enables
            // certificates; a missing definition skips it.
            if (vanOnlineApi.IntegracaoVanOnlineApi?.HabilitaCertificado == true)
            {
                PreencherCertificadoSeNecessario(vanOnlineApi, _integracaoVanOnline);
            }
            
            return _integracaoVanOnline.TestarComunicacaoComWebService();
        }

        /// <summary>
        /// Loads nothing itself: it throws when certificates are enabled and the integration object
        /// has no certificate set, naming the certificate code and the VAN Id and description.
        /// </summary>
        private void PreencherCertificadoSeNecessario(VanOnlineApi vanOnlineApi, IIntegracaoVanOnline integracaoVanOnline)
        {
            if (!vanOnlineApi.IntegracaoVanOnlineApi.HabilitaCertificado)
                return;

            if (integracaoVanOnline.Certificado == null)
            {
                throw new Exception($"Erro: Não foi possivel carregar o Certificado de Código [{vanOnlineApi.CertificadoApi}]," +
                                    $" Vinculado a VAN [{vanOnlineApi.Id} - {vanOnlineApi.DescricaoApi}] não foi encontrado!");
            }
        }

        /// <summary>
        /// Writes the record as given, with no validation, encryption, transaction or change log,
        /// so the keys are stored in whatever form the caller passes.
        /// </summary>
        public void AtualizarToken(VanOnlineApi vanOnlineApi)
        {
            _todasAsVanOnlineApi.Atualizar(vanOnlineApi);
        }

        /// <summary>
        /// Adding 0 to the codes also returns a stored record with Id 0, if one exists, alongside
        /// the VANs referenced by contracts, bank collection contracts and statement settings.
        /// </summary>
        public List<VanOnlineApi> ObterVansConfiguradas()
        {
            var codigosDeAssociadas = ObterCodigosDasVansIntegradas();
            
            codigosDeAssociadas.Add(0);
            var vanOnlineApis = ObterPor(codigosDeAssociadas);
            return vanOnlineApis;
        }

        /// <summary>
        /// The three sources are concatenated without removing duplicates, which ObterPor's
        /// Contains filter makes harmless; only the bank collection query is scoped to the
        /// connected company's CompanyDb.
        /// </summary>
        private List<int> ObterCodigosDasVansIntegradas()
        {
            var vanDasContasBancarias = _todosOsContratos
                                        .ObterIntegradosAVanApi()
                                        .Select(x => x.VanApiCodigo);
            
            var vanDasCobrancasBancarias = 
                          _servicoDeContratoBancario
                        .ObterIntegradosAVanApi(_empresaDoSapConectada.CompanyDb)
                        .Select(x => x.VanApiCodigo);
            
            var vanDosExtratos = _todosOsExtratoConfiguracao.ObterIntegradasAVanApi().Select(x => x.VanApiCodigo);
            var todasAsVans = vanDasContasBancarias.Concat(vanDasCobrancasBancarias).Concat(vanDosExtratos);
            return todasAsVans.ToList();
        }

        /// <summary>
        /// Returns one resolved file name per template of the VAN, in template order; code 0 or a
        /// VAN without templates yields an empty list.
        /// </summary>
        public List<string> ObterNomeDoArquivoVan(int codigoDaVan, string codigoDoBanco, 
                                                  string agencia, string conta)
        {
            var templates = ObterTemplatesDoNomeDoArquivoVan(codigoDaVan);
            return templates.Select(template => _servicoDeNomeArquivoVan.AplicarVariaveisBancarias(template, 
                                                                             codigoDoBanco, agencia, conta))
                            .ToList();
        }

        /// <summary>
        /// Code 0 returns an empty list without a lookup; a missing record, integration definition
        /// or template collection also gives an empty list rather than null.
        /// </summary>
        public List<string> ObterTemplatesDoNomeDoArquivoVan(int codigoDaVan)
        {
            if (codigoDaVan == 0)
                return new List<string>();
            
            var vanOnlineApi = ObterPor(codigoDaVan);
            var templateNomeArquivo = vanOnlineApi?.IntegracaoVanOnlineApi?.TemplateNomeArquivo?.ToList();
            return templateNomeArquivo ?? new List<string>();
        }

        public string AplicarVariaveisBancarias(string template, string banco, string agencia, 
                                                string conta)
        {
            return _servicoDeNomeArquivoVan.AplicarVariaveisBancarias(template, banco, agencia, conta);
        }

        public void ValidarTemplateDoNomeDoArquivoVan(string template)
        {
            _servicoDeNomeArquivoVan.ValidarTemplate(template);
        }

        /// <summary>
        /// Doubled braces in the interpolated string become literal braces, so "ABC" yields
        /// "ABC_{Date:ddMMyyyyHHmm}{SeqFile:N3}.REM", a template whose placeholders are left for
        /// later substitution.
        /// </summary>
        public string ObterSugestaoDeNomeParaRemessaVan(string formatoArquivo)
        {
            return $"{formatoArquivo}_{{Date:ddMMyyyyHHmm}}{{SeqFile:N3}}.REM";
        }

        /// <summary>
        /// Returns an empty string when the names match exactly (ordinal, case-sensitive) and a
        /// confirmation question otherwise; a null nomeSugestaoVan throws NullReferenceException.
        /// </summary>
        public string ValidarNomeArquivoRemessaComNomeArquivoVan(string nomeSugestaoVan, string nomeArquivoDeRemessa)
        {
            return nomeSugestaoVan.Equals(nomeArquivoDeRemessa) ? 
                string.Empty : "Nome do arquivo de remessa fora do padrão esperado pela VAN bancária, " +
                               "deseja realmente salvar?"; 
        }
    }
}
