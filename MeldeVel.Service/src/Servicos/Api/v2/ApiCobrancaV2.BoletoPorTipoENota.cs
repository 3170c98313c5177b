/*
 * Looks up the bank collection slips of one company's invoice, identified by document type and
 * number, and returns them as a JSON list. Route values and the query string build a
 * FiltroBoletoCobranca, a resolved IServicoDeBoletoDeCobranca runs the search, and each result is
 * mapped to a Boleto. Cancelled slips are left out, the optional "cobrancasVencida" flag limits
 * due dates, and "ordem" sets the sort direction. The whole request runs under a lock on
 * StaticObject, and any exception becomes an error response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Service.Configuration;
using Microsoft.Extensions.Logging;
using Nancy;
using Nancy.Responses;

namespace MeldeVel.Service.Servicos.Api.v2
{
    public partial class ApiCobrancaV2 : NancyModule
    {
        /// <summary>
        /// Route values arrive through the dynamic parameters object, so their types are only
        /// checked at runtime when they are used, for example by the document type conversion or
        /// the filter's properties.
        /// </summary>
        private Response ObterBoletoPorTipoENota(dynamic parameters)
        {
                // Every request that locks StaticObject runs one at a time, so lookups made
                // through this object are serialized.
                lock (StaticObject)
                {
                    try
                    {
                        _log.LogInformation($"Chamada do Metodo {Request.Method}, Url: {Request.Url}]");
                        var codigoDaEmpresa = parameters.codigoDaEmpresa;
                        var tipoDeDocumento = parameters.tipoDeDocumento;
                        var numeroDaNota = parameters.numeroDaNota;
                        var cobrancasVencida = (string)Request.Query["cobrancasVencida"];
                        // A result of 0 means the API type has no matching SAP type, and the
                        // request ends with 400 before any query runs.
                        var tipoDocumentoSap = ConverteTipoDeDocumento.ConverterEmTipoDeDocumentoDoSap(tipoDeDocumento);
                        if (tipoDocumentoSap == 0)
                            return Context.ObterJsonResponse($"Tipo de Documento [{tipoDeDocumento}] inválido!", HttpStatusCode.BadRequest);
                        string ordenacao = (string)Request.Query["ordem"];
                        // A missing "ordem" becomes an empty string, which leaves the order as
                        // Nenhum.
                        ordenacao = ordenacao?.Trim() ?? "";

                        TipoOrdenacaoEnum tipoOrdenacao = TipoOrdenacaoEnum.Nenhum;
                        if (!string.IsNullOrEmpty(ordenacao))
                        {
                            // After trimming, "d" or "D" gives descending order, and any other
                            // non-empty value, such as "A" or "X", gives ascending.
                            tipoOrdenacao = ordenacao.ToUpper().Equals("D") ? TipoOrdenacaoEnum.Decrescente : TipoOrdenacaoEnum.Crescente;
                        }

                        // Every status except Cancelado is included, as integer ids.
                        var statusDoBoleto = todosOsEnumeradores.ObterTodos<StatusDeBoletoEnum>().Where(x => x.ID != StatusDeBoletoEnum.Cancelado).Select(s => (int)s.ID).ToList();

                        var filtro = new FiltroBoletoCobranca
                        {
                            EmpresaIds = new() { codigoDaEmpresa },
                            StatusIds = statusDoBoleto,
                            TipoOrdenacao = tipoOrdenacao,
                            IdsDoDocumento = new List<IdDoDocumento>()
                            {
                                new()
                                {
                                    DocumentoId = numeroDaNota,
                                    TipoDoDocumento = tipoDocumentoSap
                                }
                            }
                        };
                        
                        // With "S", only slips due up to yesterday match: if today is the 10th,
                        // the last due date allowed is the 9th. Other values, including lowercase
                        // "s", add no due-date limit.
                        if (!string.IsNullOrEmpty(cobrancasVencida) && cobrancasVencida == "S")
                        {
                            filtro.VencimentoFinal = DateTime.Today.Date.AddDays(-1);
                        }

                        if (!string.IsNullOrEmpty(cobrancasVencida)
                            && cobrancasVencida == "N")
                        {
                            // With "N", only slips due today or later match.
                            filtro.VencimentoInicio = DateTime.Today.Date;
                        }
                        var servico = InjecaoDependenciaInfraServico.Resolve<IServicoDeBoletoDeCobranca>(this);
                        
                        // IdsDoDocumento was given one entry above, so the grouped query is the
                        // one that runs here.
                        var boletosDeCobranca = filtro.IdsDoDocumento.Any() 
                            ? servico.ObterPorComAgrupado(filtro) 
                            : servico.ObterPor(filtro);

                        // No match returns 400 with a message, not an empty list.
                        if (!boletosDeCobranca.Any())
                            return Context.ObterJsonResponse($"Nenhum boleto encontrado para o [{tipoDeDocumento}:{numeroDaNota}] passado!", HttpStatusCode.BadRequest);

                        // The projection runs lazily. The document type is converted back to the
                        // API's form, and LinkUrl and QrCodePix both take the PIX QR code value.
                        var boletos = boletosDeCobranca.Select(x => new Boleto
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
                            DataDoPagamento = x.DataDoPagamento,
                            DataDoDocumento = x.DataDocumento,
                            InscricaoParceiro = x.InscricaoParceiro,
                            Projeto = x.Projeto,
                            InformacaoCobranca = x.InformacaoCobranca,
                            ObservacoesCobranca = x.Observacoes
                        });

                        // ToList runs the mapping inside the try block, so a failure while mapping
                        // is still handled by the catch below.
                        var q = new JsonResponse<List<Boleto>>(boletos.ToList(), new DefaultJsonSerializer(Context.Environment), Context.Environment)
                        {
                            StatusCode = HttpStatusCode.OK
                        };
                        return q;
                    }
                    catch (Exception ex)
                    {
                        // The request URL is passed along with the exception, and the lock is
                        // released when this returns.
                        return Context.ObterResponseDeErro(ex, Request.Url);
                    }
                }
        }
    }
}
