/*
 * Registers the v2 routes that need no authentication: local companies of the logged company's
 * database, one company by code, the list of boleto status values and boletos with a given status.
 * Each handler logs the call, holds the StaticObject lock while it works and answers with a
 * JsonResponse using the default serializer and status 200. Any exception becomes the response
 * from ApiExtensions.ObterResponseDeErro. The routes exist only after
 * RecursosQueNaoPrecisarDeAutenticacao has run, and its inline handlers keep the company and
 * enumerator objects passed to it.
 */
using LiteDB;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Extensions.Logging;
using Nancy;
using Nancy.Responses;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Service.Configuration;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using InventApp.Client.LiteDbLoggers;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.ContextoDaAplicacao;

namespace MeldeVel.Service.Servicos.Api.v2
{
    public partial class ApiCobrancaV2 : NancyModule
    {
        public void RecursosQueNaoPrecisarDeAutenticacao(IEmpresaLogada empresaLogada, ITodosOsEnumeradores todosOsEnumeradores)
        {

            // The company routes delegate to private methods, while the two status routes are
            // written inline below.
            Get("/v2/empresa", _ => ObterTodasAsEmpresaLocais());

            Get("/v2/empresa/{codigoDaEmpresa}", parameters => ObterEmpresaLocal(parameters));




            Get("/v2/empresa/status/boleto", parameters =>
            {
                lock (StaticObject)
                {
                    try
                    {
                        _log.LogInformation($"Chamada do Metodo {Request.Method}, Url: {Request.Url}]");

                        var response = new JsonResponse<List<Empresa>>(todosOsEnumeradores.ObterEnumeradorDeBase<StatusDeBoletoEnum>().Where(x => x.ID != StatusDeBoletoEnum.Todos).Select(s => (int)s.ID).Select(i => new Empresa() { Id = i }).ToList(), new DefaultJsonSerializer(Context.Environment), Context.Environment)
                        {
                            StatusCode = HttpStatusCode.OK
                        };

                        return response;
                    }
                    catch (Exception ex)
                    {
                        return ApiExtensions.ObterResponseDeErro(Context, ex, Request.Url);
                    }
                }
            });

            // The path segment is converted to int and cast to the enum with no range check, so
            // any integer, even one with no member, reaches the filter as the single status id.
            Get("/v2/boleto/status/{status}", parameters =>
            {
                lock (StaticObject)
                {
                    try
                    {
                        _log.LogInformation($"Chamada do Metodo {Request.Method}, Url: {Request.Url}]");

                        var servicoDoBleto = InjecaoDependenciaInfraServico.Resolve<IServicoDeBoletoDeCobranca>(this);

                        StatusDeBoletoEnum statusBoleto = (StatusDeBoletoEnum)(int)parameters.status;

                        // The filter sets only the logged company's database and that one status,
                        // with no paging, so every match is mapped and returned.
                        var tudo = (from boleto in servicoDoBleto.ObterPor(new MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros.FiltroBoletoCobranca { BancoDeDadosEmpresa = empresaLogada.CompanyDb, StatusIds = new List<int> { (int)statusBoleto } }).Select(x => new Boleto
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
                        }) select boleto).ToList();

                        var response = new JsonResponse<List<Boleto>>(tudo.ToList(),
                            new DefaultJsonSerializer(Context.Environment), Context.Environment)
                        {
                            StatusCode = HttpStatusCode.OK
                        };

                        return response;
                    }
                    catch (Exception ex)
                    {
                        return ApiExtensions.ObterResponseDeErro(Context, ex, Request.Url);
                    }
                }
            });

            
        }

        /// <summary>
        /// Returns every local company registered for the logged company's database, mapped to the
        /// API's Empresa with code, database, name and branch code; no companies gives an empty
        /// JSON list with 200.
        /// </summary>
        private Response ObterTodasAsEmpresaLocais()
        {
                lock (StaticObject)
                {
                    try
                    {
                        _log.LogInformation($"Chamada do Metodo {Request.Method}, Url: {Request.Url}]");

                        // The company service is resolved on each call, and ObterPor is keyed by
                        // the logged company's CompanyDb.
                        var empresas = this.Resolve<IServicoDeEmpresaLocal>().ObterPor(empresaLogada.CompanyDb);

                        var listaDeEmpresas = new List<Empresa>();

                        empresas.ForEach(c =>
                        {
                            var empresa = new Empresa
                            {
                                Id = c.Codigo,
                                BancoDeDados = c.BancoDeDados,
                                NomeDaEmpresa = c.NomeDaEmpresa,
                                CodigoDaFilial = c.CodigoDaFilial,
                            };

                            listaDeEmpresas.Add(empresa);
                        });

                        var response = new JsonResponse<List<Empresa>>(listaDeEmpresas.ToList(), new DefaultJsonSerializer(Context.Environment), Context.Environment)
                        {
                            StatusCode = HttpStatusCode.OK
                        };

                        return response;
                    }
                    catch (Exception ex)
                    {
                        return ApiExtensions.ObterResponseDeErro(Context, ex, Request.Url);
                    }
                }
        }

        private Response ObterEmpresaLocal(dynamic parameters)
        {
                lock (StaticObject)
                {
                    try
                    {
                        _log.LogInformation($"Chamada do Metodo {Request.Method}, Url: {Request.Url}]");

                        // If the segment is not a number, TryParse leaves 0, so the lookup
                        // searches for code 0 and, when no company has it, answers 400 naming [0].
                        int.TryParse(parameters.codigoDaEmpresa, out int codigoDaEmpresa);

                        // All companies of the database are loaded and filtered in memory, and if
                        // codes repeat the first match wins.
                        var empresaDoBanco = this.Resolve<IServicoDeEmpresaLocal>()
                            .ObterPor(empresaLogada.CompanyDb)
                            .FirstOrDefault(c => c.Codigo == codigoDaEmpresa);

                        if (empresaDoBanco == null) return ApiExtensions.ObterJsonResponse(Context, $"Empresa de código [{codigoDaEmpresa}] inválida!", HttpStatusCode.BadRequest);

                        var empresa = new Empresa
                        {
                            Id = empresaDoBanco.Codigo,
                            BancoDeDados = empresaDoBanco.BancoDeDados,
                            NomeDaEmpresa = empresaDoBanco.NomeDaEmpresa,
                            CodigoDaFilial = empresaDoBanco.CodigoDaFilial

                        };

                        var response = new JsonResponse<Empresa>(empresa, new DefaultJsonSerializer(Context.Environment), Context.Environment)
                        {
                            StatusCode = HttpStatusCode.OK
                        };

                        return response;

                    }
                    catch (Exception ex)
                    {
                        return ApiExtensions.ObterResponseDeErro(Context, ex, Request.Url);
                    }
                }
        }
    }
}
