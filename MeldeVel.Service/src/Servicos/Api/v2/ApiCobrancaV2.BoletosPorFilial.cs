/*
 * Returns, as JSON, the collection slips of one branch that belong to a single fiscal document.
 * The route gives the document type, the document number and the branch code. The query string
 * gives the sort order and an optional due-date bound. The handler checks the document type, looks
 * up the branch, builds a filter that leaves out rejected slips and queries the slip service. It
 * then maps each result to a Boleto. All of this runs inside a lock on a shared static object, so
 * calls that lock it run one at a time, and any exception becomes an error response.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Service.Configuration;
using MeldeVel.Service.Servicos.Api;
using Microsoft.Extensions.Logging;
using Nancy;
using Nancy.Responses;
using Nancy.Security;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Authentication;
using System.Security.Cryptography;

namespace MeldeVel.Service.Servicos.Api.v2
{
    public partial class ApiCobrancaV2 : NancyModule
    {
        private Response ObterboletosPorFilial(dynamic parameters)
        {


                // Any call that reaches this lock waits until the current holder of StaticObject
                // releases it.
                lock (ApiCobrancaV2.StaticObject)
                {                    
                    try
                    {
                        _log.LogInformation($"Chamada do Metodo {this.Request.Method}, Url: {this.Request.Url}]");

                        dynamic tipoDeDocumento = parameters.tipoDeDocumento;
                        dynamic numeroDaNota = parameters.numeroDaNota;

                        // Only "S" and "N" change the filter below; an absent or different value
                        // leaves the due date unbounded.
                        string vencidosPassado = (string)this.Request.Query["cobrancasVencida"];

                        var tipoDocumento = ConverteTipoDeDocumento.ConverterEmTipoDeDocumentoDoSap(tipoDeDocumento);

                        // A result of zero means the route value could not be converted, so the
                        // raw value is echoed back with 400.
                        if (tipoDocumento == 0)
                            return this.Context.ObterJsonResponse(
                                (string)String.Format("Tipo de Documento [{0}] inválido!", tipoDeDocumento), HttpStatusCode.BadRequest);

                        var ordem = (string)this.Request.Query["ordem"];
                        // A missing parameter becomes an empty string, which keeps the default
                        // order of Cedentes.
                        ordem = (ordem?.Trim() ?? "");

                        var ordenarPor = TipoOrdenacaoEnum.Cedentes;
                        if (!string.IsNullOrEmpty(ordem))
                        {
                            // The check ignores case, so "d" and "D" both sort by Documento. Any
                            // other non-empty value, such as "V" or "x", sorts by due date.
                            ordenarPor = ordem.ToUpper().Equals("D") ? TipoOrdenacaoEnum.Documento : TipoOrdenacaoEnum.VencimentoDoDocumento;
                        }

                        // The branch code comes from the route; any exception raised here is
                        // turned into an error response by the catch below.
                        var empresa = InjecaoDependenciaInfraServico.Resolve<IServicoDeEmpresaLocal>(this)
                            .ObterEmpresaOuExcessao(null, parameters.codigoDaFilial);

                        // This takes every status value except Rejeitado, cast to int, so rejected
                        // slips never reach the response.
                        var status = todosOsEnumeradores
                            .ObterTodos<StatusDeBoletoEnum>()
                            .Where(x => x.ID != StatusDeBoletoEnum.Rejeitado)
                            .Select(s => (int) s.ID).ToList();

                        var filtro = new FiltroBoletoCobranca()
                        {
                            EmpresaIds = new List<int>() { empresa.Codigo },

                            StatusIds = status,
                            
                            TipoOrdenacao = ordenarPor,

                            IdsDoDocumento = new List<IdDoDocumento>()
                            {
                                new IdDoDocumento()
                                {
                                    // The number is passed through exactly as the route gave it.
                                    DocumentoId = numeroDaNota,
                                    TipoDoDocumento = tipoDocumento
                                }
                            },
                        };

                        // "S" keeps only slips that were already overdue: if today is day 10, the
                        // latest due date allowed is day 9.
                        if (!string.IsNullOrEmpty(vencidosPassado) && vencidosPassado == "S") 
                            filtro.VencimentoFinal = DateTime.Today.Date.AddDays(-1);

                        // "N" keeps slips due today or later, the other half of the range that "S"
                        // selects.
                        if (!string.IsNullOrEmpty(vencidosPassado) && vencidosPassado == "N")
                            filtro.VencimentoInicio = DateTime.Today.Date;

                        var servico = InjecaoDependenciaInfraServico.Resolve<IServicoDeBoletoDeCobranca>(this);
                       
                        // The filter always holds the one document id built above, so the grouped
                        // query is the one that runs.
                        var boletos = (filtro.IdsDoDocumento.Any() ? 
                            servico.ObterPorComAgrupado(filtro) : 
                            servico.ObterPor(filtro));

                        // An empty result is reported as 400 and names the type and number that
                        // were searched.
                        if (!boletos.Any())
                            return this.Context.ObterJsonResponse(
                            (string)String.Format("Nenhum boleto encontrado para o [{0}:{1}] passado!", tipoDeDocumento, numeroDaNota), 
                            HttpStatusCode.BadRequest);

                        // Select is deferred and only runs at ToList, which is still inside the
                        // try. Both LinkUrl and QrCodePix take the Pix QR code, and enum fields
                        // are sent as their descriptions.
                        var mapeado = boletos.Select(x => new Boleto()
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
                            InscricaoParceiro = x.InscricaoParceiro,
                            Projeto = x.Projeto,
                            InformacaoCobranca = x.InformacaoCobranca,
                            ObservacoesCobranca = x.Observacoes
                        });
                                                
                        // The response is a 200 whose list is serialized with the context's
                        // default JSON serializer.
                        return new JsonResponse<List<Boleto>>(
                            mapeado.ToList(), new DefaultJsonSerializer(this.Context.Environment),
                            this.Context.Environment)
                        {
                            StatusCode = HttpStatusCode.OK
                        };
                    }
                    catch (Exception e)
                    {
                        // Every failure, including bad branch codes and errors during mapping,
                        // ends here and carries the request URL.
                        return this.Context.ObterResponseDeErro(e, this.Request.Url);
                    }
                }
        }
    }
}
