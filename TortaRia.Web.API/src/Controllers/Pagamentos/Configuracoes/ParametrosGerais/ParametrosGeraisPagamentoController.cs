/*
 * Serves the screen for general payment parameters as a web API. It loads the stored Parametro
 * along with option lists built from enum descriptions, and it saves posted parameters, decoding
 * an optional base64 upload into EmailAuth2Json first. It can also save and then send a test
 * email, preview a subject template against a sample receipt, and list the fields a custom email
 * can use. Each action resolves its services per call from IServiceProvider, and most of them call
 * IPermissao.TemPermisssao first. Every action catches exceptions and returns 409 Conflict with
 * the exception message.
 */
using TortaRia.Web.API.Models;
using TortaRia.Web.API.ViewModels;
using TortaRia.Web.API.ViewModels.ParametrosGeraisPagamento;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Emails;
using MeldeVel.Dominio.Pagamentos.Comprovante;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Infra.BancoDeDados.Linq2Db;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Pagamentos.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using TortaRia.Web.API.ViewModels.Auxiliares;
using MeldeVel.Dominio.Pagamentos.Administracoes;

namespace TortaRia.Web.API.Controllers.Pagamentos.Configuracoes.ParametrosGerais
{
    /// <summary>
    /// Every action is routed under "api/ParametrosGeraisPagamento" and needs an authenticated
    /// user; with [ApiController], the DTO parameters of the POST actions are bound from the JSON
    /// body.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class ParametrosGeraisPagamentoController : Controller
    {
        /// <summary>
        /// Services are looked up lazily through this provider; GetService returns null for an
        /// unregistered service, and the null-conditional calls below then skip the call.
        /// </summary>
        readonly IServiceProvider _service;
        /// <summary>
        /// Each action that uses this field assigns it before use, so no value carries from one
        /// action to the next.
        /// </summary>
        IPermissao _permissao;

        public ParametrosGeraisPagamentoController(IServiceProvider service)
        {
            _service = service;
        }

        [Route("obterDadosAuxiliares")]
        [HttpGet]
        public IActionResult ObterDadosAuxiliares()
        {
            try
            {
                var servico = _service.GetService<IServicoDeParametro>();
                // If IServicoDeParametro is not registered, modelo stays null and the response
                // carries no stored parameters.
                var modelo = servico?.Obter();

                var enumeradores = _service.GetService<ITodosOsEnumeradores>();
                var tiporJuros = enumeradores?.ObterTodos<ParcelaTipoDeJurosEnum>();
                var validarCampoMoeda = enumeradores?.ObterTodos<ConsiderarValorMoedaDocumentoEnum>();
                // NaoConfigurado is left out so it is not offered as a choice in the
                // list.
                var tipoTransferencia = enumeradores?.ObterTodos<TipoTransferenciaPadraoEnum>()
                    .Where(c => c.ID != TipoTransferenciaPadraoEnum.NaoConfigurado);

                var tipoEnvioEmail = enumeradores?.ObterTodos<TipoEnvioEmailEnum>();

                // Each combo entry uses the enum's integer value as text for Codigo and its
                // description for Descricao; a member with value 2 becomes Codigo "2".
                var viewModel = new ParametrosGeraisPagamentoDto
                {
                    JurosPadrao = tiporJuros.Select(x => new DadosParaCombo { Codigo = x.ID.To<int>().ToString(), Descricao = x.Description }).ToList(),
                    ConsiderarMoeda = validarCampoMoeda.Select(x => new DadosParaCombo { Codigo = x.ID.To<int>().ToString(), Descricao = x.Description }).ToList(),
                    TipoTransferencia = tipoTransferencia.Select(x => new DadosParaCombo { Codigo = x.ID.To<int>().ToString(), Descricao = x.Description }).ToList(),
                    EmailTipoEnvio = tipoEnvioEmail.Select(x => new DadosParaCombo { Codigo = x.ID.To<int>().ToString(), Descricao = x.Description }).ToList()
                };

                // Returns the option lists together with the stored Parametro, so the client can
                // fill both the dropdowns and the current values from one call.
                return Ok(new RetornoDadosViewModel<ParametrosGeraisPagamentoDto, Parametro>(viewModel, modelo));
            }
            catch (Exception erro)
            {
                // Any failure, including one from the services, reaches the client as 409 with
                // only the exception message.
                return Conflict(new MensagemErro<string>(erro.Message));
            }
        }

        [Route("enviarEmailTeste")]
        [HttpPost()]
        
        public IActionResult EnviarEmailTeste(ParametrosGeraisPagamentoDto parametrosGeraisPagamentoDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.RemSaveFile, TipoDePermissaoEnum.Completa, true);

                var comprovanteService = _service.GetService< IServicoComprovanteDePagamento>();
                var servico = _service.GetService<IServicoDeParametro>();
                servico?.Salvar(parametrosGeraisPagamentoDto.Parametro); // Esse comando abaixo, depende dos dados do servico.Salvar
                
                // Sending a test therefore also persists whatever parameters were posted, even if
                // the user never clicks save.
                comprovanteService?.EnviarEmailComprovanteTeste();

                return Ok(new MensagemErro<string>("E-mail enviado com sucesso!"));
            }
            catch (Exception erro)
            {
                return Conflict(new MensagemErro<string>(erro.Message));
            }
        }

        [Route("exibirPreviaDoAssunto")]
        [HttpPost()]
        public IActionResult ExibirPreviaDoAssunto(ParametrosGeraisPagamentoDto parametrosGeraisPagamentoDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.RemSaveFile, TipoDePermissaoEnum.Completa, true);

                var comprovanteService = _service.GetService<IServicoComprovanteDePagamento>();
                
                // The subject is rendered from a sample receipt supplied by the service, not from
                // real payment data.
                var comprovanteExemplo =  comprovanteService?.ObterComprovanteParaTeste(); 

                // The template is taken from the posted DTO rather than the stored parameters, so
                // the preview reflects unsaved edits.
                var assunto = parametrosGeraisPagamentoDto.Parametro.EmailAssuntoCustomizadoTemplate;

                var assuntoParaExibir =
                    comprovanteService?.ObterAssunto(comprovanteExemplo?.ComprovantePagamento, template: assunto,
                        true);
                
                return Ok(new TodasMensagensRetorno<string>(assuntoParaExibir));
            }
            catch (Exception erro)
            {
                return Conflict(new MensagemErro<string>(erro.Message));
            }
        }

        [Route("salvarParametrosPagamento")]
        [HttpPost()]
        public IActionResult SalvarParametrosPagamento(ParametrosGeraisPagamentoDto parametrosGeraisPagamentoDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.RemSaveFile, TipoDePermissaoEnum.Completa, true);

                var servico = _service.GetService<IServicoDeParametro>();

                // ConteudoArquivo is expected as a data URL, and the text after its first comma is
                // the base64 payload: "data:application/json;base64,eyJ9" yields "eyJ9". Input
                // without a comma throws IndexOutOfRangeException and bad base64 throws
                // FormatException; both end up as Conflict.
                if (!string.IsNullOrEmpty(parametrosGeraisPagamentoDto.ConteudoArquivo))
                {
                    var conteudoBase64 = parametrosGeraisPagamentoDto.ConteudoArquivo.Split(",")[1];

                    var arquivoArmazenado = Convert.FromBase64String(conteudoBase64);

                    // When no file is sent, EmailAuth2Json keeps whatever value the posted
                    // Parametro already carries.
                    parametrosGeraisPagamentoDto.Parametro.EmailAuth2Json = arquivoArmazenado;
                }

                servico?.Salvar(parametrosGeraisPagamentoDto.Parametro);

                return Ok(new MensagemErro<string>("Parâmetros salvos com sucesso!"));
            }
            catch (Exception erro)
            {
                return Conflict(new MensagemErro<string>(erro.Message));
            }
        }

        [Route("obterListaDeCampoEmailCustomizado")]
        [HttpGet]
        public IActionResult ObterListaDeCampoEmailCustomizado()
        {
            try
            {
                var dicionarios = ObterCamposParaEmailCustomizado();

                // Each dictionary key becomes Codigo and each value's text becomes Descricao; a
                // null value gives a null Descricao.
                var listaCampos = dicionarios.Select(x => new DadosParaCombo
                {
                    Codigo = x.Key,
                    Descricao = x.Value?.ToString()
                }).ToList();

                return Ok(new TodasMensagensRetorno<List<DadosParaCombo>>(listaCampos));
            }
            catch (Exception erro)
            {
                return Conflict(new MensagemErro<string>(erro.Message));
            }
        }

        [Route("obterPropriedadeEmail/{tipoDeEnvioEmail}")]
        [HttpGet()]
        public IActionResult ObterPropriedadeEmail([FromRoute] int tipoDeEnvioEmail)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
              
                // This action checks CobrancaConfiguracaoEmpresa, unlike the other guarded
                // actions, which check RemSaveFile.
                _permissao?.TemPermisssao(Seguranca.CobrancaConfiguracaoEmpresa, TipoDePermissaoEnum.Completa, true);

                // ServicoPropriedadeEmail is created directly instead of being resolved from the
                // container.
                var servico = new ServicoPropriedadeEmail();
                // The route integer is cast to the enum without a range check, so a value with no
                // matching member reaches Obter unchanged.
                var prop = servico.Obter((TipoEnvioEmailEnum)tipoDeEnvioEmail);
                
                return Ok(new TodasMensagensRetorno<PropriedadaEmailOAuth2>(prop));
            }
            catch (Exception erro)
            {
                return Conflict(new MensagemErro<string>(erro.Message));
            }
        }

        /// <summary>
        /// Builds the placeholder fields and sample values offered for custom email templates.
        /// </summary>
        private Dictionary<string,object> ObterCamposParaEmailCustomizado()
        {
            var parcelaExemplo = new Parcela() 
            { 
                CodigoFornecedor = "00", 

                NomeFornecedor = "Nome do Parceiro",

                CodigoDaFilial = 1,

                Projeto = "Projeto1",

                NumeroNota = 1234,

                NumeroManual = 1,
            };

            Dictionary<string,object> dicionario;

            {
                var administracaoServico = _service.GetService<IServicoDePagamento>();
                dicionario = (Dictionary<string, object>)administracaoServico?.ObterCamposDaParcelaEValor(parcelaExemplo);
            }

            var servicoComprovante = _service.GetService<IServicoComprovanteDePagamento>();

            var comprovante = servicoComprovante?.ObterComprovanteParaTeste();

            // The service result is cast to Dictionary<string, object>; if the receipt service is
            // not registered, this is null, and the caller's Select then throws, which becomes
            // Conflict.
            var dicionarioCamposComprovante = (Dictionary<string, object>)servicoComprovante?.ObterCamposEValoresParaComprovante(comprovante?.ComprovantePagamento,true);

            

            // Only the receipt's fields and values are returned to the caller.
            return dicionarioCamposComprovante;
        }
    }
    
}
