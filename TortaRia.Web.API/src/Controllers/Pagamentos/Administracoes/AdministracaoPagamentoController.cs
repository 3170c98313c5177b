/*
 * Exposes the payment-administration endpoints for customer transfers, all guarded by the same
 * full-access permission check. One endpoint lists customer instalments matching a request filter.
 * Another turns chosen instalments into transfers and sends back those it could not process. Two
 * more build the transfer settings and their combo lists, one from a given contract and one from a
 * default contract. Every action resolves its services from the injected provider at call time and
 * turns any exception into a 409 Conflict carrying the exception message.
 */
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes.Filtros;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.AdministracoesPagamento;
using TortaRia.Web.API.ViewModels.Auxiliares;


namespace TortaRia.Web.API.Controllers.Pagamentos.Administracoes;


[Route("api/[controller]")]
[ApiController]
[Authorize]
public partial class AdministracaoPagamentoController : AppController
{
    /// <summary>
    /// Service provider kept from construction; every dependency, filter objects included, is
    /// resolved from it inside the action that needs it rather than injected.
    /// </summary>
    private readonly IServiceProvider _service;
    /// <summary>
    /// Reassigned at the start of each action before the permission check, so it holds only the
    /// instance resolved for the current request.
    /// </summary>
    private IPermissao _permissao;
    private bool _exibirSomenteTituloFilialUsuario;
    private  DetalheDaEmpresa _detalhesDaEmpresa;


    /// <summary>
    /// Composite format string with a single {0} placeholder for the forecasts being listed.
    /// </summary>
    private readonly string _mensagemPrevisoesNaoPermitidasEnvio =
        "As previsões [{0}] seleciondas não permitidas para o envio do comprovante";

    private readonly string _mensagemPrevisoesNaoPermitidasImprimir =
        "As previsões [{0}] seleciondas não permitidas para imprimir o comprovante";


    /// <summary>
    /// Only stores the provider, so a missing service registration surfaces inside an action's try
    /// block and is returned as a 409 rather than failing construction.
    /// </summary>
    public AdministracaoPagamentoController(IServiceProvider service)
    {
        _service = service;
    }

    [Route("gerarTransferenciaParaClientes")]
    [HttpPost]
    public IActionResult GerarTransferenciaParaClientes([FromBody] AdministracaoPagamentoTansferenciaParaClienteDto pagamentoTansferenciaParaClienteDto)
    {
        try
        {
            // The permission check runs before any other service is resolved; an exception from it
            // reaches the catch below and becomes a 409 with its message.
            _permissao = _service.GetRequiredService<IPermissao>();
            _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddTransCliente,
                TipoDePermissaoEnum.Completa);

            var servicoDeTransferencia = _service.GetRequiredService<IServicoDeTransferenciaParaCliente>();
            var servicoDeParcelasCliente = _service.GetRequiredService<IServicoDeParcelasCliente>();
            var todosAsFinalidadesTedDocs = _service.GetRequiredService<ITodasAsFinalidadesDeTedOuDoc>();
            var parametrosDaTrasnferencia = pagamentoTansferenciaParaClienteDto.ParametrosTransferenciaParaCliente;
            var servicoDeContrato = _service.GetService<IServicoDoContrato>();
            // When no contract matches the code, an empty contract object is used so that reading
            // Contrato.CodigoDoBanco below does not hit a null reference.
            parametrosDaTrasnferencia.Contrato =
                servicoDeContrato.ObterPor(parametrosDaTrasnferencia.ContratoCodigo, true) ?? new ContratoBancarioDePagamento();

            servicoDeParcelasCliente.PreencherCombos(pagamentoTansferenciaParaClienteDto.Parcelas, true);
            // The purpose object is looked up again only when its code differs from the code
            // field; for example a null object with code "X" compares null != "X" and triggers the
            // lookup, while matching codes keep the object sent by the client.
            if (parametrosDaTrasnferencia.FinalidadeDocOuTed?.Codigo !=
                parametrosDaTrasnferencia.CodigoFinalidadeDocOuTed)
                parametrosDaTrasnferencia.FinalidadeDocOuTed = todosAsFinalidadesTedDocs.ObterPor(
                    parametrosDaTrasnferencia.Contrato.CodigoDoBanco, parametrosDaTrasnferencia.CodigoFinalidadeDocOuTed);
            // Returns a pair: Item1 is handed to GerarTransferenciaParaClientes, Item2 gets its
            // combos filled and is returned to the caller.
            var parceslasAprocessadaseNaoProcessadas =
                servicoDeTransferencia.ObterTransferenciaParaClienteDe(pagamentoTansferenciaParaClienteDto.Parcelas,
                    parametrosDaTrasnferencia);
            var parceslasAprocessadas = parceslasAprocessadaseNaoProcessadas.Item1;
            servicoDeTransferencia.GerarTransferenciaParaClientes(parceslasAprocessadas);
            var parceslasNaoProcessadas = parceslasAprocessadaseNaoProcessadas.Item2;

            servicoDeTransferencia.PreencherCombos(parceslasNaoProcessadas);
            var previsoesSelecioandas = ObterPrevisoesSelecaoDe(parceslasNaoProcessadas);

            // success is true only when the list built from the unprocessed instalments is empty;
            // otherwise the client receives that list as data.
            return Ok(new
            {
                success = !previsoesSelecioandas.Any(),
                data = previsoesSelecioandas
            });
        }
        catch (Exception ex)
        {
            // Every exception type is mapped to the same 409 response, and only its message is
            // exposed.
            return Conflict(new { message = ex.Message });
        }
    }

    [Route("obterParcelasTransfernciaParaCliente")]
    [HttpPost]
    public IActionResult ObterParcelasTransfernciaParaCliente([FromBody] FiltroParcelasTransferenciaParaClienteDto filtroParcelasTransferenciaParaClienteDto)
    {
        try
        {
            _permissao = _service.GetRequiredService<IPermissao>();
            _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddTransCliente,
                TipoDePermissaoEnum.Completa);
            var servicoParametros = _service.GetRequiredService<ITodosOsParametros>();
            var servicoDeParcelasCliente = _service.GetRequiredService<IServicoDeParcelasCliente>();
            var parametro = servicoParametros.Obter();
            // The global parameters are read first because the filter builder uses them to decide
            // whether to exclude instalments with a payment block.
            var filtros = ConstruaAListaDeFiltrosTransferenciaCliente(filtroParcelasTransferenciaParaClienteDto,parametro);
            var parcelas = servicoDeParcelasCliente.ObterParcelasComSaldoPositivoParaCliente(filtros);
            // Combos are filled after the query, so each returned instalment carries its lookup
            // lists for the client.
            servicoDeParcelasCliente.PreencherCombos(parcelas, true);

            return Ok(new
            {
                data = parcelas
            });
        }
        catch (Exception ex)
        {
            return Conflict(new { message = ex.Message });
        }
    }

    /// <summary>
    /// Builds the instalment filter set from the request DTO, holding at most one filter per filter
    /// interface because every filter is obtained through ObterFiltroOuCriarNovo. Both date-range
    /// filters are always added with whatever dates arrive, null or default included. The other
    /// filters are conditional: a document number of 0 or an empty partner code adds nothing.
    /// </summary>
    private IFiltroParcelaCliente[] ConstruaAListaDeFiltrosTransferenciaCliente(FiltroParcelasTransferenciaParaClienteDto filtroParcelasTransferenciaParaClienteDto,Parametro parametro)
    {
         var filtros = new List<IFiltroParcelaCliente>();
        var filtro = ObterFiltroOuCriarNovo<IFiltroParcelasClientePorDataLancamento>(filtros);
        filtro.DataDeInicio = filtroParcelasTransferenciaParaClienteDto.DataLancamentoDe;
        filtro.DataDeTermino = filtroParcelasTransferenciaParaClienteDto.DataLancamentoAte;
        var filtroDataVencimento = ObterFiltroOuCriarNovo<IFiltroParcelasClientePorDataVencimento>(filtros);
        filtroDataVencimento.DataDeInicio = filtroParcelasTransferenciaParaClienteDto.DataVencimentoDe;
        filtroDataVencimento.DataDeTermino = filtroParcelasTransferenciaParaClienteDto.DataVencimentoAte;
        var numeroDoDocumento = filtroParcelasTransferenciaParaClienteDto.NumeroDoDocumento;
        if (numeroDoDocumento != 0)
        {
            var filtroNumerodoDoc = ObterFiltroOuCriarNovo<IFiltroParcelasClientePorNumeroDoDocumento>(filtros);
            filtroNumerodoDoc.NumeroDoDocumento = numeroDoDocumento;
        }

        if (!string.IsNullOrEmpty(filtroParcelasTransferenciaParaClienteDto.CodigoParceiroDeNegocio))
        {
            var filtroCliente = ObterFiltroOuCriarNovo<IFiltroParcelasClientePorCodigoCliente>(filtros);
            filtroCliente.CodigoParceiro = filtroParcelasTransferenciaParaClienteDto.CodigoParceiroDeNegocio;
        }

        // Branch rule: a nonzero branch code restricts to that branch alone. With 0, the user's
        // branches with Codigo > 0 are used; for example branches {0, 3, 5} give the filter list
        // [3, 5], and a user with only branch 0 gets no branch filter at all.
        var codigoDaFilial = filtroParcelasTransferenciaParaClienteDto.CodigoDaFilial;
        if (codigoDaFilial != 0)
        {
            var filtroFilial = ObterFiltroOuCriarNovo<IFiltroParcelasClientePorFilial>(filtros);
            filtroFilial.CodigosDaFilial = new List<int>(){codigoDaFilial};
        }
        else
        {
            var filiais = ObterFilialUsuario().Where(c => c.Codigo > 0);
            if (filiais.Any())
            {
                var filtroFilial = ObterFiltroOuCriarNovo<IFiltroParcelasClientePorFilial>(filtros);
                filtroFilial.CodigosDaFilial = filiais.Select(x => x.Codigo).ToList();
            }
        }

        // The positive-balance filter is added only when results are not grouped by partner.
        if (!filtroParcelasTransferenciaParaClienteDto.AgrupaPorParceiro)
        {
            var filtroSaldoPositivo = ObterFiltroOuCriarNovo<IFiltroParcelasClientePorSaldoPositivo>(filtros);
            filtroSaldoPositivo.FiltrasSaldoPositivo = true;
        }

        // A null parameter object counts as false, so the payment-block filter is added only when
        // the setting is explicitly true. It is then configured with FiltrasBloqueioDePagamento =
        // false.
        if (parametro?.NaoListaDocumentoComBloqueioPagmento ?? false)
        {
            var filtroBloqueio = ObterFiltroOuCriarNovo<IFiltroParcelasClientePorBloqueioDePagamento>(filtros);
            filtroBloqueio.FiltrasBloqueioDePagamento = false;
        }
      
        return filtros.ToArray();
    }
    /// <summary>
    /// Returns the first filter in the collection that is a TT. Otherwise it resolves a new TT from
    /// the provider, appends it and returns it. Calling it twice with the same TT therefore
    /// configures the same instance. Because the match uses "is TT", an object implementing several
    /// filter interfaces would be reused for each of them.
    /// </summary>
    private TT  ObterFiltroOuCriarNovo<TT>(ICollection<IFiltroParcelaCliente> filtros) where TT : IFiltroParcelaCliente
    {
        var filtro = filtros.FirstOrDefault(c => c is TT);
        if (filtro != null) return (TT)filtro;
        var c = _service.GetRequiredService<TT>();
        filtros.Add(c);
        return c;

    }
    
    /// <summary>
    /// Recomputes the transfer settings and both combo lists for the contract code posted by the
    /// client and echoes the updated settings object back.
    /// </summary>
    [Route("atualizaParametroTransferenciaParaCliente")]
    [HttpPost]
    public IActionResult AtualizaParametroTransferenciaParaCliente([FromBody] ParametrosTransferenciaParaCliente parametrosTransferenciaParaCliente)
    {
        try
        {
            _permissao = _service.GetRequiredService<IPermissao>();
            _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddTransCliente,
                TipoDePermissaoEnum.Completa);
            var finalidadesDeTed = _service.GetRequiredService<ITodasAsFinalidadesDeTedOuDoc>();
            var todosOsParametros = _service.GetRequiredService<ITodosOsParametros>();
            var servicoDoContrato = _service.GetService<IServicoDoContrato>();
            // ObterPorCodigo may yield null; the null-conditional accesses below then pass a null
            // bank code to the purpose lookup and make PixImplementado false.
            var contratoBancarios = servicoDoContrato.ObterPorCodigo(parametrosTransferenciaParaCliente.ContratoCodigo);
     
            
            var parametro = todosOsParametros.Obter();
            var finalidadesDocOuTed = finalidadesDeTed.ObterPor(contratoBancarios?.CodigoDoBanco);
            
            // Called with an empty instalment list; the out value becomes the selected form item
            // stored on the settings at the next step.
            var itensDeFormulario =
                ObterItensDeFormulario(parametro,new List<MeldeVel.Dominio.Pagamentos.Parcelas.Parcela>(),contratoBancarios, out var itemDeFormulario);

            var itensDeFormularioDto = itensDeFormulario.Select
                (i => new DadosParaCombo()
                {
                    Codigo = i.Codigo.ToString(),
                    Descricao = i.Descricao
                }).ToList();
            parametrosTransferenciaParaCliente.ItemDeFormulario = itemDeFormulario;

            var finalidadesDocOuTedDto = finalidadesDocOuTed.Select
                (f => new DadosParaCombo()
                {
                    Codigo = f.Codigo.ToString(),
                    Descricao = f.Descricao
                }).ToList();
            // When the bank has no purposes, a single placeholder entry with an empty code is
            // placed at the head of the combo so the client still has an option to show.
            if (!finalidadesDocOuTed.Any()) finalidadesDocOuTedDto.Insert(0, new DadosParaCombo(){Codigo = string.Empty, Descricao = "Não há finalidade cadastrada para o banco"});
            // The first purpose, or null, becomes the selection, and its code fills
            // CodigoFinalidadeDocOuTed; with no purposes that code is null, not an empty string.
            parametrosTransferenciaParaCliente.FinalidadeDocOuTed = finalidadesDocOuTed != null
                ? finalidadesDocOuTed.FirstOrDefault()
                : null;
            parametrosTransferenciaParaCliente.CodigoFinalidadeDocOuTed = finalidadesDocOuTed?.FirstOrDefault()?.Codigo ?? null;
            return Ok(new
            {
                ParametrosTransferencia = parametrosTransferenciaParaCliente,
                Combo = new
                {
                    FinalidadesDocouTed = finalidadesDocOuTedDto,
                    ItensDeFormulario = itensDeFormularioDto
                },
                Contrato = new
                {
                    PixImplementado = contratoBancarios?.LayoutDaRemessa != null &&
                                      contratoBancarios.LayoutDaRemessa.PixImplementado
                }
            });
            

        }
        catch (Exception ex)
        {
            return Conflict(new { message = ex.Message });
        }
    }
   

    /// <summary>
    /// Builds default transfer settings for a new screen by picking a contract, then deriving form
    /// items and DOC/TED purposes from it. No request body is read.
    /// </summary>
    [Route("obterAuxiliaresParametroTransferenciaCliente")]
    [HttpPost]
    public IActionResult ObterAuxiliaresParametroTransferenciaCliente()
    {
        try
        {
            _permissao = _service.GetRequiredService<IPermissao>();
            _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddTransCliente,
                TipoDePermissaoEnum.Completa);
            var servicoDoContrato = _service.GetRequiredService<IServicoDoContrato>();
            var todosOsParametros = _service.GetRequiredService<ITodosOsParametros>();
            var finalidadesDeTed = _service.GetRequiredService<ITodasAsFinalidadesDeTedOuDoc>();
            var parametro = todosOsParametros.Obter();
            var filiais = ObterFilialUsuario();
            
            ContratoBancarioDePagamento contratoBancarios;
            // The flag is read only after ObterFilialUsuario has run, so any value that call
            // leaves in the flag decides the branch.
            if (_exibirSomenteTituloFilialUsuario)
            {
                var filtroPesquisaContrato = new FiltroContratoDePagamento()
                    {CodigosFilial = filiais.Select(x => x.Codigo).ToList()};
                
                var contratos = servicoDoContrato.ObterPor(filtroPesquisaContrato);
                // OrderByDescending on the ContratoPadrao boolean puts true before false, so a
                // contract flagged as default among the user's branches is preferred; otherwise
                // the first contract returned is taken, or null if none exist.
                contratos = contratos.OrderByDescending(x => x.ContratoPadrao).ToList();
                contratoBancarios = contratos.FirstOrDefault();
            }
           else
            {
                contratoBancarios = servicoDoContrato.ObterPadrao();
            }
            // The chosen contract is loaded again by its code, the same lookup
            // AtualizaParametroTransferenciaParaCliente uses, before its bank code and layout are
            // read.
            if (contratoBancarios != null)
                contratoBancarios = servicoDoContrato.ObterPorCodigo(contratoBancarios.Codigo);

            var itensDeFormulario = ObterItensDeFormulario(parametro,new List<MeldeVel.Dominio.Pagamentos.Parcelas.Parcela>(),contratoBancarios,out int itemDeFormulario);
            var itensDeFormularioDto = itensDeFormulario.Select
                (i => new DadosParaCombo()
                {
                    Codigo = i.Codigo.ToString(),
                    Descricao = i.Descricao
                }).ToList();

            var finalidadeDocOuTed = finalidadesDeTed.ObterPor(contratoBancarios?.CodigoDoBanco);
            var primeiroDocumentoOuTed = finalidadeDocOuTed.FirstOrDefault();
            // Default values: contract code 0 when no contract was found, both payment flags false
            // when the parameter object is null, today's date, and the first purpose with an
            // empty-string code when there is none.
            var parametroTransferenciaClientePadrao = new ParametrosTransferenciaParaCliente()
            {
                ContratoCodigo = contratoBancarios?.Codigo ?? 0,
                PagarNoContratoPadraoDaFilial = parametro != null && parametro.PagarContratoPadraoFilial,
                PagarNaDataDeVencimentoDaParcela = parametro != null && parametro.PagarDataVencimentoParcela,
                DataDaTransferencia = DateTime.Today,
                ItemDeFormulario = itemDeFormulario,
                CodigoFinalidadeDocOuTed = primeiroDocumentoOuTed?.Codigo ?? string.Empty,
                FinalidadeDocOuTed = primeiroDocumentoOuTed
            };
            var finalidadeCodigoDocOuTed = finalidadeDocOuTed.Select
                (f => new DadosParaCombo()
                {
                    Codigo = f.Codigo.ToString(),
                    Descricao = f.Descricao
                }).ToList();
            // Same placeholder rule as the update endpoint: an empty-code entry only when the bank
            // has no purposes.
            if (!finalidadeDocOuTed.Any()) finalidadeCodigoDocOuTed.Insert(0, new DadosParaCombo(){Codigo = string.Empty, Descricao = "Não há finalidade cadastrada para o banco"});
            return Ok(new
            {
                Parametros = parametroTransferenciaClientePadrao,
                Contrato = new
                {
                    DescricaoDaContaPadrao = contratoBancarios?.DescricaoComContaEBanco ?? "",
                    PagamentoInstantaneoDesabilitado = contratoBancarios?.LayoutDaRemessa != null && contratoBancarios.LayoutDaRemessa.PixImplementado,
                    exibirItensDeFormulario = parametro?.DefinirItemDeFormulario ?? false,
                },
                Combo = new
                {
                    FinalidadesDocouTed = finalidadeCodigoDocOuTed,
                    ItensDeFormulario = itensDeFormularioDto,
                },
            });
        }
        catch (Exception ex)
        {
            return Conflict(new { message = ex.Message });
        }
    }

}
