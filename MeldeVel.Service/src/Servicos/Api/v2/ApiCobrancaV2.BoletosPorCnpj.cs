/*
 * Answers a Nancy request for a company's bank collection slips filtered by a CNPJ or CPF.
 * Query-string options are read into a `FiltroBoletoCobranca`, which goes to the resolved
 * `IServicoDeBoletoDeCobranca`. Each slip it returns is mapped to an API `Boleto` and sent back as
 * JSON with status 200. An empty result and any exception are instead turned into error responses.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
using MeldeVel.Dominio.Comum;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Service.Configuration;
using Microsoft.Extensions.Logging;
using Nancy;
using Nancy.Responses;
using Nancy.Security;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Service.Servicos.Api.v2
{
  public partial class ApiCobrancaV2 : NancyModule
  {
    private Response ObterBoletosPorCnpj(dynamic parameters)
    {
      // The whole request, including the slip query, runs while holding the lock on
      // `StaticObject`, so calls that lock the same object run one at a time.
      lock (StaticObject)
      {
        try
        {
          _log.LogInformation($"Chamada do Metodo {Request.Method}, Url: {Request.Url}]");

          // The query value `page` feeds `LimitarLinha` as the row limit. A missing value becomes
          // 0.
          var linhasRetornarApi = (int)(Request.Query["page"] ?? 0);
          // `skipe` feeds `PularLinhas`, defaults to 0 and stays dynamic.
          var pularLinhasApi = Request.Query["skipe"] ?? 0;
          var emAberto = (string)Request.Query["emaberto"];
          // A missing or empty `emaberto` becomes "N", so no status filter is applied.
          emAberto = string.IsNullOrEmpty(emAberto) ? "N" : emAberto;
          var cobrancasVencida = (string)Request.Query["cobrancasVencida"];
          var ordem = (string)Request.Query["ordem"];

          // The order is decided case-insensitively. Empty gives Nenhum, "d" or "D" gives
          // Decrescente, and any other text, such as "x", gives Crescente.
          ordem = ordem?.Trim() ?? "";
          var tipoOrdenacao = TipoOrdenacaoEnum.Nenhum;
          if (!string.IsNullOrEmpty(ordem))
          {
            tipoOrdenacao = ordem.ToUpper().Equals("D") ? TipoOrdenacaoEnum.Decrescente : TipoOrdenacaoEnum.Crescente;
          }

          // Removes dots, dashes and slashes, so "12.345.678/0001-90" becomes "12345678000190". A
          // missing `cnpjCpf` throws here and reaches the catch.
          var cnpjOuCpf = ((string)parameters.cnpjCpf).Replace(".", "").Replace("-", "").Replace("/", "");

          var filtro = new FiltroBoletoCobranca()
          {
            EmpresaIds = new List<int> { parameters.codigoDaEmpresa },
            InscricaoParceiro = cnpjOuCpf,
            LimitarLinha = linhasRetornarApi,
            PularLinhas = pularLinhasApi,
            TipoOrdenacao = tipoOrdenacao
          };

          // Only "S", in any case, limits results to open and overdue statuses. Otherwise
          // `StatusIds` stays unset.
          var enviarEmAberto = emAberto.ToUpper().Equals("S");

          if (enviarEmAberto)
          {
            var filtroLista = new List<StatusDeBoletoEnum>
            {
              StatusDeBoletoEnum.Aberto,
              StatusDeBoletoEnum.Vencido
            };
            var statusIds = filtroLista.Select(x => x.To<int>()).ToList();
            filtro.StatusIds = statusIds;
          }
          // Unlike `emaberto`, this check is case-sensitive. "S" bounds the due date at yesterday,
          // "N" starts it at today, and any other value leaves due dates unbounded.
          if (!string.IsNullOrEmpty(cobrancasVencida) && cobrancasVencida == "S")
          {
            filtro.VencimentoFinal = DateTime.Today.Date.AddDays(-1);
          }
          if (!string.IsNullOrEmpty(cobrancasVencida) && cobrancasVencida == "N")
          {
            filtro.VencimentoInicio = DateTime.Today.Date;
          }

          var boletos = InjecaoDependenciaInfraServico.Resolve<IServicoDeBoletoDeCobranca>(this).ObterPor(filtro);

          // An empty result is answered with 400 BadRequest and a message naming the company and
          // the stripped document number.
          if (!boletos.Any())
          {
            return Context.ObterJsonResponse(
                $"Nenhum boleto encontrado para a Empresa/CnpjOuCpf [{parameters.codigoDaEmpresa}/{cnpjOuCpf}] passado!",
                HttpStatusCode.BadRequest
              );
          }

          var retorno = boletos.Select(boleto => new Boleto
          {
            Id = boleto.Codigo,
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
            StatusDescricao = boleto.StatusEnum.GetDescription(),
            LinkUrl = boleto.QrCodePix,
            QrCodePix = boleto.QrCodePix,
            TipoCobranca = boleto.TipoCobrancaEnum.GetDescription(),
            SerialDaNf = boleto.SerialDaNf,
            DataDoPagamento = boleto.DataDoPagamento,
            InscricaoParceiro = boleto.InscricaoParceiro,
            DataDoDocumento = boleto.DataDocumento,
            Projeto = boleto.Projeto,
            InformacaoCobranca = boleto.InformacaoCobranca,
            ObservacoesCobranca = boleto.Observacoes
          }).ToList();

          // Serialized with Nancy's default JSON serializer for the current environment.
          var responseJson = new JsonResponse<List<Boleto>>(retorno,
            new DefaultJsonSerializer(this.Context.Environment), this.Context.Environment);
          responseJson.StatusCode = HttpStatusCode.OK;
          return responseJson;
        }
        catch (Exception e)
        {
          // Any exception is converted into an error response carrying the request URL.
          return Context.ObterResponseDeErro(e, Request.Url);
        }
      }
    }
  }
}
