/*
 * Exposes HTTP endpoints that list open installments for renegotiation, query renegotiations,
 * approve, reject or cancel them, and create new ones, delegating all business rules to the
 * renegotiation service. Every action first resolves the company against the connected SAP
 * database and, where needed, the branch chosen by the company settings. The service reports
 * failures by writing text containing "Erro" into the renegotiation's Observacao, so each write is
 * followed by a fresh read of the record and that text is checked. Creation runs strictly in
 * order: fill and validate installments, generate proposals and save, optionally approve, re-read,
 * and remove the record if an error was recorded.
 */
using TortaRia.Servico.API.Auxiliares;
using TortaRia.Servico.API.Controllers.Apps;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Filtros;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Infra.Tipos.Extensoes;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq;

namespace TortaRia.Servico.API.Controllers.Renegociacoes;

[ApiController]
[Authorize]
public class RenegociacaoController : AppController
{
    private readonly IServicoDeEmpresaLocal _servicoDeEmpresaLocal;
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
    private readonly IServicoRenegociacao _servicoRenegociacao;
    private readonly ITodasAsFiliais _todasAsFiliais;
    private readonly IDetalhesDaEmpresa _detalhesDaEmpresa;

    public RenegociacaoController(IServicoDeEmpresaLocal servicoDeEmpresaLocal,
        IEmpresaDoSapConectada empresaDoSapConectada,
        IServicoRenegociacao servicoRenegociacao,
        ITodasAsFiliais todasAsFiliais,
        IDetalhesDaEmpresa detalhesDaEmpresa)
    {
        _servicoDeEmpresaLocal = servicoDeEmpresaLocal;
        _empresaDoSapConectada = empresaDoSapConectada;
        _servicoRenegociacao = servicoRenegociacao;
        _todasAsFiliais = todasAsFiliais;
        _detalhesDaEmpresa = detalhesDaEmpresa;

        // Set on every construction, before any action runs, so every service call made from this
        // controller sees the flag as true.
        _servicoRenegociacao.ChamadoPeloServico = true;
    }

    [HttpGet]
    [Route("{codigoDaEmpresa}/{codigoDoCliente}/parcelas")]
    public IActionResult ObterPor([FromRoute] int codigoDaEmpresa, [FromRoute] string codigoDoCliente, [FromQuery] FiltroRenegociacaoParcela filtro)
    {
        // Throws BadHttpRequestException when the company code does not exist in the connected
        // database.
        var empresa = ObterEmpresa(codigoDaEmpresa);
        // Overwrites FilialId and CodigoCliente from the query, so a caller cannot choose another
        // branch or client through the filter.
        filtro = ObterFiltroRenegociacaoParcela(codigoDoCliente, filtro, empresa);
        var parcelasRenegociacao = _servicoRenegociacao.ObterParcelaParaRenegociarPor(empresa, filtro);

        // An empty result is answered with 400 rather than an empty 200 list.
        if (!parcelasRenegociacao.Any())
            return BadRequest($"Nenhuma parcelas em aberto encontra para a Empresa/Parceiro [{codigoDaEmpresa}/{filtro.CodigoCliente}] passado!");

        return Ok(parcelasRenegociacao);
    }

    [HttpGet]
    [Route("{id}")]
    public IActionResult ObterPor([FromRoute] int id)
    {
        var renegociacao = _servicoRenegociacao.ObterRenegociacaoPor(id, false);
        if (renegociacao is null)
            return BadRequest($"Nenhuma renegociação encontrado com código [{id}] passado!");

        return Ok(renegociacao);
    }

    [HttpGet]
    [Route("empresa/{codigoDaEmpresa}")]
    public IActionResult ObterPor([FromRoute] int codigoDaEmpresa, [FromQuery] FiltroRenegociacao filtro)
    {
        // The query-bound filter is guarded against null so the defaults of a fresh filter apply.
        if (filtro == null) filtro = new FiltroRenegociacao();

        // Any EmpresaIds sent in the query are replaced, restricting the search to the company in
        // the route.
        filtro.EmpresaIds = new List<int> { codigoDaEmpresa };

        var renegociacoes = _servicoRenegociacao.ObterRenegociacaoPor(filtro);
        if (!renegociacoes.Any())
            return BadRequest("Nenhuma renegociação encontrado!");

        return Ok(renegociacoes);
    }

    [HttpPatch]
    [Route("{codigoDaEmpresa}/{id}/aprovar")]
    public IActionResult Aprovar([FromRoute] int codigoDaEmpresa, [FromRoute] int id, [FromQuery] string? motivo)
    {
        // Both lookups throw BadHttpRequestException when the company or the renegotiation is
        // missing.
        var (empresa, renegociacao) = ObterEmpresaERenegociacao(codigoDaEmpresa, id);
        _servicoRenegociacao.AprovarRenegociacao(empresa, new List<Renegociacao>() { renegociacao }, motivo);

        // Reloaded because approval outcome, including errors, is only visible in the stored
        // Observacao.
        renegociacao = _servicoRenegociacao.ObterRenegociacaoPor(id, false);

        if (!string.IsNullOrEmpty(renegociacao.Observacao) && renegociacao.Observacao.Contains("Erro"))
            return BadRequest(renegociacao.Observacao);

        return Ok(new { message = $"Renegociação [{renegociacao.Codigo}] aprovada!" });
    }

    [HttpPatch]
    [Route("{codigoDaEmpresa}/{id}/reprovar")]
    public IActionResult Reprovar([FromRoute] int codigoDaEmpresa, [FromRoute] int id, [FromQuery] string? motivo)
    {
        // Unlike approval, rejection requires a reason; null and empty strings are both refused
        // before any lookup.
        if (string.IsNullOrEmpty(motivo))
            return BadRequest("Motivo de reprovação não informado!");

        var (empresa, renegociacao) = ObterEmpresaERenegociacao(codigoDaEmpresa, id);
        _servicoRenegociacao.ReprovarRenegociacao(empresa, new List<Renegociacao>() { renegociacao }, motivo);
        renegociacao = _servicoRenegociacao.ObterRenegociacaoPor(id, false);

        if (!string.IsNullOrEmpty(renegociacao.Observacao) && renegociacao.Observacao.Contains("Erro"))
            return BadRequest(renegociacao.Observacao);

        return Ok(new { message = "Renegociação reprovada!" });
    }

    [HttpPatch]
    [Route("{id}/cancelar")]
    public IActionResult Cancelar([FromRoute] int id, [FromQuery] string? motivo)
    {
        // Cancellation needs only the renegotiation id; no company is resolved.
        if (string.IsNullOrEmpty(motivo))
            return BadRequest("Motivo do cancelamento não informado!");

        var renegociacao = ObterRenegociacao(id);

        _servicoRenegociacao.CancelarRenegociacao(new List<Renegociacao>() { renegociacao }, motivo);
        renegociacao = _servicoRenegociacao.ObterRenegociacaoPor(id, false);

        if (!string.IsNullOrEmpty(renegociacao.Observacao) && renegociacao.Observacao.Contains("Erro"))
            return BadRequest(renegociacao.Observacao);

        return Ok(new { message = "Renegociação cancelada!" });
    }

    [HttpPost]
    [Route("{codigoDaEmpresa}")]
    public IActionResult Salvar([FromRoute] int codigoDaEmpresa, [FromBody] RenegociacaoSalvarDto renegociacaoDto)
    {
        var empresaLocal = ObterEmpresa(codigoDaEmpresa);

        // Must run before generating proposals, because it sets EmpresaId and FilialId and
        // rebuilds the installment list the proposals are based on.
        PreencherEValidarRenegociacao(renegociacaoDto.Renegociacao, empresaLocal);

        GerarESalvarRenegociacao(renegociacaoDto);

        AprovarSeNecessario(renegociacaoDto, empresaLocal);

        // Read back by the code assigned during saving, so the response reflects what was stored.
        var renegociacaoReposta = _servicoRenegociacao.ObterRenegociacaoPor(renegociacaoDto.Renegociacao.Codigo, false);

        ValidarSeHouveErroAoSalvar(renegociacaoReposta);

        // The Location header is built from the stored code, for example "/42" for renegotiation
        // 42.
        return Created($"/{renegociacaoReposta.Codigo}", renegociacaoReposta);
    }

    private void ValidarSeHouveErroAoSalvar(Renegociacao renegociacaoReposta)
    {
        // Returns silently unless Observacao mentions "Erro"; otherwise the just-saved record is
        // deleted before the error text is thrown.
        if (string.IsNullOrEmpty(renegociacaoReposta.Observacao) || !renegociacaoReposta.Observacao.Contains("Erro")) return;

        _servicoRenegociacao.RemoverPor(renegociacaoReposta);

        throw new BadHttpRequestException(renegociacaoReposta.Observacao);
    }

    private void AprovarSeNecessario(RenegociacaoSalvarDto renegociacaoDto,
        EmpresaLocal empresaLocal)
    {
        // Approval on creation happens only when the request's Aprovar flag is true, using the
        // request's Motivo.
        if (!renegociacaoDto.Aprovar) return;

        _servicoRenegociacao.AprovarRenegociacao(empresaLocal, new List<Renegociacao>() { renegociacaoDto.Renegociacao }, renegociacaoDto.Motivo);
    }

    private void GerarESalvarRenegociacao(RenegociacaoSalvarDto renegociacaoDto)
    {
        // Proposals sent by the client are set aside and the list is emptied, so the service
        // generates proposals from scratch and then receives the client's ones to reconcile
        // against. For example, two sent proposals wait in propostasRemovidas while generation
        // starts from an empty list.
        var propostasRemovidas = new List<RenegociacaoProposta>();
        propostasRemovidas.AddRange(renegociacaoDto.Renegociacao.Propostas);
        renegociacaoDto.Renegociacao.Propostas.Clear();

        _servicoRenegociacao.GerarPropostar(renegociacaoDto.Renegociacao);

        _servicoRenegociacao.AtualizarDadosPropostaCasoNecessario(propostasRemovidas, renegociacaoDto.Renegociacao);

        _servicoRenegociacao.Salvar(renegociacaoDto.Renegociacao);
    }

    private void PreencherEValidarRenegociacao(Renegociacao renegociacao, EmpresaLocal empresaLocal)
    {
        // Each of these checks throws before any company or branch data is touched.
        if (renegociacao is null)
            throw new BadHttpRequestException("Nenhum documento enviado na requisição");

        if (string.IsNullOrEmpty(renegociacao.CodigoParceiro))
            throw new BadHttpRequestException("codigo CodigoParceiro não envido na requisição!");

        if (!renegociacao.ParcelaRenegociadas.Any())
            throw new BadHttpRequestException("A renegociação enviada na requisição está faltando dados das parcelas");

        var filial = ObterFilialSelecionada(empresaLocal);

        // Company and branch always come from the server side, overriding whatever the request
        // body carried.
        renegociacao.EmpresaId = empresaLocal.Codigo;
        renegociacao.FilialId = filial.Codigo;

        AtualizarEValidarDadosParcelas(renegociacao, empresaLocal);
    }

    private void AtualizarEValidarDadosParcelas(Renegociacao renegociacao, EmpresaLocal empresaLocal)
    {
        // Relies on FilialId already being assigned by the caller, since the open-installment
        // query filters by it.
        var parcelasEmAberto = ObterParcelasEmAberto(renegociacao, empresaLocal);

        // An installment is kept only if an open one matches on all three of DocumentoId,
        // TipoDocumento and ParcelaId; same document with a different ParcelaId is dropped.
        var parcelasasParaCalcular = renegociacao.ParcelaRenegociadas
            .Where(a => parcelasEmAberto.Exists(b => a.DocumentoId == b.DocumentoId &&
                                                     a.TipoDocumento == b.TipoDocumento &&
                                                     a.ParcelaId == b.ParcelaId)).ToList();

        if (!parcelasasParaCalcular.Any())
            throw new BadHttpRequestException("Parcelas inexistente ou já baixadas!");

        // The installments as sent are kept aside before the list is rebuilt, so the recalculation
        // step can compare against them.
        var parcelasAntigas = renegociacao.ParcelaRenegociadas.Copy();
        renegociacao.ParcelaRenegociadas.Clear();

        // Rebuilt from service data for the matched installments, then encargos, installment
        // values and renegotiated totals are computed in that order, each step working on the
        // previous one's results.
        renegociacao.ParcelaRenegociadas.AddRange(_servicoRenegociacao.AtualizarDadosParcelas(parcelasasParaCalcular, parcelasEmAberto));
        _servicoRenegociacao.CalcularValoresEncargos(renegociacao);
        _servicoRenegociacao.RecalcularValoresParcelas(renegociacao.ParcelaRenegociadas, parcelasAntigas);
        _servicoRenegociacao.CalcularValoresRenegociados(renegociacao);
        // The partner name is taken from the first matched installment only when the request left
        // it empty.
        if (string.IsNullOrEmpty(renegociacao.NomeParceiro))
            renegociacao.NomeParceiro = parcelasasParaCalcular?.FirstOrDefault()?.NomeParceiro ?? string.Empty;

        // Checked again after the rebuild, since the service may return fewer installments than
        // were matched.
        if (!renegociacao.ParcelaRenegociadas.Any())
            throw new BadHttpRequestException("As parcelas envidas na requisição não foram indentificadas!");
    }

    private List<RenegociacaoParcela> ObterParcelasEmAberto(Renegociacao renegociacao, EmpresaLocal empresaLocal)
    {
        var filtro = new FiltroRenegociacaoParcela()
        {
            CodigoCliente = renegociacao.CodigoParceiro,
            FilialId = renegociacao.FilialId,
        };

        return _servicoRenegociacao.ObterParcelaParaRenegociarPor(empresaLocal, filtro);
    }

    private Filial ObterFilialSelecionada(EmpresaLocal empresaLocal)
    {
        // With multiple branches enabled, the branch whose code equals the company's
        // CodigoDaFilial is chosen; otherwise the first branch of the connected database is used.
        var detalhesDaEmpresa = _detalhesDaEmpresa.Obter(null);
        var filiais = _todasAsFiliais.ObterTodas(_empresaDoSapConectada.CompanyDb);

        return detalhesDaEmpresa.MultiplasFiliaisAtivada
            ? filiais.FirstOrDefault(c => c.Codigo == empresaLocal.CodigoDaFilial)
            : filiais.FirstOrDefault();
    }

    private (EmpresaLocal empresa, Renegociacao renegociacao) ObterEmpresaERenegociacao(int codigoEmpresa, int idRenegociacao)
    {
        var empresa = ObterEmpresa(codigoEmpresa);

        var renegociacao = ObterRenegociacao(idRenegociacao);

        return (empresa, renegociacao);
    }

    private EmpresaLocal ObterEmpresa(int codigoEmpresa)
    {
        // Restricted to the connected database and a single code; the first match is used.
        var filtro = new FiltroEmpresaLocal()
        {
            BancoDeDados = _empresaDoSapConectada.CompanyDb,
            Codigos = new List<int>() { codigoEmpresa }
        };

        var empresaLocal = _servicoDeEmpresaLocal.ObterPor(filtro).FirstOrDefault();
        return empresaLocal ?? throw new BadHttpRequestException($"Nenhuma empresa encontrada com código [{codigoEmpresa}]!");
    }

    private Renegociacao ObterRenegociacao(int idRenegociacao)
    {
        var renegociacao = _servicoRenegociacao.ObterRenegociacaoPor(idRenegociacao, false);
        return renegociacao ?? throw new BadHttpRequestException($"Nenhuma renegociação encontrado com código [{idRenegociacao}] passado!");
    }

    /// <summary>
    /// Shares the branch rule with saving, so listing and saving look at the same branch's
    /// installments.
    /// </summary>
    private FiltroRenegociacaoParcela ObterFiltroRenegociacaoParcela(string codigoDoCliente, FiltroRenegociacaoParcela filtro, EmpresaLocal? empresaLocal)
    {
        if (filtro == null) filtro = new FiltroRenegociacaoParcela();

        var filial = ObterFilialSelecionada(empresaLocal);

        filtro.FilialId = filial.Codigo;
        filtro.CodigoCliente = codigoDoCliente;
        return filtro;
    }
}
