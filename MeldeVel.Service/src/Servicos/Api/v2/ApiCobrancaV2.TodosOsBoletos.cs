/*
 * Serves an HTTP request that lists a company's bank collection slips as JSON. The handler reads
 * the company code from the route and optional filters from the query string, builds a
 * FiltroBoletoCobranca from them, resolves the slip service to run the query, and maps each result
 * to a Boleto for the response. Calls are serialized by a lock on StaticObject, and any exception
 * becomes an error response instead of propagating.
 */
using Microsoft.Extensions.Logging;
using Nancy;
using Nancy.Responses;
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Service.Configuration;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Service.Servicos.Api.v2
{
    public partial class ApiCobrancaV2 : NancyModule
    {
        /// <summary>
        /// Returns 400 with a message when the filters match nothing, and 200 with the mapped list
        /// otherwise.
        /// </summary>
        public Response ObterTodosOsBoletos(dynamic parameters)
        {
            // Every request locking the same StaticObject waits here, so concurrent calls run one
            // at a time; the return statements inside release the lock as they leave the block.
            lock (StaticObject)
            {
                try
                {
                    _log.LogInformation($"Chamada do Metodo {Request.Method}, Url: {Request.Url}]");
                    // Route value, used later as the only company ID in the filter.
                    var empresaIds = parameters.codigoDaEmpresa;
                    string emAberto = Request.Query["emaberto"];
                    // A missing emaberto becomes "N"; only "S" (any case) changes the status list
                    // below.
                    emAberto = emAberto?.Trim() ?? "N";
                    // A missing limite becomes 0 and is passed to LimitarLinha unchanged.
                    var limite = (int)(Request.Query["limite"] ?? 0);

                    // pagina stays dynamic and goes straight to PularLinhas; a missing value means
                    // 0.
                    var pagina = Request.Query["pagina"] ?? 0;
                    
                    // A missing status becomes 0, which the check below treats as no explicit
                    // status.
                    var statusId = (int)(Request.Query["status"] ?? 0M);
                    var vencimentoInicio = (string)Request.Query["vencimentoInicio"];
                    var vencimentoFim = (string)Request.Query["vencimentoFim"];
                    var pagamentoInicio = (string)Request.Query["pagamentoInicio"];
                    var pagamentoFim = (string)Request.Query["pagamentoFim"];
                    // The query key is cobrancasVencida, in the plural; the checks below match "S"
                    // or "N" exactly, case-sensitive and untrimmed.
                    var cobrancaVencida = (string)Request.Query["cobrancasVencida"];
                    
                    var ordernarDados = (string)Request.Query["ordem"];
                    ordernarDados = ordernarDados?.Trim() ?? "";
                    var ordem = TipoOrdenacaoEnum.Nenhum;
                    if (!string.IsNullOrEmpty(ordernarDados))
                    {
                        // "D" in any case gives descending order, any other non-empty value gives
                        // ascending, and an empty value leaves Nenhum.
                        ordem = ordernarDados.ToUpper().Equals("D") ? TipoOrdenacaoEnum.Decrescente : TipoOrdenacaoEnum.Crescente;
                    }
                    
                    var retornarStatusCanceladoTambem = emAberto.ToUpper().Equals("S");
                    // Default list: every status ID except AguardandoProcessamentoBanco, converted
                    // to int.
                    var statusIds = todosOsEnumeradores
                       .ObterTodos<StatusDeBoletoEnum>()
                       .Where(x => x.ID != StatusDeBoletoEnum.AguardandoProcessamentoBanco)
                       .Select(x => x.ID.To<int>())
                       .ToList();

                    // With emaberto=S the list becomes exactly two statuses (awaiting payment,
                    // overdue), replacing the default list of every status except
                    // Processando.
                    if (retornarStatusCanceladoTambem)
                    {
                        statusIds = new List<StatusDeBoletoEnum>
                        {
                            StatusDeBoletoEnum.Aberto,
                            StatusDeBoletoEnum.Vencido,
                        }
                       .Select(x => x.To<int>())
                       .ToList();
                    }
                    
                    // The company code is wrapped in a one-item list, and limite and pagina pass
                    // through as received.
                    var filtros = new FiltroBoletoCobranca()
                    {
                        EmpresaIds = new List<int>() { empresaIds },
                        StatusIds = statusIds,
                        LimitarLinha = limite,
                        PularLinhas = pagina,
                        TipoOrdenacao = ordem,
                    };
                    // A non-zero status replaces whichever list was built above, so it wins over
                    // emaberto; for example status=3 with emaberto=S filters on status 3 alone.
                    if (statusId != 0M)
                        filtros.StatusIds = new List<int>() { statusId };
                    // With "S", only slips due up to yesterday are kept; with "N" (next check),
                    // only those due from today on.
                    if (!string.IsNullOrEmpty(cobrancaVencida) && cobrancaVencida == "S")
                    {
                        filtros.VencimentoFinal = DateTime.Today.Date.AddDays(-1);
                    }
                    if (!string.IsNullOrEmpty(cobrancaVencida) && cobrancaVencida == "N")
                    {
                        filtros.VencimentoInicio = DateTime.Today.Date;
                    }
                    
                    // Any non-empty cobrancasVencida, even a value other than S or N, causes the
                    // explicit due-date range to be ignored; the payment dates below apply
                    // regardless.
                    if (!string.IsNullOrEmpty(vencimentoInicio) && string.IsNullOrEmpty(cobrancaVencida))
                        filtros.VencimentoInicio = vencimentoInicio.ConverteStringParaData("yyyy-MM-dd");
                    if (!string.IsNullOrEmpty(vencimentoFim) && string.IsNullOrEmpty(cobrancaVencida))
                        filtros.VencimentoFinal = vencimentoFim.ConverteStringParaData("yyyy-MM-dd");
                    // Payment dates, like due dates, are read in yyyy-MM-dd format.
                    if (!string.IsNullOrEmpty(pagamentoInicio))
                        filtros.DataDoPagamentoInicio = pagamentoInicio.ConverteStringParaData("yyyy-MM-dd");
                    if (!string.IsNullOrEmpty(pagamentoFim))
                        filtros.DataDoPagamentoFinal = pagamentoFim.ConverteStringParaData("yyyy-MM-dd");

                    // The service is resolved for this module on each call and run with the
                    // assembled filter.
                    var boletos = Configuration.InjecaoDependenciaInfraServico.Resolve<IServicoDeBoletoDeCobranca>(this).ObterPor(filtros);

                    // An empty result is reported as 400, with the route company code in the
                    // message.
                    if (!boletos.Any())
                        return this.Context.ObterJsonResponse($"Nenhum boleto encontrado para o [{empresaIds}] passado!", HttpStatusCode.BadRequest);
                    
                    // LinkUrl and QrCodePix both receive the same source value; status and charge
                    // type are sent as their enum descriptions.
                    var availableBoletos = boletos.Select(x => new Boleto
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
                        SerialDaNf  = x.SerialDaNf,
                        DataDoPagamento = x.DataDoPagamento,
                        DataDoDocumento = x.DataDocumento,
                        InscricaoParceiro = x.InscricaoParceiro,
                        Projeto = x.Projeto,
                        InformacaoCobranca = x.InformacaoCobranca,
                        ObservacoesCobranca = x.Observacoes,
                    }).ToList();

                    // Serialized with Nancy's default JSON serializer for this context's
                    // environment.
                    return new JsonResponse<List<Boleto>>(availableBoletos,
                        new DefaultJsonSerializer(this.Context.Environment),
                        this.Context.Environment) 
                        { StatusCode = HttpStatusCode.OK } ;
                }
                catch (System.Exception ex)
                {
                    // Any exception thrown above, including from date conversion or the query, is
                    // passed with the request URL to the shared error response builder.
                    return this.Context.ObterResponseDeErro(ex, Request.Url);
                }
            }
        }
    }
}
