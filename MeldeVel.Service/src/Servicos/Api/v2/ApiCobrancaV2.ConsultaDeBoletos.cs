/*
 * Serves a boleto query. It reads filters from the query string and combines them into one
 * FiltroBoletoCobranca covering statuses, partner, paging, ordering, document and due-date bounds.
 * It then asks the resolved boleto service for matches and maps each record to a Boleto, returned
 * as a JSON list with status 200. A document number switches the search to the grouped query. Any
 * exception becomes the error response built for the request URL, and the whole handler runs under
 * the lock that the class's other handlers also take.
 */
namespace MeldeVel.Service.Servicos.Api.v2;


using System.Collections.Generic;
using System.Linq;
using System;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Tipos.Extensoes;
using Microsoft.Extensions.Logging;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Service.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Nancy;
using Nancy.Responses;
using ServiceAtualizacaoDeStatusDeBoletoDeCobranca = Dominio.CobrancaBancaria.BoletosCobranca.IServicoDeBoletoDeCobranca;


public partial class ApiCobrancaV2 : NancyModule
{
    private Response ObterBoletoPor()
    {
            // Handlers that lock StaticObject run one at a time, so a slow database query here
            // delays every other request waiting on the same lock.
            lock (StaticObject)
            {
                try
                {
            
                    _log.LogInformation($"Chamada do Metodo {Request.Method}, Url: {Request.Url}]");

                    var tipoDoc = Request.Query["tipoDocumento"];

                    // A missing tipoDocumento becomes an empty string, so the converter below
                    // never receives null.
                    if (string.IsNullOrEmpty(tipoDoc))
                    {
                        tipoDoc = string.Empty;
                    }

                    // documentoNumero, parceiroCodigo and skipe stay dynamic and fall back to 0 or
                    // an empty string when absent, so later numeric checks see 0.
                    var valor = Request.Query["documentoNumero"] ?? 0;

                    var IdParceiro = Request.Query["parceiroCodigo"] ?? string.Empty;

                    // page feeds LimitarLinha and skipe feeds PularLinhas; with neither given both
                    // are 0.
                    int page = Request.Query["page"] ?? 0;

                    var skipe = Request.Query["skipe"] ?? 0;
                    string emaberto = Request.Query["emaberto"];
                    // An absent emaberto counts as N, which keeps every status except
                    // NaoInformado.
                    emaberto = string.IsNullOrEmpty(emaberto) ? "N" : emaberto;

                    string cobrancasVencida = Request.Query["cobrancasVencida"];

                    string? ordem = Request.Query["ordem"];
                    // ordem is trimmed, and null becomes an empty string.
                    ordem = ordem?.Trim()??"";
                    
                    // An empty ordem leaves the enum at its default 0; D or d gives Decrescente,
                    // and any other text, for example X, gives Crescente.
                    TipoOrdenacaoEnum ordemDataEnum = 0;
                    if (!string.IsNullOrEmpty(ordem))
                    {
                        ordemDataEnum = ordem.ToUpper().Equals("D") ? TipoOrdenacaoEnum.Decrescente : TipoOrdenacaoEnum.Crescente;
                    }
             
                    var tipo =  ConverteTipoDeDocumento.ConverterEmTipoDeDocumentoDoSap(tipoDoc);

                    // A document number without a recognized type is rejected: with
                    // documentoNumero=123 and a tipoDocumento the converter maps to 0, the answer
                    // is 400 quoting that type.
                    if (valor > 0m && tipo == 0m)
                    {
                        return Context.ObterJsonResponse(
                            $"Tipo de documento [{tipoDoc}] inválido ou não informado!", HttpStatusCode.BadRequest);
                    }

                    List<int> statusIds = todosOsEnumeradores.ObterTodos<StatusDeBoletoEnum>()
                        .Where(x => x.ID != StatusDeBoletoEnum.NaoInformado)
                        .ToList()
                        .Select(x => x.ID.To<int>()).ToList();
                    var isStatus = emaberto.ToUpper().Equals("S");
                    // emaberto=S in any case narrows the search to open, overdue and awaiting-bank
                    // boletos and replaces the default list.
                    if (isStatus)
                    {
                        statusIds = new List<StatusDeBoletoEnum>()
                            {
                                StatusDeBoletoEnum.Aberto,
                                StatusDeBoletoEnum.Vencido,
                                StatusDeBoletoEnum.AguardandoProcessamentoBanco
                            }
                            .Select(x => x.To<int>())
                            .ToList();
                    }


            
                    var filtro = new FiltroBoletoCobranca
                    {
                        StatusIds = statusIds,
                        LimitarLinha = page,
                        PularLinhas = skipe,
                        ParceiroCodigo = IdParceiro,
                        TipoOrdenacao = ordemDataEnum
                    };

                    // The number and its converted type go into the filter together; a non-empty
                    // IdsDoDocumento later chooses ObterPorComAgrupado over ObterPor.
                    if (valor > 0m)
                    {
                        var idDoDocumento = new Dominio.Sbo.Documentos.IdDoDocumento
                        {
                            DocumentoId = valor,
                            TipoDoDocumento = tipo
                        };
                        filtro.IdsDoDocumento.Add(idDoDocumento);
                    }

                    // Unlike emaberto, this is compared case-sensitively. S caps the due date at
                    // yesterday, so on the 10th only boletos due up to the 9th pass. N starts at
                    // today, and any other value adds no date bound.
                    if (!string.IsNullOrEmpty(cobrancasVencida) && cobrancasVencida == "S")
                    {
                        filtro.VencimentoFinal = DateTime.Today.Date.AddDays(-1);
                    }
                    if (!string.IsNullOrEmpty(cobrancasVencida) && cobrancasVencida == "N")
                    {
                        filtro.VencimentoInicio = DateTime.Today.Date;
                    }
             

                    // The service is resolved per request through the dependency container, with
                    // this module passed as context.
                    var servicoDeBoleto =
                        InjecaoDependenciaInfraServico.Resolve<ServiceAtualizacaoDeStatusDeBoletoDeCobranca>(this);

                    var boletos = filtro.IdsDoDocumento.Any()
                        ? servicoDeBoleto.ObterPorComAgrupado(filtro)
                        : servicoDeBoleto.ObterPor(filtro);

                    var boletosRetorno = new List<Boleto>();

                    boletos.ForEach(boleto =>
                    {
                        // LinkUrl and QrCodePix are both filled from QrCodePix, and the status and
                        // billing type texts come from the enums' descriptions.
                        var boletoRetorno = new Boleto
                        {
                            DataDoVencimento = boleto.DataVencimento,
                            CodigoDoParceiro = boleto.ParceiroCodigo,
                            NomeDoParceiro = boleto.ParceiroNome,
                            NossoNumero = boleto.NossoNumero,
                            NotaFiscal = boleto.DocumentoId,
                            NumeroDaParcela = boleto.ParcelaId,
                            TipoDeDocumento = ConverteTipoDeDocumento.ObterTipoDeDocumento(boleto.TipoDeDocumentoEnum),
                            ValorDoBoleto = boleto.ValorDocumento,
                            ValorDoDesconto = boleto.Desconto,
                            ValorDeAbatimento = boleto.ValorDeAbatimento,
                            ValorDeJuros = boleto.JurosPorAtraso,
                            ValorDeMulta = boleto.MultaPorAtraso,
                            LinhaDigitavel = boleto.LinhaDigitavel,
                            SituacaoId = boleto.Situacao,
                            StatusId = boleto.Status,
                            Id = boleto.Codigo,
                            StatusDescricao = boleto.StatusEnum.GetDescription(),
                            LinkUrl = boleto.QrCodePix,
                            QrCodePix = boleto.QrCodePix,
                            TipoCobranca = boleto.TipoCobrancaEnum.GetDescription(),
                            SerialDaNf = boleto.SerialDaNf,
                            DataDoPagamento = boleto.DataDoPagamento,
                            DataDoDocumento = boleto.DataDocumento,
                            InscricaoParceiro = boleto.InscricaoParceiro,
                            Projeto = boleto.Projeto,
                            InformacaoCobranca = boleto.InformacaoCobranca,
                            ObservacoesCobranca = boleto.Observacoes,
                        };
                        boletosRetorno.Add(boletoRetorno);
                    });
             

                    _log.LogInformation($"Retorno do Metodo {Request.Method}, Url: {Request.Url}]");

                    var serializer = new DefaultJsonSerializer(Context.Environment);
                    var retorno = new JsonResponse<List<Boleto>>(boletosRetorno, serializer, Context.Environment)
                    {
                        StatusCode = HttpStatusCode.OK
                    };
                    return retorno;
                }
                catch (Exception ex)
                {
                  // Any exception thrown inside the try, including one from the service call or
                  // the mapping, is turned into a response here instead of escaping the lock.
                  var response = Context.ObterResponseDeErro(ex, Request.Url);
                  return response;
                }
     
            }
    }
}
