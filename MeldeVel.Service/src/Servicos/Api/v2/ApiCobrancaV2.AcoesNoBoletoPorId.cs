/*
 * Serves four actions on a single boleto picked by route id: returning its PDF, cancelling it,
 * changing its due date, and updating its amounts. Each handler holds a lock on StaticObject for
 * its whole body, so calls that lock that same object run one at a time. Every handler reads the
 * id, rejects zero with 400, resolves its services through InjecaoDependenciaInfraServico, and
 * turns any exception into the response built by ApiExtensions.ObterResponseDeErro. The cancel,
 * due-date and update handlers set ChamadoPeloServico before calling the service, and map its
 * boolean result to 200 or 400, with the service's ref message as the body.
 */
using MeldeVel.Dominio;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Infra.BancoDeDados.Linq2Db;
using MeldeVel.Infra.Tipos;
using MeldeVel.Service.Configuration;
using Microsoft.Extensions.Logging;
using Nancy;
using Nancy.Responses;
using Newtonsoft.Json;

namespace MeldeVel.Service.Servicos.Api.v2;

public partial class ApiCobrancaV2 : NancyModule
{
    /// <summary>
    /// Returns the boleto's file through ObterGenericFileResponse, which also receives the file and
    /// company services. An unknown id is answered with 400, not 404.
    /// </summary>
    private Response ObterPdfDoBoletoPorId(dynamic parameters)
    {
        lock (StaticObject)
        {
            try
            {
                _log.LogInformation($"Chamada do Metodo {Request.Method}, Url: {Request.Url}]");

                // The dynamic route value is converted to int here. If that conversion throws, the
                // catch block answers instead.
                int id = parameters.id;
                // Only zero is rejected. Negative ids still go to the lookup, which decides
                // whether they exist.
                if (id == 0)
                {
                    return
                        ApiExtensions.ObterJsonResponse(Context, $"Código [{id}] de boleto inválido!",
                            HttpStatusCode.BadRequest);
                }

                IServicoDeBoletoDeCobranca servicoDeBoletoDeCobranca =
                    InjecaoDependenciaInfraServico.Resolve<IServicoDeBoletoDeCobranca>(this);
                IServicoDeEmpresaLocal servicoDeEmpresaLocal =
                    InjecaoDependenciaInfraServico.Resolve<IServicoDeEmpresaLocal>(this);
                IServicoDeArquivoCobranca servicoDeArquivoCobranca =
                    InjecaoDependenciaInfraServico.Resolve<IServicoDeArquivoCobranca>(this);

                // A null result means no boleto has this id.
                BoletoDeCobranca boletoDeCobranca = servicoDeBoletoDeCobranca.ObterPor(id);
                if (boletoDeCobranca == null)
                {
                    return
                        ApiExtensions.ObterJsonResponse(Context, $"Boleto [{id}] nao encontrado!",
                            HttpStatusCode.BadRequest);
                }

                // The single boleto is wrapped in a one-element list, because the shared file
                // builder takes a list of boletos.
                GenericFileResponse genericFileResponse = ObterGenericFileResponse(servicoDeBoletoDeCobranca,
                    new List<BoletoDeCobranca>
                    {
                        boletoDeCobranca
                    }, servicoDeArquivoCobranca,
                    servicoDeEmpresaLocal);
                return genericFileResponse;
            }
            catch (Exception ex)
            {
                // Any failure in validation, lookup or file building ends here, so the handler
                // always returns a Response.
                return ApiExtensions.ObterResponseDeErro(Context, ex, Request.Url);
            }
        }
    }

    private Response CancelarBoletoPorId(dynamic parameters)
    {
        lock (StaticObject)
        {
            try
            {
                _log.LogInformation($"Chamada do Metodo {Request.Method}, Url: {Request.Url}]");


                int id = parameters.id;
                if (id == 0)
                {
                    return
                        ApiExtensions.ObterJsonResponse(Context, $"Código [{id}] de boleto inválido!",
                            HttpStatusCode.BadRequest);
                }

                IServicoDeBoletoDeCobranca servicoDeBoletoDeCobranca =
                    InjecaoDependenciaInfraServico.Resolve<IServicoDeBoletoDeCobranca>(this);

                // The service fills the message through ref, and it becomes the response body on
                // both success and failure.
                var mensagem = string.Empty;
                // The flag is set on this resolved instance before the call, so the cancel runs
                // with it on.
                servicoDeBoletoDeCobranca.ChamadoPeloServico = true;
                bool res = servicoDeBoletoDeCobranca.CancelaBoletoPelaApi(id, ref mensagem);
                return ApiExtensions.ObterJsonResponse(Context, mensagem,
                    res
                        ? HttpStatusCode.OK
                        : HttpStatusCode.BadRequest);
            }
            catch (Exception ex)
            {
                return ApiExtensions.ObterResponseDeErro(Context, ex, Request.Url);
            }
        }
    }

    private Response AlterarVencimentoBoletoPorId(dynamic parameters)
    {
        lock (StaticObject)
        {
            try
            {
                _log.LogInformation($"Chamada do Metodo {Request.Method}, Url: {Request.Url}]");


                // Same id rule as the other handlers: zero is refused before the body is read.
                int id = parameters.id;
                if (id == 0)
                {
                    return
                        ApiExtensions.ObterJsonResponse(Context, $"Código [{id}] de boleto inválido!",
                            HttpStatusCode.BadRequest);
                }

                string s = ApiExtensions.ObterBodyString(Request);
                // Only DataDoVencimento from the body is used. An empty body deserializes to null.
                Boleto boleto = JsonConvert.DeserializeObject<Boleto>(s);
                // An omitted date stays at default(DateTime), which equals DateTime.MinValue, so a
                // body without a due date is refused here.
                if (boleto == null
                    || boleto.DataDoVencimento == DateTime.MinValue)
                {
                    return ApiExtensions.ObterJsonResponse(Context, "Nenhum boleto/dataDoVencimento enviado na requisição",
                        HttpStatusCode.BadRequest);
                }

                IServicoDeBoletoDeCobranca servicoDeBoletoDeCobranca =
                    InjecaoDependenciaInfraServico.Resolve<IServicoDeBoletoDeCobranca>(this);
                
                var mensagem = string.Empty;
                servicoDeBoletoDeCobranca.ChamadoPeloServico = true;
                // The new date and the id are passed separately, and the service decides whether
                // the change is allowed. It reports why through mensagem.
                bool res = servicoDeBoletoDeCobranca.AtualizarVencimentoBoletoPelaApi(id, boleto.DataDoVencimento, ref mensagem);
                return ApiExtensions.ObterJsonResponse(Context, mensagem,
                    res
                        ? HttpStatusCode.OK
                        : HttpStatusCode.BadRequest);
            }
            catch (Exception ex)
            {
                return ApiExtensions.ObterResponseDeErro(Context, ex,
                    Request.Url);
            }
        }
    }

    private Response AtualizarBoletoPorId(dynamic parameters)
    {
        lock (StaticObject)
        {
            try
            {
                _log.LogInformation($"Chamada do Metodo {Request.Method}, Url: {Request.Url}]");

                int id = parameters.id;
                if (id == 0)
                {
                    return
                        ApiExtensions.ObterJsonResponse(Context, $"Código [{id}] de boleto inválido!",
                            HttpStatusCode.BadRequest);
                }

                var s = ApiExtensions.ObterBodyString(Request);
                // The raw string s is kept as well, because it is stored on the boleto further
                // down.
                Boleto boleto = JsonConvert.DeserializeObject<Boleto>(s);

                IServicoDeBoletoDeCobranca servicoDeBoletoDeCobranca =
                    InjecaoDependenciaInfraServico.Resolve<IServicoDeBoletoDeCobranca>(this);

                // The existing record is loaded first so that only the fields below are changed
                // before it is handed back to the service.
                BoletoDeCobranca boletoDeCobranca = servicoDeBoletoDeCobranca.ObterPor(id);
                if (boletoDeCobranca == null)
                {
                    return
                        ApiExtensions.ObterJsonResponse(Context, $"Boleto [{id}] nao encontrado!",
                            HttpStatusCode.BadRequest);
                }
                
                // Five values from the request overwrite the stored ones, one by one. For example,
                // ValorDeJuros goes to JurosPorAtraso and ValorDeMulta to MultaPorAtraso.
                boletoDeCobranca.DataVencimento = boleto.DataDoVencimento;
                boletoDeCobranca.Desconto = boleto.ValorDoDesconto;
                boletoDeCobranca.ValorDeAbatimento = boleto.ValorDeAbatimento;
                boletoDeCobranca.JurosPorAtraso = boleto.ValorDeJuros;
                boletoDeCobranca.MultaPorAtraso = boleto.ValorDeMulta;
                // The exact JSON received is kept with the boleto alongside the mapped fields.
                boletoDeCobranca.JsonEnviadoNaApi = s;
                
                // Unlike the cancel and due-date handlers, the message starts with a description.
                // The service may replace it through ref, and the response carries whatever it
                // holds after the call.
                var                             mensagem = "Solicitação de atualização de informações do boleto pela API";
                servicoDeBoletoDeCobranca.ChamadoPeloServico = true;
                bool                            res = servicoDeBoletoDeCobranca.AtualizarBoletoPelaApi(boletoDeCobranca, ref mensagem);
                return ApiExtensions.ObterJsonResponse(Context, mensagem,
                    res
                        ? HttpStatusCode.OK
                        : HttpStatusCode.BadRequest);
            }
            catch (Exception ex)
            {
                // Errors from deserializing or mapping the body are also turned into the error
                // response here.
                return ApiExtensions.ObterResponseDeErro(Context, ex, Request.Url);
            }
        }
    }
}
