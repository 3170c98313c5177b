/*
 * Exposes a JSON API over bank statement processing: listing statements, returning their lines,
 * importing them, changing their state in batches, editing lines and supplying dropdown data. Each
 * action resolves what it needs from the injected IServiceProvider at call time, calls the domain
 * service and wraps the result in a 200 response. Every action also catches any exception and
 * turns it into a 409 Conflict whose body carries only the exception message. All actions except
 * ObterDadosAuxiliares start with the same read-permission call through _permissao. The import
 * actions depend on ObterExtratoConfiguracao to reject a missing configuration id before any other
 * work is done.
 */
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.Auxiliares;
using TortaRia.Web.API.ViewModels.ConciliacaoBancaria.Processamento;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ConciliacaoBancaria.Enums;
using MeldeVel.Dominio.ConciliacaoBancaria.ExtratosOnline;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Tipos.Extensoes;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace TortaRia.Web.API.Controllers.ConciliacaoBancaria.Processamento;

[Route("api/[controller]")]
[ApiController]
[Authorize]
public class ProcessamentoDeExtratoController(IServiceProvider service) : AppController
{
    /// <summary>
    /// Stores the container given to the primary constructor; each action resolves its services
    /// from it on every call instead of taking them as constructor parameters.
    /// </summary>
    private readonly IServiceProvider _service = service;
    /// <summary>
    /// Set again at the start of each action that checks permissions. Because the call on it is
    /// null-conditional, the permission call is skipped when no IPermissao is registered.
    /// </summary>
    private IPermissao? _permissao;

    /// <summary>
    /// Returns the statements that match the filter, split into three lists by status, together
    /// with three permission flags read from the statement configuration.
    /// </summary>
    [Route("obterPorFiltro")]
    [HttpPost]
    public IActionResult ObterPorFiltro([FromBody] FiltraExtratoProcessamento filtro)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.ConciliacaoBancariaExtrato, TipoDePermissaoEnum.SomenteLeitura);

            IServicoDeProcessamentoDeExtrato? servicoDeExtrato = _service.GetService<IServicoDeProcessamentoDeExtrato>();

            // This is set on the incoming filter before the query, so the flag is forced on
            // whatever the client sent.
            filtro.PreencherCombos = true;
            List<ExtratoProcessamento>? extratos = servicoDeExtrato.ObterPor(filtro);
            // A null result from the service becomes an empty list, so the three Where calls below
            // always run on a list and yield empty lists.
            if (extratos == null) extratos = [];

            // Each status list is sorted by Id in descending order, so the highest Id comes first.
            // Statements whose StatusEnum is not Aberto, Processado or Cancelado match none of the
            // three filters and are left out of the response.
            List<ExtratoProcessamento>? extratosGridDisponivel = extratos.Where(d => d.StatusEnum == ExtratoProcessamentoStatusEnum.Aberto).OrderByDescending(p => p.Id).ToList();
            List<ExtratoProcessamento>? extratosGridProcessados = extratos.Where(d => d.StatusEnum == ExtratoProcessamentoStatusEnum.Processado).OrderByDescending(p => p.Id).ToList();
            List<ExtratoProcessamento>? extratsoGridCancelados = extratos.Where(d => d.StatusEnum == ExtratoProcessamentoStatusEnum.Cancelado).OrderByDescending(p => p.Id).ToList();
            // The import flag stays false here, so a ConfiguracaoExtratoId of 0 does not throw. It
            // falls through to the lookup, and if nothing is found a default ExtratoConfiguracao
            // is used, so the three flags carry that object's default values.
            var configuracaoExtrato = ObterExtratoConfiguracao(filtro.ConfiguracaoExtratoId);

            // The anonymous object's property names become the JSON field names the client reads,
            // so renaming any of them changes the response.
            return Ok(
                new
                {
                    disponivel = extratosGridDisponivel,
                    processado = extratosGridProcessados,
                    cancelado = extratsoGridCancelados,
                    permitirAlteracaoNoProcessamento = configuracaoExtrato.PermitirAlteracaoNoProcessamento,
                    permitirAlterarOperacaoNoProcessamento = configuracaoExtrato.PermitirAlterarOperacaoNoProcessamento,
                    alterProjetoEDimensoesProcessamento = configuracaoExtrato.AlterProjetoEDimensoesProcessamento
                });
        }
        catch (Exception e)
        {
            return Conflict(new { message = e.Message });
        }
    }

    [Route("obterLinhas")]
    [HttpPost]
    public IActionResult ObterLinhas([FromBody] ExtratoProcessamentoDto extratoProcessamento)
    {
        IServicoDeProcessamentoDeExtrato? servico;
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.ConciliacaoBancariaExtrato, TipoDePermissaoEnum.SomenteLeitura);

            servico = _service.GetService<IServicoDeProcessamentoDeExtrato>();

            // Passes a one-element collection holding only the requested statement Id, with true
            // as the second argument. The lines are returned in ascending Id order under the Core
            // property.
            var linhas = servico.ObterLinhasPor([extratoProcessamento.Id], true).OrderBy(x => x.Id);
            return Ok(new { Core = linhas });
        }
        catch (Exception e)
        {
            return Conflict(new { message = e.Message });
        }
    }

    /// <summary>
    /// Imports a statement whose file content arrives in the request body. The content is written
    /// to a temporary file, that file's path is handed to the domain import, and the file is then
    /// removed.
    /// </summary>
    [Route("importar")]
    [HttpPost]
    public IActionResult Importar([FromBody] ExtratoProcessamentoDto extratoProcessamentoDto)
    {
        // Declared outside the try so the finally block can see it. It stays string.Empty if a
        // failure happens before EscreverArquivo returns.
        var nomeNovoArquivo = string.Empty;
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.ConciliacaoBancariaExtrato, TipoDePermissaoEnum.SomenteLeitura);

            // Runs before any file checks with the import flag set. A request with
            // ConfiguracaoExtratoId 0 is therefore rejected with the bank-selection message even
            // when no file was sent.
            ExtratoConfiguracao configExtrato = ObterExtratoConfiguracao(extratoProcessamentoDto.ConfiguracaoExtratoId, true);

            // Path.GetFileName keeps only the last path segment. For example, "pasta/extrato.txt"
            // becomes "extrato.txt", so any directory part from the client is dropped before the
            // temporary path is built.
            var nomeArquivo = Path.GetFileName(extratoProcessamentoDto.NomeArquivo);

            // Rejects an empty name, the "." and ".." segments, and empty file content. All of
            // these are reported with the same "no file selected" message.
            if (String.IsNullOrEmpty(nomeArquivo) || nomeArquivo == "." || nomeArquivo == ".." || string.IsNullOrEmpty(extratoProcessamentoDto.ConteudoArquivo))
                throw new Exception("Nenhum arquivo selecionado para importar");

            IServicoDeProcessamentoDeExtrato? servicoDeExtrato = _service.GetService<IServicoDeProcessamentoDeExtrato>();

            IServicoDeInfraArquivo? servicoDeInfraArquivo = _service.GetService<IServicoDeInfraArquivo>();

            // The bare file name is combined with the temporary location given by the
            // infrastructure file service.
            var nomeArquivoComCaminho = servicoDeInfraArquivo.CombinarComCaminhoTemporario(nomeArquivo);
            // The name that EscreverArquivo returns, not the requested one, is what gets imported
            // and later removed.
            nomeNovoArquivo = servicoDeInfraArquivo.EscreverArquivo(nomeArquivoComCaminho, extratoProcessamentoDto.ConteudoArquivo);

            servicoDeExtrato.Importar(configExtrato, nomeNovoArquivo);

            servicoDeInfraArquivo.Remover(nomeNovoArquivo);

            return Ok(new { message = $"Extrato importado com sucesso!" });
        }
        catch (Exception e)
        {
            return Conflict(new { message = e.Message });
        }
        finally
        {
            // Runs on both success and failure, so a failed import still asks the file service to
            // remove whatever name nomeNovoArquivo holds at that point.
            RemoverArquivo(nomeNovoArquivo);
        }
    }

    [Route("importarTodosExtratosBancarios")]
    [HttpPost]
    public IActionResult ImportarTodosExtratosBancarios([FromBody] ExtratoProcessamentoDto extratoProcessamentoDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.ConciliacaoBancariaExtrato, TipoDePermissaoEnum.SomenteLeitura);

            IServicoDeProcessamentoDeExtrato? servicoDeExtrato = _service.GetService<IServicoDeProcessamentoDeExtrato>();
            ExtratoConfiguracao configExtrato = ObterExtratoConfiguracao(extratoProcessamentoDto.ConfiguracaoExtratoId, true);

            // Needs a configuration id greater than zero, which is enforced above. All the import
            // work for that configuration is then delegated to ImportacaoAutomatica.
            servicoDeExtrato.ImportacaoAutomatica(configExtrato);

            return Ok(new { message = $"Extratos importados com sucesso!" });
        }
        catch (Exception e)
        {
            return Conflict(new { message = e.Message });
        }
    }

    /// <summary>
    /// Imports through the API-based import sources. Only the sources whose BancoCodigo equals the
    /// bank code of the selected configuration are used, each given the date range from the
    /// request.
    /// </summary>
    [Route("importarWebService")]
    [HttpPost]
    public IActionResult ImportarWebService([FromBody] ExtratoProcessamentoDto extratoProcessamentoDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.ConciliacaoBancariaExtrato, TipoDePermissaoEnum.SomenteLeitura);

            // MontaLista is called on the factory before its OrigemDeImportacaoDeExtratoApi values
            // are read further down. If no factory is registered, the source list passed on
            // becomes null.
            IFabricaDeOrigemDeImportacaoDeExtratoApi? repositorio = _service.GetService<IFabricaDeOrigemDeImportacaoDeExtratoApi>();
            if (repositorio != null)
                repositorio.MontaLista();

            IServicoDeProcessamentoDeExtrato? servicoDeExtrato = _service.GetService<IServicoDeProcessamentoDeExtrato>();

            // The null-conditional chain yields 0 when the DTO or its OrigemDeImportacao is null.
            // ObterExtratoConfiguracao then throws the bank-selection message, which comes back as
            // a 409.
            ExtratoConfiguracao extratoConfiguracao = ObterExtratoConfiguracao((extratoProcessamentoDto?.OrigemDeImportacao?.ExtratoConfiguracao.Id).GetValueOrDefault(), true);

            // For each source whose bank code matches, the lambda assigns the request's initial
            // and final operation dates and returns that same source, so the resulting list
            // carries the requested period.
            List<OrigemDeImportacaoDeExtratoApi>? origemDeImportacao = repositorio != null ? 
                repositorio.OrigemDeImportacaoDeExtratoApi.Values
                .Where(o => o.BancoCodigo == extratoConfiguracao.BancoCodigo)
                .Select(o => { o.DataDeOperacaoInicial = extratoProcessamentoDto.OrigemDeImportacao.DataDeOperacaoInicial;
                               o.DataDeOperacaoFinal = extratoProcessamentoDto.OrigemDeImportacao.DataDeOperacaoFinal;
                                    return o; })
                .ToList() : null;

            if (servicoDeExtrato != null)
                servicoDeExtrato.Importar(null!, null!, origemDeImportacao!);

            return Ok(new { message = $"Extratos importados com sucesso!" });
        }
        catch (Exception e)
        {
            return Conflict(new { message = e.Message });
        }
    }

    /// <summary>
    /// Returns every import source known to the factory after MontaLista has run. The body is null
    /// when no factory is registered.
    /// </summary>
    [Route("obterOrigemImportacao")]
    [HttpGet]
    public IActionResult ObterOrigemImportacao()
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.ConciliacaoBancariaExtrato, TipoDePermissaoEnum.SomenteLeitura);

            IFabricaDeOrigemDeImportacaoDeExtratoApi? repositorio = _service.GetService<IFabricaDeOrigemDeImportacaoDeExtratoApi>();
            if (repositorio != null)
                repositorio.MontaLista();

            List<OrigemDeImportacaoDeExtratoApi>? lista = repositorio != null ? repositorio.OrigemDeImportacaoDeExtratoApi.Values.ToList() : null;

            return Ok(lista);
        }
        catch (Exception e)
        {
            return Conflict(new { message = e.Message });
        }
    }

    /// <summary>
    /// Resolves the statement configuration for an id. When ehImportacao is true, an id of 0 or
    /// less throws before any lookup. Otherwise, a missing service or a null lookup result is
    /// replaced by a new ExtratoConfiguracao, so callers never receive null.
    /// </summary>
    private ExtratoConfiguracao ObterExtratoConfiguracao(int configuracaoId = 0, bool ehImportacao = false)
    {
        if (configuracaoId <= 0 && ehImportacao) throw new Exception("Nenhum banco selecionado no processo de importação");

        var servico = _service.GetService<IServicoDeExtratoConfiguracao>();
        var extratoConfiguracao = servico != null ? servico.ObterPor(configuracaoId) : null;

        return extratoConfiguracao ?? new ExtratoConfiguracao();
    }

    /// <summary>
    /// Resolves the file service again on each call and passes it the given name, which may be
    /// string.Empty when called from Importar's finally block.
    /// </summary>
    private void RemoverArquivo(string nomeNovoArquivo)
    {
        IServicoDeInfraArquivo? servicoDeInfraArquivo = _service.GetService<IServicoDeInfraArquivo>();

        servicoDeInfraArquivo.Remover(nomeNovoArquivo);
    }

    [Route("remover")]
    [HttpPost]
    public IActionResult Remover([FromBody] ExtratoProcessamentoDto extratoProcessamentoDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.ConciliacaoBancariaExtrato, TipoDePermissaoEnum.SomenteLeitura);

            // Remover, Processar, Cancelar, Reconciliar, DesfazerReconciliar and
            // AtualizarReconciliar share this shape: an empty selection throws a message naming
            // the operation, and the whole selected list is passed to one service call. A null
            // list also ends in the catch and a 409.
            if (!extratoProcessamentoDto.ExtratosProcessamento.Any())
                throw new Exception("Nenhum extrato selecionado para remover");

            IServicoDeProcessamentoDeExtrato? servicoDeExtrato = _service.GetService<IServicoDeProcessamentoDeExtrato>();

            // The second argument is passed as null; only the selected statements drive the
            // removal.
            servicoDeExtrato.Remover(extratoProcessamentoDto.ExtratosProcessamento, null);

            return Ok(new { message = $"Extrato(s) removido(s) com sucesso!" });
        }
        catch (Exception e)
        {
            return Conflict(new { message = e.Message });
        }
    }

    [Route("processar")]
    [HttpPost]
    public IActionResult Processar([FromBody] ExtratoProcessamentoDto extratoProcessamentoDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.ConciliacaoBancariaExtrato, TipoDePermissaoEnum.SomenteLeitura);

            if (!extratoProcessamentoDto.ExtratosProcessamento.Any())
                throw new Exception("Nenhum extrato selecionado para processar");

            IServicoDeProcessamentoDeExtrato? servicoDeExtrato = _service.GetService<IServicoDeProcessamentoDeExtrato>();

            // All selected statements go to the service in a single call, so any error the service
            // raises comes back as a 409 for the whole batch.
            servicoDeExtrato.Processar(extratoProcessamentoDto.ExtratosProcessamento);

            return Ok(new { message = $"Extrato(s) processado(s) com sucesso!" });
        }
        catch (Exception e)
        {
            return Conflict(new { message = e.Message });
        }
    }

    [Route("cancelar")]
    [HttpPost]
    public IActionResult Cancelar([FromBody] ExtratoProcessamentoDto extratoProcessamentoDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.ConciliacaoBancariaExtrato, TipoDePermissaoEnum.SomenteLeitura);

            if (!extratoProcessamentoDto.ExtratosProcessamento.Any())
                throw new Exception("Nenhum extrato selecionado para cancelar");

            IServicoDeProcessamentoDeExtrato? servicoDeExtrato = _service.GetService<IServicoDeProcessamentoDeExtrato>();

            // Same batch flow as processing, with the selected statements handed to Cancelar.
            servicoDeExtrato.Cancelar(extratoProcessamentoDto.ExtratosProcessamento);

            return Ok(new { message = $"Extrato(s) cancelado(s) com sucesso!" });
        }
        catch (Exception e)
        {
            return Conflict(new { message = e.Message });
        }
    }

    [Route("reconciliar")]
    [HttpPost]
    public IActionResult Reconciliar([FromBody] ExtratoProcessamentoDto extratoProcessamentoDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.ConciliacaoBancariaExtrato, TipoDePermissaoEnum.SomenteLeitura);

            if (!extratoProcessamentoDto.ExtratosProcessamento.Any())
                throw new Exception("Nenhum extrato selecionado para reconciliar");

            IServicoDeProcessamentoDeExtrato? servicoDeExtrato = _service.GetService<IServicoDeProcessamentoDeExtrato>();

            // Same batch flow, with the selected statements handed to Reconciliar.
            servicoDeExtrato.Reconciliar(extratoProcessamentoDto.ExtratosProcessamento);

            return Ok(new { message = $"Extrato(s) reconciliado(s) com sucesso!" });
        }
        catch (Exception e)
        {
            return Conflict(new { message = e.Message });
        }
    }

    [Route("desfazerReconciliacao")]
    [HttpPost]
    public IActionResult DesfazerReconciliar([FromBody] ExtratoProcessamentoDto extratoProcessamentoDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.ConciliacaoBancariaExtrato, TipoDePermissaoEnum.SomenteLeitura);

            if (!extratoProcessamentoDto.ExtratosProcessamento.Any())
                throw new Exception("Nenhum extrato selecionado para desfazer reconciliação");

            IServicoDeProcessamentoDeExtrato? servicoDeExtrato = _service.GetService<IServicoDeProcessamentoDeExtrato>();

            // Same batch flow, with the selected statements handed to DesfazerReconciliacao.
            servicoDeExtrato.DesfazerReconciliacao(extratoProcessamentoDto.ExtratosProcessamento);

            return Ok(new { message = $"Reconciliação do(s) extrato(s) desfeita com sucesso!" });
        }
        catch (Exception e)
        {
            return Conflict(new { message = e.Message });
        }
    }

    [Route("atualizarReconciliacao")]
    [HttpPost]
    public IActionResult AtualizarReconciliar([FromBody] ExtratoProcessamentoDto extratoProcessamentoDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.ConciliacaoBancariaExtrato, TipoDePermissaoEnum.SomenteLeitura);

            if (!extratoProcessamentoDto.ExtratosProcessamento.Any())
                throw new Exception("Nenhum extrato selecionado para atualizar reconciliação");

            IServicoDeProcessamentoDeExtrato? servicoDeExtrato = _service.GetService<IServicoDeProcessamentoDeExtrato>();

            // Same batch flow, with the selected statements handed to AtualizarReconciliacoes.
            servicoDeExtrato.AtualizarReconciliacoes(extratoProcessamentoDto.ExtratosProcessamento);

            return Ok(new { message = $"Extrato(s) Atualizado(s) com sucesso!" });
        }
        catch (Exception e)
        {
            return Conflict(new { message = e.Message });
        }
    }

    [Route("atualizarLinha")]
    [HttpPost]
    public IActionResult AtualizarLinha([FromBody] ExtratoProcessamentoLinhasDto extratoProcessamentolinhasDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.ConciliacaoBancariaExtrato, TipoDePermissaoEnum.SomenteLeitura);

            // linhas refers to the same list the DTO holds, so the edits made in the loop below
            // are what Salvar receives and what is returned under Core.
            var linhas = extratoProcessamentolinhasDto.ExtratosProcessamentoLinhas;

            if (!linhas.Any())
                throw new Exception("Nenhuma linha selecionada para atualizar");

            // The launch-type and operation-type descriptions from the DTO apply to every selected
            // line. Bank fields are trimmed down to the part before the first hyphen.
            linhas.ForEach(l =>
            {
                var descricaoTipoLancamento = extratoProcessamentolinhasDto.TipoLancamentoDescricao;
                // The code is the text before the first hyphen, converted to int. For example,
                // "12-Something" yields 12, which is assigned only when it differs from the line's
                // current TipoDeLancamento. An empty description leaves the line unchanged.
                if (!String.IsNullOrEmpty(descricaoTipoLancamento) && descricaoTipoLancamento.Split('-')[0].To<int>() != l.TipoDeLancamento)
                    l.TipoDeLancamento = descricaoTipoLancamento.Split('-')[0].To<int>();

                var descricaoTipoOperacao = extratoProcessamentolinhasDto.TipoOperacaoDescricao;
                if (!String.IsNullOrEmpty(descricaoTipoOperacao) && descricaoTipoOperacao.Split('-')[0].To<int>() != l.TipoDeOperacao)
                    l.TipoDeOperacao = descricaoTipoOperacao.Split('-')[0].To<int>();

                // For example, "001 - Name" splits into "001 " and " Name", and trimming the first
                // part stores "001". A value with no hyphen is only trimmed.
                if (!String.IsNullOrEmpty(l.Banco))
                    l.Banco = l.Banco.Split('-')[0].Trim();

                if (!String.IsNullOrEmpty(l.BancoOrigem))
                    l.BancoOrigem = l.BancoOrigem.Split('-')[0].Trim();
            });

            IServicoDeProcessamentoDeExtrato? servicoDeExtrato = _service.GetService<IServicoDeProcessamentoDeExtrato>();
            // Saves the same list that was edited in place above, then returns the edited lines so
            // the client can show the stored values.
            servicoDeExtrato.Salvar(extratoProcessamentolinhasDto.ExtratosProcessamentoLinhas);

            return Ok(new { Sucess = $"Linha atualizada com sucesso", Core = linhas });

        }
        catch (Exception e)
        {
            return Conflict(new { message = e.Message });
        }
    }

    /// <summary>
    /// Returns the combo data built by ObterDadosAuxiliaresFiltro under Core. This action makes no
    /// permission call.
    /// </summary>
    [Route("obterDadosAuxiliares")]
    [HttpGet]
    public IActionResult ObterDadosAuxiliares()
    {
        try
        {
            var dados = ObterDadosAuxiliaresFiltro();
            return Ok(new { Core = dados });
        }
        catch (Exception e)
        {
            return Conflict(new { message = e.Message });
        }
    }

    /// <summary>
    /// Builds the dropdown data for the processing screen: the launch types and operation types
    /// from enumerators, and the cost centers for five dimensions, each paired with that
    /// dimension's own record.
    /// </summary>
    private ProcessamentoDeExtratoFiltroDto ObterDadosAuxiliaresFiltro()
    {
        // GetRequiredService throws if the enumerator service is missing. The exception reaches
        // ObterDadosAuxiliares and becomes a 409.
        ITodosOsEnumeradores? todosOsEnumeradores = _service.GetRequiredService<ITodosOsEnumeradores>();

        // The enumerator entries' ID and Description are mapped below into combo Codigo and
        // Descricao. The ID is converted to int and then to string.
        var lstTipoLancamento = todosOsEnumeradores.ObterTodos<ExtratoTipoLancamentoEnum>().ToList();
        var lstTipoOperacao = todosOsEnumeradores.ObterTodos<ExtratoTipoOperacaoEnum>().ToList();

        IServicoDeSboCentroDeCusto? servicoDeCentroDeCustos = _service.GetService<IServicoDeSboCentroDeCusto>();
        // One query per dimension id exposed by the cost-center service. Each query returns
        // key/value pairs, which become the Codigo and Descricao of the combo items.
        var lstCentroDeCusto1 = servicoDeCentroDeCustos.ObterTodosCentroDeCustoPor(servicoDeCentroDeCustos.DimensaoId1).ToList();
        var lstCentroDeCusto2 = servicoDeCentroDeCustos.ObterTodosCentroDeCustoPor(servicoDeCentroDeCustos.DimensaoId2).ToList();
        var lstCentroDeCusto3 = servicoDeCentroDeCustos.ObterTodosCentroDeCustoPor(servicoDeCentroDeCustos.DimensaoId3).ToList();
        var lstCentroDeCusto4 = servicoDeCentroDeCustos.ObterTodosCentroDeCustoPor(servicoDeCentroDeCustos.DimensaoId4).ToList();
        var lstCentroDeCusto5 = servicoDeCentroDeCustos.ObterTodosCentroDeCustoPor(servicoDeCentroDeCustos.DimensaoId5).ToList();
        var todasDimensoes = servicoDeCentroDeCustos.ObterTodasDimensaoPor();

        // Each CentrosDeCustoN is the first dimension whose Codigo equals DimensaoIdN, or null
        // when none matches. The combo list for that dimension is filled either way.
        var filtro = new ProcessamentoDeExtratoFiltroDto()
        {
            TipoLancamento = lstTipoLancamento.Select(x => new DadosParaCombo { Codigo = x.ID.To<int>().ToString(), Descricao = x.Description }).ToList(),
            TipoOperacoes = lstTipoOperacao.Select(x => new DadosParaCombo { Codigo = x.ID.To<int>().ToString(), Descricao = x.Description }).ToList(),
            CentrosDeCusto1ParaCombo = lstCentroDeCusto1.Select(x => new DadosParaCombo { Codigo = x.Key, Descricao = x.Value }).ToList(),
            CentrosDeCusto1 = todasDimensoes.FirstOrDefault(c => c.Codigo == servicoDeCentroDeCustos.DimensaoId1),
            CentrosDeCusto2ParaCombo = lstCentroDeCusto2.Select(x => new DadosParaCombo { Codigo = x.Key, Descricao = x.Value }).ToList(),
            CentrosDeCusto2 = todasDimensoes.FirstOrDefault(c => c.Codigo == servicoDeCentroDeCustos.DimensaoId2),
            CentrosDeCusto3ParaCombo = lstCentroDeCusto3.Select(x => new DadosParaCombo { Codigo = x.Key, Descricao = x.Value }).ToList(),
            CentrosDeCusto3 = todasDimensoes.FirstOrDefault(c => c.Codigo == servicoDeCentroDeCustos.DimensaoId3),
            CentrosDeCusto4ParaCombo = lstCentroDeCusto4.Select(x => new DadosParaCombo { Codigo = x.Key, Descricao = x.Value }).ToList(),
            CentrosDeCusto4 = todasDimensoes.FirstOrDefault(c => c.Codigo == servicoDeCentroDeCustos.DimensaoId4),
            CentrosDeCusto5ParaCombo = lstCentroDeCusto5.Select(x => new DadosParaCombo { Codigo = x.Key, Descricao = x.Value }).ToList(),
            CentrosDeCusto5 = todasDimensoes.FirstOrDefault(c => c.Codigo == servicoDeCentroDeCustos.DimensaoId5),
        };

        return filtro;
    }
}
