/*
 * Exposes authorized HTTP endpoints for reading, saving and importing bank return-file
 * configuration records (RetornoBancoConfiguracao) keyed by a bank id. Each action resolves its
 * services from the injected IServiceProvider on demand and checks a permission before doing any
 * work. Exceptions raised anywhere in an action are turned into a 409 Conflict carrying only the
 * exception message. ObterDadosAuxiliares combines the combo-box lookup data from
 * ObterDadosAuxiliaresFiltro with the records of the first listed bank, so the client gets its
 * filters and an initial selection in one call.
 */
using TortaRia.Web.API.Models;
namespace TortaRia.Web.API.Controllers.CobrancasBancaria.RetornoConfiguracao
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using TortaRia.Web.API.ViewModels;
  using TortaRia.Web.API.ViewModels.Auxiliares;
  using TortaRia.Web.API.ViewModels.RetornoConfiguracao;
  using MeldeVel.Dominio.AutorizacoesDeUsuario;
  using MeldeVel.Dominio.Bancos;
  using MeldeVel.Dominio.Comum.Enumeradores;
  using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
  using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
  using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
  using MeldeVel.Dominio.CobrancaBancaria.Empresa;
  using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
  using MeldeVel.Infra.Arquivos.CobrancaBancaria;
  using MeldeVel.Infra.Tipos.Extensoes;
  using Microsoft.AspNetCore.Authorization;
  using Microsoft.AspNetCore.Mvc;
  using Microsoft.Extensions.DependencyInjection;

  /// <summary>
  /// Every action sits under api/RetornoConfiguracao and needs an authenticated user, on top of the
  /// per-action permission check.
  /// </summary>
  [Route("api/[controller]")]
  [ApiController]
  [Authorize]
  public class RetornoConfiguracaoController : Controller
  {
    #region Variaveis

    /// <summary>
    /// Service locator used instead of constructor-injected services, so each dependency is fetched
    /// inside the action that needs it.
    /// </summary>
    private readonly IServiceProvider _service;
    /// <summary>
    /// Overwritten at the start of each action, so it holds no state between requests.
    /// </summary>
    private IPermissao _permissao;

    #endregion

    public RetornoConfiguracaoController(IServiceProvider service)
    {
      _service = service;
    }

    #region Actions

    [Route("salvar")]
    [HttpPost]
    public IActionResult Salvar([FromBody] RetornoConfiguracaoSalvarDto retornoConfiguracaoSalvarDto)
    {
      try
      {
        _permissao = _service.GetService<IPermissao>();

        // Saving needs the update permission, while the read and import actions check the plain
        // read permission; the call's return value is not used here.
        _permissao.TemPermisssao(Seguranca.CobrancaConfiguracaoParamRetornoAtualizar, TipoDePermissaoEnum.Completa, true);

        var servico = _service.GetService<IServicoDeRetornoBancoConfiguracao>();

        var registros = retornoConfiguracaoSalvarDto.RetornosBancoConfiguracoes;

        servico.Salvar(retornoConfiguracaoSalvarDto.BancoId, registros);

        // The list is read back from the service after saving, so the response shows the stored
        // state rather than echoing the posted records.
        registros = servico.ObterPor(retornoConfiguracaoSalvarDto.BancoId);

        return Ok(new TodasMensagensRetorno<List<RetornoBancoConfiguracao>>(registros));
      }
      catch (Exception ex)
      {
        // Any failure, including validation or permission errors, becomes a Conflict whose body
        // carries only ex.Message.
        return Conflict(new MensagemErro<string>(ex.Message));
      }
    }

    [Route("importarDoBanco")]
    [HttpGet]
    public IActionResult ImportarDoBanco(int bancoId)
    {
      try
      {
        _permissao = _service.GetService<IPermissao>();

        _permissao.TemPermisssao(Seguranca.CobrancaConfiguracaoParamRetorno, TipoDePermissaoEnum.Completa, true);

        var servicoContrato = _service.GetService<IServicoDeContratoBancario>();

        var empresaLogada = _service.GetService<IEmpresaLocalLogada>();

        var servicoDeEmpresa = _service.GetService<IServicoDeEmpresaLocal>();

        var servico = _service.GetService<IServicoDeRetornoBancoConfiguracao>();

        var todasEmpresas = servicoDeEmpresa.ObterTodas();

        // The company for contract lookup is the registered company whose BancoDeDados matches the
        // logged-in company's; if none matches, FirstOrDefault passes null to the service.
        var contratosLocais = servicoContrato.ObterTodosComLicenca(todasEmpresas.FirstOrDefault(x => x.BancoDeDados == empresaLogada.BancoDeDados));

        // Only a contract for the requested bank whose license originates from the bank qualifies;
        // if several match, the first one returned is used.
        var contratoBanco = contratosLocais.FirstOrDefault(x =>
          x.BancoId == bancoId && x.OrigemDaLicencaEnum == OrigemDaLicencaDoContratoEnum.OrigemBanco);

        if (contratoBanco == null)
        {
          // The exception is caught below, so a missing contract reaches the client as a Conflict
          // with this message.
          throw new Exception(
            $"Não foram encontrados contratos bancarios para esse banco [{bancoId}] com licença origem Banco configurada!");
        }

        var doBanco = servico.ObterDoLayoutDoBanco(contratoBanco);

        return Ok(new TodasMensagensRetorno<List<RetornoBancoConfiguracao>>(doBanco));
      }
      catch (Exception ex)
      {
        return Conflict(new MensagemErro<string>(ex.Message));
      }
    }

    [Route("obterBancoConfiguracao")]
    [HttpGet]
    public IActionResult ObterBancoConfiguracao(int bancoId)
    {
      try
      {
        _permissao = _service.GetService<IPermissao>();

        _permissao.TemPermisssao(Seguranca.CobrancaConfiguracaoParamRetorno, TipoDePermissaoEnum.Completa, true);

        var registros = this.ObterRetornoBancoConfiguracao(bancoId);

        return Ok(new TodasMensagensRetorno<List<RetornoBancoConfiguracao>>(registros));
      }
      catch (Exception ex)
      {
        return Conflict(new MensagemErro<string>(ex.Message));
      }
    }

    [Route("obterDadosAuxiliares")]
    [HttpGet]
    public IActionResult ObterDadosAuxiliares()
    {
      try
      {
        _permissao = _service.GetService<IPermissao>();

        _permissao.TemPermisssao(Seguranca.CobrancaConfiguracaoParamRetorno, TipoDePermissaoEnum.Completa, true);

        var servicoDeContrato = _service.GetService<IServicoDeContratoBancario>();

        var servicoDeEmpresa = _service.GetService<IServicoDeEmpresaLocal>();

        var empresaLogada = _service.GetService<IEmpresaLocalLogada>();

        var dados = ObterDadosAuxiliaresFiltro();

        // Codigo in the bank combo holds the bank's Id as text, so it converts back to an int;
        // with no banks listed, bancoId stays null.
        var bancoId = dados.Bancos.FirstOrDefault()?.Codigo?.To<int>();

        // A null bancoId becomes 0, and ObterRetornoBancoConfiguracao returns null for it, so the
        // records part of the response is null.
        var registros = this.ObterRetornoBancoConfiguracao(bancoId.GetValueOrDefault());

        // The response bundles the filter data, the records and the bank id that was chosen so the
        // client can preselect it.
        return Ok(new RetornoDadosViewModel<RetornoConfiguracaoAuxiliaresFiltroDto, List<RetornoBancoConfiguracao>, int?>(dados, registros, bancoId));
      }
      catch (Exception ex)
      {
        return Conflict(new MensagemErro<string>(ex.Message));
      }
    }

    #endregion Actions

    #region MetodosPrivados

    private List<RetornoBancoConfiguracao> ObterRetornoBancoConfiguracao(int bancoId)
    {
      // Ids of zero or below skip the service and yield null rather than an empty list.
      if (bancoId <= 0) return null;

      var servico = _service.GetService<IServicoDeRetornoBancoConfiguracao>();

      return servico.ObterPor(bancoId);
    }

    private RetornoConfiguracaoAuxiliaresFiltroDto ObterDadosAuxiliaresFiltro()
    {
      var enumeradores = _service.GetService<ITodosOsEnumeradores>();

      var todasSituacoes = _service.GetService<ITodasAsBoletoDeCobrancaSituacao>();

      var todosBancos = _service.GetService<ITodosOsBancos>();

      var servicoContrato = _service.GetService<IServicoDeContratoBancario>();

      var servicoDeEmpresa = _service.GetService<IServicoDeEmpresaLocal>();

      var empresaLogada = _service.GetService<IEmpresaLocalLogada>();

      var configuracaoGerais = _service.GetService<ITodasConfiguracoesGerais>();

      var razoes = todasSituacoes.ObterTodos();

      var modalidades = enumeradores.ObterTodos<ModalidadeDeBoletoEnum>();

      var situacoes = enumeradores.ObterTodos<StatusDeBoletoEnum>();

      var empresas = servicoDeEmpresa.ObterTodas();

      // Same company selection as in ImportarDoBanco: contracts come only from the company sharing
      // the logged-in database.
      var contratosLocais = servicoContrato.ObterTodosComLicenca(empresas.FirstOrDefault(x => x.BancoDeDados == empresaLogada.BancoDeDados));

      var bancos = new List<Banco>();

      foreach (var contrato in contratosLocais)
      {
        // A contract whose EmpresaId matches no registered company is skipped, because the bank
        // lookup needs that company's database.
        var empresa = empresas.FirstOrDefault(e => e.Codigo == contrato.EmpresaId);

        if (empresa == null)
        {
          continue;
        }

        var banco = todosBancos.ObterPor(contrato.BancoId, empresa.BancoDeDados);

        bancos.Add(banco);
      }

      // Banks are made unique by Codigo, keeping the first occurrence; for example, three
      // contracts at two banks that share one Codigo yield two entries.
      bancos = bancos.GroupBy(c => c.Codigo).Select(c => c.FirstOrDefault()).ToList();

      var filtroDto = new RetornoConfiguracaoAuxiliaresFiltroDto
      {
        Situacoes = razoes
          .Select(s => new DadosParaCombo { Codigo = s.Id.ToString(), Descricao = s.Descricao }).ToList(),
        Modalidades = modalidades.Select(s => new DadosParaCombo
        {
          Codigo = s.ID.To<int>().ToString(),
          Descricao = s.Description
        }).ToList(),
        BoletosStatus = situacoes.Select(s => new DadosParaCombo
        {
          Codigo = s.ID.To<int>().ToString(),
          Descricao = s.Description
        }).ToList(),
        Bancos = bancos.Select(b => new DadosParaCombo
        {
          Codigo = b.Id.To<int>().ToString(),
          Descricao = $"{b.Codigo} - {b.Nome}"
        }).ToList(),
        ConfiguracaoGeral = configuracaoGerais.Obter()
      };

      return filtroDto;
    }

    #endregion
  }
}
