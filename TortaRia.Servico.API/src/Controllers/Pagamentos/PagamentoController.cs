/*
 * Lets authenticated callers list payments awaiting approval and approve or reject batches of them
 * through `IServicoAprovacaoPagamento`. The approver comes from the route segment and goes
 * unchanged to the service. A rejection also carries `MotivoReprovacao` from the body. An empty
 * request list and an empty pending list both produce 400 instead of reaching the service or
 * returning an empty 200.
 */
using TortaRia.Servico.API.Auxiliares;
using TortaRia.Servico.API.Controllers.Apps;
using MeldeVel.Dominio.Pagamentos.AprovacoesPagamento;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace TortaRia.Servico.API.Controllers.Pagamentos;

[ApiController]
[Authorize]
public class PagamentoController : AppController
{
    private readonly IServicoAprovacaoPagamento _servicoAprovacaoPagamento;
    
    public PagamentoController(IServicoAprovacaoPagamento servicoAprovacaoPagamento)
    {
        _servicoAprovacaoPagamento = servicoAprovacaoPagamento;
    }

    [HttpGet]
    public IActionResult ObterPor([FromQuery] FiltroAprovacaoPagamento filtro)
    {
        if (filtro is null)
            filtro = new FiltroAprovacaoPagamento();
        
        var pagamentosAprovacao = _servicoAprovacaoPagamento.ObterDisponiveisAprovacao(filtro);
        // "Nothing pending" is reported as 400, so callers must treat that status as an empty
        // result.
        if (!pagamentosAprovacao.Any())
            return BadRequest("Nenhum pagamento encontrado para aprovação");

        return Ok(pagamentosAprovacao);
    }
    
    [HttpPost]
    [Route("{usuarioAprovador}/aprovar")]
    public IActionResult Aprovar([FromRoute] string usuarioAprovador,
        [FromBody] List<DocumentoAprovacaoPagamento> pagamentos)
    {
        // An empty batch is rejected before the service is called.
        if (!pagamentos.Any())
            return BadRequest("Nenhum pagamento enviado na requisição");
        
        // No result is inspected, so the fixed success text is returned whenever the call does not
        // throw.
        _servicoAprovacaoPagamento.AprovarDocumentos(pagamentos, usuarioAprovador);

        return Ok("Pagamentos aprovados");
    }
    
    [HttpPost]
    [Route("{usuarioAprovador}/reprovar")]
    public IActionResult Reprovar([FromRoute] string usuarioAprovador,
        [FromBody] ReprovacaoPagamentoDto reprovacaoPagamentos)
    {
        if (!reprovacaoPagamentos.DocumentosPagamento.Any())
            return BadRequest("Nenhum pagamento enviado na requisição");
        
        _servicoAprovacaoPagamento.ReprovarDocumentos(reprovacaoPagamentos.DocumentosPagamento,
            usuarioAprovador,
            reprovacaoPagamentos.MotivoReprovacao);

        // The reason is echoed in brackets: `MotivoReprovacao` "valor divergente" gives
        // "Pagamentos reprovados, motivo [valor divergente]".
        return Ok($"Pagamentos reprovados, motivo [{reprovacaoPagamentos.MotivoReprovacao}]");
    }
}
