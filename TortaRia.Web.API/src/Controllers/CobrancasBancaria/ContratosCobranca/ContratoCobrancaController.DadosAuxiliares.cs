/*
 * Builds the code-and-description lookup lists that the bank collection contract screens use, and
 * exposes them through HTTP endpoints on the contract controller. Each endpoint resolves the
 * services it needs from the shared _service provider on every call, assembles a filter DTO or
 * item list, and wraps it in a response model. Any exception becomes a 409 Conflict that carries
 * the exception message. ObterDadosApiCasoNecessario fills API-related lists onto a DTO the caller
 * passes in, and ObterCondicaoSelecaoAdiantamento builds the search used by the advance lookup
 * endpoint.
 */
using TortaRia.Web.API.Models;
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.Auxiliares;
using TortaRia.Web.API.ViewModels.ContratosCobranca;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RegistrosOnline;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Sbo.Itens;
using MeldeVel.Dominio.WebHook;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Arquivos.WebHook.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TortaRia.Web.API.Controllers.CobrancasBancaria.ContratosCobranca
{
    public partial class ContratoCobrancaController : AppController
    {
        /// <summary>
        /// Fills the API version, environment, certificate and webhook version lists on
        /// dadosAuxiliaresModalidade in place. When licencaDaModalidade is null, a null bank code
        /// is passed to both lookups.
        /// </summary>
        private void ObterDadosApiCasoNecessario(ContratoBancario contrato, ContratoBancarioLicenca licencaDaModalidade, ContratoBancarioFiltroDto dadosAuxiliaresModalidade)
        {
            // A contract without licences leaves the DTO untouched, so its four API lists keep
            // whatever values they had before.
            if (contrato.Licencas.Count == 0) return;

            var _servico = _service.GetRequiredService<IServicoApiDeRegistroDeBoletoOnline>();
            var _servicoEmpresaLocal = _service.GetRequiredService<IServicoDeEmpresaLocal>();
            // Unlike the other three services, this one is optional (GetService), so a missing
            // registration yields a null environment list instead of an exception.
            var _todosOsEnumeradores = _service.GetService<ITodosOsEnumeradores>();
            var _webhook = _service.GetRequiredService<IServicoWebHook>();

            var apisProcessamento = _servico.ObterTodosPor(licencaDaModalidade?.BancoCodigo);

            var _versaoApi = apisProcessamento.Select(x => new DadosParaCombo { Codigo = x.CodigoApi.ToString(), Descricao = x.DescricaoApi }).ToList();
            // The "0" / "Não Informado" entry goes first, so the list is never empty; with two
            // APIs found, the combo has three entries.
            _versaoApi.Insert(0, new() { Codigo = "0", Descricao = "Não Informado" });

            // No placeholder entry is added here, and the whole list is null if the enumerator
            // service or its result is null.
            var _tipoAmbienteApi = _todosOsEnumeradores?.ObterTodos<EnumTipoAmbienteProcessoApi>()?.Select(x =>
                new DadosParaCombo { Codigo = x.ID.To<int>().ToString(), Descricao = x.Description }).ToList();

            // Certificates come from the contract's local company, not from the bank of the
            // licence.
            var _certificadoApi = _servicoEmpresaLocal.ObterCertificadosPor(contrato.EmpresaLocal);
            var _certificadoApis = _certificadoApi.Select(x => new DadosParaCombo { Codigo = x.Codigo.ToString(), Descricao = x.Descricao }).ToList();
            _certificadoApis.Insert(0, new() { Codigo = "0", Descricao = "Não Informado" });

            // Only webhooks of the Cobranca kind are offered for this bank.
            var apisWebhook = _webhook.ObterTodosPor(licencaDaModalidade?.BancoCodigo, TipoWebHookEnum.Cobranca);

            var _versaoWebhook = apisWebhook.Select(x => new DadosParaCombo { Codigo = x.CodigoApi.ToString(), Descricao = x.DescricaoApi }).ToList();
            // Same placeholder rule as the API versions, so the webhook combo also starts with
            // "0".
            _versaoWebhook.Insert(0, new() { Codigo = "0", Descricao = "Não Informado" });

            // Assignments happen only after every lookup succeeds, so a service failure above
            // leaves the DTO unchanged and propagates to the caller.
            dadosAuxiliaresModalidade.VersaoApi = _versaoApi;
            dadosAuxiliaresModalidade.TipoAmbienteApi = _tipoAmbienteApi;
            dadosAuxiliaresModalidade.CertificadoApi = _certificadoApis;
            dadosAuxiliaresModalidade.VersaoWebHook = _versaoWebhook;
        }

        [Route("obterAdiantamentoPorPesquisa")]
        [HttpPost]
        public IActionResult ObterAdiantamentoPorPesquisa([FromBody] string dadosPesquisa)
        {
            try
            {
                var _servico = _service.GetRequiredService<ITodasListaDeSelecao<SboItem>>();
                // The search text is sent as a single OR group, so one string can find an item by
                // code, name or group code.
                var _condicao = ObterCondicaoSelecaoAdiantamento(dadosPesquisa);
                var _adiantamentos = _servico.ObterPor(null, null, _condicao, null);
                return Ok(new TodasMensagensRetorno<List<SboItem>>(_adiantamentos));
            }
            catch (Exception e)
            {
                // The exception message is returned to the client as the body of a 409 response,
                // and no error rethrows.
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Matching is exact equality on each property, so partial text finds nothing; a null
        /// dadosPesquisa is passed through unchanged as the compared value.
        /// </summary>
        private static List<CondicaoListaDeSelecao> ObterCondicaoSelecaoAdiantamento(string dadosPesquisa)
        {
            var _listaCodigo = new List<CondicaoListaDeSelecao>
            {
                new ()
                {
                    // The same search text is compared for equality against Codigo, Nome and
                    // GrupoCodigo, and an item matching any one of them is returned.
                    Propriedade = "Codigo", Operacao = CondicaoOperacaoEnum.Igual, ValorDaPropriedade = dadosPesquisa,
                    CriterioConsulta = CriterioConsultaEnum.Or
                },
                 new ()
                {
                    Propriedade = "Nome", Operacao = CondicaoOperacaoEnum.Igual, ValorDaPropriedade = dadosPesquisa,
                    CriterioConsulta = CriterioConsultaEnum.Or
                },
                  new ()
                {
                    Propriedade = "GrupoCodigo", Operacao = CondicaoOperacaoEnum.Igual, ValorDaPropriedade = dadosPesquisa,
                    CriterioConsulta = CriterioConsultaEnum.Or
                }
            };
            return _listaCodigo;
        }

        [Route("obterDadosAuxiliares")]
        [HttpGet]
        public IActionResult ObterDadosAuxiliares()
        {
            try
            {
                var _dados = ObterDadosAuxiliaresFiltro();
                return Ok(new TodasMensagensRetorno<ContratoBancarioFiltroDto>(_dados));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        private ContratoBancarioFiltroDto ObterDadosAuxiliaresFiltro()
        {
            // The service is optional here; if it is unregistered, the ObterTodos call fails, and
            // the endpoint turns that failure into a Conflict.
            var _todoBancos = _service.GetService<ITodosOsBancos>();
            var _bancos = _todoBancos.ObterTodos();
            // Banks are keyed by Id in this list, while the licence lists below key them by
            // Codigo, so the two endpoints return different codes for the same bank.
            var _booleanos = _bancos.Select(x => new DadosParaCombo { Codigo = x.Id.ToString(), Descricao = x.Nome }).ToList();

            var _contratos = new ContratoBancarioFiltroDto
            {
                Bancos = _booleanos
            };
            return _contratos;
        }

        [Route("obterAuxiliaresLicenca")]
        [HttpGet]
        public IActionResult ObterAuxiliaresLicenca()
        {
            try
            {
                var _dados = ObterDadosAuxiliaresLicenca();
                return Ok(new TodasMensagensRetorno<ContratoBancarioFiltroDto>(_dados));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Returns only modalities, local companies (as Filiais) and banks; the API lists are
        /// filled separately by ObterDadosApiCasoNecessario.
        /// </summary>
        private ContratoBancarioFiltroDto ObterDadosAuxiliaresLicenca()
        {
            var _todosOsEnumeradores = _service.GetService<ITodosOsEnumeradores>();
            var _servicoEmpresaLocal = _service.GetService<IServicoDeEmpresaLocal>();

            var _todoBancos = _service.GetService<ITodosOsBancos>();
            var _bancos = _todoBancos.ObterTodos();
            var _booleanos = _bancos.Select(x => new DadosParaCombo { Codigo = x.Codigo.ToString(), Descricao = x.Nome }).ToList();

            // Each enum entry's ID is converted to int and then to text, so the combo code is the
            // numeric enum value rather than its name.
            var _modalidadesEnumerador = _todosOsEnumeradores.ObterTodos<ModalidadeDeBoletoEnum>();
            var _modalidadeDeBoletoEnum = _modalidadesEnumerador.Select(x =>
                new DadosParaCombo { Codigo = x.ID.To<int>().ToString(), Descricao = x.Description }).ToList();

            var _empresa = _servicoEmpresaLocal.ObterTodas();
            // Company Codigo becomes the combo code and NomeDaEmpresa becomes the text shown.
            var _empresas = _empresa.Select(x => new DadosParaCombo { Codigo = x.Codigo.ToString(), Descricao = x.NomeDaEmpresa }).ToList();

            var _contratos = new ContratoBancarioFiltroDto
            {
                Modalidades = _modalidadeDeBoletoEnum,
                Filiais = _empresas,
                Bancos = _booleanos
            };
            return _contratos;
        }

        [Route("obterDadosAuxiliaresDoContrato")]
        [HttpGet]
        public IActionResult ObterDadosAuxiliaresDoContrato()
        {
            try
            {
                var _contratos = ObterDadosAuxiliaresContrato();
                // The server's current date, without time, is returned as the second value of the
                // response.
                var _data = DateTime.Today;
                // A sample remittance file name is built from a fixed pattern with sequence 1 and
                // returned as the third value.
                var _exemplo = ObterExemploDeNomeDeArquivoDeRemessa("CB{Date:ddMMyy}{SeqFile:N0}{SeqRem:N0}.TST", 1);
                return Ok(new RetornoDadosViewModel<ContratoBancarioFiltroDto, DateTime, string>(_contratos, _data, _exemplo));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }
    }
}
