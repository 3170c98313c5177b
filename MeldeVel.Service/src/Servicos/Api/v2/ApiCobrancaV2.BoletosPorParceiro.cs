/*
 * Answers an HTTP request for the billing slips of one company and one partner, both taken from
 * the route parameters, and narrows them with optional query values for row limits, sort order,
 * open status and due date. These values are gathered into a FiltroBoletoCobranca and passed to
 * the resolved IServicoDeBoletoDeCobranca. Each slip it returns is copied into a Boleto for the
 * JSON reply. An empty result gives a 400 with a message, and any exception becomes an error
 * response for the request URL.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Tipos.Extensoes;
using Microsoft.Extensions.Logging;
using Nancy;
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using Microsoft.CSharp.RuntimeBinder;
using MeldeVel.Service.Configuration;

namespace MeldeVel.Service.Servicos.Api.v2
{
    public partial class ApiCobrancaV2 : NancyModule
    {
        private Response ObterboletosPorParceiros(dynamic parameters)
        {
                // Calls that lock the same StaticObject run one at a time, so the whole query and
                // mapping is serialized against them.
                lock (StaticObject)
                {
                    try
                    {
                        _log.LogInformation($"Chamada do Metodo {Request.Method}, Url: {Request.Url}]");

                        var codigoDaEmpresa = parameters.codigoDaEmpresa;

                        var parceiroCodigo = parameters.cardcode;

                        // page is passed to the filter as LimitarLinha, a row limit, and skipe as
                        // PularLinhas, the rows to skip.
                        int @page = Request.Query["page"] ?? 0;

                        var @skipe = Request.Query["skipe"] ?? 0;

                        string emAberto = Request.Query["emaberto"];
                        // A missing or empty emaberto counts as "N", so the status list below
                        // stays unrestricted.
                        emAberto = string.IsNullOrEmpty(emAberto) ? "N" : emAberto;

                        string cobrancasVencida = Request.Query["cobrancasVencida"];

                        string ordem = Request.Query["ordem"];
                        // Trimming lets " d " match "D" below, and a missing value becomes an
                        // empty string so that no sort is chosen.
                        ordem = ordem?.Trim() ?? "";

                        // Stays at the enum's zero value when ordem is empty. "D" in any case
                        // selects Decrescente, and any other non-empty text selects Crescente.
                        TipoOrdenacaoEnum tipoOrdenacao = 0;

                        if (!string.IsNullOrEmpty(ordem))
                        {
                            tipoOrdenacao = ordem.ToUpper().Equals("D") ? TipoOrdenacaoEnum.Decrescente : TipoOrdenacaoEnum.Crescente;
                        }
                        // By default every slip status is included, Vencido among them, so
                        // cobrancasVencida "S" also finds the slips whose status is already
                        // overdue.
                        var statusIds = todosOsEnumeradores
                           .ObterTodos<StatusDeBoletoEnum>()
                           .ToList()
                           .Select(x => x.ID.To<int>())
                           .ToList();

                        // The check ignores case, so "s" also limits the search to the three
                        // statuses below.
                        var ehOPrimeiro = emAberto.ToUpper().Equals("S");
                        if (ehOPrimeiro)
                        {
                            statusIds = new List<StatusDeBoletoEnum>
                            {
                                StatusDeBoletoEnum.AguardandoProcessamentoBanco,
                                StatusDeBoletoEnum.LancadoCartorio,
                                StatusDeBoletoEnum.RetornadoDoCartorio
                            }
                            .Select(x => x.To<int>())
                            .ToList();
                        }

                        // EmpresaIds takes a list but is filled with the single company from the
                        // route.
                        var filtro = new FiltroBoletoCobranca
                        {
                            EmpresaIds = new List<int> { codigoDaEmpresa },
                            StatusIds = statusIds,
                            LimitarLinha = @page,
                            PularLinhas = skipe,
                            ParceiroCodigo = parceiroCodigo,
                            TipoOrdenacao = tipoOrdenacao
                        };

                        // Only an exact upper-case "S" or "N" sets a date bound. Any other value,
                        // including lower case, leaves due dates unfiltered.
                        if (!string.IsNullOrEmpty(cobrancasVencida) && cobrancasVencida == "S")
                        {
                            // Yesterday is the last accepted due date, so slips due today are left
                            // out: if today is the 10th, only slips due up to the 9th are
                            // returned.
                            filtro.VencimentoFinal = DateTime.Today.Date.AddDays(-1);
                        }
                        if (!string.IsNullOrEmpty(cobrancasVencida) && cobrancasVencida == "N")
                        {
                            // "N" keeps slips due today or later, the complement of the "S" case.
                            filtro.VencimentoInicio = DateTime.Today.Date;
                        }

                        // The service is resolved on each call, with this module passed to
                        // Resolve.
                        var boletos = InjecaoDependenciaInfraServico.Resolve<IServicoDeBoletoDeCobranca>(this).ObterPor(filtro);

                        // An empty result is reported as a 400 rather than as an empty list, and
                        // the message names the company and partner that were asked for.
                        if (!boletos.Any()) return Context.ObterJsonResponse($"Nenhum boleto encontrado para a Empresa/Parceiro [{codigoDaEmpresa}/{parceiroCodigo}] passado!", HttpStatusCode.BadRequest);

                        // LinkUrl and QrCodePix are both filled from QrCodePix. Status and charge
                        // type are sent as their enum descriptions.
                        var retorno = boletos.Select(x => new Boleto()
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

                        // ToList runs the deferred Select here, inside the lock and try, so a
                        // failure during mapping still reaches the catch below.
                        return new Nancy.Responses.JsonResponse<List<Boleto>>(retorno.ToList(), new Nancy.Responses.DefaultJsonSerializer(Context.Environment), Context.Environment)
                        {
                            StatusCode = HttpStatusCode.OK
                        };
                    }
                    catch (Exception ex)
                    {
                        // Any exception from reading parameters, querying or mapping is turned
                        // into the error response built with this request's URL.
                        return Context.ObterResponseDeErro(ex, Request.Url);
                    }
                }
        }
    }
}
