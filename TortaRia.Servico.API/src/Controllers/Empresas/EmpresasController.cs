/*
 * Lists local companies, always limited to the database named by
 * `_empresaDoSapConectada.CompanyDb`. Both actions build a `FiltroEmpresaLocal`, force its
 * `BancoDeDados` to that value and query `IServicoDeEmpresaLocal`. They then map each company to
 * an anonymous object with the snake_case fields codigo, banco_dados, nome_empresa and filial_id.
 * The list action passes the caller's other criteria through, while the `id` action filters by one
 * code.
 */
using TortaRia.Servico.API.Controllers.Apps;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro;
using MeldeVel.Dominio.ContextoDaAplicacao;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace TortaRia.Servico.API.Controllers.Empresas;

[ApiController]
[Authorize]
public class EmpresasController : AppController
{
    private readonly IServicoDeEmpresaLocal _servicoDeEmpresaLocal;
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;

    public EmpresasController(IServicoDeEmpresaLocal servicoDeEmpresaLocal,
        IEmpresaDoSapConectada empresaDoSapConectada)
    {
        _servicoDeEmpresaLocal = servicoDeEmpresaLocal;
        _empresaDoSapConectada = empresaDoSapConectada;
    }

    [HttpGet]
    public IActionResult ObterPor([FromQuery] FiltroEmpresaLocal filtro)
    {
        // If query binding produces no filter object, the query runs with default criteria instead
        // of failing.
        if (filtro is null)
            filtro = new FiltroEmpresaLocal();

        // Any `BancoDeDados` sent by the caller is overwritten, so results never cross into
        // another database.
        filtro.BancoDeDados = _empresaDoSapConectada.CompanyDb;
        
        var empresasLocais = _servicoDeEmpresaLocal.ObterPor(filtro);
        
        var viewModels = empresasLocais
            .Select(e => new {
                codigo = e.Codigo,
                banco_dados = e.BancoDeDados,
                nome_empresa = e.NomeDaEmpresa,
                filial_id = e.CodigoDaFilial
            })
            .ToList();

        return Ok(viewModels);
    }

    [HttpGet]
    [Route("{id}")]
    public IActionResult ObterPor([FromRoute] int id)
    {
        var empresasLocais =
            _servicoDeEmpresaLocal.ObterPor(new FiltroEmpresaLocal
            {
                Codigos = new List<int> { id },
                BancoDeDados = _empresaDoSapConectada.CompanyDb
            });
        
        // Only the first match is used; with no match `empresasLocal` is null.
        var empresasLocal = empresasLocais.FirstOrDefault();
        
        // On no match the `?.` operators yield an object whose four fields are all null, and it is
        // still returned as 200 rather than 404.
        var viewModel = new
        {
            codigo = empresasLocal?.Codigo,
            banco_dados = empresasLocal?.BancoDeDados,
            nome_empresa = empresasLocal?.NomeDaEmpresa,
            filial_id = empresasLocal?.CodigoDaFilial
        };
        
        return Ok(viewModel);
    }
}
