/*
 * Exposes HTTP endpoints for listing, approving and rejecting payment documents, plus the option
 * list used to pick document origins in the filter. Every action resolves its services from the
 * injected service provider at call time, checks a permission, and turns any exception into a 409
 * Conflict response whose body carries the exception message. Listing fills the posted filter with
 * the connected user's name and branch codes, and then queries once for all origins or once for
 * each selected origin. Approval and rejection pass the selected documents and the user name on to
 * the approval service.
 */
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.AprovacaoPagamento;
using FluentValidation;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Pagamentos.AprovacoesPagamento;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using TortaRia.Web.API.ViewModels.Auxiliares;

namespace TortaRia.Web.API.Controllers.Pagamentos.AprovacaoPagamento;

[Route("api/[controller]")]
[ApiController]
[Authorize]
public class AprovacaoPagamentoController : AppController
{
    /// <summary>
    /// GetService returns null for an unregistered service, so each resolved service is used
    /// through null-conditional calls.
    /// </summary>
    private readonly IServiceProvider _service;
    /// <summary>
    /// Reassigned at the start of each action before its permission check, so no action depends on
    /// a value left by another.
    /// </summary>
    private IPermissao _permissao;

    public AprovacaoPagamentoController(IServiceProvider service)
    {
        _service = service;
    }


    [Route("obterPorFiltro")]
    [HttpPost]
    public IActionResult ObterPorFiltro([FromBody] FiltroAprovacaoPagamento filtro)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.PagamentoAdmAprovacaoPrevisao, TipoDePermissaoEnum.SomenteLeitura);

            var empresa = _service.GetService<IEmpresaDoSapConectada>();

            var usuario = _service.GetService<IUsuarioConectado>();

            // The filter is filled in before any query so that the approval service receives the
            // user name and the codes of that user's branches.
            filtro.Usuario = usuario?.UserName;
            
            var servicoDeFilial = _service.GetService<IServicoDeFilial>();

            // Branches are looked up for the user within the connected company database. A null
            // result leaves FilialIds null.
            var filiais = servicoDeFilial?.ObterPorUsuario(usuario?.UserName, empresa?.CompanyDb);

            var servicoDeAprovacao = _service.GetService<IServicoAprovacaoPagamento>();

            filtro.FilialIds = filiais?.Select(x => x.Codigo).ToList();

            var documentos = new List<DocumentoAprovacaoPagamento>();

            var listaOrigem = ObterOrigensEnum(filtro);

            if (!listaOrigem.Any() || listaOrigem.Count == 3)
            {
                filtro.OrigemAprovacao = EnumOrigemAprovacaoPagamento.Todos;

                documentos = servicoDeAprovacao?.ObterDisponiveisAprovacao(filtro);
            }
            else if (listaOrigem.Count < 3)
            {
                // With one or two codes, such as ["PRE","TPC"], the same filter object is queried
                // once per origin with OrigemAprovacao overwritten each time, and the results are
                // concatenated in the order the codes were posted.
                listaOrigem.ForEach(origem =>
                {
                    filtro.OrigemAprovacao = origem;

                    // A null result, whether the service is missing or returns null, becomes an
                    // empty list so that AddRange has something to add.
                    var result = servicoDeAprovacao?.ObterDisponiveisAprovacao(filtro) ?? new();

                    documentos.AddRange(result);
                });
            }

            return Ok(new 
            {   
                data = documentos
            });
            
        }
        catch (Exception e)
        {
            // Exceptions from the services, from the permission check or from a null posted body
            // all end up here as 409 Conflict with the exception message.
            return Conflict(new { message = e.Message });
        }
    }

    /// <summary>
    /// Translates the posted origin codes into enum values. Unknown codes are skipped without
    /// error, and a null Origens list yields an empty result.
    /// </summary>
    private List<EnumOrigemAprovacaoPagamento> ObterOrigensEnum(FiltroAprovacaoPagamento filtro)
    {
        var listaOrigem = new List<EnumOrigemAprovacaoPagamento>();
        
        filtro.Origens?.ForEach(origem =>
        {
            switch (origem)
            {
                case "PRE":
                    listaOrigem.Add(EnumOrigemAprovacaoPagamento.PrevisaoPagamento);
                    break;
                case "TEC":
                    listaOrigem.Add(EnumOrigemAprovacaoPagamento.TransferenciaEntreContas);
                    break;
                case "TPC":
                    listaOrigem.Add(EnumOrigemAprovacaoPagamento.TransferenciaParaCliente);
                    break;
            }
        });

        return listaOrigem;
    }

    [Route("aprovarDocumento")]
    [HttpPost]
    public IActionResult AprovarDocumento([FromBody] List<DocumentoAprovacaoPagamento> documentosAprovacao)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.PagamentoAdmAprovarPrevisao, TipoDePermissaoEnum.SomenteLeitura);

            // An empty selection is turned into a Conflict response through the catch block below,
            // and the approval service is never called.
            if (!documentosAprovacao.Any()) 
                throw new Exception("Nenhum documento selecionado para aprovação");

            var usuario = _service.GetService<IUsuarioConectado>();

            var servicoDeAprovacao = _service.GetService<IServicoAprovacaoPagamento>();

            // The connected user's name is passed as the approver. If the user service is missing,
            // null is passed.
            servicoDeAprovacao?.AprovarDocumentos(documentosAprovacao, usuario?.UserName);

            return Ok(new { message = $"Pagamentos aprovados com sucesso!" });
        }
        catch (Exception e)
        {
            return Conflict(new { message = e.Message });
        }
    }

    [Route("reprovarDocumento")]
    [HttpPost]
    public IActionResult ReprovarDocumento([FromBody] AprovacaoEReprovacaoPagamentoDto aprovacaoEReprovacaoDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.PagamentoAdmReprovarPrevisao, TipoDePermissaoEnum.SomenteLeitura);

            // Rejection takes a wrapper that carries the documents together with a single reason,
            // and that reason applies to all of them.
            if (!aprovacaoEReprovacaoDto.DocumentosAprovacao.Any())
                throw new Exception("Nenhum documento selecionado para reprovação");

            var usuario = _service.GetService<IUsuarioConectado>();

            var servicoDeAprovacao = _service.GetService<IServicoAprovacaoPagamento>();

            var documentoAprovacoes = aprovacaoEReprovacaoDto.DocumentosAprovacao;

            servicoDeAprovacao?.ReprovarDocumentos(documentoAprovacoes, usuario?.UserName, aprovacaoEReprovacaoDto.MotivoReprovacao);

            return Ok(new { message = $"Pagamentos reprovados com sucesso!" });
        }
        catch (Exception e)
        {
            return Conflict(new { message = e.Message });
        }
    }

    [Route("obterDadosAuxiliares")]
    [HttpGet]
    public IActionResult ObterDadosAuxiliares()
    {
        try
        {
            var filtro = ObterDadosAuxiliaresFiltro();
            
            return Ok(new { data = filtro });
        }
        catch (Exception e)
        {
            return Conflict(new { message = e.Message });
        }
    }

    private AprovacaoPagamentoFiltroDto ObterDadosAuxiliaresFiltro()
    {
        var tipos = new List<DadosParaCombo>();

        // These codes are the same ones ObterOrigensEnum recognises. Inserting at 0, 1 and 2 into
        // the growing list simply keeps the order TPC, TEC, PRE.
        tipos.Insert(0, new DadosParaCombo() { Codigo = "TPC", Descricao = "Transferência para Cliente" });
        tipos.Insert(1, new DadosParaCombo() { Codigo = "TEC", Descricao = "Transferência entre Contas" });
        tipos.Insert(2, new DadosParaCombo() { Codigo = "PRE", Descricao = "Previsão de Pagamento" });

        var aprovacaoPagamentoFiltroDto = new AprovacaoPagamentoFiltroDto
        {
            Tipos = tipos
        };

        return aprovacaoPagamentoFiltroDto;
    }
}
