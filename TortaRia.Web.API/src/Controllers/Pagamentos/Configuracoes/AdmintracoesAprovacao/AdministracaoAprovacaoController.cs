/*
 * Exposes HTTP endpoints for approval administration records: listing and fetching them, saving,
 * removing, preparing a duplicate, listing active branches, attaching branches to an approval
 * line, and supplying combo data for the filter screen. Each action resolves its collaborators
 * from the injected IServiceProvider on every call. It first asks IPermissao about a Seguranca
 * key, then delegates to IServicoAdministracaoAprovacao, ITodasAsFiliais or ITodosOsEnumeradores.
 * Results come back as 200 with an object holding Sucesso. Any exception, including the ones
 * thrown here for empty input, becomes 409 Conflict with Erro set to the exception message.
 */
namespace TortaRia.Web.API.Controllers.Pagamentos.Configuracoes.AdmintracoesAprovacao;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao;
using MeldeVel.Dominio.Pagamentos.Contratos;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using MeldeVel.Infra.Tipos.Extensoes;
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.AdmintracoesAprovacao;

[Route("api/[controller]")]
[ApiController]
[Authorize]
public class AdministracaoAprovacaoController : AppController
{
    /// <summary>
    /// Used as a locator: each action pulls IPermissao and the domain services from it instead of
    /// receiving them in the constructor.
    /// </summary>
    private readonly IServiceProvider _service;
    /// <summary>
    /// Reassigned at the start of every action. The ?. call skips the check when no IPermissao is
    /// resolved, and whatever TemPermisssao returns is discarded, so only an exception from it
    /// stops the request.
    /// </summary>
    private IPermissao? _permissao;

    public AdministracaoAprovacaoController(IServiceProvider service)
    {
        _service = service;
    }

    [Route("obterPorFiltro")]
    [HttpPost]
    public IActionResult ObterPorFiltro([FromBody] string codigo)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>()!;
            _permissao?.TemPermisssao(Seguranca.AdmAprovacao, TipoDePermissaoEnum.SomenteLeitura);

            var serviceAdministracao = _service.GetService<IServicoAdministracaoAprovacao>()!;

            // An empty or null body code returns every record from ObterTodos(false), newest
            // DataVigencia first. Otherwise the code, sent as a JSON string such as "12", is
            // converted to int and the single record from ObterPor is wrapped in a one-element
            // list, so the response shape is the same in both cases.
            var lista = string.IsNullOrEmpty(codigo) ? serviceAdministracao.ObterTodos(false)
                                                                           .OrderByDescending(c => c.DataVigencia).ToList() :
                                                          new List<AdministracaoAprovacao>() { serviceAdministracao.ObterPor(codigo.To<int>()) }!;
            return Ok(new
            {
                Sucesso = lista
            });
        }
        catch (Exception ex)
        {
            return Conflict(new { Erro = ex.Message });
        }
    }

    [Route("obterAdministracaoDeAprovacaoLinha")]
    [HttpPost]
    public IActionResult ObterAdministracaoDeAprovacaoLinha([FromBody] TortaRia.Web.API.ViewModels.AdmintracoesAprovacao.AdministracaoAprovacaoDto administracaoAprovacaoDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.AdmAprovacaoUpdate, TipoDePermissaoEnum.SomenteLeitura);

            // A null body or an empty list raises the message below, which the catch turns into a
            // 409.
            if (administracaoAprovacaoDto == null || !administracaoAprovacaoDto.AdministracoesAprovacao.Any())
                throw new Exception("Nenhuma administração de aprovação selecionada para editar");

            IServicoAdministracaoAprovacao serviceAdministracao = _service.GetService<IServicoAdministracaoAprovacao>()!;

            // Only the first element is used, and only its Codigo matters: the stored version from
            // ObterPor is what gets returned, not the record the client sent.
            AdministracaoAprovacao administracaoAprovacao = administracaoAprovacaoDto.AdministracoesAprovacao.FirstOrDefault()!;

            var administracaoVigente = serviceAdministracao.ObterPor(administracaoAprovacao.Codigo);

            return Ok(new
            {
                Sucesso = administracaoVigente
            });
        }
        catch (Exception ex)
        {
            return Conflict(new { Erro = ex.Message });
        }
    }

    [Route("obterSelecaoFilial")]
    [HttpGet]
    public IActionResult ObterSelecaoFilial()
    {
        try
        {
            _permissao = _service.GetService<IPermissao>()!;
            _permissao?.TemPermisssao(Seguranca.AdmAprovacao, TipoDePermissaoEnum.SomenteLeitura);

            ITodasAsFiliais serviceFiliais = _service.GetService<ITodasAsFiliais>()!;

            // Inactive branches are filtered out, so the selection only offers branches with Ativa
            // set.
            List<Filial> filiaisAtivas = serviceFiliais.ObterTodas()!.Where(f => f.Ativa).ToList();

            return Ok(new
            {
                Sucesso = filiaisAtivas
            });
        }
        catch (Exception ex)
        {
            return Conflict(new { Erro = ex.Message });
        }
    }

    [Route("importarFiliais")]
    [HttpPost]
    public IActionResult ImportarFiliais([FromBody] TortaRia.Web.API.ViewModels.AdmintracoesAprovacao.AdministracaoAprovacaoDto administracaoAprovacaoDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.AdmAprovacao, TipoDePermissaoEnum.SomenteLeitura);

            if (administracaoAprovacaoDto.Filiais == null || !administracaoAprovacaoDto.Filiais.Any())
                throw new Exception("Nenhuma filial selecionada para importar");

            // Only the first line in AdministracoesAprovacaoLinha receives the branches. An empty
            // list gives null and the check below, while a null list makes FirstOrDefault throw,
            // which also ends in the 409.
            AdministracaoAprovacaoLinha administracaoAprovacaoLinha = administracaoAprovacaoDto.AdministracoesAprovacaoLinha!.FirstOrDefault()!;

            if (administracaoAprovacaoLinha == null)
                throw new Exception("Nenhuma linha selecionada para importar as filiais");

            List<Filial> filiaisPre = administracaoAprovacaoDto.Filiais!;

            // Adds a link entry for each picked branch whose Codigo is not already a FilialCodigo
            // on the line, copying the branch name and the line Codigo. For example, a line
            // holding branches 1 and 2 with picks 2 and 3 gains only 3 and returns 1, 2, 3. The
            // change lives only in the request object and is not saved by this action.
            administracaoAprovacaoLinha.Filiais.AddRange(filiaisPre.Where(c => !administracaoAprovacaoLinha.Filiais.Exists(filial => c.Codigo == filial.FilialCodigo)).Select(f => new AdministracaoAprovacaoLinhaFilial()
            {
                FilialCodigo = f.Codigo,
                FilialNome = f.NomeDaEmpresa,
                AprovacaoLinhaCodigo = administracaoAprovacaoLinha.Codigo
            }));


            return Ok(new
            {
                Sucesso = administracaoAprovacaoLinha.Filiais
            });
        }
        catch (Exception ex)
        {
            return Conflict(new { Erro = ex.Message });
        }
    }

    [Route("salvar")]
    [HttpPost]
    public IActionResult Salvar([FromBody] TortaRia.Web.API.ViewModels.AdmintracoesAprovacao.AdministracaoAprovacaoDto administracaoAprovacaoDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>()!;
            _permissao?.TemPermisssao(Seguranca.AdmAprovacaoAdd, TipoDePermissaoEnum.SomenteLeitura);

            if (administracaoAprovacaoDto.AdministracoesAprovacao == null || !administracaoAprovacaoDto.AdministracoesAprovacao.Any())
                throw new Exception("Nenhuma Administracao de Aprovação encontrada para salvar");

            IServicoAdministracaoAprovacao serviceAdministracao = _service.GetService<IServicoAdministracaoAprovacao>()!;

            // Only the first record of the list is saved; any others sent in the same DTO are
            // ignored.
            AdministracaoAprovacao administracaoAprovacao = administracaoAprovacaoDto.AdministracoesAprovacao!.FirstOrDefault()!;
            serviceAdministracao.Salvar(administracaoAprovacao);

            return Ok(new
            {
                Sucesso = "Administração de aprovação salva com sucesso!",
            });
        }
        catch (Exception ex)
        {
            return Conflict(new { Erro = ex.Message });
        }
    }

    [Route("remover")]
    [HttpPost]
    public IActionResult Remover([FromBody] TortaRia.Web.API.ViewModels.AdmintracoesAprovacao.AdministracaoAprovacaoDto administracaoAprovacaoDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.AdmAprovacaoRemove, TipoDePermissaoEnum.SomenteLeitura);

            if (administracaoAprovacaoDto.AdministracoesAprovacao == null || !administracaoAprovacaoDto.AdministracoesAprovacao.Any())
                throw new Exception("Nenhuma Administracao de Aprovação foi selecionada para remover");

            IServicoAdministracaoAprovacao serviceAdministracao = _service.GetService<IServicoAdministracaoAprovacao>()!;

            AdministracaoAprovacao administracaoAprovacao = administracaoAprovacaoDto.AdministracoesAprovacao.FirstOrDefault()!;

            // Removal is by Codigo alone, so only the identifier of the first record in the list
            // is used.
            serviceAdministracao.RemoverPor(administracaoAprovacao.Codigo);
            return Ok(new
            {
                Sucesso = "Administração de aprovação removida com sucesso!",
            });
        }
        catch (Exception ex)
        {
            return Conflict(new { Erro = ex.Message });
        }
    }


    [Route("duplicar")]
    [HttpPost]
    public IActionResult Duplicar([FromBody] TortaRia.Web.API.ViewModels.AdmintracoesAprovacao.AdministracaoAprovacaoDto administracaoAprovacaoDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.AdmAprovacaoRemove, TipoDePermissaoEnum.SomenteLeitura);

            if (administracaoAprovacaoDto.AdministracoesAprovacao == null || !administracaoAprovacaoDto.AdministracoesAprovacao.Any())
                throw new Exception("Nenhuma Administracao de Aprovação foi selecionada para duplicar");

            IServicoAdministracaoAprovacao serviceAdministracao = _service.GetService<IServicoAdministracaoAprovacao>()!;

            AdministracaoAprovacao administracaoAprovacao = administracaoAprovacaoDto.AdministracoesAprovacao.FirstOrDefault()!;

            // Loads the stored record rather than copying the one sent, so the duplicate reflects
            // what is persisted.
            var ultimaVigencia = serviceAdministracao.ObterPor(administracaoAprovacao.Codigo);

            // Nothing is saved by this action; the copy with Codigo zero exists only in the
            // response.
            ultimaVigencia.Codigo = 0; //Entra como novo

            return Ok(new
            {
                Sucesso = ultimaVigencia
            });
        }
        catch (Exception ex)
        {
            return Conflict(new { Erro = ex.Message });
        }
    }

    [Route("obterDadosAuxiliares")]
    [HttpGet]
    public IActionResult ObterDadosAuxiliares()
    {
        try
        {
            // A failure while building the combo data gets the same 409 handling as the other
            // actions.
            var auxiliaresFiltroDto = ObterDadosAuxiliaresFiltro();
            return Ok(new
            {
                Sucesso = auxiliaresFiltroDto
            });
        }
        catch (Exception ex)
        {
            return Conflict(new { Erro = ex.Message });
        }
    }

    /// <summary>
    /// Turns every TiposDeAprovacoesEnum entry from ITodosOsEnumeradores into a DadosParaCombo,
    /// with Codigo as the ID converted to int and then to a string. An entry whose ID converts to 3
    /// becomes Codigo "3" alongside its Description.
    /// </summary>
    private AdministracaoAprovacaoFiltroDto ObterDadosAuxiliaresFiltro()
    {
        ITodosOsEnumeradores service = _service.GetService<ITodosOsEnumeradores>()!;
        List<BaseParaEnumerador<TiposDeAprovacoesEnum>> lTipos = service.ObterTodos<TiposDeAprovacoesEnum>();
        List<TortaRia.Web.API.ViewModels.Auxiliares.DadosParaCombo> tiposAprov = lTipos
            .Select(x => new TortaRia.Web.API.ViewModels.Auxiliares.DadosParaCombo()
            {
                Codigo = x.ID.To<int>().ToString(),
                Descricao = x.Description
            }).ToList();

        AdministracaoAprovacaoFiltroDto retorno = new AdministracaoAprovacaoFiltroDto()
        {
            TiposAprovacao = tiposAprov
        };
        return retorno;
    }
}
