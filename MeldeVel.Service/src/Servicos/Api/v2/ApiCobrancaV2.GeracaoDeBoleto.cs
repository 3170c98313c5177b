/*
 * Handles a Nancy request that produces bank collection slips for a document and, when asked,
 * returns them as a file. Under a lock it builds a GerarBoletoRequest from route and query values,
 * validates it and loads the company. It first asks ObterBoletoDeCobrancaDaNota for slips; if none
 * come back, it gathers printable documents or installments and has the slip service generate new
 * ones. Without the PDF flag it answers 201 with the slips' numbers; otherwise
 * ObterGenericFileResponse builds the reply. Exceptions thrown after the lock is taken become
 * responses from ApiExtensions.ObterResponseDeErro.
 */
namespace MeldeVel.Service.Servicos.Api.v2
{
    using Dominio.CobrancaBancaria;
    using Dominio.CobrancaBancaria.Arquivos;
    using Dominio.CobrancaBancaria.BoletosCobranca;
    using Dominio.CobrancaBancaria.DocumentosImpressao;
    using Dominio.CobrancaBancaria.Empresa;
    using Dominio.Comum;
    using Dominio.Comum.Enumeradores;
    using Nancy;
    using Nancy.Responses;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Configuration;
    using Microsoft.Extensions.Logging;

    public partial class ApiCobrancaV2 : NancyModule
    {
        #pragma warning disable CRR0035
        private Response GerarBoleto(dynamic parameters)
#pragma warning restore CRR0035
        {
            // A fresh enumerator container is made on each call and used only by
            // ObterBoletoDeCobrancaDaNota.
            ITodosOsEnumeradores todosOsEnumeradores = new TodosOsEnumeradores();

                // Every request entering this method waits here until no other thread holds
                // StaticObject, so lookup, generation and file building for concurrent calls run
                // one at a time.
                lock (StaticObject)
                {
                    try
                    {
                        _log.LogInformation($"Chamada do Metodo {Request.Method}, Url: {Request.Url}]");

                        var servicoDeBoleto = InjecaoDependenciaInfraServico.Resolve<Dominio.CobrancaBancaria.BoletosCobranca.IServicoDeBoletoDeCobranca>(this);
                        var servicoDeDocumentoImpressao = InjecaoDependenciaInfraServico.Resolve<IServicoDeDocumentoImpressao>(this);
                        var servicoDeEmpresaLocal = InjecaoDependenciaInfraServico.Resolve<IServicoDeEmpresaLocal>(this);
                        var servicoDeArquivoCobranca = InjecaoDependenciaInfraServico.Resolve<IServicoDeArquivoCobranca>(this);

                        // A missing parcela query value becomes 0, and a missing impresso becomes
                        // "N"; impresso is upper-cased, so ?impresso=s is stored as "S".
                        var gerarBoletoRequest = new GerarBoletoRequest()
                        {
                            EmpresaId = parameters.codigoDaEmpresa,
                            NumeroDaNota = parameters.numeroDaNota,
                            NumeroDaParcela = Request.Query["parcela"] ?? 0,
                            TipoDeDocumento = parameters.tipoDeDocumento,
                            RetornarPdf = (Request.Query["impresso"] ?? "N").ToString().ToUpper()
                        };

                        if (!gerarBoletoRequest.GerarBoletoValido())
                        {
                            return ApiExtensions.ObterJsonResponse(this.Context, "Parametros da Requisição Inválidos", HttpStatusCode.BadRequest);
                        }

                        // A TipoDeObjeto of zero is answered with 400, and the message echoes the
                        // TipoDeDocumento received.
                        if (gerarBoletoRequest.TipoDeObjeto == 0)
                        {
                            return ApiExtensions.ObterJsonResponse(this.Context, $"Tipo de Documento [{gerarBoletoRequest.TipoDeDocumento}] inválido!", HttpStatusCode.BadRequest);
                        }

                        List<BoletoDeCobranca> boletos;

                        #pragma warning disable CRR0025
                        try
                       #pragma warning restore CRR0025
                        {
                            // An unknown company id yields null, which is answered with 400 before
                            // any slip lookup.
                            var empresa = InjecaoDependenciaInfraServico.Resolve<IServicoDeEmpresaLocal>(this).ObterPor(gerarBoletoRequest.EmpresaId);

                            if (empresa == null)
                            {
                                return ApiExtensions.ObterJsonResponse(this.Context, $"Empresa [{gerarBoletoRequest.EmpresaId}], não cadastrada no IntegrationBank", HttpStatusCode.BadRequest);
                            }

                            boletos = ObterBoletoDeCobrancaDaNota(todosOsEnumeradores, gerarBoletoRequest, empresa, servicoDeBoleto);

                            if (!boletos.Any())
                            {
                                // Reached only when no slips came back for the note; printable
                                // documents are then used as the source for new slips.
                                var documentoImpressoes = ObterDocumentosImpressoes(gerarBoletoRequest, empresa, servicoDeDocumentoImpressao);

                                if (!documentoImpressoes.Any())
                                {
                                    // With NumeroDaParcela 3 this gives ", parcela nº[3]"; with 0
                                    // the parcel part of the message is empty.
                                    var parcela = gerarBoletoRequest.NumeroDaParcela > 0 ? $", parcela nº[{gerarBoletoRequest.NumeroDaParcela}]" : string.Empty;
                                    var mensagem = $"A documento [{gerarBoletoRequest.NumeroDaNota}] do tipo [{gerarBoletoRequest.TipoDeDocumento}] {parcela} não encontrado ou nao disponível para geração de boleto, na empresa [{empresa.Codigo}-{empresa.NomeDaEmpresa}] ";
                                    return ApiExtensions.ObterJsonResponse(this.Context, mensagem, HttpStatusCode.BadRequest);
                                }

                                var documentosOuParcelas = servicoDeDocumentoImpressao.ObterDocumentosOuParcela(empresa, documentoImpressoes, true);

                                // Amounts are passed as zero, the date as default(DateTime), and
                                // only the first element of the returned tuple, the generated
                                // slips, is kept.
                                var (item1, _) = servicoDeBoleto.GerarBoleto(documentosOuParcelas, empresa, decimal.Zero, decimal.Zero, decimal.Zero, new DateTime(), 0, false,null);

                                boletos = item1.ToList();
                            }

                            // Without the PDF flag the reply is 201 listing the slips' nosso
                            // números joined by commas, for example "123,124".
                            if (!gerarBoletoRequest.GerarPdf)
                            {
                                var nossoNumeros = string.Join(",", boletos.Select(b => b.NossoNumero));
                                var mensagem = $"Os Boletos de Nosso número(s) [{nossoNumeros}] gerados com sucesso";
                                return ApiExtensions.ObterJsonResponse(this.Context, mensagem, HttpStatusCode.Created);
                            }
                        }
                        #pragma warning disable CRR0025 // This catch statement can be converted into a more specific catch.
                        catch (Exception e)
                       #pragma warning restore CRR0025
                        {
                            // Failures in company lookup, slip search or generation end here,
                            // before any file work starts.
                            return ApiExtensions.ObterResponseDeErro(Context, e,Request.Url);
                        }

                        _log.LogInformation($"Chamada do Metodo {Request.Method}, Url: {Request.Url}] ::::  PDF Stream");
                        // Reached only when a PDF is wanted, so boletos holds either the slips
                        // found or those just generated.
                        var response = ObterGenericFileResponse(servicoDeBoleto, boletos, servicoDeArquivoCobranca, servicoDeEmpresaLocal);

                        _log.LogInformation($"Retorno do Metodo {Request.Method}, Url:{Request.Url} Status: {response.StatusCode}]");
                        return response;
                    }
                    #pragma warning disable CRR0025
                    catch (Exception e)
                   #pragma warning restore CRR0025
                    {
                        // The outer catch covers service resolution, request building, validation
                        // and file-response failures.
                        return ApiExtensions.ObterResponseDeErro(Context, e, Request.Url);
                    }
                }
        }
    }
}
