/*
 * Serves the HTTP endpoints behind the bank-statement (extrato) configuration screen. Each action
 * resolves its domain services from the injected IServiceProvider per call and reads the first
 * ExtratoConfiguracao in the posted DTO. It then either turns domain data into DadosParaCombo
 * code/description lists, or hands the configuration to a service to test, credential or save it.
 * Combo lists that let the user pick nothing start with an entry whose code is "0", and the
 * validation steps treat "0" like an empty value, so the two must stay in step. Every action sends
 * failures, including its own validation throws, through one catch that answers 409 Conflict with
 * only the exception message.
 */
using TortaRia.Web.API.Models;
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.Auxiliares;
using TortaRia.Web.API.ViewModels.ConciliacaoBancaria.Configuracoes;
using TortaRia.Web.API.ViewModels.RegistroOnline;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.ConciliacaoBancaria;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ConciliacaoBancaria.Enums;
using MeldeVel.Dominio.ConciliacaoBancaria.ExtratosOnline;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.IntegracaosVanOnline.Vans;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Web.API.Controllers.ConciliacaoBancaria.Configuracoes
{
    /// <summary>
    /// The [controller] token makes the base route api/ExtratoConfiguracao, and each action below
    /// adds its own segment. [Authorize] requires an authenticated caller before any action runs.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class ExtratoConfiguracaoController(System.IServiceProvider service) : AppController
    {
        /// <summary>
        /// Kept for the whole controller because every action and helper resolves its services from
        /// it on demand. GetService yields null for an unregistered type, while GetRequiredService
        /// throws, and the actions' catch turns that into a Conflict.
        /// </summary>
        private readonly System.IServiceProvider _service = service;
        /// <summary>
        /// Reassigned at the start of each guarded action rather than set once. When no IPermissao
        /// is registered it is null, and the null-conditional call below skips the permission
        /// check.
        /// </summary>
        private IPermissao _permissao;

        /// <summary>
        /// Lists stored statement configurations, optionally narrowed to one bank.
        /// </summary>
        [Route("obterPorFiltro")]
        [HttpPost]
        public IActionResult ObterPorFiltro([FromBody] ExtratoConfiguracaoFiltroDto filtroDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                // Checks read-only access to the statement area before any configuration is read.
                _permissao?.TemPermisssao(MeldeVel.Dominio.AutorizacoesDeUsuario.Seguranca.ConciliacaoBancariaExtrato, TipoDePermissaoEnum.SomenteLeitura);

                IServicoDeExtratoConfiguracao servicoDeExtratoConfiguaracao = _service.GetService<IServicoDeExtratoConfiguracao>();

                // Only the first bank number of the filter is used, so a filter listing several
                // banks narrows to the first one. A null DTO or bank list leaves bancoCodigo null,
                // which is passed on as is.
                string bancoCodigo = filtroDto?.BancosNumeros?.FirstOrDefault();
                // Materialised with ToList so the response wraps a concrete list rather than a
                // deferred query over the service's result.
                List<ExtratoConfiguracao> extratoConfiguracoes = servicoDeExtratoConfiguaracao.ObterTodos(true, false, true, bancoCodigo).ToList();

                return Ok(new TodasMensagensRetorno<List<ExtratoConfiguracao>>(extratoConfiguracoes));
            }
            catch (Exception exception)
            {
                // Any failure, including the validation throws in the try, becomes a 409 Conflict
                // whose body holds only the exception message, not its type or stack.
                return Conflict(new MensagemErro<string>(exception.Message));
            }
        }

        /// <summary>
        /// Fills the three combos the form needs once a bank is chosen: its file layouts, its
        /// online APIs and the API environment types.
        /// </summary>
        [Route("carregarLayoutsDoBanco")]
        [HttpPost]
        public IActionResult CarregarLayoutsDoBanco([FromBody] ExtratoConfiguracaoDto extratoConfiguracaoDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                // Read access to the statement configuration area is checked first, as in
                // CarregarDoBanco.
                _permissao?.TemPermisssao(MeldeVel.Dominio.AutorizacoesDeUsuario.Seguranca.ConciliacaoBancariaConfigExtrato, TipoDePermissaoEnum.SomenteLeitura);

                // An empty or missing list is rejected before any service is used. A null request
                // body fails on this dereference and also ends in the Conflict branch.
                if (extratoConfiguracaoDto.ExtratosConfiguracao == null || !extratoConfiguracaoDto.ExtratosConfiguracao.Any())
                    throw new Exception("Nenhuma configuração de extrato encontratda");

                IServicoDeExtratoBancario servicoDeExtratoBancario = _service.GetService<IServicoDeExtratoBancario>();
                IServicoApiDeExtratoBancarioOnline extratoBancarioOnlineApiServico = _service.GetService<IServicoApiDeExtratoBancarioOnline>();
                ITodosOsEnumeradores enumeradores = _service.GetService<ITodosOsEnumeradores>();

                // Only the first configuration in the list is read; any further entries are
                // ignored by this action.
                ExtratoConfiguracao extratoConfiguracao = extratoConfiguracaoDto.ExtratosConfiguracao.FirstOrDefault();

                // Checked before the service calls so that an unchosen bank gives a readable
                // message instead of a query with an empty code. A code of "0" passes this check
                // and is sent on to both services.
                if (string.IsNullOrEmpty(extratoConfiguracao.BancoCodigo))
                    throw new Exception("Por favor selecione um banco");

                List<DadosParaCombo> layouts = servicoDeExtratoBancario.ObterLayoutsDoBanco(extratoConfiguracao.BancoCodigo)
                    .Select(x => new DadosParaCombo
                    {
                        Codigo = x.CodigoDoLayout,
                        Descricao = x.DescricaoDoLayout
                    })
                    .ToList();

                // A "0"/"Não Informado" entry goes first so the layout can be left unset.
                // CarregarDoBanco rejects "0" as a layout, so this code must match that check.
                layouts.Insert(0, new DadosParaCombo
                {
                    Codigo = "0",
                    Descricao = "Não Informado"
                });

                List<DadosParaCombo> onlineApis = extratoBancarioOnlineApiServico.ObterTodosPor(extratoConfiguracao.BancoCodigo)
                    .Select(x => new DadosParaCombo
                    {
                        Codigo = x.CodigoApi,
                        Descricao = x.DescricaoApi
                    })
                    .ToList();

                // Same pattern as the layouts. ObterApiDto returns an empty ApiDto for a version
                // of "0", which pairs with this entry.
                onlineApis.Insert(0, new DadosParaCombo
                {
                    Codigo = "0",
                    Descricao = "Não Informado"
                });

                // Environment types get no "0" entry. Each code is the enum's integer value as
                // text: a member whose value is 2 becomes "2", the same integer that ObterApiDto
                // later compares against Teste.
                List<DadosParaCombo> tiposAmbientesApi = enumeradores.ObterTodos<EnumTipoAmbienteProcessoApi>()
                    .Select(x => new DadosParaCombo
                    {
                        Codigo = x.ID.To<int>().ToString(),
                        Descricao = x.Description
                    })
                    .ToList();

                // The three lists travel in one RetornoDadosViewModel in a fixed order: layouts,
                // APIs, environment types. Swapping the arguments changes which list lands in
                // which slot of the response.
                return Ok(new RetornoDadosViewModel<List<DadosParaCombo>, List<DadosParaCombo>, List<DadosParaCombo>>(layouts, onlineApis, tiposAmbientesApi));
            }
            catch (Exception exception)
            {
                return Conflict(new MensagemErro<string>(exception.Message));
            }
        }

        /// <summary>
        /// Returns the posted configuration with the categories of its chosen layout filled in;
        /// this action itself calls no save method.
        /// </summary>
        [Route("carregarDoBanco")]
        [HttpPost]
        public IActionResult CarregarDoBanco([FromBody] ExtratoConfiguracaoDto extratoConfiguracaoDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(MeldeVel.Dominio.AutorizacoesDeUsuario.Seguranca.ConciliacaoBancariaConfigExtrato, TipoDePermissaoEnum.SomenteLeitura);

                if (extratoConfiguracaoDto.ExtratosConfiguracao == null || !extratoConfiguracaoDto.ExtratosConfiguracao.Any())
                    throw new Exception("Nenhuma configuraçao de extrato encontrada!");

                IServicoDeExtratoConfiguracao servicoDeExtratoConfiguaracao = _service.GetService<IServicoDeExtratoConfiguracao>();

                ExtratoConfiguracao extratoConfiguracao = extratoConfiguracaoDto.ExtratosConfiguracao.FirstOrDefault();

                // Both bank and layout must be real choices, so empty or the "0" entry is refused.
                // For example, BancoCodigo "001" with Layout "0" still throws.
                if (string.IsNullOrEmpty(extratoConfiguracao.BancoCodigo) || extratoConfiguracao.BancoCodigo == "0" ||
                   string.IsNullOrEmpty(extratoConfiguracao.Layout) || extratoConfiguracao.Layout == "0")
                    throw new Exception("Selecione o banco e o layout para carregar as categorias");

                // The object posted by the client is handed to the service and then returned, so
                // whatever the service writes into it is what the response carries.
                servicoDeExtratoConfiguaracao.PreencherCategoriasComAsCategoriasDoLayout(extratoConfiguracao);

                return Ok(new TodasMensagensRetorno<ExtratoConfiguracao>(extratoConfiguracao));
            }
            catch (Exception exception)
            {
                return Conflict(new MensagemErro<string>(exception.Message));
            }
        }

        /// <summary>
        /// Returns which credential fields, labels and URIs apply to the API and environment chosen
        /// in the first posted configuration.
        /// </summary>
        [Route("carregarApiSelecionada")]
        [HttpPost]
        public IActionResult CarregarApiSelecionada([FromBody] ExtratoConfiguracaoDto extratoConfiguracaoDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                // Guarded by the CobrancaContrato read-only permission, the same one checked by
                // the remaining configuration actions below.
                _permissao?.TemPermisssao(MeldeVel.Dominio.AutorizacoesDeUsuario.Seguranca.CobrancaContrato, TipoDePermissaoEnum.SomenteLeitura);

                if (extratoConfiguracaoDto.ExtratosConfiguracao == null || !extratoConfiguracaoDto.ExtratosConfiguracao.Any())
                    throw new Exception("Nenhuma configuraçao de extrato encontrada!");

                ExtratoConfiguracao extratoConfiguracao = extratoConfiguracaoDto.ExtratosConfiguracao?.FirstOrDefault();

                // A null first element fails when its properties are read and ends as a Conflict.
                // Otherwise the helper handles the case where no API is chosen.
                ApiDto apiDto = ObterApiDto(extratoConfiguracao.VersaoApi, extratoConfiguracao.TipoAmbienteApi);

                return Ok(new TodasMensagensRetorno<ApiDto>(apiDto));
            }
            catch (Exception exception)
            {
                return Conflict(new MensagemErro<string>(exception.Message));
            }
        }

        /// <summary>
        /// Maps the chosen API's settings into the DTO the form uses. Both CarregarApiSelecionada
        /// and ObterExtratoConfiguracao call it, so both answer with the same shape.
        /// </summary>
        private ApiDto ObterApiDto(string versaoApi, int tipoAmbienteApi)
        {
            // Null, empty or the "0" entry mean no API is chosen. In that case an ApiDto with all
            // defaults is returned and no API service is resolved.
            if (string.IsNullOrEmpty(versaoApi) || versaoApi == "0")
                return new ApiDto { };

            IServicoApiDeExtratoBancarioOnline extratoBancarioOnlineApiServico = _service.GetRequiredService<IServicoApiDeExtratoBancarioOnline>();

            // Looked up by the version string; the properties below are copied from the result one
            // to one.
            IExtratoBancarioOnlineApi apiSelecionada = extratoBancarioOnlineApiServico.ObterPor(versaoApi);

            // Only the Teste value selects the test URIs. For example, if TipoAmbienteApi equals
            // (int)Teste, UriToken comes from UriTokenTeste; any other value takes UriToken and
            // UriRegistro.
            bool tipoAmbienteEhTeste = tipoAmbienteApi == (int)EnumTipoAmbienteProcessoApi.Teste;

            return new ApiDto
            {
                HabilitaChaveAutenticacao1 = apiSelecionada.HabilitaChaveAutenticacao1,
                LabelChaveAutenticacao1 = apiSelecionada.LabelChaveAutenticacao1,
                ChaveAutenticacao1EhSenha = apiSelecionada.ChaveAutenticacao1EhSenha,
                HabilitaChaveAutenticacao2 = apiSelecionada.HabilitaChaveAutenticacao2,
                LabelChaveAutenticacao2 = apiSelecionada.LabelChaveAutenticacao2,
                ChaveAutenticacao2EhSenha = apiSelecionada.ChaveAutenticacao2EhSenha,
                HabilitaChaveAutenticacao3 = apiSelecionada.HabilitaChaveAutenticacao3,
                LabelChaveAutenticacao3 = apiSelecionada.LabelChaveAutenticacao3,
                ChaveAutenticacao3EhSenha = apiSelecionada.ChaveAutenticacao3EhSenha,
                ExibirUriRegistro = apiSelecionada.ExibirUriRegistro,
                ExibirUriToken = apiSelecionada.ExibirUriToken,
                LabelToken = apiSelecionada.LabelToken,
                ExibirToken = apiSelecionada.ExibirToken,
                ExibirGravarValidadeToken = apiSelecionada.ExibirGravarValidadeToken,
                HabilitaCertificado = apiSelecionada.HabilitaCertificado,
                LabelCertificado = apiSelecionada.LabelCertificado,

                UriToken = tipoAmbienteEhTeste ? apiSelecionada.UriTokenTeste : apiSelecionada.UriToken,
                UriRegistro = tipoAmbienteEhTeste ? apiSelecionada.UriRegistroTeste : apiSelecionada.UriRegistro,
            };
        }

        /// <summary>
        /// Asks the bank-statement service to test the online API connection with the posted
        /// configuration, and returns its message.
        /// </summary>
        [Route("testarComunicacao")]
        [HttpPost]
        public IActionResult TestarComunicacao([FromBody] ExtratoConfiguracaoDto extratoConfiguracaoDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(MeldeVel.Dominio.AutorizacoesDeUsuario.Seguranca.CobrancaContrato, TipoDePermissaoEnum.SomenteLeitura);

                if (extratoConfiguracaoDto.ExtratosConfiguracao == null || !extratoConfiguracaoDto.ExtratosConfiguracao.Any())
                    throw new Exception("Nenhuma configuraçao de extrato encontrada!");

                IServicoDeExtratoBancario servicoDeExtratoBancario = _service.GetRequiredService<IServicoDeExtratoBancario>();

                ExtratoConfiguracao extratoConfiguracao = extratoConfiguracaoDto.ExtratosConfiguracao?.FirstOrDefault();

                // The posted configuration goes to the service as is, without being saved first,
                // so unsaved edits can be tested.
                string mensagemDeRetorno = servicoDeExtratoBancario.TestarComunicacaoOnlineApi(extratoConfiguracao);

                // On success the message is cut to its first 44 characters, dropping whatever the
                // service appended after the success text. Any other message, such as an error
                // description, is returned whole.
                string mensagemDeRetornoFiltrada = mensagemDeRetorno.Contains("Teste de comunicação realizado com sucesso!")
                    ? mensagemDeRetorno.Substring(0, 44)
                    : mensagemDeRetorno;

                return Ok(new TodasMensagensRetorno<string>(mensagemDeRetornoFiltrada));
            }
            catch (Exception exception)
            {
                return Conflict(new MensagemErro<string>(exception.Message));
            }
        }

        /// <summary>
        /// Runs the online API credentialing for the posted configuration. The service's message is
        /// relayed unchanged, unlike TestarComunicacao, which trims its success text.
        /// </summary>
        [Route("credenciamentoApi")]
        [HttpPost]
        public IActionResult CredenciamentoApi([FromBody] ExtratoConfiguracaoDto extratoConfiguracaoDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(MeldeVel.Dominio.AutorizacoesDeUsuario.Seguranca.CobrancaContrato, TipoDePermissaoEnum.SomenteLeitura);

                if (extratoConfiguracaoDto.ExtratosConfiguracao == null || !extratoConfiguracaoDto.ExtratosConfiguracao.Any())
                    throw new Exception("Nenhuma configuraçao de extrato encontrada!");

                IServicoDeExtratoBancario servicoDeExtratoBancario = _service.GetRequiredService<IServicoDeExtratoBancario>();

                ExtratoConfiguracao extratoConfiguracao = extratoConfiguracaoDto.ExtratosConfiguracao?.FirstOrDefault();

                string mensagemDeRetorno = servicoDeExtratoBancario.CredenciarOnlineApi(extratoConfiguracao);

                return Ok(new TodasMensagensRetorno<string>(mensagemDeRetorno));
            }
            catch (Exception exception)
            {
                return Conflict(new MensagemErro<string>(exception.Message));
            }
        }

        /// <summary>
        /// Saves the posted configurations after validating the first one's bank and any VAN
        /// file-name templates. Each configuration is stamped with the bank name and marked as
        /// edited.
        /// </summary>
        [Route("salvar")]
        [HttpPost]
        public IActionResult Salvar([FromBody] ExtratoConfiguracaoDto extratoConfiguracaoDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(MeldeVel.Dominio.AutorizacoesDeUsuario.Seguranca.CobrancaContrato, TipoDePermissaoEnum.SomenteLeitura);

                if (extratoConfiguracaoDto.ExtratosConfiguracao == null || !extratoConfiguracaoDto.ExtratosConfiguracao.Any())
                    throw new Exception("Nenhuma configuraçao de extrato encontrada!");

                // Only the first configuration's bank is validated, and the "0" entry counts as
                // unchosen just like an empty code.
                if (extratoConfiguracaoDto.ExtratosConfiguracao.FirstOrDefault().BancoCodigo == "0" || string.IsNullOrEmpty(extratoConfiguracaoDto.ExtratosConfiguracao.FirstOrDefault().BancoCodigo))
                    throw new Exception("Por favor selecione o banco!");

                ITodosOsBancos todosOsBancos = _service.GetService<ITodosOsBancos>();
                IServicoDeExtratoConfiguracao servicoDeExtratoConfiguracao = _service.GetRequiredService<IServicoDeExtratoConfiguracao>();
                List<ExtratoConfiguracao> extratosConfiguracao = extratoConfiguracaoDto.ExtratosConfiguracao;

                var servicoDaVan = _service.GetRequiredService<IServicoVanOnlineApi>();

                // A configuration that uses the VAN API and also looks up the return file by a
                // configured name must pass template validation. This runs before anything is
                // saved, so a failure raised here stops the save.
                foreach (var extratoConfiguracao in extratosConfiguracao.Where(x => x.IntegracaoVanApi && x.BuscarArquivoRetornoPorNomeConfigurado))
                    servicoDaVan.ValidarTemplateDoNomeDoArquivoVan(extratoConfiguracao.TemplateNomeArquivoRetornoVan);

                // The bank is looked up by the first configuration's code, and its name is later
                // copied onto every configuration in the list. If the lookup finds nothing,
                // BancoNome becomes null.
                Banco bancos = todosOsBancos.ObterPor(extratosConfiguracao.FirstOrDefault().BancoCodigo);

                // A deferred query over the posted list. It is re-run for each stored
                // configuration that Contains checks in the next line, and it sees the list before
                // extratoPadrao is appended.
                var bancosDosExtratos = extratosConfiguracao.Select(x => x.BancoCodigo);
                // Finds the first stored configuration flagged as default whose bank is not among
                // the posted ones. For example, posting bank A while bank B holds the default
                // picks B's configuration; a stored default for bank A itself is never picked.
                ExtratoConfiguracao extratoPadrao = servicoDeExtratoConfiguracao.ObterTodos().FirstOrDefault(x => x.DefinirComoPadrao && !bancosDosExtratos.Contains(x.BancoCodigo));

                // Every posted configuration is marked edited and given the bank's name. This runs
                // before the default is appended, so the appended default keeps its own FoiEditado
                // and BancoNome.
                extratosConfiguracao.ForEach(x =>
                {
                    x.FoiEditado = true;
                    x.BancoNome = bancos?.Nome;
                });

                // The default found above is sent in the same list as the posted ones. When none
                // matches, only the posted configurations reach Salvar.
                if (!(extratoPadrao is null)) extratosConfiguracao.Add(extratoPadrao);

                servicoDeExtratoConfiguracao.Salvar(extratosConfiguracao);

                // The success message is wrapped in MensagemErro, the same type the error path
                // uses, so both outcomes share one body shape and differ only by status code.
                return Ok(new MensagemErro<string>("Extrato salvo com sucesso!"));
            }
            catch (Exception exception)
            {
                return Conflict(new MensagemErro<string>(exception.Message));
            }
        }

        /// <summary>
        /// Returns the stored configuration for the chosen bank, together with the API form
        /// settings derived from the posted API version and environment.
        /// </summary>
        [Route("obterExtratoConfiguracao")]
        [HttpPost]
        public IActionResult ObterExtratoConfiguracao([FromBody] ExtratoConfiguracaoDto extratoConfiguracaoDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(MeldeVel.Dominio.AutorizacoesDeUsuario.Seguranca.CobrancaContrato, TipoDePermissaoEnum.SomenteLeitura);

                if (extratoConfiguracaoDto.ExtratosConfiguracao == null || !extratoConfiguracaoDto.ExtratosConfiguracao.Any())
                    throw new Exception("Nenhuma configuraçao de extrato selecionada");

                IServicoDeExtratoConfiguracao servicoDeExtratoConfiguracao = _service.GetRequiredService<IServicoDeExtratoConfiguracao>();

                ExtratoConfiguracao extratoConfigSelecionada = extratoConfiguracaoDto.ExtratosConfiguracao?.FirstOrDefault();

                string codigoDoBanco = extratoConfigSelecionada?.BancoCodigo;

                // The API settings come from the posted version and environment, not from the
                // stored configuration loaded next, so they reflect what is currently selected on
                // the form.
                ApiDto apiDto = ObterApiDto(extratoConfigSelecionada?.VersaoApi, extratoConfigSelecionada.TipoAmbienteApi);

                // A null bank code coming from the safe navigation above is passed on as is.
                ExtratoConfiguracao extratosConfigBuscado = servicoDeExtratoConfiguracao.ObterPor(codigoDoBanco, true);

                // Unlike the other actions, this one answers with an anonymous object instead of a
                // TodasMensagensRetorno wrapper. The JSON body has just the two properties
                // extratoConfiguracao and apiSelecionada.
                return Ok(new
                {
                    extratoConfiguracao = extratosConfigBuscado,
                    apiSelecionada = apiDto
                });
            }
            catch (Exception exception)
            {
                return Conflict(new MensagemErro<string>(exception.Message));
            }
        }

        /// <summary>
        /// Supplies the bank list for the filter screen. It is a GET with no body, and only the
        /// Bancos list of the returned DTO is filled.
        /// </summary>
        [Route("obterDadosAuxiliares")]
        [HttpGet]
        public IActionResult ObterDadosAuxiliares()
        {
            try
            {
                var dadosAuxiliaresParaTela = ObterDadosAuxiliaresFiltro();

                return Ok(new TodasMensagensRetorno<ExtratoConfiguracaoFiltroDto>(dadosAuxiliaresParaTela));
            }
            catch (Exception exception)
            {
                return Conflict(new MensagemErro<string>(exception.Message));
            }
        }

        private ExtratoConfiguracaoFiltroDto ObterDadosAuxiliaresFiltro()
        {
            ITodosOsBancos todosOsBancos = _service.GetService<ITodosOsBancos>();
            // All registered banks are listed, not only those with layouts, and no "0" entry is
            // added, unlike the bank combo built for the configuration form.
            List<Banco> listaDeBancosDoBd = todosOsBancos.ObterTodos();

            List<DadosParaCombo> bancosParaCombo = listaDeBancosDoBd.Select(x => new DadosParaCombo
            {
                Codigo = x.Codigo,
                Descricao = x.Nome
            }).ToList();

            ExtratoConfiguracaoFiltroDto filtroDto = new()
            {
                Bancos = bancosParaCombo
            };

            return filtroDto;
        }

        /// <summary>
        /// Builds every combo the configuration form needs. The posted DTO only decides, through
        /// EhEditar and its first bank code, which banks are offered.
        /// </summary>
        [Route("obterAuxiliaresDoExtratoConfiguracao")]
        [HttpPost]
        public IActionResult ObterAuxiliaresDoExtratoConfiguracao([FromBody] ExtratoConfiguracaoDto extratoConfiguracaoDto)
        {
            try
            {
                var dadosAuxiliaresParaTela = ObterDadosAuxiliaresExtrato(extratoConfiguracaoDto);

                return Ok(new TodasMensagensRetorno<ExtratoConfiguracaoFiltroDto>(dadosAuxiliaresParaTela));
            }
            catch (Exception exception)
            {
                return Conflict(new MensagemErro<string>(exception.Message));
            }
        }

        private ExtratoConfiguracaoFiltroDto ObterDadosAuxiliaresExtrato(ExtratoConfiguracaoDto extratoConfiguracaoDto)
        {
            IServicoDeExtratoBancario servicoDeExtratoBancario = _service.GetService<IServicoDeExtratoBancario>();
            IServicoDeExtratoConfiguracao extratoConfiguracao = _service.GetService<IServicoDeExtratoConfiguracao>();
            IServicoVanOnlineApi servicoVanOnlineApi = _service.GetService<IServicoVanOnlineApi>();
            ITodosOsEnumeradores todosOsEnumeradores = _service.GetService<ITodosOsEnumeradores>();
            var todosSboItensDeFormulario = _service.GetService<ITodosOsSboItensDeFormulario>();
            IEmpresaLogada empresaLogada = _service.GetService<IEmpresaLogada>();
            var servicoCertificado = _service.GetService<IServicoCertificado>();
            var todasAsFiliais = _service.GetService<ITodasAsFiliais>();

            List<string> extratosConfiguracaoBancosCodigos = extratoConfiguracao.ObterTodos(true, false, true)
                .Select(x => x.BancoCodigo).ToList();

            // Safe navigation makes bancoCodigo null when the DTO, its list or its first item is
            // missing.
            string bancoCodigo = extratoConfiguracaoDto?.ExtratosConfiguracao?.FirstOrDefault()?.BancoCodigo;
            // When editing, only the bank being edited is offered; otherwise every bank that has
            // layouts is listed. The service is queried once on either branch, and the filter is
            // applied lazily when the combo is built.
            IEnumerable<Banco> bancosConfigurados = extratoConfiguracaoDto.EhEditar
                ? servicoDeExtratoBancario.ObterBancosComLayouties().Where(x => x.Codigo == bancoCodigo)
                : servicoDeExtratoBancario.ObterBancosComLayouties();

            List<DadosParaCombo> bancosParaCombo = bancosConfigurados.Select(x => new DadosParaCombo
            {
                Codigo = x.Codigo,
                Descricao = x.Nome
            }).ToList();

            // The "0" entry goes first; Salvar and CarregarDoBanco reject "0" as no bank chosen.
            bancosParaCombo.Insert(0, new DadosParaCombo
            {
                Codigo = "0",
                Descricao = "Não Informado"
            });

            List<VanOnlineApi> vans = servicoVanOnlineApi.ObterTodas();

            // VAN options are keyed by their numeric Id as text, with DescricaoApi as the label.
            // For example, Id 7 becomes "7".
            List<DadosParaCombo> vansOnlineApiParaCombo = vans.Select(x => new DadosParaCombo
            {
                Codigo = x.Id.ToString(),
                Descricao = x.DescricaoApi
            }).ToList();

            // A "0" entry first lets the VAN be left unset.
            vansOnlineApiParaCombo.Insert(0, new DadosParaCombo
            {
                Codigo = "0",
                Descricao = "Não informado"
            });

            // The five enum-backed combos below share one mapping: the code is the enum's integer
            // value as text, the label is its Description, and no "0" entry is added.
            List<BaseParaEnumerador<ExtratoTipoLancamentoEnum>> tiposLancamentos = todosOsEnumeradores.ObterTodos<ExtratoTipoLancamentoEnum>();

            List<DadosParaCombo> tiposLancamentosDadosParaCombo = tiposLancamentos.Select(x => new DadosParaCombo
            {
                Codigo = x.ID.To<int>().ToString(),
                Descricao = x.Description
            }).ToList();

            List<BaseParaEnumerador<ExtratoOrigemDaContaContabilEnum>> origemContaContabil = todosOsEnumeradores.ObterTodos<ExtratoOrigemDaContaContabilEnum>();

            List<DadosParaCombo> origemContaContabilParaCombo = origemContaContabil.Select(x => new DadosParaCombo
            {
                Codigo = x.ID.To<int>().ToString(),
                Descricao = x.Description
            }).ToList();


            List<BaseParaEnumerador<ExtratoTipoOperacaoEnum>> tipoOperacao = todosOsEnumeradores.ObterTodos<ExtratoTipoOperacaoEnum>();

            List<DadosParaCombo> tipoOperacaoParaCombo = tipoOperacao.Select(x => new DadosParaCombo
            {
                Codigo = x.ID.To<int>().ToString(),
                Descricao = x.Description
            }).ToList();

            List<BaseParaEnumerador<ExtratoCriterioConciliacaoEnum>> criterioDeConcilicao = todosOsEnumeradores.ObterTodos<ExtratoCriterioConciliacaoEnum>();

            List<DadosParaCombo> criterioDeConcilicaoParaCombo = criterioDeConcilicao.Select(x => new DadosParaCombo
            {
                Codigo = x.ID.To<int>().ToString(),
                Descricao = x.Description
            }).ToList();

            List<BaseParaEnumerador<ExtratoTransacaoIdentificadaEnum>> transacaoIdentificada = todosOsEnumeradores.ObterTodos<ExtratoTransacaoIdentificadaEnum>();

            List<DadosParaCombo> transacaoIdentificadaParaCombo = transacaoIdentificada.Select(x => new DadosParaCombo
            {
                Codigo = x.ID.To<int>().ToString(),
                Descricao = x.Description
            }).ToList();


            // Form items are listed in full, with their Codigo as text and no "0" entry.
            List<SboItensDeFormulario> sboItensDeFormulario = todosSboItensDeFormulario.ObterTodos();

            List<DadosParaCombo> itemDeFormularioParaCombo = sboItensDeFormulario.Select(x => new DadosParaCombo
            {
                Codigo = x.Codigo.ToString(),
                Descricao = x.Descricao
            }).ToList();

            // Every branch is offered, labelled by NomeDaEmpresa, whatever branch the user is
            // logged into.
            var filiais = todasAsFiliais.ObterTodas().ToList();

            List<DadosParaCombo> filiaisParaCombo = filiais.Select(x => new DadosParaCombo
            {
                Codigo = x.Codigo.ToString(),
                Descricao = x.NomeDaEmpresa
            }).ToList();

            var filialLogada = empresaLogada?.CodigoDaFilial;
            // With a logged branch code of 0, all certificates are listed. Any other code lists
            // only that branch's certificates: branch 3 calls ObterTodosPor(3, false).
            List<Certificado> certificados = filialLogada == 0 ? servicoCertificado?.ObterTodos(false) : servicoCertificado?.ObterTodosPor(empresaLogada.CodigoDaFilial, false);
            List<DadosParaCombo> certificadosParaCombo = certificados?.Select(x => new DadosParaCombo
            {
                Codigo = x.Codigo.ToString(),
                Descricao = x.Descricao
            }).ToList();
            // A "0" entry lets the certificate be left unset.
            certificadosParaCombo.Insert(0, new DadosParaCombo
            {
                Codigo = "0",
                Descricao = "Não Informado"
            });

            // All combo lists are gathered into one filter DTO. The cost-centre lists are added
            // afterwards by AdicionarCentrosDeCustos, which writes into this same object.
            ExtratoConfiguracaoFiltroDto filtroDto = new()
            {
                Bancos = bancosParaCombo,
                VanApiCodigo = vansOnlineApiParaCombo,
                TipoLancamento = tiposLancamentosDadosParaCombo,
                OrigemContaContabil = origemContaContabilParaCombo,
                TipoOperacao = tipoOperacaoParaCombo,
                CriterioDeConcilicao = criterioDeConcilicaoParaCombo,
                TransacaoIdentificada = transacaoIdentificadaParaCombo,
                ItemDeFormularioPadrao = itemDeFormularioParaCombo,
                Certificados = certificadosParaCombo,
                Filiais = filiaisParaCombo,
            };


            AdicionarCentrosDeCustos(filtroDto);

            return filtroDto;
        }
        /// <summary>
        /// Fills the five cost-centre combos on the given DTO in place, one per dimension id the
        /// service exposes. Each entry's Key becomes the code and its Value the label, with no "0"
        /// entry.
        /// </summary>
        private void AdicionarCentrosDeCustos(ExtratoConfiguracaoFiltroDto dadosAuxiliares)
        {
            IServicoDeSboCentroDeCusto servicoDeCentroDeCustos = _service.GetService<IServicoDeSboCentroDeCusto>();

            // Each dimension is queried separately and materialised, so five calls are made in
            // order from 1 to 5.
            var centroDeCusto1 = servicoDeCentroDeCustos.ObterTodosCentroDeCustoPor(servicoDeCentroDeCustos.DimensaoId1).ToList();
            var centroDeCusto2 = servicoDeCentroDeCustos.ObterTodosCentroDeCustoPor(servicoDeCentroDeCustos.DimensaoId2).ToList();
            var centroDeCusto3 = servicoDeCentroDeCustos.ObterTodosCentroDeCustoPor(servicoDeCentroDeCustos.DimensaoId3).ToList();
            var centroDeCusto4 = servicoDeCentroDeCustos.ObterTodosCentroDeCustoPor(servicoDeCentroDeCustos.DimensaoId4).ToList();
            var centroDeCusto5 = servicoDeCentroDeCustos.ObterTodosCentroDeCustoPor(servicoDeCentroDeCustos.DimensaoId5).ToList();

            List<SboDimensao> sboDimensaos = servicoDeCentroDeCustos.ObterTodasDimensaoPor();

            dadosAuxiliares.CentrosDeCusto1ParaCombo = centroDeCusto1.Select(x => new DadosParaCombo { Codigo = x.Key, Descricao = x.Value }).ToList();
            dadosAuxiliares.CentrosDeCusto2ParaCombo = centroDeCusto2.Select(x => new DadosParaCombo { Codigo = x.Key, Descricao = x.Value }).ToList();
            dadosAuxiliares.CentrosDeCusto3ParaCombo = centroDeCusto3.Select(x => new DadosParaCombo { Codigo = x.Key, Descricao = x.Value }).ToList();
            dadosAuxiliares.CentrosDeCusto4ParaCombo = centroDeCusto4.Select(x => new DadosParaCombo { Codigo = x.Key, Descricao = x.Value }).ToList();
            dadosAuxiliares.CentrosDeCusto5ParaCombo = centroDeCusto5.Select(x => new DadosParaCombo { Codigo = x.Key, Descricao = x.Value }).ToList();
        }

        /// <summary>
        /// Returns the stored dimension record that matches each of the service's five dimension
        /// ids, alongside the combos that AdicionarCentrosDeCustos builds elsewhere.
        /// </summary>
        [Route("obterCentrosDeCustos")]
        [HttpGet]
        public IActionResult ObterCentrosDeCustos()
        {
            try
            {
                IServicoDeSboCentroDeCusto servicoDeCentroDeCustos = _service.GetService<IServicoDeSboCentroDeCusto>();
                List<SboDimensao> dimensaos = servicoDeCentroDeCustos.ObterTodasDimensaoPor();
                // A dimension id with no matching record leaves that property null rather than
                // failing; the DTO's combo lists stay unset here.
                var extratoConfiguracaoFiltroDto = new ExtratoConfiguracaoFiltroDto()
                {
                    CentrosDeCusto1 = dimensaos.FirstOrDefault(c => c.Codigo == servicoDeCentroDeCustos.DimensaoId1),
                    CentrosDeCusto2 = dimensaos.FirstOrDefault(c => c.Codigo == servicoDeCentroDeCustos.DimensaoId2),
                    CentrosDeCusto3 = dimensaos.FirstOrDefault(c => c.Codigo == servicoDeCentroDeCustos.DimensaoId3),
                    CentrosDeCusto4 = dimensaos.FirstOrDefault(c => c.Codigo == servicoDeCentroDeCustos.DimensaoId4),
                    CentrosDeCusto5 = dimensaos.FirstOrDefault(c => c.Codigo == servicoDeCentroDeCustos.DimensaoId5),
                };
                return Ok(new TodasMensagensRetorno<ExtratoConfiguracaoFiltroDto>(extratoConfiguracaoFiltroDto));
            }
            catch (Exception exception)
            {
                return Conflict(new MensagemErro<string>(exception.Message));
            }
        }
    }
}
