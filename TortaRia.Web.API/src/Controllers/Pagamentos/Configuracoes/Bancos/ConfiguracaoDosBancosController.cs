/*
 * ASP.NET Core API controller for configuring payment banks. It lists configured banks, loads a
 * bank's DOC/TED purposes and return occurrences, saves one configuration, and builds dropdown
 * data for the bank screens. Every action resolves its collaborators per call from the injected
 * IServiceProvider and, except ObterDadosAuxiliares, first calls TemPermisssao for full access to
 * PagamentoConfigBanco. Any exception is caught and answered as 409 Conflict with the exception
 * message in MensagemErro. Actions taking ConfiguracaoDeBancoDto act only on the first entry of
 * its ConfiguracaoDeBancos list.
 */
using TortaRia.Web.API.Models;
using TortaRia.Web.API.ViewModels.Auxiliares;
using TortaRia.Web.API.ViewModels.Bancos;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.TipoDePagamentoBanco;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.OData.Results;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TortaRia.Web.API.Controllers.Pagamentos.Configuracoes.Bancos
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class ConfiguracaoDosBancosController : TortaRia.Web.API.Controllers.Apps.AppController
    {
        /// <summary>
        /// Container every action pulls its services from with GetService; an unregistered service
        /// comes back null, and the next member call throws NullReferenceException, which the
        /// action's catch turns into a Conflict.
        /// </summary>
        private readonly IServiceProvider _service;
        /// <summary>
        /// Reassigned at the start of each permission-checked action instead of in the constructor,
        /// so each action checks with whatever IPermissao the container supplies at call time.
        /// </summary>
        private IPermissao _permissao;

        public ConfiguracaoDosBancosController(IServiceProvider service)
        {
            _service = service;
        }

        [Route("obterPorFiltro")]
        [HttpPost]
        public IActionResult ObterPorFiltro([FromBody] string banco)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.PagamentoConfigBanco, TipoDePermissaoEnum.Completa, true);

                var servico = _service.GetService<ServicoDeConfiguracaoDosBancos>();
                var configurados = true;
                // A null or empty filter returns every configured bank; any other value is looked
                // up alone and wrapped in a one-item list, so both paths return the same List
                // shape, e.g. "" -> ObterConfigurados(true), "X" -> [ObterPor("X", true)].
                var configuracaoDosBancos = string.IsNullOrEmpty(banco) ? servico.ObterConfigurados(configurados) : new List<ConfiguracaoDeBanco> { servico.ObterPor(banco, configurados) };
                return Ok(new TodasMensagensRetorno<List<ConfiguracaoDeBanco>>(configuracaoDosBancos));
            }
            catch (Exception ex)
            {
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }

        [Route("carregarFinalidadesDoBanco")]
        [HttpPost]
        public IActionResult CarregarFinalidadesDoBanco([FromBody] ConfiguracaoDeBancoDto configuracaoDeBancoDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.PagamentoConfigBanco, TipoDePermissaoEnum.Completa, true);

                // Guard for a null or empty list; the thrown message reaches the client through
                // the catch below as a 409. A null DTO body fails here too, with the runtime's
                // null-reference message instead.
                if (configuracaoDeBancoDto.ConfiguracaoDeBancos == null || !configuracaoDeBancoDto.ConfiguracaoDeBancos.Any()) throw new Exception("Nenhum Banco encontrado");

                var servico = _service.GetService<ServicoDeConfiguracaoDosBancos>();
                // Only the first bank is used and any further entries are ignored; the Any check
                // above guarantees an element exists.
                var banco = configuracaoDeBancoDto.ConfiguracaoDeBancos.FirstOrDefault();
                var finalidadesDoBanco = servico.ObterFinalidesDoBanco(banco.CodigoDoBanco);
                return Ok(new TodasMensagensRetorno<List<FinalidadeDocOuTed>>(finalidadesDoBanco));
            }
            catch (Exception ex)
            {
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }

        [Route("carregarOcorrenciasDoBanco")]
        [HttpPost]
        public IActionResult CarregarOcorrenciasDoBanco([FromBody] ConfiguracaoDeBancoDto configuracaoDeBancoDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.PagamentoConfigBanco, TipoDePermissaoEnum.Completa, true);

                if (configuracaoDeBancoDto.ConfiguracaoDeBancos == null || !configuracaoDeBancoDto.ConfiguracaoDeBancos.Any()) throw new Exception("Nenhum Banco encontrado");

                var servico = _service.GetService<ServicoDeConfiguracaoDosBancos>();
                var banco = configuracaoDeBancoDto.ConfiguracaoDeBancos.FirstOrDefault();
                // Same flow as CarregarFinalidadesDoBanco, but asks the service for the bank's
                // return occurrences instead of its purposes.
                var ocorrenciasDoBanco = servico.ObterOcorrenciasDoBanco(banco.CodigoDoBanco);
                return Ok(new TodasMensagensRetorno<List<OcorrenciaDeRetorno>>(ocorrenciasDoBanco));
            }
            catch (Exception ex)
            {
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }

        [Route("salvar")]
        [HttpPost]
        public IActionResult Salvar([FromBody] ConfiguracaoDeBancoDto configuracaoDeBancoDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.PagamentoConfigBanco, TipoDePermissaoEnum.Completa, true);

                if (configuracaoDeBancoDto.ConfiguracaoDeBancos == null || !configuracaoDeBancoDto.ConfiguracaoDeBancos.Any()) throw new Exception("Nenhum Banco encontrado para salvar");

                var servico = _service.GetService<ServicoDeConfiguracaoDosBancos>();
                var banco = configuracaoDeBancoDto.ConfiguracaoDeBancos.FirstOrDefault();
                // The flag is set on the incoming object before it goes to the service, which
                // receives it as a one-item list.
                banco.FoiEditado = true;
                servico.Salvar(new List<ConfiguracaoDeBanco> { banco });
                // The success text travels in the same MensagemErro wrapper used for failures, so
                // clients tell the outcomes apart by the 200 versus 409 status.
                return Ok(new MensagemErro<string>("Configuração salva com sucesso!"));
            }
            catch (Exception ex)
            {
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }

        [Route("obterBancosDisponiveis")]
        [HttpGet]
        public IActionResult ObterBancosDisponiveis()
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.PagamentoConfigBanco, TipoDePermissaoEnum.Completa, true);

                var servicoDeConfiguracaoDosBancos = _service.GetService<ServicoDeConfiguracaoDosBancos>();
                var servicoDoContrato = _service.GetService<IServicoDoContrato>();
                var bancosDados = _service.GetService<ITodosOsBancos>();
                // Codes returned by ObterConfigurados with the flag false are treated as already
                // configured and removed from the offer below.
                var bancosJaConfigurados = servicoDeConfiguracaoDosBancos.ObterConfigurados(configurados: false).Select(x => x.CodigoDoBanco);
                // Banks with layouts in the contract minus those already configured, e.g. contract
                // banks A, B, C with B configured yields A, C.
                var bancosQuePodeConfigurar = servicoDoContrato.ObterBancosComLayouties().Where(x => !bancosJaConfigurados.Contains(x.Codigo)).Select(x => x.Codigo).ToList();
                var bancos = bancosDados.ObterPor(bancosQuePodeConfigurar)
                                        .Select(x => new DadosParaCombo { Codigo = x.Codigo, Descricao = x.Nome }).ToList();
                // The "0" placeholder is always at index 0, even when no bank remains to
                // configure.
                bancos.Insert(0, new DadosParaCombo { Codigo = "0", Descricao = "Não Informado" });
                return Ok(new TodasMensagensRetorno<List<DadosParaCombo>>(bancos));
            }
            catch (Exception ex)
            {
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }

        [Route("obterDadosAuxiliaresDoBanco")]
        [HttpPost]
        public IActionResult ObterDadosAuxiliaresBanco([FromBody] ConfiguracaoDeBancoDto configuracaoDeBancoDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.PagamentoConfigBanco, TipoDePermissaoEnum.Completa, true);

                // The null-conditional plus the null check cover a null list, an empty list and a
                // null first entry with one message.
                var banco = configuracaoDeBancoDto.ConfiguracaoDeBancos?.FirstOrDefault();
                if (banco is null) throw new Exception("Por favor selecione um banco");

                var configuracaoDosBancos = ObterDadosAuxiliaresDoBanco(banco);
                // Returns the dropdown data together with the bank object itself, which the helper
                // may have filled with purposes and occurrences.
                return Ok(new RetornoDadosViewModel<ConfiguracaoDosBancosFiltroDto, ConfiguracaoDeBanco>(configuracaoDosBancos, banco));
            }
            catch (Exception ex)
            {
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }

        /// <summary>
        /// Builds the per-bank dropdowns and also mutates the given configuration: Finalidades and
        /// Ocorrencias are loaded only when null, so lists already sent by the client are kept as
        /// they are.
        /// </summary>
        private ConfiguracaoDosBancosFiltroDto ObterDadosAuxiliaresDoBanco(ConfiguracaoDeBanco configuracaoDeBanco)
        {
            var servicoDoContrato = _service.GetService<IServicoDoContrato>();
            var todasAsLinhasEFinalidades = _service.GetService<ITodasAsFinalidadesDeTedOuDoc>();
            var todasAsOcorrencias = _service.GetService<ITodasAsOcorrenciasDeRetorno>();
            var todasAsLinhas = _service.GetService<ITodosOsBancos>();

            // Layout types are passed to the contract service as ints; only these two generic
            // layout kinds are requested for the bank.
            var layouties = new List<int>() { EnumTipoLayoutGenerico.LayoutCobrancaRemessaERetorno.To<int>(), EnumTipoLayoutGenerico.LayoutRemessaERetorno.To<int>() };
            var todosOsLayoutes = servicoDoContrato.ObterLayouties(layouties, configuracaoDeBanco.CodigoDoBanco);
            // Each layout's key becomes the combo code and its value the label.
            var layoutEdicao = todosOsLayoutes.Select(x => new DadosParaCombo { Codigo = x.Key.ToString(), Descricao = x.Value }).ToList();
            // If the repository returns null, an empty list is stored instead, so the Select on
            // the next line never runs on null.
            configuracaoDeBanco.Finalidades ??= todasAsLinhasEFinalidades.ObterPor(configuracaoDeBanco.CodigoDoBanco) ?? new List<FinalidadeDocOuTed>() { };
            var todosAsFinalidades = configuracaoDeBanco.Finalidades.Select(x => new DadosParaCombo { Codigo = x.Codigo, Descricao = x.Descricao }).ToList();
            // Occurrences are not copied into the DTO; they reach the client only through the bank
            // object returned by the caller.
            configuracaoDeBanco.Ocorrencias ??= todasAsOcorrencias.ObterPor(configuracaoDeBanco.CodigoDoBanco) ?? new List<OcorrenciaDeRetorno>() { };
            // Looks up just this bank's code, so Bancos holds at most the matching bank entries,
            // or is empty when the code is unknown.
            var bancos = todasAsLinhas.ObterPor(new List<string>() { configuracaoDeBanco.CodigoDoBanco });
            var todosAsContaBancarias = bancos.Select(x => new DadosParaCombo { Codigo = x.Codigo, Descricao = x.Nome }).ToList();
            var configuracaoDosBancosFiltroDto = new ConfiguracaoDosBancosFiltroDto
            {
                Finalidades = todosAsFinalidades,
                Layouts = layoutEdicao,
                Bancos = todosAsContaBancarias
            };
            return configuracaoDosBancosFiltroDto;
        }

        [Route("obterDadosAuxiliares")]
        [HttpGet]
        public IActionResult ObterDadosAuxiliares()
        {
            try
            {
                // This action does not call TemPermisssao before building its data.
                var configuracaoDosBancosFiltroDto = ObterDadosAuxiliaresFiltro();
                return Ok(new TodasMensagensRetorno<ConfiguracaoDosBancosFiltroDto>(configuracaoDosBancosFiltroDto));
            }
            catch (Exception ex)
            {
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }

        /// <summary>
        /// Builds the general filter-screen dropdowns from four repositories, turning each item
        /// into a code/description pair with string codes.
        /// </summary>
        private ConfiguracaoDosBancosFiltroDto ObterDadosAuxiliaresFiltro()
        {
            var servicoDosBancos = _service.GetService<ITodosOsBancos>();
            var servicoDoTipoDePagamentoBanco = _service.GetService<ITodosOsTipoDePagamentoBanco>();
            var servicoDoSituacaoDoBoleto = _service.GetService<ITodasAsSituacoesDoBoleto>();
            var servicoDasMultiplasOcorrencias = _service.GetService<ITodosOsTiposMultiplasOcorrencias>();

            var dadosBancos = servicoDosBancos.ObterTodos();
            var bancos = dadosBancos.Select(x => new DadosParaCombo { Codigo = x.Codigo.ToString(), Descricao = x.Nome }).ToList();
            // Payment type with code 4 is dropped from the list before mapping.
            var dadosTipoDePagamentoBanco = servicoDoTipoDePagamentoBanco.ObterTodos().Where(p => p.Codigo != 4);
            var tipoDePagamentoBanco = dadosTipoDePagamentoBanco.Select(x => new DadosParaCombo { Codigo = x.Codigo.ToString(), Descricao = x.Descricao }).ToList();
            // Only payment type and boleto situation get a "0" "Não Informado" first entry; Bancos
            // and TiposMultiplasOcorrencias have no placeholder.
            tipoDePagamentoBanco.Insert(0, new DadosParaCombo { Codigo = "0", Descricao = "Não Informado" });
            var dadosSituacaoDoBoleto = servicoDoSituacaoDoBoleto.ObterTodos();
            var situacaoDoBoleto = dadosSituacaoDoBoleto.Select(x => new DadosParaCombo { Codigo = x.Key.ToString(), Descricao = x.Value }).ToList();
            situacaoDoBoleto.Insert(0, new DadosParaCombo { Codigo = "0", Descricao = "Não Informado" });
            // The multiple-occurrence entry with key 3 is excluded; keys and values become combo
            // codes and labels.
            var dadosTiposMultiplaOcorrencias = servicoDasMultiplasOcorrencias.ObterTodos().Where(c => c.Key != 3).ToList();
            var tiposMultiplaOcorrencias = dadosTiposMultiplaOcorrencias.Select(x => new DadosParaCombo { Codigo = x.Key.ToString(), Descricao = x.Value }).ToList();

            var configuracaoDosBancosFiltroDto = new ConfiguracaoDosBancosFiltroDto
            {
                Bancos = bancos,
                TipoDePagamento = tipoDePagamentoBanco,
                SituacaoDoBoleto = situacaoDoBoleto,
                TiposMultiplasOcorrencias = tiposMultiplaOcorrencias
            };

            return configuracaoDosBancosFiltroDto;
        }
    }
}
