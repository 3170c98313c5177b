/*
 * Serves the maintenance endpoints for a bank collection contract: removing one, loading one for
 * editing, and duplicating one. Each endpoint runs a permission check and turns any exception into
 * a 409 Conflict carrying the exception message. Editing and duplicating share one pipeline. It
 * converts the first posted contract to a DTO, picks the license for its modality, asks the
 * checking-account service for that license's properties, and then builds the remittance commands,
 * API parameters, card brands and cost centers the screen needs. Remittance actions are held per
 * command code in the shared _acoesDaRemessa dictionary. PreencherAcoesDaRemessa must fill it
 * before the commands are read back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.Auxiliares;
using TortaRia.Web.API.ViewModels.ContratosCobranca;
using TortaRia.Web.API.ViewModels.RegistroOnlineDeCobranca;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos;
using MeldeVel.Infra.Tipos.Extensoes;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Web.API.Controllers.CobrancasBancaria.ContratosCobranca;

public partial class ContratoCobrancaController : AppController
{
    /// <summary>
    /// Rebuilds the _acoesDaRemessa entry of each given command from the user's status selections.
    /// Statuses that are not selected are dropped, so a command with no selected status keeps its
    /// key but ends with an empty list.
    /// </summary>
    void AtualizarDicionarioComAsAcoesDaRemssaDoContrato(ContratoBancario contratoBancario, List<ContratoBancarioComandoDaRemessa> comandos)
    {
        comandos.ForEach(comandoSelecionado =>
        {
            if (_acoesDaRemessa.ContainsKey(comandoSelecionado.Codigo))
            {
                // The old list is captured before the entry is replaced, so that the database
                // Codigo of actions that are still selected can be carried over to their new
                // objects.
                var acoesExistentes = _acoesDaRemessa[comandoSelecionado.Codigo];
                _acoesDaRemessa[comandoSelecionado.Codigo] = new List<ContratoBancarioAcoesDaRemessa>();
                foreach (var comando in comandoSelecionado.Status.Where(x=>x.Sel))
                {
                    // Example: command 2 held Status 5 with Codigo 40 and Status 7 with Codigo 41.
                    // If the user now selects 5 and 9, the list becomes Status 5 with Codigo 40
                    // and Status 9 with Codigo 0. Status 7 disappears.
                    var acao = acoesExistentes.FirstOrDefault(x=>x.OcorrenciaCodigo==comandoSelecionado.Codigo && x.Status==comando.Codigo);
                    _acoesDaRemessa[comandoSelecionado.Codigo].Add(new ContratoBancarioAcoesDaRemessa()
                    {
                        Codigo = acao?.Codigo ?? 0,
                        ContratoCodigo = contratoBancario.Codigo,
                        Status = comando.Codigo,
                        OcorrenciaCodigo = comandoSelecionado.Codigo,
                        OcorrrenciaNome = comandoSelecionado.Descricao,
                        AlteraVencimento = comandoSelecionado.AlteraVencimento,
                        AlteraCampo = comandoSelecionado.AlteraCampo,
                        AlteraDesconto = comandoSelecionado.AlteraDesconto,
                        AlteraAbatimento = comandoSelecionado.AteraAbatimento,
                        ProcessamentoAutomatico = comandoSelecionado.ProcessamentoAutomatico,
                        InclusaoDeProtestoNegativacao = comandoSelecionado.InclusaoDeProtestoNegativacao,
                        InclusaoDeVendor = comandoSelecionado.InclusaoDeVendor
                    });
                }
            }
            else
            {
                // A command not yet in the dictionary gets a fresh list, and its actions leave
                // Codigo at its default because no earlier record exists to match.
                _acoesDaRemessa.Add(comandoSelecionado.Codigo,new List<ContratoBancarioAcoesDaRemessa>());
                foreach (var comando in comandoSelecionado.Status.Where(x=>x.Sel))
                {
                    _acoesDaRemessa[comandoSelecionado.Codigo].Add(new ContratoBancarioAcoesDaRemessa()
                    {
                        ContratoCodigo = contratoBancario.Codigo,
                        Status = comando.Codigo,
                        OcorrenciaCodigo = comandoSelecionado.Codigo,
                        OcorrrenciaNome = comandoSelecionado.Descricao,
                        AlteraVencimento = comandoSelecionado.AlteraVencimento,
                        AlteraCampo = comandoSelecionado.AlteraCampo,
                        AlteraDesconto = comandoSelecionado.AlteraDesconto,
                        AlteraAbatimento = comandoSelecionado.AteraAbatimento,
                        ProcessamentoAutomatico = comandoSelecionado.ProcessamentoAutomatico,
                        InclusaoDeProtestoNegativacao = comandoSelecionado.InclusaoDeProtestoNegativacao,
                        InclusaoDeVendor = comandoSelecionado.InclusaoDeVendor
                    });
                }
            }
        });        
    }

    /// <summary>
    /// Removes a single contract. The permission check and the empty-selection guard both run
    /// inside the try block, so their failures come back as 409 Conflict rather than as a server
    /// error.
    /// </summary>
    [Route("removerContrato")]
    [HttpPost]
    public IActionResult RemoverContrato([FromBody]ContratoBancarioDto contratoBancarioDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.CobrancaContratoRemover, TipoDePermissaoEnum.Completa, true);
            // A null or empty selection is rejected here, so FirstOrDefault below never yields the
            // default for an empty list.
            if (contratoBancarioDto.ContratosBancario == null || !contratoBancarioDto.ContratosBancario.Any()) throw new Exception(@"Nenhum contrato selecionado para remover");
            IServicoDeContratoBancario service = _service.GetRequiredService<IServicoDeContratoBancario>();
            // Only the first posted contract is removed, even when several are sent.
            service.Remover(contratoBancarioDto.ContratosBancario.FirstOrDefault());
            return Ok(new { OperacaoRealizadaComSucesso = @"Contrato removido com sucesso!" });
        }
        catch (Exception e)
        {
            return Conflict(new { e.Message });
        }
    }
    
    /// <summary>
    /// Returns everything the edit screen needs for the first posted contract. The response carries
    /// the same fields as duplication, plus HabilitaCheque.
    /// </summary>
    [Route("editarContrato")]
    [HttpPost]
    public IActionResult EditarContrato([FromBody]ContratoBancarioDto contratoBancarioDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.CobrancaContratoAlterar, TipoDePermissaoEnum.Completa, true);
            if (contratoBancarioDto.ContratosBancario == null || !contratoBancarioDto.ContratosBancario.Any()) throw new Exception(@"Nenhum contrato selecionado para editar");
            var serviceDeConta = _service.GetService<IServicoDeContaCorrente>();
            var serviceDeContratoBancario = _service.GetService<IServicoDeContratoBancario>();
            // ObterNovoContrato is called with false here, whereas DuplicarContrato passes true.
            var contratoDto = ObterNovoContrato(contratoBancarioDto.ContratosBancario.FirstOrDefault(),false);
            var licencaDtos = ObterNovoContratoBancarioLicencaDtos(contratoDto.Licencas);
            // A ModalidadeId of 0 takes the first license. Otherwise the license with the matching
            // modality is used. Example: with licenses for modalities 1 and 3 and ModalidadeId 3,
            // the second license is chosen. If nothing matches, null is passed on.
            var contratoBancarioLicenca = contratoDto.ModalidadeId == 0 ? contratoDto.Licencas.FirstOrDefault() : contratoDto.Licencas.FirstOrDefault(x => x.ModalidadeId == contratoDto.ModalidadeId);
            var contratoSelecionado = contratoBancarioDto.ContratosBancario.FirstOrDefault();
            // These values are copied from the DTO onto the posted contract before the later calls
            // run, because the property lookup, remittance commands, cost centers and cheque check
            // all read from contratoSelecionado.
            contratoSelecionado.Licencas = contratoDto.Licencas;
            contratoSelecionado.EmpresaLocal = contratoDto.EmpresaLocal;
            contratoSelecionado.AcoesDaRemessa = contratoDto.AcoesDaRemessa;
            contratoSelecionado.BancoId = contratoDto.BancoId;
            var propriedadeDaLicenca = serviceDeConta.ObterPropriedadeDaLicenca(contratoSelecionado, null, contratoBancarioLicenca, false);
            // Builds the modality combo from every license, with the numeric ModalidadeId turned
            // into the string code and the enum description used as the label.
            var modalidades = (contratoDto.Licencas.Select(x => new DadosParaCombo() { Codigo = x.ModalidadeId.ToString(), Descricao = x.ModalidadeEnum.GetDescription() })).ToList();
            // Called only after propriedadeDaLicenca is known, since the remittance commands come
            // from that license's AcoesDeRemessa.
            var acoesDaRemessa = ObterContratoBancarioComandoDaRemessas(contratoSelecionado, propriedadeDaLicenca);
            var apiDeCobrancaDto = ObterApiDeCobrancaDto(contratoDto.VersaoApi, contratoDto.TipoAmbienteApi);
            var usoRateioDeCredito = serviceDeContratoBancario.HabilitaUsoRateioDeCredito(contratoSelecionado);
            var  centroDeCustos = ObterCentroDeCustos(contratoSelecionado);
            var parametroApi = ObterParametrosApi(contratoDto.ContratoBancarioParametrosApi);
            var bandeirasCartao = ObterBandeirasCartao(contratoDto.ContratoBancarioBandeirasCartao);
            var habilitaCheque = VerificaSeHabilitaCheque(contratoSelecionado);
            var ehSantander = serviceDeContratoBancario.EhSantander((contratoSelecionado.BancoNumero));
            return Ok(new
            {
                ContratoDto = contratoDto,
                LicencaDtos = licencaDtos,
                PropriedadesDaLicenca = propriedadeDaLicenca,
                ModalidadesDtos = modalidades,
                UsoRateioDeCredito = usoRateioDeCredito,
                AcoesDaRemessa= acoesDaRemessa,
                ApiDeCobrancaDto =apiDeCobrancaDto,
                CentroDeCustos = centroDeCustos,
                ParametrosApi = parametroApi,
                BandeirasCartao = bandeirasCartao, 
                HabilitaCheque = habilitaCheque, 
                EhSantander = ehSantander
            });
        }
        catch (Exception e)
        {
            return Conflict(new { e.Message });
        }
    }

    /// <summary>
    /// Duplicates the first posted contract and returns the copy in the same shape the edit screen
    /// uses, but without HabilitaCheque.
    /// </summary>
    [Route("duplicarContrato")]
    [HttpPost]
    public IActionResult DuplicarContrato([FromBody]ContratoBancarioDto contratoBancarioDto)
    {
        try
        {
            _permissao = _service.GetService<IPermissao>();
            _permissao?.TemPermisssao(Seguranca.CobrancaContratoAlterar, TipoDePermissaoEnum.Completa, true);
            if (contratoBancarioDto.ContratosBancario == null || !contratoBancarioDto.ContratosBancario.Any()) throw new Exception(@"Nenhum contrato selecionado para duplicar");
            var serviceDeConta = _service.GetService<IServicoDeContaCorrente>();
            var serviceDeContratoBancario = _service.GetService<IServicoDeContratoBancario>();
            // Every later step works on the contract returned by Duplicar, not on the posted one.
            var contratoBancario = serviceDeContratoBancario.Duplicar(contratoBancarioDto.ContratosBancario.FirstOrDefault(), true);
            var contratoDto = ObterNovoContrato(contratoBancario,true);
            var licencaDtos = ObterNovoContratoBancarioLicencaDtos(contratoDto.Licencas);
            var contratoBancarioLicenca = contratoDto.ModalidadeId == 0 ? contratoDto.Licencas.FirstOrDefault() : contratoDto.Licencas.FirstOrDefault(x => x.ModalidadeId == contratoDto.ModalidadeId);
            // As in the edit endpoint, a modality with no matching license passes null here.
            var propriedadeDaLicenca = serviceDeConta.ObterPropriedadeDaLicenca(contratoBancario, null, contratoBancarioLicenca, false);
            var modalidades = (contratoDto.Licencas.Select(x => new DadosParaCombo() { Codigo = x.ModalidadeId.ToString(), Descricao = x.ModalidadeEnum.GetDescription() })).ToList();
            var acoesDaRemessa = ObterContratoBancarioComandoDaRemessas(contratoBancario, propriedadeDaLicenca);
            var apiDeCobrancaDto = ObterApiDeCobrancaDto(contratoDto.VersaoApi, contratoDto.TipoAmbienteApi);
            var usoRateioDeCredito = serviceDeContratoBancario.HabilitaUsoRateioDeCredito(contratoBancario);
            var  centroDeCustos = ObterCentroDeCustos(contratoBancario);
            var parametroApi = ObterParametrosApi(contratoDto.ContratoBancarioParametrosApi);
            var bandeirasCartao = ObterBandeirasCartao(contratoDto.ContratoBancarioBandeirasCartao);
            var ehSantander = serviceDeContratoBancario.EhSantander((contratoBancario.BancoNumero));
            // ArquivoCobranca is cleared on each license of the returned DTO only after all
            // derived values have been computed. The duplicate's DTO therefore carries no
            // collection file from the source contract.
            contratoDto.Licencas.ForEach(l=>l.ArquivoCobranca=null);
            return Ok(new
            {
                ContratoDto = contratoDto,
                LicencaDtos = licencaDtos,
                PropriedadesDaLicenca = propriedadeDaLicenca,
                ModalidadesDtos = modalidades,
                UsoRateioDeCredito = usoRateioDeCredito,
                AcoesDaRemessa= acoesDaRemessa,
                ApiDeCobrancaDto =apiDeCobrancaDto,
                CentroDeCustos = centroDeCustos,
                ParametrosApi = parametroApi,
                BandeirasCartao = bandeirasCartao, 
                EhSantander = ehSantander
            });
        }
        catch (Exception e)
        {
            return Conflict(new { e.Message });
        }
    }

    /// <summary>
    /// Maps the contract's API parameters to name/value pairs. An empty input gives a new empty
    /// list. A null input makes Any throw ArgumentNullException, which the calling endpoints turn
    /// into a Conflict.
    /// </summary>
    List<ParametroApi> ObterParametrosApi(List<ContratoBancarioParametrosApi> contratoDtoContratoBancarioParametrosApi)
    {
        return !contratoDtoContratoBancarioParametrosApi.Any()
            ? new List<ParametroApi>()
            : contratoDtoContratoBancarioParametrosApi.Select(p => new ParametroApi()
            {
                Nome = p.Nome,
                Valor = p.Valor
            }).ToList();
    }

    /// <summary>
    /// Maps the contract's card brands to DTOs keeping only Bandeira and CartaoId. It handles empty
    /// and null input the same way as ObterParametrosApi.
    /// </summary>
    List<BandeiraCartaoDto> ObterBandeirasCartao(List<ContratoBancarioBandeiraCartao> contratoDtoBandeirasCartao)
    {
        return !contratoDtoBandeirasCartao.Any()
            ? new List<BandeiraCartaoDto>()
            : contratoDtoBandeirasCartao.Select(b => new BandeiraCartaoDto()
            {
                Bandeira = b.Bandeira,
                CartaoId = b.CartaoId
            }).ToList();
    }

    /// <summary>
    /// Produces the remittance commands for a contract, with each command's Status list filled in,
    /// based on the license's AcoesDeRemessa.
    /// </summary>
    List<ContratoBancarioComandoDaRemessa> ObterContratoBancarioComandoDaRemessas(ContratoBancario contratoBancario,ContratoBancarioPropriedadeDaLicenca  propriedadeDaLicenca)
    {
        // This call must come first, because both the choice of command source below and the
        // status lookup depend on what it leaves in _acoesDaRemessa.
        PreencherAcoesDaRemessa(contratoBancario, propriedadeDaLicenca.AcoesDeRemessa);
        // When the dictionary is still empty after filling, an empty list is returned and
        // ObterComandosDaRemessa is not called.
        var acoesDaRemessa =_acoesDaRemessa.Count == 0 ? new List<ContratoBancarioComandoDaRemessa>() :ObterComandosDaRemessa(propriedadeDaLicenca.AcoesDeRemessa);
        acoesDaRemessa.ForEach(comando =>
        {
            // When the dictionary is empty, each command gets an empty Status list. Otherwise its
            // statuses come from ObterComandosDaRemessaStatus.
            if (_acoesDaRemessa.Count == 0) {
                comando.Status = new List<ContratoBancarioComandoDaRemessaStatus>();
            } else {
                var comandosDaRemessaStatus = ObterComandosDaRemessaStatus(comando);
                comando.Status = comandosDaRemessaStatus;
            }
        });
        return acoesDaRemessa;
    }
}
