/*
 * An ASP.NET Core API controller for authenticated users to list, load, save, remove and duplicate
 * renegotiation parameters per company, and to preview the texts those parameters produce. Each
 * action resolves its services on demand from the injected IServiceProvider and calls domain
 * services. Most actions first check the ParametroRenegociacao permission: read-only for queries
 * and previews, full for saving and removing. Results are wrapped in TodasMensagensRetorno. Any
 * exception, including the validation errors the actions throw themselves, becomes a 409 Conflict
 * that carries only the exception message. The POST actions that take a RenegociacaoParametroDto
 * use only the first entry of its RenegociacoesParametro list.
 */
using TortaRia.Web.API.Models;
using TortaRia.Web.API.Controllers.Apps;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Parametros;
using MeldeVel.Dominio.Sbo.CondicoesDePagamento;
using MeldeVel.Dominio.Sbo.SequenciaDocumento;
using MeldeVel.Dominio.Sbo.Utilizacoes;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.Tipos.Extensoes;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using TortaRia.Web.API.ViewModels.Renegociacoes.RenegociacoesParametro;
using TortaRia.Web.API.ViewModels.Auxiliares;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Sbo.Impostos;
using RenegociacaoParametroDto = TortaRia.Web.API.ViewModels.Renegociacoes.RenegociacoesParametro.RenegociacaoParametroDto;
using RenegociacaoParametroFiltroDto = TortaRia.Web.API.ViewModels.Renegociacoes.RenegociacaoParametro.RenegociacaoParametroFiltroDto;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Web.API.Controllers.CobrancasBancaria.Renegociacoes
{
    /// <summary>
    /// Routes resolve to api/RenegociacaoParametro/&lt;action route&gt;. The class-level Authorize
    /// applies to every action, including the ones that skip the IPermissao check.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class RenegociacaoParametroController : AppController
    {
        /// <summary>
        /// Every service is fetched from this container inside the action that needs it. GetService
        /// returns null for an unregistered type, and only the IPermissao result is null-checked. A
        /// missing registration of any other service therefore fails at its first member call, and
        /// the catch turns that failure into a Conflict.
        /// </summary>
        private readonly IServiceProvider _service;
        /// <summary>
        /// Reassigned at the start of every action that checks permissions, so no value from an
        /// earlier call is relied on.
        /// </summary>
        private IPermissao _permissao;
        public RenegociacaoParametroController(IServiceProvider service)
        {
            _service = service;
        }
        [Route("obterPorFiltro")]
        [HttpPost()]
        public IActionResult ObterPorFiltro([FromBody] string empresaId)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                // The boolean result is discarded, so a denial only takes effect if TemPermisssao
                // throws, which the catch turns into a Conflict. If no IPermissao is registered,
                // the null-conditional call skips the check entirely.
                _permissao?.TemPermisssao(Seguranca.ParametroRenegociacao, TipoDePermissaoEnum.SomenteLeitura, geraExcessao: true);

                IServicoDeRenegociacaoParametro servicoDeRenegociacaoParametro = _service.GetService<IServicoDeRenegociacaoParametro>();
                // Passed as the second argument to ObterPor and ObterTodos. ObterParaEditar and
                // ObterParaduplicar pass false in the same position instead.
                bool obterParametrosPorEmpresa = true;
                List <RenegociacaoParametro> parametros;
                // A null or empty body lists every parameter. Otherwise the text is converted with
                // To<int>() and wrapped in a one-element list, so the response is always a list.
                // For example, a body of "5" returns a list holding ObterPor(5, true).
                if (!string.IsNullOrEmpty(empresaId))
                {
                    parametros = new List<RenegociacaoParametro>();
                    parametros.Add(servicoDeRenegociacaoParametro.ObterPor(empresaId.To<int>(), obterParametrosPorEmpresa));
                }
                else
                {
                    parametros = servicoDeRenegociacaoParametro.ObterTodos(obterParametrosPorEmpresa);
                }
                var retorno = new TodasMensagensRetorno<List<RenegociacaoParametro>>(parametros);
                return Ok(retorno);
            }
            catch (Exception ex)
            {
                // Every failure in this controller is reported as 409 Conflict with the message
                // text, never as 400 or 500.
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }

        [Route("carregarSequenciaNotaFiscal")]
        [HttpPost()]
        public IActionResult CarregarSequenciaNotaFiscal([FromBody] RenegociacaoParametroDto renegociacaoParametroDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.ParametroRenegociacao, TipoDePermissaoEnum.SomenteLeitura, geraExcessao: true);

                // The same guard opens each action that takes a RenegociacaoParametroDto, with
                // only the message wording changing. Once it passes, FirstOrDefault returns the
                // first element of a list known to be non-empty.
                if (renegociacaoParametroDto.RenegociacoesParametro == null || !renegociacaoParametroDto.RenegociacoesParametro.Any())
                    throw new Exception("Nenhum parametro de renegociação encontrado");

                ITodosOsSboSequenciaNotaFiscal servicoDeSequenciaDocumento = _service.GetService<ITodosOsSboSequenciaNotaFiscal>();
                IServicoDeEmpresaLocal servicoDeEmpresaLocal = _service.GetService<IServicoDeEmpresaLocal>();

                RenegociacaoParametro parametro = renegociacaoParametroDto.RenegociacoesParametro.FirstOrDefault();
                // The company comes from the EmpresaId the client sent, not from a stored
                // parameter.
                EmpresaLocal empresasLocal = servicoDeEmpresaLocal.ObterPor(parametro.EmpresaId);
                // Keeps the sequences of the company's branch plus those with FilialId 0. For
                // example, branch 3 keeps FilialId 3 and 0. If no company is found, the
                // null-conditional makes the first comparison false, so only FilialId 0 sequences
                // remain.
                var sequenciaNotaFiscals = servicoDeSequenciaDocumento.ObterTodasPor("0", "Renego").Where(c => c.FilialId == empresasLocal?.CodigoDaFilial || c.FilialId == 0);
                // Maps each sequence into a combo item, turning its Codigo into a string and using
                // Nome as the description.
                var notaFiscals = sequenciaNotaFiscals.Select(x => new DadosParaCombo() { Codigo = x.Codigo.ToString(), Descricao = x.Nome}).ToList();
                var retorno = new TodasMensagensRetorno<List<DadosParaCombo>>(notaFiscals);
                return Ok(retorno);

            }
            catch (Exception ex)
            {
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }
        [Route("obterListaDeCampos")]
        [HttpPost()]
        public IActionResult ObterListaDeCampos([FromBody] RenegociacaoParametroDto renegociacaoParametroDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.ParametroRenegociacao, TipoDePermissaoEnum.SomenteLeitura, geraExcessao: true);
                if (renegociacaoParametroDto.RenegociacoesParametro == null || !renegociacaoParametroDto.RenegociacoesParametro.Any())
                    throw new Exception("Nenhum parametro de renegociação foi encontrado");

                IServicoRenegociacao servicoRenegociacao = _service.GetService<IServicoRenegociacao>();
                ITodasAsTemplateDeString servicoDeRetornoDeTemplateDinamico = _service.GetService<ITodasAsTemplateDeString>();
                IServicoDeEmpresaLocal servicoDeEmpresaLocal = _service.GetService<IServicoDeEmpresaLocal>();
                RenegociacaoParametro parametro = renegociacaoParametroDto.RenegociacoesParametro.FirstOrDefault();
                EmpresaLocal empresasLocal = servicoDeEmpresaLocal.ObterPor(parametro.EmpresaId);
                // The sample renegotiation built for the company supplies the values. Its field
                // dictionary, requested with false as the third argument, is turned into the list
                // of field templates returned to the client.
                Renegociacao renegociacao = servicoRenegociacao.ObterRenegociacaoParaTeste(empresasLocal);
                Dictionary<string, object> displayCampos = servicoRenegociacao.ObterCamposDaRenegociacaoEValor(renegociacao, empresasLocal, false);
                List<string> envelope = servicoDeRetornoDeTemplateDinamico.ObterTemplateDoCampos(displayCampos);
                var retorno = new TodasMensagensRetorno<List<string>>(envelope);
                return Ok(retorno);

            }
            catch (Exception ex)
            {
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }

        [Route("obterPreviaDoAssunto")]
        [HttpPost()]
        public IActionResult ObterPreviaDoAssunto([FromBody] RenegociacaoParametroDto renegociacaoParametroDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.ParametroRenegociacao, TipoDePermissaoEnum.SomenteLeitura, geraExcessao: true);
                if (renegociacaoParametroDto.RenegociacoesParametro == null || !renegociacaoParametroDto.RenegociacoesParametro.Any())
                    throw new Exception("Nenhum parametro de renegociação foi encontrado");
                IServicoRenegociacao servicoRenegociacao = _service.GetService<IServicoRenegociacao>();
                IServicoDeEmpresaLocal servicoDeEmpresaLocal = _service.GetService<IServicoDeEmpresaLocal>();
                RenegociacaoParametro parametro = renegociacaoParametroDto.RenegociacoesParametro.FirstOrDefault();
                EmpresaLocal empresasLocal = servicoDeEmpresaLocal.ObterPor(parametro.EmpresaId);
                Renegociacao renegociacao = servicoRenegociacao.ObterRenegociacaoParaTeste(empresasLocal);
                // The subject is rendered from EmailAssuntoCustomizado as sent in the body, not
                // from the saved parameter. This lets the client preview unsaved edits against the
                // sample renegotiation.
                string textoAssunto = servicoRenegociacao.ObterAssunto(empresasLocal, renegociacao, parametro.EmailAssuntoCustomizado, apenasMostrarNaTela: true);
                var retorno = new TodasMensagensRetorno<string>(textoAssunto);
                return Ok(retorno);
            }
            catch (Exception ex)
            {
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }
        [Route("obterListaDeCampoRenegociacao")]
        [HttpGet()]
        public IActionResult ObterListaDeCampoRenegociacao()
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.ParametroRenegociacao, TipoDePermissaoEnum.SomenteLeitura, geraExcessao: true);

                // The helper's keys become combo codes and its values become descriptions through
                // ToString(). A null value in the dictionary would throw here and end in a
                // Conflict.
                Dictionary<string, object> dados = ObterCamposRenegociacaoParaDiario();
                List<DadosParaCombo> campos = dados.Select(x =>new DadosParaCombo(){ Codigo = x.Key, Descricao = x.Value.ToString()}).ToList();
                var retorno = new TodasMensagensRetorno<List<DadosParaCombo>>(campos);
                return Ok(retorno);
            }
            catch (Exception ex)
            {
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }
        [Route("testarObservacaoDiarioRenegociacao")]
        [HttpPost()]
        public IActionResult TestarObservacaoDiarioRenegociacao([FromBody] string observacaoDiario)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.ParametroRenegociacao, TipoDePermissaoEnum.SomenteLeitura, geraExcessao: true);
                ITodasAsTemplateDeString servicoDeTemplateDeString = _service.GetService<ITodasAsTemplateDeString>();
                Dictionary<string, object> dados = ObterCamposRenegociacaoParaDiario();
                // Renders the client's text against the same sample fields that
                // ObterListaDeCampoRenegociacao lists, so the preview and the field list always
                // agree.
                string testeObservacaoDiario = servicoDeTemplateDeString.ObterTemplateDaString(dados, observacaoDiario);
                var retorno = new TodasMensagensRetorno<string>(testeObservacaoDiario);
                return Ok(retorno);
            }
            catch (Exception ex)
            {
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }
        /// <summary>
        /// Builds a fixed in-memory renegotiation (Codigo 1, partner C1234 named Parceiro Teste,
        /// FilialId 1) and asks the parameter service for its diary-observation fields. Data is set
        /// to DateTime.Now, so any date field in the result changes on every call.
        /// </summary>
        private Dictionary<string, object> ObterCamposRenegociacaoParaDiario()
        {
            IServicoDeRenegociacaoParametro servicoDeRenegociacaoParametro = _service.GetService<IServicoDeRenegociacaoParametro>();
            Renegociacao renegociacao = new Renegociacao()
            {
                Codigo = 1,
                CodigoParceiro = "C1234",
                NomeParceiro = "Parceiro Teste",
                Data = DateTime.Now,
                FilialId = 1
            };
            Dictionary<string, object> dados = servicoDeRenegociacaoParametro.ObterCamposParaObservacaoNoDiario(renegociacao);
            return dados;
        }

        [Route("salvar")]
        [HttpPost()]
        public IActionResult Salvar([FromBody] RenegociacaoParametroDto renegociacaoParametroDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                // Saving requires Completa permission, unlike the read-only actions.
                _permissao?.TemPermisssao(Seguranca.ParametroRenegociacao, TipoDePermissaoEnum.Completa, geraExcessao: true);
                if (renegociacaoParametroDto.RenegociacoesParametro == null || !renegociacaoParametroDto.RenegociacoesParametro.Any())
                    throw new Exception("Nenhum parametro de renegociação foi encontrado");

                IServicoDeRenegociacaoParametro servicoDeRenegociacaoParametro = _service.GetService<IServicoDeRenegociacaoParametro>();
                RenegociacaoParametro parametro = renegociacaoParametroDto.RenegociacoesParametro.FirstOrDefault();
                // Only the first parameter in the list is saved; any further entries are ignored.
                // The success text is returned inside a MensagemErro with status 200.
                servicoDeRenegociacaoParametro.Salvar(parametro);
                return Ok(new MensagemErro<string>("Parametro de renegociação salvo com sucesso!"));
            }
            catch (Exception ex)
            {
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }

        [Route("obterParaEditar")]
        [HttpPost()]
        public IActionResult ObterParaEditar([FromBody] RenegociacaoParametroDto renegociacaoParametroDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.ParametroRenegociacao, TipoDePermissaoEnum.SomenteLeitura, geraExcessao: true);
                if (renegociacaoParametroDto.RenegociacoesParametro == null || !renegociacaoParametroDto.RenegociacoesParametro.Any())
                    throw new Exception("Nenhum parametro de renegociação selecionado para editar");
                IServicoDeRenegociacaoParametro servicoDeRenegociacaoParametro = _service.GetService<IServicoDeRenegociacaoParametro>();
                // Only the EmpresaId of the first entry is read. The parameter is reloaded through
                // the service with false as the second argument, so any other fields in the body
                // are ignored.
                RenegociacaoParametro parametro = servicoDeRenegociacaoParametro.ObterPor(renegociacaoParametroDto.RenegociacoesParametro.FirstOrDefault().EmpresaId, false);
                return Ok(new TodasMensagensRetorno<RenegociacaoParametro>(parametro));
            }
            catch (Exception ex)
            {
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }

        [Route("remover")]
        [HttpPost()]
        public IActionResult Remover([FromBody] RenegociacaoParametroDto renegociacaoParametroDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.ParametroRenegociacao, TipoDePermissaoEnum.Completa, geraExcessao: true);
                if (renegociacaoParametroDto.RenegociacoesParametro == null || !renegociacaoParametroDto.RenegociacoesParametro.Any())
                    throw new Exception("Nenhum parametro de renegociação selecionado para remover");
                
                IServicoDeRenegociacaoParametro servicoDeRenegociacaoParametro = _service.GetService<IServicoDeRenegociacaoParametro>();
                RenegociacaoParametro parametro = renegociacaoParametroDto.RenegociacoesParametro.FirstOrDefault();
                // Removal is keyed by the parameter's Codigo, whereas editing and duplicating look
                // the parameter up by EmpresaId.
                servicoDeRenegociacaoParametro.RemoverPor(parametro.Codigo);
                return Ok(new MensagemErro<string>("Parametro de renegociação removido com sucesso"));
            }
            catch (Exception ex)
            {
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }

        [Route("obterParaduplicar")]
        [HttpPost()]
        public IActionResult ObterParaduplicar([FromBody] RenegociacaoParametroDto renegociacaoParametroDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.ParametroRenegociacao, TipoDePermissaoEnum.SomenteLeitura, geraExcessao: true);
                if (renegociacaoParametroDto.RenegociacoesParametro == null || !renegociacaoParametroDto.RenegociacoesParametro.Any())
                    throw new Exception("Nenhum parametro de renegociação selecionado para duplicar");

                IServicoDeRenegociacaoParametro servicoDeRenegociacaoParametro = _service.GetService<IServicoDeRenegociacaoParametro>();
                RenegociacaoParametro parametro = servicoDeRenegociacaoParametro.ObterPor(renegociacaoParametroDto.RenegociacoesParametro.FirstOrDefault().EmpresaId, false);
                // Resets both the key and the company to 0. The returned copy keeps the loaded
                // settings but not the identity of the record it came from. If ObterPor returned
                // null, this assignment throws and the catch turns it into a Conflict.
                parametro.Codigo = 0;
                parametro.EmpresaId = 0;
                return Ok(new TodasMensagensRetorno<RenegociacaoParametro>(parametro));
            }
            catch (Exception ex)
            {
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }

        [Route("obterDadosAuxiliaresDoParametro")]
        [HttpGet()]
        public IActionResult ObterDadosAuxiliaresDoParametro()
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.ParametroRenegociacao, TipoDePermissaoEnum.SomenteLeitura, geraExcessao: true);

                // Fills the layout, payment-condition and invoice-usage lists; the Empresas list
                // comes from ObterDadosAuxiliares instead.
                RenegociacaoParametroFiltroDto renegociacaoParametroFiltroDto = ObterDadosAuxiliaresParametro();
                return Ok(new TodasMensagensRetorno<RenegociacaoParametroFiltroDto>(renegociacaoParametroFiltroDto));
            }
            catch (Exception ex)
            {
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }

        /// <summary>
        /// Builds three combo lists from three services. Each list gets a placeholder with code "0"
        /// inserted at index 0, ahead of the real entries. For example, two layouts A and B produce
        /// [0 Layout Padrão, A, B].
        /// </summary>
        private RenegociacaoParametroFiltroDto ObterDadosAuxiliaresParametro()
        {
            IServicoDeRenegociacaoParametro servicoDeRenegociacaoParametro = _service.GetService<IServicoDeRenegociacaoParametro>();
            ITodasAsSboCondicaoDePagamento servicoDeCondicaoDePagamentoSAP = _service.GetService<ITodasAsSboCondicaoDePagamento>();
            ITodasAsUtilizacaoNotaFiscalSap servicoDeUtilizacaoNotaFiscalSAP = _service.GetService<ITodasAsUtilizacaoNotaFiscalSap>();
            var renegociacaoLayoutRelatorios = servicoDeRenegociacaoParametro.ObterTodosOsLayoutRelatorio();
            var layouts =  renegociacaoLayoutRelatorios.Select(x => new DadosParaCombo() { Codigo = x.Codigo.ToString(), Descricao = x.Descricao }).ToList();
            // The insert runs after ToList, so the placeholder always comes first, even when the
            // service returns no layouts.
            layouts.Insert(0, new DadosParaCombo() { Codigo = "0", Descricao = "Layout Padrão" });
            var condicaoDePagamentoSAPs = servicoDeCondicaoDePagamentoSAP.ObterTodas();
            var condicaoDePagamentos = condicaoDePagamentoSAPs.Select(x => new DadosParaCombo() { Codigo = x.Codigo.ToString(), Descricao = x.Descricao}).ToList();
            condicaoDePagamentos.Insert(0, new DadosParaCombo() { Codigo = "0", Descricao = "Não Informado" });
            var utilizacaoNotaFiscalSaps = servicoDeUtilizacaoNotaFiscalSAP.ObterTodas();
            // Utilization codes are already strings here, so they are used as they are; the other
            // lists convert Codigo with ToString().
            var utilizacaoNotaFiscals = utilizacaoNotaFiscalSaps.Select(x => new DadosParaCombo() { Codigo = x.Codigo, Descricao = x.Descricao }).ToList();
            utilizacaoNotaFiscals.Insert(0, new DadosParaCombo() { Codigo = "0", Descricao = "Não Informado" });
            RenegociacaoParametroFiltroDto renegociacaoParametroFiltroDto = new RenegociacaoParametroFiltroDto
            {
                Layouts = layouts,
                CondicaoPagamento = condicaoDePagamentos,
                UtilizacaoNotaFiscal = utilizacaoNotaFiscals
            };
            return renegociacaoParametroFiltroDto;
        }

        [Route("obterDadosAuxiliares")]
        [HttpGet()]
        public IActionResult ObterDadosAuxiliares()
        {
            try
            {
                // This action runs no IPermissao check; only the class-level Authorize applies.
                RenegociacaoParametroFiltroDto renegociacaoParametroFiltroDto = ObterDadosAuxiliaresFiltro();
                return Ok(new TodasMensagensRetorno<RenegociacaoParametroFiltroDto>(renegociacaoParametroFiltroDto));
            }
            catch (Exception ex)
            {
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }
        /// <summary>
        /// Sets only Empresas on the DTO, with each company's Codigo as the code and NomeDaEmpresa
        /// as the description. The other lists keep whatever default the DTO gives them.
        /// </summary>
        private RenegociacaoParametroFiltroDto ObterDadosAuxiliaresFiltro()
        {
            IServicoDeEmpresaLocal servicoDeEmpresaLocal = _service.GetService<IServicoDeEmpresaLocal>();
            var empresaLocais = servicoDeEmpresaLocal.ObterTodas();
            var empresas = empresaLocais.Select(x => new DadosParaCombo() { Codigo = x.Codigo.ToString(), Descricao = x.NomeDaEmpresa}).ToList();
            RenegociacaoParametroFiltroDto renegociacaoParametroFiltroDto = new RenegociacaoParametroFiltroDto
            {
                Empresas = empresas
            };
            return renegociacaoParametroFiltroDto;
        }
        [Route("obterImpostoVendaDoSapPorPesquisa")]
        [HttpPost()]
        public IActionResult ObterImpostoVendaDoSapPorPesquisa([FromBody] string dadosPesquisa)
        {
            try
            {
                // Unlike the rest of the controller, this uses GetRequiredService, which throws
                // InvalidOperationException when the service is missing. That exception is also
                // caught and returned as a Conflict. No IPermissao check runs in this action.
                ITodasListaDeSelecao<SboImpostoVenda> listaDeSelecao = _service.GetRequiredService<ITodasListaDeSelecao<SboImpostoVenda>>();             
                List<CondicaoListaDeSelecao> condicaoSelecao = ObterCondicaoSelecao(dadosPesquisa);
                // The search conditions are passed as the third argument, and the first two
                // arguments are null.
                List<SboImpostoVenda> retorno = listaDeSelecao.ObterPor(null, null, condicaoSelecao);
                return Ok(new TodasMensagensRetorno<List<SboImpostoVenda>>(retorno));

            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Builds three Contem conditions that all use the same search text, one each on Codigo,
        /// Nome and Taxa, with each marked CriterioConsultaEnum.And. For example, "ICM" yields
        /// Codigo contains ICM, Nome contains ICM and Taxa contains ICM. How the conditions are
        /// combined is up to the selection-list service. A null search text is passed through
        /// unchanged.
        /// </summary>
        private static List<CondicaoListaDeSelecao> ObterCondicaoSelecao(string dadosPesquisa)
        {
            List<CondicaoListaDeSelecao> condicaoSelecao = new List<CondicaoListaDeSelecao>()
            {
                new CondicaoListaDeSelecao
                {
                    // nameof keeps the condition in step with the property if SboImpostoVenda is
                    // renamed, because the compiler checks it.
                    Propriedade = nameof(SboImpostoVenda.Codigo),
                    Operacao = CondicaoOperacaoEnum.Contem,
                    ValorDaPropriedade = dadosPesquisa,
                    CriterioConsulta = CriterioConsultaEnum.And,
                },
                new CondicaoListaDeSelecao
                {
                    Propriedade = nameof(SboImpostoVenda.Nome),
                    Operacao = CondicaoOperacaoEnum.Contem,
                    ValorDaPropriedade = dadosPesquisa,
                    CriterioConsulta = CriterioConsultaEnum.And,
                },
                new CondicaoListaDeSelecao
                {
                    Propriedade = nameof(SboImpostoVenda.Taxa),
                    Operacao = CondicaoOperacaoEnum.Contem,
                    ValorDaPropriedade = dadosPesquisa,
                    CriterioConsulta = CriterioConsultaEnum.And
                }
            };
            return condicaoSelecao;
        }

    }
}
