/*
 * Serves the HTTP endpoints behind the credit-administration agreement (convênio) settings screen.
 * The endpoints list, save, load for editing and remove agreements, and supply the data for its
 * dropdowns: entity types, periods, customer series, API versions, environments, certificates,
 * webhook versions and report types. Every action resolves its services from the injected provider
 * at call time, runs a permission check where needed, and returns 200 with its data or 409 with
 * the exception message. The private helpers turn service lists and enums into code/description
 * pairs, and most lists get a leading "0"/"Não Informado" entry that ObterApiConvenioDto later
 * treats as "no version".
 */
#region Usings
using TortaRia.Web.API.ViewModels.AdministracoesDeCreditoConvenio;
using TortaRia.Web.API.ViewModels.Auxiliares;
using TortaRia.Web.API.ViewModels.RegistroOnline;
using MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito;
using MeldeVel.Dominio.AdministracoesDeCredito.Enums;
using MeldeVel.Dominio.AdministracoesDeCredito.Scores;
using MeldeVel.Dominio.AdministracoesDeCredito.ServicosLayouts;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RegistrosOnline;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Dominio.Sbo.NumeracaoDosDocumentos;
using MeldeVel.Dominio.WebHook;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.OnlineApis;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Arquivos.WebHook.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito;
#endregion

namespace TortaRia.Web.API.Controllers.AdministracoesDeCredito.Configuracoes
{
    /// <summary>
    /// The route template makes every action live under "api/AdministracaoDeCreditoConvenio/…", and
    /// [Authorize] rejects unauthenticated callers before any action runs.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class AdministracaoDeCreditoConvenioController : Controller
    {
        /// <summary>
        /// Services are pulled from this provider inside each action instead of being
        /// constructor-injected. GetService gives null for an unregistered service, while
        /// GetRequiredService throws.
        /// </summary>
        private readonly IServiceProvider _service;
        /// <summary>
        /// Reassigned at the start of each protected action, so no value carries over between
        /// actions.
        /// </summary>
        private IPermissao? _permissao;
        public AdministracaoDeCreditoConvenioController(IServiceProvider service)
        {
            _service = service;
        }

        #region Controles Auxiliares

        /// <summary>
        /// Needs no permission check. It gathers the static option lists the screen needs before
        /// any agreement is chosen.
        /// </summary>
        [Route("obterDadosAuxiliares")]
        [HttpGet]
        public IActionResult ObterDadosAuxiliares()
        {
            // Every action in this controller follows this pattern: any exception, whether from
            // validation, a service or a null dereference, becomes a 409 response whose body
            // carries only the message.
            try
            {
                // If the enumerator service is not registered this is null, and the three enum
                // helpers then return null lists instead of throwing.
                var enumerador = _service.GetService<ITodosOsEnumeradores>();
                // DateTime.Today is the server's local date at midnight, so the client gets no
                // time part.
                var dataAtual = DateTime.Today;
                var tipoEntidade = ObterTiposEntidade(enumerador);
                var tipoPeriodo = ObterTiposPeriodo(enumerador);
                // Unlike the enum lists, this one uses GetRequiredService, so a missing series
                // service fails the whole call with 409.
                var serieDoCliente = ObterSerieDoCliente();
                var identificadorDoDocumento = ObterIdentificadorDoDocumento(enumerador);
                return Ok(new
                {
                    TipoEntidade = tipoEntidade,
                    DataAtual = dataAtual,
                    TipoPeriodo = tipoPeriodo,
                    SerieDoCliente = serieDoCliente,
                    IdentificadorDoDocumento = identificadorDoDocumento
                });
            }
            catch (Exception e)
            {
                return Conflict(new { Message = e.Message });
            }
        }

        #endregion

        #region Convênio

        [Route("obterListaDeConvenios")]
        [HttpGet]
        public IActionResult ObterListaDeConvenios()
        {
            try
            {
                var convenioAdminCredito = _service.GetService<IServicoDeConvenioAdminCredito>();
                // When the service is missing, the null-conditional chain leaves the DTO list null
                // and the endpoint answers 200 with an empty body.
                var administracoesDeCreditoConvenios = convenioAdminCredito?.ObterTodos();
                // Only five summary fields go to the list view. The full record is fetched
                // separately by EditarConvenio.
                var administracoesDeCreditoConviosDto = administracoesDeCreditoConvenios
                    ?.Select(x => new AdministracoesDeCreditoConvenioDto()
                    {
                        Codigo = x.Codigo,
                        Descricao = x.Descricao,
                        Inativo = x.Inativo,
                        Convenio = x.Convenio,
                        DataInativacao = x.DataInativacao
                    }).ToList();
                return Ok(administracoesDeCreditoConviosDto);
            }
            catch (Exception e)
            {
                return Conflict(new { Message = e.Message });
            }
        }

        /// <summary>
        /// No [FromBody] here, but [ApiController] binds a complex parameter from the request body
        /// anyway.
        /// </summary>
        [Route("salvarConvenio")]
        [HttpPost]
        public IActionResult SalvarConvenio(AdministracoesDeCreditoConvenioDto administracoesDeCreditoConvenioDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                // This is the only action that checks the "Atualizar" permission; the others check
                // the general agreement permission. The check's return value is discarded, so only
                // an exception from it stops the action.
                _permissao?.TemPermisssao(Seguranca.AdminCreditoConfiguracaoConvenioAtualizar, TipoDePermissaoEnum.Completa, true);
                
                // A null or empty list is rejected before anything is saved.
                if (administracoesDeCreditoConvenioDto.AdministracoesDeCreditoConvenios == null || !administracoesDeCreditoConvenioDto.AdministracoesDeCreditoConvenios.Any())
                    throw new Exception("Nenhum convênio encontrado para salvar!");

                // Only the first agreement in the list is saved, and any further items are
                // ignored.
                var convenio = administracoesDeCreditoConvenioDto.AdministracoesDeCreditoConvenios.FirstOrDefault();
                // The agreement date is always stamped on the server and overwrites whatever date
                // the client sent.
                convenio.DataConvenio = DateTime.Today;
                
                var servico = _service.GetService<IServicoDeConvenioAdminCredito>();
                // If the agreement service is not registered nothing is saved, yet the success
                // message is still returned.
                servico?.Salvar(convenio);
                
                return Ok(new { Message = "Convênio salvo com sucesso!" });
            }
            catch (Exception e)
            {
                return Conflict(new { Message = e.Message });
            }
        }
        
        /// <summary>
        /// Returns the option lists for the entity chosen on the form, plus that entity's layouts
        /// when any exist.
        /// </summary>
        [Route("obterAuxiliaresDaEntidade")]
        [HttpPost]
        public IActionResult ObterAuxiliaresDaEntidade([FromBody] AdministracoesDeCreditoConvenioDto administracoesDeCreditoConvenioDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.AdminCreditoConfiguracaoConvenio, TipoDePermissaoEnum.Completa, true);
                
                // The list is not null-checked here. A null or empty list throws at this point and
                // ends up as a 409.
                var entidadeEnum = administracoesDeCreditoConvenioDto.AdministracoesDeCreditoConvenios.FirstOrDefault()!.EntidadeEnum;
                var servico = _service.GetService<IServicoDeContaCorrenteAdminCredito>();
                var layouts = ObterLayoutDaEntidade(entidadeEnum);
                var convenio = administracoesDeCreditoConvenioDto.AdministracoesDeCreditoConvenios.FirstOrDefault()!;
                // Built from the posted, unsaved agreement, so its EmpresaId and Codigo decide the
                // certificate and webhook lists.
                var dadosApi = ObterDadosApi(convenio);
                
                // An entity with no layouts gets a response without the Layouts key. Clients must
                // treat that key as optional.
                if (!layouts.Any())
                {
                    return Ok(new { DadosDaApi = dadosApi });
                }
                var propriedadeAdminCredito = servico?.ObterPropriedadeAdminCredito(layouts?.FirstOrDefault()!.Layout);
                // The layout list goes back unchanged, in the order the layout service returned
                // it.
                return Ok(new
                {
                    DadosDaApi = dadosApi,
                    Layouts = layouts
                });
                
            }
            catch (Exception e)
            {
                return Conflict(new { Message = e.Message });
            }
        }
                
        /// <summary>
        /// Loads the stored agreement by the Codigo of the first posted item, so other posted
        /// fields are ignored. Note the key names: here DadosDaApi holds the ApiDto field settings
        /// and DadosApi holds the option lists, whereas ObterAuxiliaresDaEntidade puts the option
        /// lists under DadosDaApi.
        /// </summary>
        [Route("editarConvenio")]
        [HttpPost]
        public IActionResult EditarConvenio([FromBody] AdministracoesDeCreditoConvenioDto administracoesDeCreditoConvenioDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.AdminCreditoConfiguracaoConvenio, TipoDePermissaoEnum.Completa, true);
                var servico = _service.GetService<IServicoDeConvenioAdminCredito>();
                // Checked after the service lookup but before any use of the list.
                if (administracoesDeCreditoConvenioDto.AdministracoesDeCreditoConvenios == null || !administracoesDeCreditoConvenioDto.AdministracoesDeCreditoConvenios.Any())
                    throw new Exception("Nenhum convênio encontrado para editar!");
                var convenio = servico?.ObterPor(administracoesDeCreditoConvenioDto.AdministracoesDeCreditoConvenios.FirstOrDefault()!.Codigo);
                var dadosApi = ObterDadosApi(convenio);
                // The stored version and environment decide which API fields and URIs the edit
                // form shows.
                var apiConvenioDto = ObterApiConvenioDto(convenio.VersaoApi, convenio.TipoAmbienteApi, convenio.EntidadeEnum);
                return Ok(new
                {
                    Convenio = convenio,
                    DadosDaApi = apiConvenioDto,
                    DadosApi = dadosApi
                });
            }
            catch (Exception e)
            {
                return Conflict(new { Message = e.Message });
            }
        }
        
        /// <summary>
        /// Passes the posted DTO item straight to Remover without loading the stored record first,
        /// so the service receives whatever fields the client sent.
        /// </summary>
        [Route("removerConvenio")]
        [HttpPost]
        public IActionResult RemoverConvenio([FromBody] AdministracoesDeCreditoConvenioDto administracoesDeCreditoConvenioDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.AdminCreditoConfiguracaoConvenio, TipoDePermissaoEnum.Completa, true);
                var servico = _service.GetService<IServicoDeConvenioAdminCredito>();
                if (administracoesDeCreditoConvenioDto.AdministracoesDeCreditoConvenios == null || !administracoesDeCreditoConvenioDto.AdministracoesDeCreditoConvenios.Any())
                    throw new Exception("Nenhum convênio encontrado para remover!");
                servico?.Remover(administracoesDeCreditoConvenioDto.AdministracoesDeCreditoConvenios.FirstOrDefault()!);
                return Ok(new { Message = "Convênio removido com sucesso" });
            }
            catch (Exception e)
            {
                return Conflict(new { Message = e.Message });
            }
        }
        
        /// <summary>
        /// GetRequiredService makes a missing layout service throw here, which the calling action
        /// turns into a 409.
        /// </summary>
        private List<ConvenioAdminCreditoLayout> ObterLayoutDaEntidade(EntidadeAdminEnum entidade)
        {
            var servicoAdminCredito = _service.GetRequiredService<IServicoAdminCreditoLayout>();
            var layout = servicoAdminCredito.ObterPorEntidade(entidade);
            return layout;
        }

        /// <summary>
        /// Returns only the API field settings for the version, environment and entity on the first
        /// posted item. The client can call it whenever those inputs change, without saving.
        /// </summary>
        [Route("carregarApiSelecionada")]
        [HttpPost]
        public IActionResult CarregarApiSelecionada([FromBody] AdministracoesDeCreditoConvenioDto administracoesDeCreditoConvenioDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.AdminCreditoConfiguracaoConvenio, TipoDePermissaoEnum.Completa, true);
                var convenio = administracoesDeCreditoConvenioDto.AdministracoesDeCreditoConvenios!.FirstOrDefault()!;
                var apiConvenioDto = ObterApiConvenioDto(convenio.VersaoApi, convenio.TipoAmbienteApi, convenio.EntidadeEnum);
                return Ok(apiConvenioDto);
            }
            catch (Exception e)
            {
                return Conflict(new { Message = e.Message });
            }
        }
        
        /// <summary>
        /// Sends the posted branch list together with the selected agreement to the service's
        /// ObterPor overload, and returns the service's result as is. With no service registered
        /// the body is null.
        /// </summary>
        [Route("importarFiliais")]
        [HttpPost]
        public IActionResult ImportarFiliais([FromBody] AdministracoesDeCreditoConvenioDto administracoesDeCreditoConvenioDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.AdminCreditoConfiguracaoConvenio, TipoDePermissaoEnum.Completa, true);
                var servico = _service.GetService<IServicoDeConvenioAdminCredito>();
                var administracoesCreditoConvenioSelecionado = administracoesDeCreditoConvenioDto.AdministracoesDeCreditoConvenios.FirstOrDefault()!;
                var filiais = administracoesCreditoConvenioSelecionado.FiliaisDoConvenio;
                filiais = servico?.ObterPor(administracoesDeCreditoConvenioDto.Filiais!, administracoesCreditoConvenioSelecionado);
                return Ok(filiais);
            }
            catch (Exception e)
            {
                return Conflict(new { Message = e.Message });
            }
        }
        
        /// <summary>
        /// ObterTodas is called with null, and only branches flagged Ativa are kept.
        /// </summary>
        [Route("obterFiliais")]
        [HttpGet]
        public IActionResult ObterFiliais()
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.AdminCreditoConfiguracaoConvenio, TipoDePermissaoEnum.Completa, true);
                var servico = _service.GetService<ITodasAsFiliais>();
                // A missing ITodasAsFiliais service makes servico null, and calling ObterTodas on
                // it throws, giving a 409.
                var filiais = servico.ObterTodas(null).Where(f => f.Ativa).ToList();
                return Ok(new
                {
                    Filiais = filiais
                });
            }
            catch (Exception e)
            {
                return Conflict(new { Message = e.Message });
            }
        }
        
        /// <summary>
        /// The score service's reply is put into Message whether the test succeeded or not. Only an
        /// exception yields a 409.
        /// </summary>
        [Route("testarComunicacao")]
        [HttpPost]
        public IActionResult TestarComunicacao([FromBody] AdministracoesDeCreditoConvenioDto administracoesDeCreditoConvenioDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.AdminCreditoConfiguracaoConvenio, TipoDePermissaoEnum.Completa, true);
                var servicoScore = _service.GetRequiredService<IServicoAdministracaoCreditoScore>();
                var convenio = administracoesDeCreditoConvenioDto.AdministracoesDeCreditoConvenios.FirstOrDefault()!;
                var response = servicoScore.TestarComunicacao(convenio);
                return Ok(new { Message = response });
            }
            catch (Exception e)
            {
                return Conflict(new { Message = e.Message });
            }
        }
        
        /// <summary>
        /// Asks the agreement service to create its user fields. The posted body plays no part in
        /// what gets created.
        /// </summary>
        [Route("criarCampos")]
        [HttpPost]
        public IActionResult CriarCampos([FromBody] AdministracoesDeCreditoConvenioDto administracoesDeCreditoConvenioDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.AdminCreditoConfiguracaoConvenio, TipoDePermissaoEnum.Completa, true);
                var servico = _service.GetRequiredService<IServicoDeConvenioAdminCredito>();
                servico.CriacaoCamposDeUsuario();
                return Ok(new { Message = "Campos criados com sucesso!" });
            }
            catch (Exception e)
            {
                return Conflict(new { Message = e.Message });
            }
        }
        #endregion

        #region Métodos privados

        /// <summary>
        /// A version of null, "" or "0" returns an empty ApiDto. "0" is the code of the "Não
        /// Informado" placeholder that ObterDadosApi puts at the top of the version list. For any
        /// other version, the API definition comes from the layout service for that entity and
        /// version.
        /// </summary>
        private ApiDto ObterApiConvenioDto(string versaoApi, int tipoAmbienteApi, EntidadeAdminEnum entidadeAdminEnum)
        {
            if (string.IsNullOrEmpty(versaoApi) || versaoApi == "0") return new ApiDto();
            var servico = _service.GetRequiredService<IServicoAdminCreditoLayout>();
            var api = servico.ObterApiPor(entidadeAdminEnum, versaoApi);
            // The environment is compared as an int. If tipoAmbienteApi equals
            // (int)EnumTipoAmbienteProcessoApi.Teste, UriToken and UriRegistro are taken from the
            // test fields, and any other value selects the production fields.
            var ambienteTeste = tipoAmbienteApi == (int)EnumTipoAmbienteProcessoApi.Teste;
            var apiConvenioDto = new ApiDto()
            {
                HabilitaChaveAutenticacao1 = api.HabilitaChaveAutenticacao1,
                LabelChaveAutenticacao1 = api.LabelChaveAutenticacao1,
                ChaveAutenticacao1EhSenha = api.ChaveAutenticacao1EhSenha,
                HabilitaChaveAutenticacao2 = api.HabilitaChaveAutenticacao2,
                LabelChaveAutenticacao2 = api.LabelChaveAutenticacao2,
                ChaveAutenticacao2EhSenha = api.ChaveAutenticacao2EhSenha,
                HabilitaChaveAutenticacao3 = api.HabilitaChaveAutenticacao3,
                LabelChaveAutenticacao3 = api.LabelChaveAutenticacao3,
                ChaveAutenticacao3EhSenha = api.ChaveAutenticacao3EhSenha,
                ExibirUriRegistro = api.ExibirUriRegistro,
                ExibirUriToken = api.ExibirUriToken,
                LabelToken = api.LabelToken,
                ExibirToken = api.ExibirToken,
                ExibirGravarValidadeToken = api.ExibirGravarValidadeToken,
                HabilitaCertificado = api.HabilitaCertificado,
                LabelCertificado = api.LabelCertificado,
                UriToken = ambienteTeste ? api.UriTokenTeste : api.UriToken,
                UriRegistro = ambienteTeste ? api.UriRegistroTeste : api.UriRegistro,
                HabilitaTipoDeRelatorio = api.HabilitaTipoDeRelatorio
            };
            return apiConvenioDto;
        }

        /// <summary>
        /// With filial &gt; 0 this picks the first company record that matches both the logged-in
        /// database and that branch code. With 0, the default, it picks the first record for the
        /// database. It yields null if nothing matches.
        /// </summary>
        private EmpresaLocal ObterEmpresaLocalSelecionada(int filial = 0)
        {
            var empresaLocalLogada = _service.GetRequiredService<IEmpresaLocalLogada>();
            var empresaLocalServico = _service.GetRequiredService<IServicoDeEmpresaLocal>();
            var empresaLocal = empresaLocalServico.ObterPor(empresaLocalLogada.BancoDeDados);
            var empresaDefault = filial > 0
                ? empresaLocal.FirstOrDefault(e =>
                    e.BancoDeDados == empresaLocalLogada.BancoDeDados && e.CodigoDaFilial == filial)
                : empresaLocal.FirstOrDefault(e =>
                    e.BancoDeDados == empresaLocalLogada.BancoDeDados);
            return empresaDefault;
        }

        private object ObterDadosApi(ConvenioAdminCredito convenio)
        {
            var servicoRegistroOnline = _service.GetRequiredService<IServicoApiDeRegistroDeBoletoOnline>();
            var servicoEmpresaLocal = _service.GetRequiredService<IServicoDeEmpresaLocal>();
            var listaDeEnumeradores = _service.GetService<ITodosOsEnumeradores>();
            var servicoDeWebHook = _service.GetRequiredService<IServicoWebHook>();
            var servicoDeAdminCredito = _service.GetService<IServicoAdminCreditoLayout>();
            // The agreement's EmpresaId is used as the branch code, so an EmpresaId of 0 falls
            // back to the first company of the logged-in database.
            var empresaDefault = ObterEmpresaLocalSelecionada(convenio.EmpresaId);
            var versoesApi = servicoDeAdminCredito?.ObterApisPor(convenio.EntidadeEnum);

            // The null-forgiving operator hides a possible null. If the layout service is missing,
            // this Select throws, giving a 409.
            var versaoApi = versoesApi!.Select(x => new DadosParaCombo()
            {
                Codigo = x.CodigoApi.ToString(),
                Descricao = x.DescricaoApi
            }).ToList();
            // The placeholder is inserted at index 0 so it is the first option, and its code "0"
            // is what ObterApiConvenioDto treats as "no version".
            versaoApi.Insert(0, new DadosParaCombo() { Codigo = "0", Descricao = "Não Informado" });
            // Environment options get no placeholder, so the client always has a real environment
            // to choose.
            var tipoAmbiente = listaDeEnumeradores?.ObterTodos<EnumTipoAmbienteProcessoApi>();
            var tipoAmbienteApi = tipoAmbiente!.Select(x => new DadosParaCombo()
            {
                Codigo = x.ID.To<int>().ToString(),
                Descricao = x.Description
            }).ToList();
            // Certificates come from the company record chosen above, so they depend on the
            // agreement's EmpresaId.
            var certificados = servicoEmpresaLocal.ObterCertificadosPor(empresaDefault);
            var certificadoApi = certificados.Select(x => new DadosParaCombo()
            {
                Codigo = x.Codigo.ToString(),
                Descricao = x.Descricao
            }).ToList();
            certificadoApi.Insert(0, new DadosParaCombo() { Codigo = "0", Descricao = "Não Informado" });
            
            // Webhook versions are looked up by the convenio code as text and only for the Cobranca
            // type. A new convenio therefore gets just the placeholder if none exist under its
            // code.
            var versoesWebHook = servicoDeWebHook.ObterTodosPor(convenio.Codigo.ToString(), TipoWebHookEnum.Cobranca);
            
            var versaoWebHook = versoesWebHook.Select(x => new DadosParaCombo()
            {
                Codigo = x.CodigoApi.ToString(),
                Descricao = x.DescricaoApi
            }).ToList();
            // The webhook list gets the same "0" placeholder, so an agreement with no stored
            // webhook versions still has one option.
            versaoWebHook.Insert(0, new DadosParaCombo() { Codigo = "0", Descricao = "Não Informado" });

            // Report types, like environments, are listed without a placeholder.
            var tipoRelatorio = listaDeEnumeradores?.ObterTodos<TipoRelatorioEnum>();
            var tipoRelatorioApi = tipoRelatorio!.Select(x => new DadosParaCombo()
            {
                Codigo = x.ID.To<int>().ToString(),
                Descricao = x.Description
            }).ToList();
            
            // The five lists travel together in one filter DTO, which the actions return as an
            // untyped object.
            var dadosApi = new AdministracoesDeCreditoConvenioFiltroDto()
            {
                VersaoApi = versaoApi,
                TipoAmbienteApi = tipoAmbienteApi,
                CertificadoApi = certificadoApi,
                VersaoWebHook = versaoWebHook,
                TipoRelatorio = tipoRelatorioApi
            };
            return dadosApi;
        }

        /// <summary>
        /// Each enum member becomes a pair: its ID as an int turned into a string, and its
        /// Description. A null enumerator returns null instead of throwing.
        /// </summary>
        private IEnumerable<object>? ObterIdentificadorDoDocumento(ITodosOsEnumeradores todosOsEnumeradores)
        {
            return todosOsEnumeradores?.ObterTodos<IdentificadorDoDocumentoEnum>().Select(x => new DadosParaCombo()
            {
                Codigo = x.ID.To<int>().ToString(),
                Descricao = x.Description
            }).ToList();
        }

        /// <summary>
        /// Same conversion for the credit entity enum. Its codes are what the client posts back as
        /// EntidadeEnum.
        /// </summary>
        private IEnumerable<object>? ObterTiposEntidade(ITodosOsEnumeradores todosOsEnumeradores)
        {
            return todosOsEnumeradores?.ObterTodos<EntidadeAdminEnum>().Select(x => new DadosParaCombo()
            {
                Codigo = x.ID.To<int>().ToString(),
                Descricao = x.Description
            }).ToList();
        }

        /// <summary>
        /// Same conversion for the remittance periodicity enum.
        /// </summary>
        private IEnumerable<object>? ObterTiposPeriodo(ITodosOsEnumeradores todosOsEnumeradores)
        {
            return todosOsEnumeradores?.ObterTodos<PeriodicidadeRemessaEnum>().Select(x => new DadosParaCombo()
            {
                Codigo = x.ID.To<int>().ToString(),
                Descricao = x.Description
            }).ToList();
        }

        /// <summary>
        /// Adds a Serie 0 "Não Informado" entry at the front of the customer series before
        /// converting, so "0" means no series, as in the other lists.
        /// </summary>
        private IEnumerable<object>? ObterSerieDoCliente()
        {
            var servico = _service.GetRequiredService<ITodasAsSerieDoParceiroDeNegocio>();
            var listaSerie = servico?.ObterTodosDosClientes();
            listaSerie?.Insert(0, new SerieDoParceiroDeNegocio() { Serie = 0, Descricao = "Não Informado"});
            // Each Serie value is converted to int and then to text, so the placeholder's code
            // comes out as "0".
            return listaSerie?.Select(x => new DadosParaCombo()
            {
                Codigo = x.Serie.To<int>().ToString(),
                Descricao = x.Descricao
            }).ToList();
        }
        #endregion
    }
}
