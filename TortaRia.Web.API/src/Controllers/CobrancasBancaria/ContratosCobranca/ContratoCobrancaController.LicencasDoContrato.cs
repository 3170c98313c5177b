/*
 * Handles two POST endpoints that add or remove licences on a bank collection contract sent in the
 * request body. After the change, each endpoint recomputes the contract's company, bank, layouts
 * and document type. It then returns those with related lookup data. The contract worked on is the
 * first one in the body, or a new one when adding and the body has none. Both endpoints resolve
 * their services from _service on each call, store the optional permission service in _permissao,
 * and turn any exception into HTTP 409 with its message under erro. The helpers map licences to
 * DTOs and build remittance command flags: PreencherAcoesDaRemessa fills the shared
 * _acoesDaRemessa dictionary that ObterComandosDaRemessa reads.
 */
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using MeldeVel.Infra.Tipos.Extensoes;
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.Auxiliares;
using TortaRia.Web.API.ViewModels.ContratosCobranca;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts;

namespace TortaRia.Web.API.Controllers.CobrancasBancaria.ContratosCobranca;

public partial class ContratoCobrancaController : AppController
{
  #region Controllers

  [Route("preencherPropriedadeDaLicenca")]
  [HttpPost]
  public IActionResult PreencherPropriedadeDaLicenca([FromBody] ContratoBancarioDto contratoBancarioDto)
  {
    try
    {
      // GetService returns null when IPermissao is not registered, and the null-conditional call
      // then skips the check; the other services below use GetRequiredService and so must be
      // registered.
      _permissao = _service.GetService<IPermissao>();
      _permissao?.TemPermisssao(Seguranca.CobrancaContrato, TipoDePermissaoEnum.Completa, true);

      // Null or empty Licencas stops here, and the catch returns this message as a 409.
      if (contratoBancarioDto.Licencas == null || !contratoBancarioDto.Licencas.Any())
        throw new Exception("Não foi encontrado licenca para adicionar");

      var contaCorrente                     = _service.GetRequiredService<IServicoDeContaCorrente>();
      var empresaLocal                      = _service.GetRequiredService<IServicoDeEmpresaLocal>();
      var servicoDeContrato                 = _service.GetRequiredService<IServicoDeContratoBancario>();
      var todosOsBancos                     = _service.GetRequiredService<ITodosOsBancos>();

      // With no contract in the body a blank ContratoBancario is used, so a first licence can be
      // added to a contract that does not exist yet.
      var contratoBancario                  = !contratoBancarioDto.ContratosBancario.Any()
                                              ? new ContratoBancario()
                                              : contratoBancarioDto.ContratosBancario?.FirstOrDefault();


      // Counts licences already on the contract whose ModalidadeId equals that of the first
      // incoming licence. For example, existing modalities 1 and 3 with an incoming 3 give 1 and
      // the request is rejected, while an incoming 2 gives 0. Only the first incoming licence is
      // compared.
      int? licencaPreenchida                = contratoBancario?.Licencas.Count(l => l.ModalidadeId == contratoBancarioDto?
                                                                                                 .Licencas?
                                                                                                 .FirstOrDefault()?
                                                                                                 .ModalidadeId);

      decimal? licencaRepetida              = licencaPreenchida;

      if (licencaRepetida > 0)
        throw new Exception("A Modalidade selecionada já está cadastrada para esse contrato");

      // Company data comes from the branch code in the body and overwrites whatever company the
      // contract carried.
      var empresaLocalEncontrada            = empresaLocal.ObterPor(contratoBancarioDto.CodigoFilial);

      contratoBancario.EmpresaLocal         = empresaLocalEncontrada;
      contratoBancario.EmpresaId            = empresaLocalEncontrada.Codigo;
      contratoBancario.EmpresaNome          = empresaLocalEncontrada.NomeDaEmpresa;

      // Incoming licences go after the existing ones, so the FirstOrDefault calls below return the
      // contract's earliest licence, which is the new one only when the contract had none.
      contratoBancario.Licencas.AddRange(contratoBancarioDto.Licencas);

      // The licence properties hold lists of layouts and document types; the first entry of each
      // becomes the contract default below.
      var propriedadeDaLicenca              = contaCorrente
                                              .ObterPropriedadeDaLicenca(contratoBancario, null,
                                                contratoBancario.Licencas.FirstOrDefault(), false);


      var licencaEncontrada                 = contratoBancario.Licencas.FirstOrDefault();
      // The bank is looked up from the same first licence's BancoCodigo.
      var bancoEncontrado                   = todosOsBancos.ObterPor(licencaEncontrada?.BancoCodigo, null);

      contratoBancario.LayoutDeRetorno      = propriedadeDaLicenca.LayoutsDeRetorno.FirstOrDefault();
      contratoBancario.LayoutDeRemessa      = propriedadeDaLicenca.LayoutsDeRemessa.FirstOrDefault();
      contratoBancario.LayoutDoBoleto       = propriedadeDaLicenca.LayoutsDeBoleto.FirstOrDefault();
      contratoBancario.EspecieDeDocumento   = propriedadeDaLicenca.Documentos?.FirstOrDefault().Key;

      contratoBancario.BancoId              = bancoEncontrado.Id;
      contratoBancario.BancoNumero          = bancoEncontrado.Codigo;
      contratoBancario.BancoNome            = bancoEncontrado.Nome;


      // DTO building, the rateio flag and the remittance commands all receive the updated
      // contract, so they must run after company, layouts and bank are set.
      var contratoBancarioDtoPreenchido     = ObterNovoContrato(contratoBancario, true);

      var habilitarRateioDeCredito          = servicoDeContrato.HabilitaUsoRateioDeCredito(contratoBancario);

      var contratoBancarioLicencaDtos       = ObterNovoContratoBancarioLicencaDtos(contratoBancario.Licencas);

      // One combo entry per licence: the modality id as text and the modality enum's description.
      var dadosParaCombo                     = contratoBancario.Licencas
                                              .Select(x => new DadosParaCombo
                                              {
                                                Codigo = x.ModalidadeId.ToString(),
                                                Descricao = x.ModalidadeEnum.GetDescription()
                                              }).ToList();

      var contratoBancarioComandoDaRemessas = ObterContratoBancarioComandoDaRemessas(contratoBancario, propriedadeDaLicenca);
      var habilitaCheque                    = VerificaSeHabilitaCheque(contratoBancario);
      var ehSantander                       = servicoDeContrato.EhSantander(contratoBancario.BancoNumero);

      // ArquivoCobranca is set to null on every returned licence DTO, so the response carries no
      // value for it.
      contratoBancarioDtoPreenchido.Licencas.ForEach(l => l.ArquivoCobranca = null);

      return Ok(new
      {
        contratoBancarioDtoPreenchido = contratoBancarioDtoPreenchido,
        contratoBancarioLicencaDtos = contratoBancarioLicencaDtos,
        dadosParaCombo = dadosParaCombo,
        propriedadeDaLicenca = propriedadeDaLicenca,
        habilitarRateioDeCredito = habilitarRateioDeCredito,
        contratoBancarioComandoDaRemessas = contratoBancarioComandoDaRemessas,
        habilitaCheque = habilitaCheque,
        ehSantander = ehSantander
      });
    }
    catch (Exception e)
    {
      // Any exception from the steps above, validation included, becomes HTTP 409 carrying only
      // its message.
      return Conflict(new
      {
        erro = e.Message
      });
    }
  }

  [Route("removerLicenca")]
  [HttpPost]
  public IActionResult RemoverLicenca([FromBody] ContratoBancarioDto contratoBancarioDto)
  {
    try
    {
      _permissao = _service.GetService<IPermissao>();
      _permissao?.TemPermisssao(Seguranca.CobrancaContrato, TipoDePermissaoEnum.Completa, true);

      if (contratoBancarioDto.Licencas == null || !contratoBancarioDto.Licencas.Any())
        throw new Exception("Nenhuma licenca selecionada para remover!");

      var contaCorrente = _service.GetRequiredService<IServicoDeContaCorrente>();
      var servicoDeContrato = _service.GetRequiredService<IServicoDeContratoBancario>();


      // Unlike the add endpoint, there is no fallback to a new contract here.
      var contratoBancario = contratoBancarioDto.ContratosBancario?.FirstOrDefault();
      var contratoLicenca = contratoBancarioDto.Licencas.FirstOrDefault();

      // Keeps every licence whose ModalidadeId differs from the first selected licence, so all
      // licences sharing it are removed. For example, modalities 1, 2, 2 with 2 selected leave
      // only 1.
      var contratoEncontrado = contratoBancario?.Licencas.Where(l => l.ModalidadeId != contratoLicenca?.ModalidadeId).ToList();


      contratoBancario.Licencas = contratoEncontrado;

      var contadorDeLicencas = (decimal?)contratoBancario?.Licencas?.Count;

      // With no licence left, company, layouts, document type, bank, agency and account are reset
      // to empty or zero, so no data derived from removed licences stays on the contract.
      if (contadorDeLicencas == 0)
      {
        contratoBancario.EmpresaLocal = new EmpresaLocal();
        contratoBancario.EmpresaId = 0;
        contratoBancario.EmpresaNome = string.Empty;
        contratoBancario.LayoutDeRetorno = string.Empty;
        contratoBancario.LayoutDeRemessa = string.Empty;
        contratoBancario.LayoutDoBoleto = string.Empty;
        contratoBancario.EspecieDeDocumento = string.Empty;
        contratoBancario.BancoId = 0;
        contratoBancario.BancoNumero = string.Empty;
        contratoBancario.BancoNome = string.Empty;
        contratoBancario.Agencia = string.Empty;
        contratoBancario.Conta = string.Empty;
      }

      var contratoBancarioDtoPreenchido = ObterNovoContrato(contratoBancario, true);

      var habilitarRateioDeCredito = servicoDeContrato.HabilitaUsoRateioDeCredito(contratoBancario);

      // Built from the filtered list, which is the same list now assigned to the contract.
      var contratoBancarioLicencaDtos = ObterNovoContratoBancarioLicencaDtos(contratoEncontrado);

      // An empty properties object is returned when no licence remains; otherwise the properties
      // are derived from the first remaining licence.
      var propriedadeDaLicenca = new ContratoBancarioPropriedadeDaLicenca();

      if (contratoBancario?.Licencas != null && contratoBancario.Licencas.Any())
      {
        propriedadeDaLicenca = contaCorrente
                               .ObterPropriedadeDaLicenca(contratoBancario, null,
                                  contratoBancario.Licencas.FirstOrDefault(), false);
      }


      var dadosParaCombo = contratoBancario?.Licencas?.Select(x => new DadosParaCombo
        {
          Codigo = x.ModalidadeId.ToString(),
          Descricao = x.ModalidadeEnum.GetDescription()
        }).ToList();

      var contratoBancarioComandoDaRemessas = ObterContratoBancarioComandoDaRemessas(contratoBancario, propriedadeDaLicenca);
      var habilitaCheque                    = VerificaSeHabilitaCheque(contratoBancario);
      var ehSantander                       = servicoDeContrato.EhSantander(contratoBancario.BancoNumero);

      contratoBancarioDtoPreenchido.Licencas.ForEach(l => l.ArquivoCobranca = null);

      return Ok(new
      {
        contratoBancarioDtoPreenchido = contratoBancarioDtoPreenchido,
        contratoBancarioLicencaDtos = contratoBancarioLicencaDtos,
        dadosParaCombo = dadosParaCombo,
        propriedadeDaLicenca = propriedadeDaLicenca,
        habilitarRateioDeCredito = habilitarRateioDeCredito,
        contratoBancarioComandoDaRemessas = contratoBancarioComandoDaRemessas,
        habilitaCheque = habilitaCheque,
        ehSantander = ehSantander
      });
    }
    catch (Exception ex)
    {
      return Conflict(new
      {
        erro = ex.Message
      });
    }
  }

  #endregion

  #region Metodos Auxiliares

  /// <summary>
  /// Asks the remittance service for a file name built from the given name pattern, passing 1 as
  /// the fixed second argument and the given sequence number.
  /// </summary>
  private string ObterExemploDeNomeDeArquivoDeRemessa(string nomeDoArquivoDeRemessa, int sequencialRemessa)
    => _service.GetService<IServicoDeRemessaDeCobranca>().ObterNomeDoArquivo(nomeDoArquivoDeRemessa, 1, sequencialRemessa);

  /// <summary>
  /// Maps each licence to a DTO, copying ids, carteira, layout and nota fiscal fields, always
  /// setting OrigemBanco to true and taking ModalidadeDescricao from the enum description; an empty
  /// list gives an empty list.
  /// </summary>
  private List<ContratoBancarioLicencaDto> ObterNovoContratoBancarioLicencaDtos(List<ContratoBancarioLicenca> licencas)
  {
    var contratoBancarioLicencaDtos = licencas.Select(x => new ContratoBancarioLicencaDto
    {
      ContratoId = x.ContratoId,
      BancoCodigo = x.BancoCodigo,
      ModalidadeId = x.ModalidadeId,
      OrigemBanco = true,
      CarteiraCodigo = x.CarteiraCodigo,
      LayoutRemessa = x.LayoutRemessa,
      CarteiraNome = x.CarteiraNome,
      GerarRegistroNotaFiscalNaRemessa = x.GerarRegistroNotaFiscalNaRemessa,
      ModalidadeDescricao = x.ModalidadeEnum.GetDescription()
    }).ToList();

    return contratoBancarioLicencaDtos;
  }
    
  /// <summary>
  /// Replaces the shared _acoesDaRemessa with a dictionary keyed by each action code. Each key
  /// holds the contract's AcoesDaRemessa whose OcorrenciaCodigo matches, possibly an empty list. A
  /// code repeated in acoesDeRemessa makes Dictionary.Add throw ArgumentException.
  /// </summary>
  private void PreencherAcoesDaRemessa(ContratoBancario contrato, List<KeyValuePair<string, string>> acoesDeRemessa)
  {
    _acoesDaRemessa = new Dictionary<string, List<ContratoBancarioAcoesDaRemessa>>();

    foreach (var item in acoesDeRemessa)
      _acoesDaRemessa.Add(item.Key, contrato.AcoesDaRemessa.Where(p => p.OcorrenciaCodigo == item.Key).ToList());
  }

  /// <summary>
  /// Reads _acoesDaRemessa, so PreencherAcoesDaRemessa must run first with the same list; otherwise
  /// the flags reflect whatever the field last held.
  /// </summary>
  private List<ContratoBancarioComandoDaRemessa> ObterComandosDaRemessa(List<KeyValuePair<string, string>> acoesDeRemessa)
  {
    var listaDeRetorno = new List<ContratoBancarioComandoDaRemessa>();

    // Each flag is true when at least one stored action for the code has it set, and false when
    // the code has no entry. For example, a code with two actions, only one of them with
    // AlteraVencimento, gives AlteraVencimento true; if neither has AlteraCampo, AlteraCampo is
    // false. AteraAbatimento is filled from AlteraAbatimento.
    foreach (var item in acoesDeRemessa)
      listaDeRetorno.Add(new ContratoBancarioComandoDaRemessa()
      {
        Codigo = item.Key,
        Descricao = item.Value,
        AlteraVencimento = _acoesDaRemessa.ContainsKey(item.Key) && _acoesDaRemessa[item.Key].Exists(x => x.AlteraVencimento),
        AlteraCampo = _acoesDaRemessa.ContainsKey(item.Key) && _acoesDaRemessa[item.Key].Exists(x => x.AlteraCampo),
        AlteraDesconto = _acoesDaRemessa.ContainsKey(item.Key) && _acoesDaRemessa[item.Key].Exists(x => x.AlteraDesconto),
        AteraAbatimento = _acoesDaRemessa.ContainsKey(item.Key) && _acoesDaRemessa[item.Key].Exists(x => x.AlteraAbatimento),
        ProcessamentoAutomatico = _acoesDaRemessa.ContainsKey(item.Key) && _acoesDaRemessa[item.Key].Exists(x => x.ProcessamentoAutomatico),
        InclusaoDeProtestoNegativacao = _acoesDaRemessa.ContainsKey(item.Key) && _acoesDaRemessa[item.Key].Exists(x => x.InclusaoDeProtestoNegativacao),
        InclusaoDeVendor = _acoesDaRemessa.ContainsKey(item.Key) && _acoesDaRemessa[item.Key].Exists(x => x.InclusaoDeVendor)
      });

    // One command per input pair, in the order of acoesDeRemessa.
    return listaDeRetorno;
  }

  #endregion
}
