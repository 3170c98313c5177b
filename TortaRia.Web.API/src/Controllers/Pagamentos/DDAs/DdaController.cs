/*
 * Exposes the HTTP endpoints for DDA payment slips: listing them, importing a bank file,
 * cancelling, linking them to installments (parcelas) and undoing those links, registering new
 * beneficiary contacts, and loading the lookup data the screens need. Each action follows the same
 * pattern. It resolves its services from the injected IServiceProvider, runs a permission check
 * for its own security key, validates the request body, and delegates to the domain service. Any
 * exception becomes a 409 Conflict carrying only the exception message. The private helpers share
 * one rule: the user's branches (ObterFiliais) replace the "-1" all-branches sentinel, and they
 * decide which contracts are visible.
 */
using TortaRia.Web.API.Models;
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.Auxiliares;
using TortaRia.Web.API.ViewModels.DDAs;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Parceiros.Filtros;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Dominio.Pagamentos.DDAs.Filtros;
using MeldeVel.Dominio.Pagamentos.DDAs.OnlinePorApi;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Contratos.Filtros;
using MeldeVel.Infra.Tipos.Extensoes;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace TortaRia.Web.API.Controllers.Pagamentos.DDAs;

/// <summary>
/// Routed under api/Dda by the [controller] token, and every action requires an authenticated
/// caller.
/// </summary>
[Route("api/[controller]")]
[ApiController]
[Authorize]
public class DdaController : AppController
{
    /// <summary>
    /// Every dependency is resolved from this provider inside the action that uses it, not injected
    /// individually, so a missing registration surfaces as null at call time rather than at
    /// construction.
    /// </summary>
    private readonly IServiceProvider _service;
    /// <summary>
    /// Reassigned at the start of each action; ASP.NET Core creates a controller per request, so
    /// the value never carries over between requests.
    /// </summary>
    private IPermissao _permissao;

    public DdaController(IServiceProvider service)
    {
        _service = service;
    }

    [Route("obterPorFiltro")]
    [HttpPost]
    public IActionResult ObterPorFiltro([FromBody] FiltroDeDda filtro)
    {
        // Every failure, including validation messages thrown below, is reported as 409 Conflict
        // with the exception text as the message.
        try
        {
            _permissao = _service.GetService<IPermissao>();
            // The null-conditional call means the permission check runs only when an IPermissao
            // implementation is registered.
            _permissao?.TemPermisssao(Seguranca.PagamentoAdmPagamentoDda, TipoDePermissaoEnum.Completa);

            // Must run before the service query because it can rewrite the branch list the query
            // filters on.
            PreencherFiltroFilial(filtro);

            filtro.PreencherCombo = true;
            var servicoDeDda = _service.GetService<IServicoDeDda>();
            // A null result from the service is turned into an empty list, so the client always
            // receives a list.
            var listaDda = servicoDeDda.ObterPor(filtro) ?? new List<Dda>();

            return Ok(new TodasMensagensRetorno<List<Dda>>(listaDda));
        }
        catch (Exception exception)
        {
            return Conflict(new MensagemErro<string>(exception.Message));
        }
    }

    /// <summary>
    /// Normalizes the branch filter in place. When the company has multiple branches disabled, the
    /// list is cleared. When the first code is the -1 "Todas as Filiais" sentinel, the list is
    /// replaced by the user's branches, so [-1] becomes, for example, [1, 3]. Any other list,
    /// including an empty one (whose FirstOrDefault is 0), is left as sent.
    /// </summary>
    private void PreencherFiltroFilial(FiltroDeDda filtro)
    {
        var detalheDaEmpresa = _service.GetService<IDetalhesDaEmpresa>()?.Obter();
        // A missing company-details service or record skips this branch, so the sentinel expansion
        // below still applies.
        if (detalheDaEmpresa != null && !detalheDaEmpresa.MultiplasFiliaisAtivada)
        {
            filtro.CodigosDeFilial = new List<int>();
            return;
        }

        if (filtro.CodigosDeFilial.FirstOrDefault() != -1) return;

        var filiais = ObterFiliais();
        filtro.CodigosDeFilial = filiais.Select(f => f.Codigo).ToList();
    }

    [Route("obterParcelaVinculadaDda")]
    [HttpPost]
    public IActionResult ObterParcelaVinculadaDda([FromBody] DdaDto ddaDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.PagamentoAdmPagamentoDda, TipoDePermissaoEnum.Completa);

            // The body is checked for null here only; the other actions read their DdaDto without
            // this check.
            if (ddaDto == null) throw new Exception("Nenhum DDA selecionado!");

            var servicoParametro = _service.GetService<IServicoDeParametro>();
            var parametro = servicoParametro.Obter() ?? new Parametro();
            // The parameter decides which slip identifier the link lookup uses: ChaveBoleto when
            // NaoUtilizarFuncionalidadeBoletosSap is true, otherwise NumeroBoleto. A missing
            // parameter record falls back to a default Parametro.
            var codigoDoBoleto = parametro.NaoUtilizarFuncionalidadeBoletosSap
                ? ddaDto.ChaveBoleto
                : ddaDto.NumeroBoleto;

            var servicoDeParcela = _service.GetService<IServicoDeParcela>();
            var listaParcela = servicoDeParcela.ObtemParcelaVinculadaAoBoletoPor(codigoDoBoleto);

            return Ok(new TodasMensagensRetorno<List<Parcela>>(listaParcela));
        }
        catch (Exception exception)
        {
            return Conflict(new MensagemErro<string>(exception.Message));
        }
    }

    [Route("obterParcelasPorFiltro")]
    [HttpPost]
    public IActionResult ObterParcelasPorFiltro([FromBody] FiltroDaParcela filtro)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.PagamentoAdmPagamentoDda, TipoDePermissaoEnum.Completa);

            // Uses the same -1 all-branches sentinel as PreencherFiltroFilial but ignores the
            // multiple-branches setting, so the user's branches are always substituted when the
            // sentinel is first.
            if (filtro.CodigoDaFilial.FirstOrDefault() == -1)
            {
                var filiais = ObterFiliais();
                filtro.CodigoDaFilial = filiais.Select(f => f.Codigo).ToList();
            }

            filtro.PreencherCombo = true;
            var servicoParcela = _service.GetService<IServicoDeParcela>();
            var listaParcela = servicoParcela.ObterPor(filtro);

            return Ok(new TodasMensagensRetorno<List<Parcela>>(listaParcela));
        }
        catch (Exception exception)
        {
            return Conflict(new MensagemErro<string>(exception.Message));
        }
    }

    [Route("importarDda")]
    [HttpPost]
    public IActionResult ImportarDda([FromBody] DdaDto ddaDto)
    {
        // Declared outside the try so the finally block can see the path; it stays empty when the
        // failure happens before the file is written.
        var nomeNovoArquivo = string.Empty;
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.PagamentoAdmPagamentoDdaAdd, TipoDePermissaoEnum.Completa);

            // Both the name and the content must be present; the content is written to disk as-is
            // by the file service.
            if (string.IsNullOrEmpty(ddaDto.NomeArquivo) || string.IsNullOrEmpty(ddaDto.ConteudoArquivo))
                throw new Exception("Nenhum arquivo selecionado para importar");

            // An unknown contract code yields an empty ContratoBancarioDePagamento rather than an
            // error, so the import receives a blank contract.
            var contrato = ObterContrato(ddaDto.CodigoDoContrato);

            var servicoDda = _service.GetService<IServicoDeDda>();
            var servicoDeInfraArquivo = _service.GetService<IServicoDeInfraArquivo>();

            // Path.GetFileName drops any directory part of the client-supplied name, so
            // "a/b/x.ret" becomes "x.ret". The checks below then reject names that reduce to
            // nothing, ".", or "..", so the file always lands directly in the temporary folder.
            var nomeDoArquivo = Path.GetFileName(ddaDto.NomeArquivo);
            if (string.IsNullOrEmpty(nomeDoArquivo) || nomeDoArquivo == "." || nomeDoArquivo == "..")
                throw new Exception("Nenhum arquivo selecionado para importar");

            var novoCaminhoArquivo = servicoDeInfraArquivo.CombinarComCaminhoTemporario(nomeDoArquivo);

            // The import uses the name returned by EscreverArquivo, not novoCaminhoArquivo, so
            // whatever path the file service actually wrote is the one imported and later removed.
            nomeNovoArquivo = servicoDeInfraArquivo.EscreverArquivo(novoCaminhoArquivo, ddaDto.ConteudoArquivo);
            servicoDda.ImportarDda(contrato, nomeNovoArquivo);
            servicoDeInfraArquivo.Remover(nomeNovoArquivo);

            // The success text is sent inside a MensagemErro wrapper, the same type used for error
            // responses.
            return Ok(new MensagemErro<string>("Arquivo(s) importado(s) com sucesso!"));
        }
        catch (Exception exception)
        {
            return Conflict(new MensagemErro<string>(exception.Message));
        }
        finally
        {
            // Runs on success and on failure, so the temporary file is also removed when the
            // import throws.
            RemoverArquivo(nomeNovoArquivo);
        }
    }

    /// <summary>
    /// Loads the contract by code, passing false as the service's second argument, and substitutes
    /// an empty contract when none is found.
    /// </summary>
    private ContratoBancarioDePagamento ObterContrato(int codigoDoContrato)
    {
        var servicoDoContrato = _service.GetService<IServicoDoContrato>();
        var contrato = servicoDoContrato.ObterPorCodigo(codigoDoContrato, false) ??
                       new ContratoBancarioDePagamento();
        return contrato;
    }

    private void RemoverArquivo(string nomeNovoArquivo)
    {
        var servicoDeInfraArquivo = _service.GetService<IServicoDeInfraArquivo>();
        servicoDeInfraArquivo.Remover(nomeNovoArquivo);
    }

    [Route("cancelarDda")]
    [HttpPost]
    public IActionResult CancelarDda([FromBody] DdaDto ddaDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.PagamentoAdmPagamentoDdaCancelar, TipoDePermissaoEnum.Completa);

            // The same cancellation reason from the request is copied onto every selected DDA
            // before the service receives the list.
            if (!ddaDto.Ddas.Any()) throw new Exception("Nenhum DDA selecionado para cancelar!");

            var servicoDeDda = _service.GetService<IServicoDeDda>();
            ddaDto.Ddas.ForEach(dda => { dda.MotivoDeCancelamento = ddaDto.MotivoDeCancelamento; });
            servicoDeDda.CancelarDda(ddaDto.Ddas);
            return Ok(new MensagemErro<string>("DDA(s) cancelado(s) com sucesso!"));
        }
        catch (Exception exception)
        {
            return Conflict(new MensagemErro<string>(exception.Message));
        }
    }

    [Route("vinculaPagamentoNoDda")]
    [HttpPost]
    public IActionResult VinculaPagamentoNoDda([FromBody] DdaDto ddaDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.PagamentoAdmPagamentoDdaVincM, TipoDePermissaoEnum.Completa);

            // At least one DDA is required for either link mode.
            if (!ddaDto.Ddas.Any()) throw new Exception("Nenhum registro selecionado para vincular");

            var servicoDeDda = _service.GetService<IServicoDeDda>();
            var listaDdaErro = new List<Dda>();

            // Only one of the two helpers acts: the manual one when TipoDeVinculo is
            // VinculoManual, the automatic one otherwise. Both append the DDAs the service reports
            // back into listaDdaErro, and the response returns that list next to the success
            // message.
            RealizarVinculoManual(servicoDeDda, ddaDto, listaDdaErro);

            RealizarVinculoAutomatico(servicoDeDda, ddaDto, listaDdaErro);

            return Ok(new RetornoDadosViewModel<string, List<Dda>>("Registro(s) vinculado(s) com sucesso!", listaDdaErro));
        }
        catch (Exception exception)
        {
            return Conflict(new MensagemErro<string>(exception.Message));
        }
    }

    /// <summary>
    /// The manual link attaches all chosen installments to the first selected DDA only. The
    /// beneficiary, the linked contract, the discount and the fine/interest flags come from the
    /// request, and the payment date comes from the first installment.
    /// </summary>
    private static void RealizarVinculoManual(IServicoDeDda servicoDeDda, DdaDto ddaDto, List<Dda> listaDdaErro)
    {
        if (ddaDto.TipoDeVinculo != TipoVinculoDdaEnum.VinculoManual) return;

        if (!ddaDto.Parcelas.Any())
            throw new Exception("Nenhuma parcela selecionada para vinculo manual");

        // Every installment receives the single beneficiary chosen in the request, overwriting any
        // it carried.
        ddaDto.Parcelas.ForEach(p => { p.BeneficiarioDePagamento = ddaDto.BeneficiarioDePagamento; });

        var dda = ddaDto.Ddas.FirstOrDefault();
        dda.ListaDeParcelas = ddaDto.Parcelas;
        dda.ContratoVinculo = ddaDto.CodigoDoContratoVinculo;
        dda.DescontoPorInstrucao = ddaDto.DescontoPorInstrucao;
        dda.PermitirPagaBoletoMultaJuros = ddaDto.PermitirPagaBoletoMultaJuros;
        dda.DataPagamento = ddaDto.Parcelas.FirstOrDefault().DataPagamento;

        // Validation runs before linking, so an exception here aborts the request with a 409 and
        // nothing is linked.
        servicoDeDda.ValidacaoDasParcelasSelecionadas(dda);

        var listaDda = servicoDeDda.VinculaPagamentoNoDda(new List<Dda> { dda });
        listaDdaErro.AddRange(listaDda);
    }

    /// <summary>
    /// Applies the request's link contract to every selected DDA and lets the service match
    /// installments for the whole list in one call.
    /// </summary>
    private static void RealizarVinculoAutomatico(IServicoDeDda servicoDeDda, DdaDto ddaDto, List<Dda> listaDdaErro)
    {
        if (ddaDto.TipoDeVinculo == TipoVinculoDdaEnum.VinculoManual) return;
        ddaDto.Ddas.ForEach(dda => { dda.ContratoVinculo = ddaDto.CodigoDoContratoVinculo; });
        var listaDda = servicoDeDda.VinculaPagamentoNoDda(ddaDto.Ddas);
        listaDdaErro.AddRange(listaDda);
    }

    [Route("novoBeneficiario")]
    [HttpPost]
    public IActionResult NovoBeneficiario([FromBody] DdaDto ddaDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.PagamentoAdmPagamentoDda, TipoDePermissaoEnum.Completa);

            // Name, authorized CNPJ/CPF, and the contact itself are all required.
            if (ddaDto.ParceiroContato == null || string.IsNullOrEmpty(ddaDto.ParceiroContato.PrimeiroNome) ||
                string.IsNullOrEmpty(ddaDto.ParceiroContato.CnpjCpfAutorizado))
                throw new("Todos os campos são obrigatórios!");

            var todosOsParceiroContato = _service.GetService<ITodosOsParceiroContato>();
            // The returned key identifies the new contact and is sent back so the client can
            // select it.
            var chavePrimaria = todosOsParceiroContato.Incluir(ddaDto.ParceiroContato);

            // Rebuilds the partner's beneficiary combo after the insert, so the new contact is
            // included.
            var listBaseParaCombo = ObterBeneficiarios(new Parceiro { Codigo = ddaDto.ParceiroContato.ParceiroCodigo });
            var beneficiarios = listBaseParaCombo
                .Select(x => new DadosParaCombo { Codigo = x.Codigo.ToString(), Descricao = x.PrimeiroNome ?? x.Nome })
                .ToList();
            // Code "0" labelled "Padrão" is always the first entry; 0 is also the value
            // CarregarAuxiliaresVinculo reports when no default beneficiary is found.
            beneficiarios.Insert(0, new DadosParaCombo { Codigo = "0", Descricao = "Padrão" });

            return Ok(new RetornoDadosViewModel<string, int, List<DadosParaCombo>>("Beneficiário incluido com sucesso!",
                chavePrimaria, beneficiarios));
        }
        catch (Exception exception)
        {
            return Conflict(new MensagemErro<string>(exception.Message));
        }
    }

    [Route("montarListaDeDdaEmAberto")]
    [HttpPost]
    public IActionResult MontarListaDeDdaEmAberto([FromBody] DdaDto ddaDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.PagamentoAdmPagamentoDdaVincM, TipoDePermissaoEnum.Completa);

            // The selected DDAs and the link type are passed as-is; the service decides which are
            // still open.
            if (!ddaDto.Ddas.Any()) throw new Exception("Nenhum DDA disponivel para realizar o vinculo");

            var servicoDeDda = _service.GetService<IServicoDeDda>();
            var listaDda = servicoDeDda.MontarListaDeDdaEmAberto(ddaDto.Ddas, ddaDto.TipoDeVinculo);

            return Ok(new TodasMensagensRetorno<List<Dda>>(listaDda));
        }
        catch (Exception exception)
        {
            return Conflict(new MensagemErro<string>(exception.Message));
        }
    }

    [Route("desfazerVinculo")]
    [HttpPost]
    public IActionResult DesfazerVinculo([FromBody] DdaDto ddaDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.PagamentoAdmPagamentoDda, TipoDePermissaoEnum.Completa);

            if (!ddaDto.Ddas.Any()) throw new Exception("Nenhum DDA selecionado para desfazer vinculo!");

            var servicoDeDda = _service.GetService<IServicoDeDda>();
            var pagamentos = servicoDeDda.DesfazerVinculo(ddaDto.Ddas);

            // The service's result is returned as the message payload of the response.
            return Ok(new TodasMensagensRetorno<string>(pagamentos));
        }
        catch (Exception exception)
        {
            return Conflict(new MensagemErro<string>(exception.Message));
        }
    }

    [Route("obtemNovaParcela")]
    [HttpPost]
    public IActionResult ObtemNovaParcela([FromBody] DdaDto ddaDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.PagamentoAdmPagamentoDda, TipoDePermissaoEnum.Completa);

            if (!ddaDto.Parcelas.Any()) throw new Exception("Nenhuma Parcela disponivel para alterar!");

            var servicoDeParcela = _service.GetService<IServicoDeParcela>();
            var todasAsTaxaDeCambio = _service.GetService<ITodasAsTaxaDeCambio>();
            var servicoDeData = _service.GetService<IDataDoServidor>();
            // Exchange rates are taken for today's server date without the time part and passed to
            // the recalculation.
            var listaTaxas = todasAsTaxaDeCambio.ObterPor(servicoDeData.DataAgora().Date);

            // Only the first installment in the request is recalculated, driven by the changed
            // field named in Campo.
            var novaParcela = servicoDeParcela.ObtemNovaParcelaPeloCampo(ddaDto.Parcelas.FirstOrDefault(),
                ddaDto.Campo, listaTaxas, 0, false);

            return Ok(new TodasMensagensRetorno<Parcela>(novaParcela));
        }
        catch (Exception exception)
        {
            return Conflict(new MensagemErro<string>(exception.Message));
        }
    }

    [Route("obterDadosAuxiliares")]
    [HttpGet]
    public IActionResult ObterDadosAuxiliares()
    {
        // Unlike the other actions, this one performs no permission check of its own.
        try
        {
            var filtro = ObterDadosAuxiliaresFiltro();
            // May be null when no contract is flagged as default, and the response carries it
            // unchanged.
            var contrato = ObterContratoPadrao();
            return Ok(new RetornoDadosViewModel<DdaFiltroDto, ContratoBancarioDePagamento>(filtro, contrato));
        }
        catch (Exception exception)
        {
            return Conflict(new MensagemErro<string>(exception.Message));
        }
    }

    private DdaFiltroDto ObterDadosAuxiliaresFiltro()
    {
        var todosStatusDda = _service.GetService<ITodosStatusDda>();
        var servicoDeParametro = _service.GetService<IServicoDeParametro>();
        var servicoDeData = _service.GetService<IDataDoServidor>();

        var status = todosStatusDda.ObterTodos();
        var filiais = ObterFiliais();
        var parametro = servicoDeParametro.Obter() ?? new Parametro();

        var listBaseParaComboStatus = status
            .Select(s => new DadosParaCombo { Codigo = s.Codigo.ToString(), Descricao = s.Descricao }).ToList();
        listBaseParaComboStatus.Insert(0, new DadosParaCombo { Codigo = "-1", Descricao = "Todos" });

        var listBaseParaComboFilial = filiais
            .Select(f => new DadosParaCombo { Codigo = f.Codigo.ToString(), Descricao = f.NomeDaEmpresa }).ToList();
        listBaseParaComboFilial.Insert(0, new DadosParaCombo { Codigo = "-1", Descricao = "Todas as Filiais" });

        var dataAgora = servicoDeData.DataAgora().Date;
        // The default range runs from today to the end of the month; on day 14 of a 30-day month
        // it covers days 14 through 30.
        var dataVencimentoFim = dataAgora.Date.LastDayOfMonth();
        var filtro = new DdaFiltroDto
        {
            Filiais = listBaseParaComboFilial,
            Status = listBaseParaComboStatus,
            NaoUtilizarFuncionalidadeBoletosSap = parametro.NaoUtilizarFuncionalidadeBoletosSap,
            DataVencimentoInicio = dataAgora,
            DataVencimentoFim = dataVencimentoFim
        };
        return filtro;
    }

    /// <summary>
    /// Picks the first contract flagged ContratoPadrao. When ExibirSomenteTituloFilialUsuario is
    /// set, the pick is restricted to contracts belonging to one of the user's branches. Returns
    /// null when nothing qualifies.
    /// </summary>
    private ContratoBancarioDePagamento ObterContratoPadrao()
    {
        var servicoContrato = _service.GetService<IServicoDoContrato>();
        var servicoDeParametrosGerais = _service.GetService<IServicoDeParametrosGerais>();
        var filiais = ObterFiliais();
        var contratos = servicoContrato.ObterTodos();
        var parametroGeral = servicoDeParametrosGerais.Obter() ?? new ParametroGeral();

        var contratoPadrao = parametroGeral.ExibirSomenteTituloFilialUsuario
            ? contratos.FirstOrDefault(x =>
                x.ContratoPadrao && filiais.Select(f => f.Codigo).Contains(x.CodigoDaFilial))
            : contratos.FirstOrDefault(x => x.ContratoPadrao);
        return contratoPadrao;
    }

    [Route("carregarAuxiliaresVinculo")]
    [HttpPost]
    public IActionResult CarregarAuxiliaresVinculo([FromBody] DdaDto ddaDto)
    {
        try
        {
            var auxiliar = new DdaFiltroDto();
            var parceiro = new Parceiro();

            var todosOsEnumeradores = _service.GetService<ITodosOsEnumeradores>();
            // The interest-type combo lists every ParcelaTipoDeJurosEnum value, coded by its
            // integer value and described by its Description.
            var tipoDeJurosEnum = todosOsEnumeradores.ObterTodos<ParcelaTipoDeJurosEnum>();
            var tipos = tipoDeJurosEnum
                .Select(x => new DadosParaCombo
                {
                    Codigo = x.ID.To<int>().ToString(),
                    Descricao = x.Description
                }).ToList();
            // When the client asks only for beneficiaries, the contract, partner, and date fields
            // stay at their DdaFiltroDto defaults.
            if (!ddaDto.BuscarSoBeneficiario)
            {
                var dataDoServidor = _service.GetService<IDataDoServidor>();
                var dataAgora = dataDoServidor.DataAgora().Date;
                // Subtracting Day - 1 days gives the first of the month, so day 14 minus 13 days
                // is day 1. Adding one month and subtracting one day then gives that month's last
                // day.
                var dataVencimentoInicio = dataAgora.AddDays(-(dataAgora.Day - 1));
                var dataVencimentoFim = dataVencimentoInicio.AddMonths(1).AddDays(-1);
                var contratoVinculo = ObterContratoVinculo(ddaDto) ?? new ContratoBancarioDePagamento();

                if (ddaDto.Ddas != null && ddaDto.Ddas.Any())
                {
                    // The partner is found from the first DDA's payee (cedente) document number.
                    parceiro = ObterParceiro(ddaDto.Ddas?.FirstOrDefault());
                    auxiliar.Parceiro = parceiro;
                }

                auxiliar.CodigoContratoVinculo = contratoVinculo.Codigo;
                auxiliar.DescricaContratoVinculo = contratoVinculo.DescricaoComContaEBanco;
                auxiliar.DataVencimentoInicio = dataVencimentoInicio;
                auxiliar.DataVencimentoFim = dataVencimentoFim;
            }

            // A partner sent in the request takes precedence over the one looked up from the DDA.
            var contatos = ObterBeneficiarios(ddaDto.Parceiro ?? parceiro);

            var listBaseParaCombo = contatos
                .Select(x => new DadosParaCombo { Codigo = x.Codigo.ToString(), Descricao = x.PrimeiroNome ?? x.Nome })
                .ToList();
            listBaseParaCombo.Insert(0, new DadosParaCombo { Codigo = "0", Descricao = "Padrão" });

            // The default beneficiary is the contact whose Nome equals the partner's CntctPrsn.
            // When no contact matches, the value is 0, the "Padrão" entry.
            var codigoDeBuscaBeneficiarioPadrao = ddaDto.Parceiro?.CntctPrsn ?? parceiro?.CntctPrsn;
            var codigoBeneficiarioPadrao = contatos.FirstOrDefault(x => x.Nome == codigoDeBuscaBeneficiarioPadrao)
                                               ?.Codigo ?? 0;

            auxiliar.Beneficiarios = listBaseParaCombo;
            auxiliar.CodigoBeneficiarioPadrao = codigoBeneficiarioPadrao;
            auxiliar.TipoDeJuros = tipos;

            var todosOsSboItensDeFormulario = _service.GetService<ITodosOsSboItensDeFormulario>();
            var sboItensDeFormulario = todosOsSboItensDeFormulario.ObterTodos();
            // Form items are returned as a combo of code and description with no leading sentinel
            // entry.
            auxiliar.ItensDeFormulario = sboItensDeFormulario.Select(s => new DadosParaCombo
            {
                Codigo = s.Codigo.ToString(),
                Descricao = s.Descricao
            }).ToList();

            return Ok(new TodasMensagensRetorno<DdaFiltroDto>(auxiliar));
        }
        catch (Exception exception)
        {
            return Conflict(new MensagemErro<string>(exception.Message));
        }
    }

    /// <summary>
    /// Searches partners by the DDA's payee CNPJ/CPF after removing symbols and spaces, and returns
    /// the first match. A null DDA gives an empty Parceiro; no match gives null. ObterBeneficiarios
    /// turns either case into an empty contact list.
    /// </summary>
    private Parceiro ObterParceiro(Dda dda)
    {
        if (dda == null) return new Parceiro();
        var servicoDeParceiro = _service.GetService<IServicoDeParceiro>();
        var filtroParceiro = new FiltroParceiro
        {
            CnpjCpf = dda.CedenteNumeroInscricao.RemovaSimbolos().RemovaEspacos()
        };
        var listaParceiro = servicoDeParceiro.ObterPor(filtroParceiro);
        return listaParceiro?.FirstOrDefault();
    }

    private List<ParceiroContato> ObterBeneficiarios(Parceiro parceiro)
    {
        // A partner without a code cannot own contacts, so the lookup is skipped and an empty list
        // is returned.
        if (parceiro == null || parceiro.Codigo == null) return new List<ParceiroContato>();
        var servicoDeParceiro = _service.GetService<IServicoDeParceiro>();
        var filtroParceiro = new FIltroParceiroContato { ParceiroCodigo = parceiro?.Codigo };
        var listaParceiro = servicoDeParceiro.ObterContatosPor(filtroParceiro);
        return listaParceiro;
    }

    /// <summary>
    /// Chooses the contract to pre-select for linking, starting from the contract of the first
    /// selected DDA (code 0 when absent).
    /// </summary>
    private ContratoBancarioDePagamento ObterContratoVinculo(DdaDto ddaDto)
    {
        if (ddaDto == null || !ddaDto.Ddas.Any()) return new ContratoBancarioDePagamento();
        var servicoDeParametrosGerais = _service.GetService<IServicoDeParametrosGerais>();
        var servicoDoContrato = _service.GetService<IServicoDoContrato>();

        var parametroGeral = servicoDeParametrosGerais.Obter() ?? new ParametroGeral();
        var contratoDdaCodigo = ddaDto?.Ddas?.FirstOrDefault()?.CodigoDoContrato ?? 0;
        // With the branch restriction on, only contracts from the user's branches are candidates.
        if (parametroGeral.ExibirSomenteTituloFilialUsuario)
        {
            var filiais = ObterFiliais();

            var filtroFilial = new FiltraContratoBancarioDePagamentoPorFilial
            {
                CodigoFilial = filiais.Select(x => x.Codigo).ToList()
            };

            var contratos = servicoDoContrato.ObterPor(new[] { filtroFilial });
            var contrato = contratos.FirstOrDefault(x => x.Codigo == contratoDdaCodigo);
            // If the DDA's own contract is not among them, sorting by ContratoPadrao descending
            // puts flagged contracts first, so the first default contract wins. Otherwise the
            // first candidate is taken.
            if (contrato == null)
            {
                contratos = contratos.OrderByDescending(x => x.ContratoPadrao).ToList();
                contrato = contratos.FirstOrDefault();
            }

            // Reloads the chosen contract by code so the caller gets the same shape ObterPorCodigo
            // returns elsewhere, including DescricaoComContaEBanco.
            if (contrato != null) contrato = servicoDoContrato.ObterPorCodigo(contrato.Codigo, false);
            return contrato;
        }

        // Without the restriction, the DDA's contract is fetched directly and may be null; the
        // caller replaces null with an empty contract.
        var listBaseParaComboContrato = servicoDoContrato.ObterPorCodigo(contratoDdaCodigo, false);
        return listBaseParaComboContrato;
    }

    /// <summary>
    /// Returns the branches of the connected user by user name, or an empty list when no branch
    /// service is registered. The sentinel expansion and the contract restrictions all depend on
    /// this result.
    /// </summary>
    private List<Filial> ObterFiliais()
    {
        var usuarioConectado = _service.GetService<IUsuarioConectado>();
        var servicoDeFilial = _service.GetService<IServicoDeFilial>();
        if (servicoDeFilial == null) return new List<Filial>();
        var filiais = servicoDeFilial.ObterPorUsuario(usuarioConectado.UserName);
        return filiais;
    }
}
