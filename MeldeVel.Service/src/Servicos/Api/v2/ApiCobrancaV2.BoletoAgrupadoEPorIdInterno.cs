/*
 * Exposes two endpoints of the cobrança API. The first reads a JSON list of document and
 * installment requests for one company, looks up the matching printable documents and their
 * installments, builds grouped boletos, saves them, and returns either their data as JSON or a
 * generated file. The second returns the data of one saved boleto by its internal id. Both hold a
 * lock on the shared StaticObject for the whole request, resolve their services on each call,
 * answer validation failures with 400 and a message, and turn any exception into the response
 * built by ApiExtensions.ObterResponseDeErro.
 */
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Service.Configuration;
using Microsoft.Extensions.Logging;
using Nancy;
using Nancy.Responses;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using BoletaRetorno = MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletoDeCobranca;

namespace MeldeVel.Service.Servicos.Api.v2
{
    public partial class ApiCobrancaV2 : NancyModule
    {
        /// <summary>
        /// Runs in this order: parse the body, check the company and document types, fetch
        /// printable documents per kind, keep only the requested installments, generate, reject on
        /// exception documents, drop boletos without installments, save, then respond. Nothing is
        /// saved if any check before SalvarBoletoAgrupado fails.
        /// </summary>
        private Response GerarBoletoAgrupadoPor(dynamic parameters)
        {
			// Holding StaticObject makes this request wait for any other code that locks the same
			// object, including the by-id lookup below.
			lock(StaticObject)
			{
				try
			    {
                    _log.LogInformation($"Chamada do Metodo {Request.Method}, Url: {Request.Url}]");

                    var codigoDaEmpresa = parameters.codigoDaEmpresa;

                    var body = ApiExtensions.ObterBodyString(Request);

                    List<GerarBoletoRequest> boletoRequests = JsonConvert.DeserializeObject<List<GerarBoletoRequest>>(body);

                    // An empty JSON array gets a 400 here. A body of JSON null leaves
                    // boletoRequests null, so Any throws, and the catch below handles it.
                    if(!boletoRequests.Any())
                    {
                        return ApiExtensions.ObterJsonResponse(Context, "Nenhum documento enviado na requisição", HttpStatusCode.BadRequest);
                    }

                    // Reads the "impresso" query value, defaulting to "N" when it is absent. Only
                    // "S", in any case, selects the file response. For example, ?impresso=s
                    // returns a file, and ?impresso=sim returns JSON.
                    var exibirExcessao = (string)(Request.Query["impresso"]?.ToString() ?? "N");

                    var exibirDocumentoImpresso = exibirExcessao.ToUpper() == "S";

                    var servicoDeEmpresa = InjecaoDependenciaInfraServico.Resolve<IServicoDeEmpresaLocal>(this);

                    // codigoDaEmpresa comes from the route as a dynamic value and is cast to int
                    // before the lookup.
                    EmpresaLocal empresaLocal = servicoDeEmpresa.ObterPor((int)codigoDaEmpresa);

                    if (empresaLocal == null)
                    {
                        return ApiExtensions.ObterJsonResponse(Context, $"Nenhum empresa encontrada com ocódigo [{codigoDaEmpresa}] enviado na requisição", HttpStatusCode.BadRequest);
                    }

                    // Only requests whose TipoDeObjeto is LancamentoContabilManual or
                    // NotaFiscalDeSaida are accepted. The repeated entry does not change the
                    // result of Contains.
                    var tiposDoSAp = new List<int>
                        { TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual.To<int>(),
                          TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual.To<int>(),
                          TipoDeDocumentoDeBoletoEnum.NotaFiscalDeSaida.To<int>() };

                    // Requests are screened by TipoDeObjeto, but the error message lists the
                    // distinct TipoDeDocumento values of the rejected requests.
                    var tiposNaoImplementado = boletoRequests.Where(x => !tiposDoSAp.Contains(x.TipoDeObjeto)).
                                                 GroupBy(x => new { x.TipoDeDocumento }).Select(s => s.Key.TipoDeDocumento).
                                                 ToList();

                    if (tiposNaoImplementado.Any())
                    {
                        var tipoDeDocumento = string.Join(",", tiposNaoImplementado.Select(x => x));
                        return ApiExtensions.ObterJsonResponse(Context, "Geração de boleto não implementada para os tipos de documentoo [" + tipoDeDocumento + "] enviado na requisição", HttpStatusCode.BadRequest);
                    }

                    // Removing every LancamentoContabilManual entry leaves only NotaFiscalDeSaida.
                    // Note requests are then matched on NumeroDaNota, while LCM requests use
                    // NumeroDoDocumento.
                    var tiposNotasSemLcm = tiposDoSAp.Where(x => x != TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual.To<int>()).ToList();

                    // GroupBy followed by Key gives the distinct note numbers, so two installments
                    // of note 500 produce one id, 500, in the filter.
                    var numerosDaNota = boletoRequests.Where(x => tiposNotasSemLcm.Contains(x.TipoDeObjeto)).
                                                 GroupBy(x => new { x.NumeroDaNota }).Select(s => s.Key.NumeroDaNota).
                                                 ToList();

                    // Distinct NumeroDoDocumento values of the LCM requests, used as document ids
                    // for the LCM lookup.
                    var numerosDoDocumento = boletoRequests.Where(x => x.TipoDeObjeto == TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual.To<int>()).
                                                 GroupBy(x => new { x.NumeroDoDocumento }).Select(s => s.Key.NumeroDoDocumento).
                                                 ToList();

                    List<DocumentoImpressao> documentoImpressaos = new List<DocumentoImpressao>();

                    var servicoDeDocumentoImpressao = InjecaoDependenciaInfraServico.Resolve<IServicoDeDocumentoImpressao>(this);

                    // LCM entries go through ObterPorLcm with EhLancamentoLcm set. Notes use
                    // ObterPor below. Both results go into the same list, and either lookup is
                    // skipped when it has no ids.
                    if (numerosDoDocumento.Any())
                    {
                        var filtros = new FiltroDocumentoImpressao
                        {
                            DocumentoIds = numerosDoDocumento,
                            Tipos = new List<int>(){ TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual.To<int>() },
                            EmpresaLocal = empresaLocal,
                            ExibirParcelas = true,
                            EhLancamentoLcm = true
                        };

                        documentoImpressaos.AddRange(servicoDeDocumentoImpressao.ObterPorLcm(empresaLocal, filtros));
                    }

                    if (numerosDaNota.Any())
                    {
                        var filtros = new FiltroDocumentoImpressao
                        {
                            DocumentoIds = numerosDaNota,
                            Tipos = tiposNotasSemLcm,
                            EmpresaLocal = empresaLocal,
                            ExibirParcelas = true,
                        };

                        documentoImpressaos.AddRange(servicoDeDocumentoImpressao.ObterPor(empresaLocal, filtros));
                    }

                    // The lookups return whole documents with all their installments, because
                    // ExibirParcelas is true. This keeps only the installments that were
                    // requested. A note installment must match on ParcelaId, object type and
                    // NumeroDaNota. An LCM installment must match on ParcelaId and
                    // NumeroDoDocumento. For example, a request for note 500, installment 2,
                    // against fetched installments 1, 2 and 3 of note 500 keeps only installment
                    // 2.
                    var documentos = documentoImpressaos.Where(x => boletoRequests.Any(d => d.NumeroDaParcela == x.ParcelaId && ((d.TipoDeObjeto == x.TipoDoObjetoDoSap && d.TipoDeObjeto != TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual.To<int>() && d.NumeroDaNota == x.DocumentoId) ||
                                                                                                                                  (x.TipoDoObjetoDoSap == TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual.To<int>() &&  d.NumeroDoDocumento == x.DocumentoId)))).ToList();

                    // The filtered installments are turned into the document/installment
                    // structures that GerarBoletoAgrupado expects.
                    var documentoParcelas = servicoDeDocumentoImpressao.ObterDocumentosOuParcela(empresaLocal, documentos, true);

                    var servicoDeBoletoDeCobranca = InjecaoDependenciaInfraServico.Resolve<IServicoDeBoletoDeCobranca>(this);

                    // Returns the generated boletos together with the documents that raised
                    // exceptions. The literal arguments are passed as shown.
                    var (boletos, documentosExcessao) = servicoDeBoletoDeCobranca.GerarBoletoAgrupado(documentoParcelas, empresaLocal, 0, 0, 0, default(DateTime), true, false, 0, true);

                    // If any document failed, the whole request answers 400 with that list and no
                    // boleto is saved.
                    if (documentosExcessao.Any())
                    {
                        return new JsonResponse<List<DocumentoExcessao>>(documentosExcessao.ToList(), new DefaultJsonSerializer(Context.Environment), Context.Environment)
                        {
                            StatusCode = HttpStatusCode.BadRequest
                        };
                    }

                    // Boletos that ended up with no installments are dropped before the emptiness
                    // check and before saving.
                    boletos = boletos.Where(x => x.Parcelas.Any()).ToList();

                    if (!boletos.Any())
                    {
                        return ApiExtensions.ObterJsonResponse(Context, "Nenhum boleto gerado para os dados enviados na requisição", HttpStatusCode.BadRequest);
                    }

					// The saved boletos returned here, not the generated ones, feed both response
					// forms.
					var boletosDeCobranca = servicoDeBoletoDeCobranca.SalvarBoletoAgrupado(boletos, null);

                    if (!exibirDocumentoImpresso)
                    {
                        // Maps each saved boleto to the API shape. LinkUrl and QrCodePix both
                        // carry QrCodePix. InscricaoParceiro and Projeto are not filled in this
                        // list response.
                        return new JsonResponse<List<Boleto>>(boletosDeCobranca.Select(x => new Boleto
                        {
                            Id = x.Codigo,
                            DataDoVencimento = x.DataVencimento,
                            CodigoDoParceiro = x.ParceiroCodigo,
                            NomeDoParceiro = x.ParceiroNome,
                            NossoNumero = x.NossoNumero,
                            NotaFiscal = x.DocumentoId,
                            NumeroDaParcela = x.ParcelaId,
                            TipoDeDocumento = ConverteTipoDeDocumento.ObterTipoDeDocumento(x.TipoDeDocumentoEnum),
                            ValorDoBoleto = x.ValorDocumento,
                            ValorDoDesconto = x.Desconto,
                            ValorDeAbatimento = x.ValorDeAbatimento,
                            ValorDeJuros = x.JurosPorAtraso,
                            ValorDeMulta = x.MultaPorAtraso,
                            LinhaDigitavel = x.LinhaDigitavel,
                            SituacaoId = x.Situacao,
                            StatusId = x.Status,
                            StatusDescricao = x.StatusEnum.GetDescription(),
                            LinkUrl = x.QrCodePix,
                            QrCodePix = x.QrCodePix,
                            TipoCobranca = x.TipoCobrancaEnum.GetDescription(),
                            SerialDaNf = x.SerialDaNf,
                            DataDoDocumento = x.DataDocumento,
                            DataDoPagamento = x.DataDoPagamento,
                            InformacaoCobranca = x.InformacaoCobranca,
                            ObservacoesCobranca = x.Observacoes
                        }).ToList(), new DefaultJsonSerializer(Context.Environment), Context.Environment)
                        {
                            StatusCode = HttpStatusCode.OK
                        };
                    }

                    // File path: the saved boletos are handed to ObterGenericFileResponse along
                    // with the boleto, file and company services.
                    var servicoDeArquivo = InjecaoDependenciaInfraServico.Resolve<IServicoDeArquivoCobranca>(this);

                    var objeto = ObterGenericFileResponse(servicoDeBoletoDeCobranca, boletosDeCobranca, servicoDeArquivo, servicoDeEmpresa);

                    return objeto;

                }
                catch (Exception ex)
                {
                    // Any exception thrown inside the lock, including deserialization or dynamic
                    // cast errors, ends up here. The lock is released when the method returns.
                    return ApiExtensions.ObterResponseDeErro(Context, ex, Request.Url);
                }
			}
        }
        /// <summary>
        /// Looks up one saved boleto by the route id and returns it as a single Boleto JSON object.
        /// An id of 0 and an unknown id both answer 400 rather than 404.
        /// </summary>
        private Response ObterBoletoPorIdInterno(dynamic parameters)
        {
            // Shares the lock with the grouped generation, so a lookup waits until a running
            // generation and save have finished.
            lock (StaticObject)
            {
                try
                {
                    _log.LogInformation($"Chamada do Metodo {Request.Method}, Url: {Request.Url}]");

					var servicoDeBoletoDeCobranca = InjecaoDependenciaInfraServico.Resolve<IServicoDeBoletoDeCobranca>(this);

                    int id = parameters.id;

                    if (id == 0)
                    {
                        return ApiExtensions.ObterJsonResponse(Context, $"Código [{id}] de boleto inválido!", HttpStatusCode.BadRequest);
                    }

                    BoletaRetorno boletaCobranca = servicoDeBoletoDeCobranca.ObterPor(id);

                    if (boletaCobranca == null)
                    {
                        return ApiExtensions.ObterJsonResponse(Context, $"Boleto [{id}] nao encontrado!", HttpStatusCode.BadRequest);
                    }

                    // Same mapping as the list response, plus InscricaoParceiro and Projeto.
                    // LinkUrl again repeats QrCodePix.
                    var boleto = new Boleto
                    {
                        Id = boletaCobranca.Codigo,
                        DataDoVencimento = boletaCobranca.DataVencimento,
                        CodigoDoParceiro = boletaCobranca.ParceiroCodigo,
                        NomeDoParceiro = boletaCobranca.ParceiroNome,
                        NossoNumero = boletaCobranca.NossoNumero,
                        NotaFiscal = boletaCobranca.DocumentoId,
                        NumeroDaParcela = boletaCobranca.ParcelaId,
                        TipoDeDocumento = ConverteTipoDeDocumento.ObterTipoDeDocumento(boletaCobranca.TipoDeDocumentoEnum),
                        ValorDoBoleto = boletaCobranca.ValorDocumento,
                        ValorDoDesconto = boletaCobranca.Desconto,
                        ValorDeAbatimento = boletaCobranca.ValorDeAbatimento,
                        ValorDeJuros = boletaCobranca.JurosPorAtraso,
                        ValorDeMulta = boletaCobranca.MultaPorAtraso,
                        LinhaDigitavel = boletaCobranca.LinhaDigitavel,
                        SituacaoId = boletaCobranca.Situacao,
                        StatusId = boletaCobranca.Status,
                        StatusDescricao = boletaCobranca.StatusEnum.GetDescription(),
                        LinkUrl = boletaCobranca.QrCodePix,
                        QrCodePix = boletaCobranca.QrCodePix,
                        TipoCobranca = boletaCobranca.TipoCobrancaEnum.GetDescription(),
                        SerialDaNf = boletaCobranca.SerialDaNf,
                        DataDoPagamento = boletaCobranca.DataDoPagamento,
                        InscricaoParceiro = boletaCobranca.InscricaoParceiro,
                        DataDoDocumento = boletaCobranca.DataDocumento,
                        Projeto = boletaCobranca.Projeto,
                        InformacaoCobranca = boletaCobranca.InformacaoCobranca,
                        ObservacoesCobranca = boletaCobranca.Observacoes
                    };

                    // The return log is written only on the success path. The early 400 returns
                    // and the catch skip it.
                    _log.LogInformation($"Retorno do Metodo {Request.Method}, Url: {Request.Url}]");

                    return new JsonResponse<Boleto>(boleto, new DefaultJsonSerializer(Context.Environment), Context.Environment)
                    {
                        StatusCode = HttpStatusCode.OK
                    };
                }
                catch (Exception ex)
                {
                    // Errors from the service lookup or the mapping become the shared error
                    // response built from the exception and the request URL.
                    var response = ApiExtensions.ObterResponseDeErro(Context, ex, Request.Url);
                    return response;
                }

            }
        }
    }
}
