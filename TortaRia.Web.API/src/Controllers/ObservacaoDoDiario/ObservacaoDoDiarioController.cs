/*
 * Lets a client see which fields a note template can use and preview a template against them, in
 * three contexts: cobranca diary, payment diary and cobranca parameters. Each context has a
 * private helper that builds one domain object from literal values and asks the matching domain
 * service for its field dictionary. The list endpoints map that dictionary to code and description
 * pairs. The test endpoints pass the dictionary and the posted template text to
 * ITodasAsTemplateDeString to render a preview. Every endpoint returns 409 with the exception
 * message on failure.
 */
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.Auxiliares;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Templates;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TortaRia.Web.API.Controllers.ObservacaoDoDiario
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class ObservacaoDoDiarioController : AppController
    {
        private readonly IServiceProvider _service;

        public ObservacaoDoDiarioController(IServiceProvider service)
        {
            _service = service;
        }

        [Route("obterListaDeCampoCobranca")]
        [HttpGet]
        public IActionResult ObterListaDeCampoCobranca()
        {
            try
            {
                var data = ObterCamposParaDiarioDeCobranca();

                // Each key becomes Codigo and the sample value's ToString becomes Descricao, so
                // the description shows an example value; a null value throws here and ends as
                // 409.
                var listaCampos = data.Select(x => new DadosParaCombo
                {
                    Codigo = x.Key,
                    Descricao = x.Value.ToString(),
                })
                .ToList();

                return Ok(new { Dados = listaCampos });
            }
            catch (Exception ex)
            {
                return Conflict(new { Message = ex.Message, });
            }
        }

        /// <summary>
        /// The body is bound as a bare JSON string, so the client posts the template text in quotes
        /// rather than inside an object.
        /// </summary>
        [Route("testarObservacaoDiarioCobranca")]
        [HttpPost]
        public IActionResult TestarObservacaoDiarioCobranca([FromBody] string observacaoDiario)
        {
            try
            {
                var data = ObterCamposParaDiarioDeCobranca();

                // GetService returns null for an unregistered template service, and the next call
                // then throws into the catch.
                var templateService = _service.GetService<ITodasAsTemplateDeString>();
                // Renders the posted template with the same dictionary the list endpoint shows, so
                // a preview uses exactly the listed fields.
                var strDePreview = templateService.ObterTemplateDaString(data, observacaoDiario);

                return Ok(new { Template = strDePreview });
            }
            catch (Exception ex)
            {
                return Conflict(new { Message = ex.Message, });
            }
        }

        private Dictionary<string, object> ObterCamposParaDiarioDeCobranca()
        {
            // The document, boleto and retorno values are literals, so the field list and previews
            // come out the same on every call.
            var dataDeDocumentoDoSap = new MeldeVel.Dominio.Sbo.Documentos.DocumentoDoSap
            {
                ParceiroCodigo = "C1234",
                ParceiroNome = "Parceiro Nome Teste",
                NumeroSerial = 123,
                DocumentoId = 25,
            };

            var boletoDeCobranca = new MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletoDeCobranca
            {
                ParcelaId = 1,
            };

            var dataDeRetorno = new MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca.RetornoCobranca
            {
                Codigo = 1,
            };

            // The service builds the diary field dictionary from the three objects passed to it.
            var servicoDeRetorno = _service.GetService<IServicoDeRetornoDeCobranca>()!;

            var data = servicoDeRetorno.ObterCamposParaObservacaoNoDiario(dataDeDocumentoDoSap, dataDeRetorno, boletoDeCobranca);

            return data;
        }

        [Route("obterListaDeCampoPagamento")]
        [HttpGet]
        public IActionResult ObterListaDeCampoPagamento()
        {
            try
            {
                var data = ObterCamposParaDiarioDePagamento();

                var listaCampos = data.Select(x => new DadosParaCombo
                {
                    Codigo = x.Key,
                    Descricao = x.Value.ToString(),
                })
                .ToList();

                return Ok(new { Dados = listaCampos, });
            }
            catch (Exception ex)
            {
                return Conflict(new { Message = ex.Message, });
            }
        }

        private Dictionary<string, object> ObterCamposParaDiarioDePagamento()
        {
            // The Parcela literals supply supplier, branch, project and invoice values for the
            // payment fields.
            var dataDeParcela = new Parcela
            {
                CodigoFornecedor = "00",
                NomeFornecedor = "Nome do Parceiro",
                CodigoDaFilial = 1,
                Projeto = "Projeto1",
                NumeroNota = 1234,
                NumeroManual = 1,
            };

            var servicoDoPagamento = _service.GetService<IServicoDePagamento>();
            // If IServicoDePagamento is not registered, the null-conditional call makes this
            // helper return null, and Select in the list endpoint then throws into its catch.
            var data = servicoDoPagamento?.ObterCamposDaParcelaEValor(dataDeParcela);

            return data;
        }

        /// <summary>
        /// Same flow as the cobranca test, but using the payment field dictionary built from the
        /// sample Parcela.
        /// </summary>
        [Route("testarObservacaoDiarioPagamento")]
        [HttpPost]
        public IActionResult TestarObservacaoDiarioPagamento([FromBody] string observacaoDiario)
        {
            try
            {
                var data = ObterCamposParaDiarioDePagamento();

                var templateService = _service.GetService<ITodasAsTemplateDeString>();
                var strDePreview = templateService.ObterTemplateDaString(data, observacaoDiario);

                return Ok(new { Template = strDePreview });
            }
            catch (Exception ex)
            {
                return Conflict(new { Message = ex.Message, });
            }
        }


        /// <summary>
        /// Third list endpoint; it draws its fields from the BaixarContaAReceberParcela built in
        /// ObterCamposParaParametrosDeCobranca.
        /// </summary>
        [Route("obterListaDeCampoParametroCobranca")]
        [HttpGet]
        public IActionResult ObterListaDeCampoParametroCobranca()
        {
            try
            {
                var data = ObterCamposParaParametrosDeCobranca();

                var listaCampos = data.Select(x => new DadosParaCombo
                {
                    Codigo = x.Key,
                    Descricao = x.Value.ToString(),
                })
                .ToList();

                return Ok(new { Dados = listaCampos });
            }
            catch (Exception ex)
            {
                return Conflict(new { Message = ex.Message, });
            }
        }

        /// <summary>
        /// The parameter is named observacaoDiario, but here it carries the parameter note
        /// template, rendered against the fields of that same BaixarContaAReceberParcela.
        /// </summary>
        [Route("testarObservacaoParametrosCobranca")]
        [HttpPost]
        public IActionResult TestarObservacaoParametrosCobranca([FromBody] string observacaoDiario)
        {
            try
            {
                var data = ObterCamposParaParametrosDeCobranca();

                var templateService = _service.GetService<ITodasAsTemplateDeString>();
                var strDePreview = templateService.ObterTemplateDaString(data, observacaoDiario);

                return Ok(new { Template = strDePreview });
            }
            catch (Exception ex)
            {
                return Conflict(new { Message = ex.Message, });
            }
        }

        private Dictionary<string, object> ObterCamposParaParametrosDeCobranca()
        {
            // Both dates are relative to today, so the document date and the due date 30 days
            // later change each day in the sample values.
            var dadosDoDocumento = new MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers.BaixarContaAReceberParcela
            {
                CodigoParceiro = "00",
                NomeParceiro = "Nome do Parceiro",
                ParcelaId = 1,
                FilialId = 1,
                Projeto = "Projeto 1",
                SerieDoDocumento = 123444,
                DocumentoId = 1,

                DataDocumento = DateTime.Today,
                DataVencimento = DateTime.Today.AddDays(30),
            };

            var servicoBaixarContaAReceber = _service.GetService<MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers.IServicoDeBaixarContaAReceber>()!;
            // The service derives the field dictionary from this one object.
            var data = servicoBaixarContaAReceber.ObterCamposParaObservacaoNoDiario(dadosDoDocumento);
            return data;
        }
    }
}
