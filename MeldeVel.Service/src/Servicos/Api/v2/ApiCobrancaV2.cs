/*
 * Serves the v2 billing HTTP API as a Nancy module: the constructor registers every route under
 * the "api/v2" prefix and turns on token authentication for them. Most handlers live in the
 * module's other partial files. The one handler here, GerarBoletoAvulso, reads a standalone boleto
 * from the request body and saves and processes it. It then answers with JSON, or with a PDF built
 * by ObterGenericFileResponse, and runs under a process-wide lock so that only one such request is
 * handled at a time. The remaining static helpers build print documents, or fetch a note's boletos
 * by document, installment and allowed status.
 */
using Microsoft.Extensions.Logging;

using MeldeVel.Service.Configuration;

using InventApp.Client.InfrasLiteDb;
using InventApp.Client.LiteDbLoggers;

using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.RelatoriosModeloDeFatura;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Comum;
using Nancy;
using Nancy.Authentication.Stateless;
using Nancy.Responses;
using Nancy.Security;
using Newtonsoft.Json;
using LiteDB;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Claims;
using SAPbobsCOM;
using MeldeVel.Dominio.Sbo.Documentos;

namespace MeldeVel.Service.Servicos.Api.v2
{
    public partial class ApiCobrancaV2 : NancyModule
    {
        /// <summary>
        /// Created from the shared console factory below; GerarBoletoAvulso and
        /// ObterGenericFileResponse write request and failure messages through it.
        /// </summary>
        private readonly ILogger<ApiCobrancaV2> _log;
        private readonly IEmpresaLogada empresaLogada;
        private readonly ITodosOsEnumeradores todosOsEnumeradores;
        /// <summary>
        /// Being static, this lock object is shared by every instance of the module, so the lock in
        /// GerarBoletoAvulso serialises standalone-boleto requests across the whole process, not
        /// just within one module instance.
        /// </summary>
        private static readonly object StaticObject = new object();
        /// <summary>
        /// Built once when the type is initialised and reused by every instance, so creating a
        /// module per request does not create a new factory each time.
        /// </summary>
        private static readonly ILoggerFactory LoggerFactoryCompartilhado = LoggerFactory.Create(builder => builder.AddConsole());

        /// <summary>
        /// Text forms of yes and no; GerarBoletoAvulso accepts "S" as yes (in any case) and uses
        /// "N" as the default for the "impresso" query value.
        /// </summary>
        private const string SimOuNaoTipoSim = "S";
        private const string SimOuNaoTipoNao = "N";
        private const string TipoOrdenacaoDecrescente = "D";
        /// <summary>
        /// The "api/v2" base path prefixes every route below; for example,
        /// "/{ambiente}/cobranca/empresas" answers at "api/v2/{ambiente}/cobranca/empresas".
        /// </summary>
        public ApiCobrancaV2() : base("api/v2")
        {
            this.RequiresAuthentication();
            this.EnableCors();
            // Validate runs per request to turn the Authorization header into a user, which
            // RequiresAuthentication then checks for.
            var configuration = new StatelessAuthenticationConfiguration(this.Validate);
            StatelessAuthentication.Enable(this, configuration);

            // The company and the enumerators are kept for the handlers; the handlers resolve
            // their other services on each call.
            empresaLogada = InjecaoDependenciaInfraServico.Resolve<IEmpresaLogada>(this);
            todosOsEnumeradores = InjecaoDependenciaInfraServico.Resolve<ITodosOsEnumeradores>(this);
            var todoOsEventoLogRepositorio = InjecaoDependenciaInfraServico.Resolve<RepositorioLiteDb<EventoLog>>(this);

            _log = LoggerFactoryCompartilhado.CreateLogger<ApiCobrancaV2>();

            // Receives the company and enumerators resolved just above, so it must stay after
            // those two assignments.
            RecursosQueNaoPrecisarDeAutenticacao(empresaLogada, todosOsEnumeradores);

            Get<Response>("/{ambiente}/cobranca/empresas", _ =>  ApiCobrancaV2Parametros.ObterTodasAsEmpresaLocais());
            Get<Response>("/{ambiente}/cobranca/empresas/{codigoDaEmpresa}", parameters =>  ApiCobrancaV2Parametros.ObterEmpresaLocal(parameters));
            Get<Response>("/{ambiente}/cobranca/{codigoDaEmpresa}/boletos", parameters => ApiCobrancaV2Parametros.ObterTodosOsBoletos(parameters));
            Get<Response>("/{ambiente}/cobranca/{codigoDaEmpresa}/{cardcode}/boletos", parameters => ApiCobrancaV2Parametros.ObterboletosPorParceiros(parameters));
            Get<Response>("/{ambiente}/cobranca/{codigoDaEmpresa}/{tipoDeDocumento}/{numeroDaNota}/boletos", parameters => ApiCobrancaV2Parametros.ObterBoletoPorTipoENota(parameters));
            Post<Response>("/{ambiente}/cobranca/{codigoDaEmpresa}/{tipoDeDocumento}/{numeroDaNota}/boletos", parameters => ApiCobrancaV2Parametros.GerarBoleto(parameters));
            Get<Response>("/{ambiente}/cobranca/filial/{codigoDaFilial}/{tipoDeDocumento}/{numeroDaNota}/boletos", parameters => ApiCobrancaV2Parametros.ObterboletosPorFilial(parameters));
            // The standalone-boleto route is bound directly to the method group of this file's
            // GerarBoletoAvulso rather than through a lambda.
            Post<Response>("/{ambiente}/cobranca/{codigoDaEmpresa}/boletos/Avulso", GerarBoletoAvulso);

            Post<Response>("/{ambiente}/cobranca/{codigoDaEmpresa}/boletos/agrupado", parameters => ApiCobrancaV2Parametros.GerarBoletoAgrupadoPor(parameters));

            // This route hands over the method itself, so ExecutarMetodoProtegido is the one that
            // invokes ObterBoletoPor; the routes below instead pass the value their handler call
            // has already produced.
            Get<Response>("/{ambiente}/cobranca/boletos", _ =>  ApiExtensions.ExecutarMetodoProtegido(this.Context, ApiCobrancaV2Parametros.ObterBoletoPor));

            Get<Response>("/{ambiente}/cobranca/boletos/{id}", parameters => 
                                        ApiExtensions
                                               .ExecutarMetodoProtegido(this.Context, ApiCobrancaV2Parametros.ObterBoletoPorIdInterno(parameters)));

            Get<Response>("/{ambiente}/cobranca/boletos/{id}/pdf", parameters => ApiCobrancaV2Parametros.ObterPdfDoBoletoPorId(parameters));

            Patch<Response>("/{ambiente}/cobranca/boletos/{id}/cancelar", parameters => 
                                                    ApiExtensions
                                                             .ExecutarMetodoProtegido(this.Context, 
                                                                                      ApiCobrancaV2Parametros.CancelarBoletoPorId(parameters)));

            Patch<Response>("/{ambiente}/cobranca/boletos/{id}/alterarVencimento", parameters => 
                                                    ApiExtensions.ExecutarMetodoProtegido(this.Context, 
                                                                 ApiCobrancaV2Parametros.AlterarVencimentoBoletoPorId(parameters)));

            Patch<Response>("/{ambiente}/cobranca/boletos/{id}/atualizar", parameters => 
                                                ApiExtensions
                                                         .ExecutarMetodoProtegido(this.Context, 
                                                                                  ApiCobrancaV2Parametros.AtualizarBoletoPorId(parameters)));

            Get<Response>("/{ambiente}/cobranca/{codigoDaEmpresa}/boletos/{cnpjCpf}", parameters => ApiCobrancaV2Parametros.ObterBoletosPorCnpj(parameters));
        }

        /// <summary>
        /// The handlers of the routes above are this module's own methods, in its partial files.
        /// </summary>
        private ApiCobrancaV2 ApiCobrancaV2Parametros => this;

        /// <summary>
        /// The user of a request whose Authorization header holds the connection's token, or null.
        /// </summary>
        private ClaimsPrincipal Validate(NancyContext context)
        {
            // The lookup's success flag is ignored: whatever value the lookup leaves in apiKey is
            // passed on, including when the header is missing.
            context.Request.Headers.TryGetValue("Authorization", out var apiKey);
            return UserDatabase.GetUserFromApiKey(apiKey);
        }

        /// <summary>
        /// Collects the print documents for the note in the request: a manual journal entry goes
        /// through ObterPorLcm, and any other document type through a single ObterPor lookup.
        /// </summary>
        private static List<DocumentoImpressao> ObterDocumentosImpressoes(GerarBoletoRequest gerarBoletoRequest, EmpresaLocal empresa, IServicoDeDocumentoImpressao servicoDeDocumentoImpressao)
        {
            var documentoImpressoes = new List<DocumentoImpressao>();
            if (gerarBoletoRequest.TipoDeObjeto == (int)TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual)
            {
                // The request's installment number is not part of this filter; ExibirParcelas asks
                // for the entry's installments instead, and the list returned by ObterPorLcm
                // replaces the empty one.
                var filtroLcm = new FiltroDocumentoImpressao
                {
                    DocumentoIds = new List<int> { gerarBoletoRequest.NumeroDaNota },
                    ExibirParcelas = true,
                    EmpresaLocal = empresa,
                    EhLancamentoLcm = true
                };

                documentoImpressoes = servicoDeDocumentoImpressao.ObterPorLcm(empresa, filtroLcm);
            }
            else
            {
                // Other document types yield the one entry that ObterPor finds for the installment
                // given in the request, or none when it finds no document.
                var documentoImpressao = servicoDeDocumentoImpressao.ObterPor(empresa, gerarBoletoRequest.NumeroDaNota, gerarBoletoRequest.TipoDeObjeto, gerarBoletoRequest.NumeroDaParcela);
                if (documentoImpressao != null)
                {
                    documentoImpressoes.Add(documentoImpressao);
                }
            }
            return documentoImpressoes;
        }

        private static List<BoletoDeCobranca> ObterBoletoDeCobrancaDaNota(ITodosOsEnumeradores          todosOsEnumeradores,
                                                                          GerarBoletoRequest            gerarBoletoRequest,
                                                                          EmpresaLocal                  empresa,
                                                                          IServicoDeBoletoDeCobranca    servicoDeBoletoDeCobranca)
        {
            // Despite its name, statusDesconsiderados holds the statuses that are kept. It is
            // every enumerated status except these three, so if the enumerators yield eight
            // statuses including all three, five remain in the filter.
            List<StatusDeBoletoEnum> statusNaoAutorizado = new() 
                                                                 { StatusDeBoletoEnum.Cancelado, 
                                                                   StatusDeBoletoEnum.Baixado, 
                                                                   StatusDeBoletoEnum.AlteracaoDeVencimento };

            var statusDesconsiderados = todosOsEnumeradores.ObterTodos<StatusDeBoletoEnum>()
                                                           .Where(s => !statusNaoAutorizado.Contains(s.ID));
                                                            
            // The filter takes numeric ids, so each enum ID is cast to int.
            var statusIds = statusDesconsiderados.Select(x => (int)x.ID).ToList();
            // The query is narrowed to one document (the note number with its object type), the
            // company's database, the requested installment and the allowed statuses.
            var filtroBoletoCobranca = new FiltroBoletoCobranca
            {
                IdsDoDocumento = new List<IdDoDocumento> {new IdDoDocumento
                                                                  {
                                                                      DocumentoId = gerarBoletoRequest.NumeroDaNota,
                                                                      TipoDoDocumento = gerarBoletoRequest.TipoDeObjeto
                                                                  }},
                BancoDeDadosEmpresa = empresa.BancoDeDados,
                ParcelaId = gerarBoletoRequest.NumeroDaParcela,
                StatusIds = statusIds
            };

            var boletos = servicoDeBoletoDeCobranca.ObterPorComAgrupado(filtroBoletoCobranca);
            return boletos;
        }

        /// <summary>
        /// Turns a set of boletos into a single PDF response, or throws when the print preparation
        /// yields no print data.
        /// </summary>
        private GenericFileResponse ObterGenericFileResponse(
        IServicoDeBoletoDeCobranca servicoDeBoletoDeCobranca,
        List<BoletoDeCobranca> boletos,
        IServicoDeArquivoCobranca servicoDeArquivoCobranca,
        IServicoDeEmpresaLocal servicoDeEmpresaLocal)
        {          
            // The same list instance goes to both ObterBoletosParaImpressao and the export call,
            // so anything the first call adds to it reaches the PDF export.
            var relatorioModeFatura = new List<RelatorioModeloFatura>();

            var boletosParaImpressoes = servicoDeBoletoDeCobranca
                .ObterBoletosParaImpressao(boletos, relatorioModeFatura);

            // Only used in the failure message; for boletos with codes 10 and 11 it reads "10,11".
            var boletoDeCobrancasImpressos = string.Join(",", boletosParaImpressoes.Keys.Select(x => x.Codigo));
            // The check is on the print data (Values); even when boletos are present as keys,
            // empty print data leads to the exception below.
            if (boletosParaImpressoes.Values.Any())
            {
                _log.LogInformation($"Chamada do Metodo {Request.Method}, Url: {Request.Url}] ::::  Memory Stream");

                var todasAsExportacoesDeBoletoDeCobranca = InjecaoDependenciaInfraServico.Resolve<ITodasAsExportacaoDeBoletoDeCobrancaStream>(this);

                // The company is taken from the first entry's boleto alone, so every boleto in one
                // call is treated as belonging to that company.
                var empresa = servicoDeEmpresaLocal.ObterPor(boletosParaImpressoes.FirstOrDefault().Key.EmpresaId);
                // These settings are changed on the loaded company object before it goes to the
                // export, which then returns the path of the PDF it wrote.
                empresa.SalvarBoleto = false;
                empresa.DiretorioParaBoleto = string.Empty;
                empresa.NomeDoPdfDoBoleto = string.Empty;
                var pdfPath = todasAsExportacoesDeBoletoDeCobranca.SalvarEObterNomeDoArquivoDePdfDoBoletoDeCobranca(boletosParaImpressoes.ToList(), empresa, relatoriosModelosFaturas: relatorioModeFatura);
                // The written file is read back so that its in-memory content, not the file on
                // disk, is streamed to the client.
                var arquivo = servicoDeArquivoCobranca.LerArquivo(pdfPath);

                return new GenericFileResponse(pdfPath, Context)
                {
                    StatusCode = HttpStatusCode.OK,
                    ContentType = "application/pdf",
                    Contents = stream => arquivo.ConteudoMemoryStream.WriteTo(stream)
                };
            }
            else
            {
                var mensagemDeErroFormatada = $"Não foi possivel gerar o PDF para o(s) boleto(s) de Id(s) [{boletoDeCobrancasImpressos}]";
                _log.LogInformation(mensagemDeErroFormatada);
                // When called from GerarBoletoAvulso, this exception is caught by its inner catch
                // and turned into an error response there.
                throw new Exception(mensagemDeErroFormatada);
            }
        }

        /// <summary>
        /// Creates one standalone boleto for the company in the route. The "impresso" query value
        /// chooses the reply: a 201 JSON with the boleto, or its PDF.
        /// </summary>
        private Response GerarBoletoAvulso(dynamic parameters)
        {
            // Requests wait here until the previous standalone boleto has been saved and, if
            // asked, printed; the lock is released on every return and exception path.
            lock (StaticObject)
            {
                try
                {
                    _log.LogInformation($"Chamada do Metodo {Request.Method}, Url: {Request.Url}]");

                    var servicoDeBoletoAvulso = InjecaoDependenciaInfraServico.Resolve<IServicoDeBoletoAvulso>(this);
                    var servicoDeBoletoDeCobranca = InjecaoDependenciaInfraServico.Resolve<IServicoDeBoletoDeCobranca>(this);
                    var servicoDeEmpresaLocal = InjecaoDependenciaInfraServico.Resolve<IServicoDeEmpresaLocal>(this);
                    var servicoDeArquivoCobranca = InjecaoDependenciaInfraServico.Resolve<IServicoDeArquivoCobranca>(this);

                    var query = Request.Query;
                    var valorImpresso = query["impresso"] ?? SimOuNaoTipoNao;

                    var bodystring = Request.ObterBodyString();
                    // The value of "impresso" comes from the query string and is read as a boolean
                    // text or as "S"/"N". When the parameter is absent it falls back to
                    // "N".
                    string textoImpresso = valorImpresso;
                    // Worked values: "true" gives true, "False" gives false, "s" or "S" gives
                    // true, and "N", "1" or any other text gives false.
                    bool impresso = bool.TryParse(textoImpresso, out var impressoConvertido)
                        ? impressoConvertido
                        : string.Equals(textoImpresso, SimOuNaoTipoSim, StringComparison.OrdinalIgnoreCase);
                    // A body holding only the JSON null gives a null object and the 400 answer
                    // below.
                    var deserializeObject = JsonConvert.DeserializeObject<BoletoAvulso>(bodystring);

                    if (deserializeObject is null)
                    {
                        return Context.ObterJsonResponse("Nenhum boleto avulso enviado na requisição", HttpStatusCode.BadRequest);
                    }

                    try
                    {
                        // The company always comes from the route parameter, overwriting any
                        // EmpresaId sent in the body.
                        deserializeObject.EmpresaId = parameters.codigoDaEmpresa;

                        var boletoDeCobranca = servicoDeBoletoAvulso.SalvarEProcessarIndividual(deserializeObject);

                        if (!impresso)
                        {
                            var sucesso = $"Boleto de Nosso numero [{boletoDeCobranca.NossoNumero}] gerado com sucesso";
                            // The anonymous object becomes a JSON body with a "sucesso" message
                            // carrying the boleto's NossoNumero and the saved "boleto" itself.
                            var obj = new
                            {
                                sucesso = sucesso,
                                boleto = boletoDeCobranca
                            };

                            var response = new JsonResponse<object>(obj, new DefaultJsonSerializer(this.Context.Environment), this.Context.Environment)
                                                  { StatusCode = HttpStatusCode.Created };

                            return response;
                        }
                        else
                        {
                            _log.LogInformation($"Chamada do Metodo {Request.Method}, Url: {Request.Url}] ::::  PDF Stream");
                            // The new boleto is wrapped in a one-element list because the PDF
                            // helper works on a set of boletos; the logged status is the OK set by
                            // that helper.
                            var response = ObterGenericFileResponse(servicoDeBoletoDeCobranca, new List<BoletoDeCobranca> { boletoDeCobranca }, servicoDeArquivoCobranca, servicoDeEmpresaLocal);
                            _log.LogInformation($"Retorno do Metodo {Request.Method}, Url:{Request.Url} Status: {response.StatusCode}]");
                            return response;
                        }
                    }
                    catch (Exception e)
                    {
                        return Context.ObterResponseDeErro(e, this.Request.Url);
                    }
                }
                catch (Exception e)
                {
                    return Context.ObterResponseDeErro(e, this.Request.Url);
                }
            }
        }
    }
}
