/*
 * Serves the POST endpoints of the bank billing contract screen. Each endpoint resolves its
 * services from _service on every call, stores the permission service in the shared _permissao
 * field and runs the full-access check for CobrancaContrato. It then works on the first contract
 * in ContratoBancarioDto and returns an anonymous object that mostly echoes that contract's Data.
 * Any exception, including null dereferences on a missing contract, is caught and returned as 409
 * Conflict with the exception message. The operations cover licence properties and remittance
 * commands, cheque custody support, online API settings, connection test and credentialing, and
 * adding, replacing or removing companies in the contract's Empresas list.
 */
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.ContratosCobranca;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques;
using MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.RegistrosOnline;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using TortaRia.Web.API.ViewModels.Auxiliares;
using TortaRia.Web.API.ViewModels.RegistroOnlineDeCobranca;

namespace TortaRia.Web.API.Controllers.CobrancasBancaria.ContratosCobranca
{
    public partial class ContratoCobrancaController : AppController
    {
        /// <summary>
        /// Builds one option per boleto status for a remittance command. Every option copies the
        /// same command-level Altera/Inclusao flags; only Sel, Codigo and Descricao vary per
        /// status.
        /// </summary>
        private List<ContratoBancarioComandoDaRemessaStatus> ObterComandosDaRemessaStatus(ContratoBancarioComandoDaRemessa comandoRemessa)
        {
            var comandoDaRemessaStatusLista = new List<ContratoBancarioComandoDaRemessaStatus>();
            var statusDoBoletoEnum = _service.GetService<ITodosOsEnumeradores>().ObterTodos<StatusDeBoletoEnum>();

            // The Aberto status is never offered as an option for a remittance command.
            foreach (var item in statusDoBoletoEnum.Where(x => x.ID != StatusDeBoletoEnum.Aberto))
            {
                // Sel is true when any action registered in _acoesDaRemessa under this command's
                // Codigo has this status. For example, if those actions carry statuses 2 and 5,
                // only the options with IDs 2 and 5 come back selected.
                bool sel = _acoesDaRemessa[comandoRemessa.Codigo].Count(x => x.Status == item.ID.To<int>()) > 0;

                comandoDaRemessaStatusLista.Add(new ContratoBancarioComandoDaRemessaStatus
                {
                    Sel = sel,
                    Codigo = item.ID.To<int>(),
                    Descricao = item.Description,
                    AlteraVencimento = comandoRemessa.AlteraVencimento,
                    AlteraCampo = comandoRemessa.AlteraCampo,
                    AlteraDesconto = comandoRemessa.AlteraDesconto,
                    AlteraAbatimento = comandoRemessa.AteraAbatimento,
                    ProcessamentoAutomatico = comandoRemessa.ProcessamentoAutomatico,
                    InclusaoDeProtestoNegativacao = comandoRemessa.InclusaoDeProtestoNegativacao,
                    InclusaoDeVendor = comandoRemessa.InclusaoDeVendor,
                });
            }

            return comandoDaRemessaStatusLista;
        }

        [Route("obterPropriedadeDaLicenca")]
        [HttpPost]
        public IActionResult ObterPropriedadeDaLicenca([FromBody] ContratoBancarioDto contratoBancarioDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.CobrancaContrato, TipoDePermissaoEnum.Completa);

                var servicoDeContaCorrente = _service.GetRequiredService<IServicoDeContaCorrente>();
                var contrato = contratoBancarioDto.ContratosBancario?.FirstOrDefault();

                var modalidadeId = contrato?.ModalidadeId;

                // A contract with ModalidadeId 0 takes the first licence whatever its modality.
                // Otherwise the licence must match the contract's modality. With no contract,
                // modalidadeId is null, which is not equal to 0, so the predicate branch runs and
                // compares against null.
                var licenca = modalidadeId == 0 ? contratoBancarioDto.Licencas.FirstOrDefault() : contratoBancarioDto.Licencas.FirstOrDefault(x => x.ModalidadeId == contrato?.ModalidadeId);
                // The licence resolved above may be null when nothing matched. It is passed on as
                // is, together with a null second argument and false.
                var propriedadeDaLicenca = servicoDeContaCorrente.ObterPropriedadeDaLicenca(contrato, null, licenca, false);

                // The combo list is built from the contract's own Licencas rather than the
                // request's. Codigo holds the modality id as text and Descricao holds the enum
                // description.
                var licencas = contrato?.Licencas.Select(x => new DadosParaCombo
                {
                    Codigo = x.ModalidadeId.ToString(),
                    Descricao = x.ModalidadeEnum.GetDescription()
                }).ToList();

                // Comandos da remessa.
                var comandoRemessaLista = ObterContratoBancarioComandoDaRemessas(contrato, propriedadeDaLicenca);

                bool habilitaCheque = VerificaSeHabilitaCheque(contrato);

                // contrato.Data is read without a null check, so a request with no contract ends
                // in the catch block as a 409.
                return Ok(new { licencas, propriedadeDaLicenca, contrato.Data, comandoRemessaLista, habilitaCheque });
            }
            catch (Exception e)
            {
                return Conflict(new { e.Message });
            }
        }

        /// <summary>
        /// Returns true when the contract's BancoId matches the Id of any bank that the cheque
        /// custody service reports as having a cheque layout.
        /// </summary>
        private bool VerificaSeHabilitaCheque(ContratoBancario? contrato)
        {
            IServicoCustodiaCheque servicoCustodiaCheque = _service.GetRequiredService<IServicoCustodiaCheque>();
            List<Banco> bancosLayoutCheque = servicoCustodiaCheque.ObterBancosLayoutCheque();

            return bancosLayoutCheque.Exists(b => contrato.BancoId == b.Id);
        }

        [Route("carregarApiSelecionada")]
        [HttpPost]
        public IActionResult CarregarApiSelecionada([FromBody] ContratoBancarioDto contratoBancarioDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.CobrancaContrato, TipoDePermissaoEnum.Completa);
                var contrato = contratoBancarioDto.ContratosBancario?.FirstOrDefault();

                // The null-forgiving operator only silences the compiler. A missing contract still
                // throws here and is returned as a 409.
                var apiDeCobrancaDto = ObterApiDeCobrancaDto(contrato!.VersaoApi, contrato.TipoAmbienteApi);
                return Ok(new { apiDeCobrancaDto, contrato.Data });
            }
            catch (Exception e)
            {
                return Conflict(new { e.Message});
            }
        }

        /// <summary>
        /// Maps the registered online API definition for versaoApi onto the DTO the screen uses to
        /// decide which credential fields, labels, URIs and parameters to show.
        /// </summary>
        private ApiDeCobrancaDto ObterApiDeCobrancaDto(string versaoApi, int tipoAmbienteApi)
        {
            // An empty version, or the literal "0", means no API is selected. An empty DTO is
            // returned without calling the API service.
            if (string.IsNullOrEmpty(versaoApi) || versaoApi == "0")
                return new ApiDeCobrancaDto();

            var servicoApi = _service.GetRequiredService<IServicoApiDeRegistroDeBoletoOnline>();
            var cobrancaApi = servicoApi.ObterPor(versaoApi);

            // ehProducao is true only when tipoAmbienteApi is 1; any other value leaves it false.
            // The flag only chooses which pair of URIs is copied into the DTO.
            bool ehProducao = tipoAmbienteApi == 1;

            var apiDeCobrancaDto = new ApiDeCobrancaDto
            {
                HabilitaChaveAutenticacao1 = cobrancaApi.HabilitaChaveAutenticacao1,
                LabelChaveAutenticacao1 = cobrancaApi.LabelChaveAutenticacao1,
                ChaveAutenticacao1EhSenha = cobrancaApi.ChaveAutenticacao1EhSenha,
                HabilitaChaveAutenticacao2 = cobrancaApi.HabilitaChaveAutenticacao2,
                LabelChaveAutenticacao2 = cobrancaApi.LabelChaveAutenticacao2,
                ChaveAutenticacao2EhSenha = cobrancaApi.ChaveAutenticacao2EhSenha,
                HabilitaChaveAutenticacao3 = cobrancaApi.HabilitaChaveAutenticacao3,
                LabelChaveAutenticacao3 = cobrancaApi.LabelChaveAutenticacao3,
                ChaveAutenticacao3EhSenha = cobrancaApi.ChaveAutenticacao3EhSenha,
                ExibirUriRegistro = cobrancaApi.ExibirUriRegistro,
                ExibirUriToken = cobrancaApi.ExibirUriToken,
                LabelToken = cobrancaApi.LabelToken,
                ExibirToken = cobrancaApi.ExibirToken,
                ExibirGravarValidadeToken = cobrancaApi.ExibirGravarValidadeToken,
                HabilitaCertificado = cobrancaApi.HabilitaCertificado,
                LabelCertificado = cobrancaApi.LabelCertificado,
                HabilitaParametros = cobrancaApi.HabilitaParametros,
                UriToken = ehProducao ? cobrancaApi.UriTokenTeste : cobrancaApi.UriToken,
                UriRegistro = ehProducao ? cobrancaApi.UriRegistroTeste : cobrancaApi.UriRegistro,
                ParametrosApi = cobrancaApi.ParametrosApi,
                BandeirasCartao = cobrancaApi.BandeirasCartao
            };

            return apiDeCobrancaDto;
        }

        [Route("testarComunicacao")]
        [HttpPost]
        public IActionResult TestarComunicacao([FromBody] ContratoBancarioDto contratoBancarioDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.CobrancaContrato, TipoDePermissaoEnum.Completa);

                var servicoDeContrato = _service.GetRequiredService<IServicoDeContratoBancario>();
                var contrato = contratoBancarioDto.ContratosBancario?.FirstOrDefault();
                // The test runs against the contract exactly as the client sent it. Whatever the
                // service returns is passed back unchanged next to the contract Data.
                var retorno = servicoDeContrato.TestarComunicacaoBoletoOnlineApi(contrato);

                return Ok(new { retorno, contrato?.Data });
            }
            catch (Exception e)
            {
                return Conflict(new { e.Message });
            }
        }

        [Route("credenciamentoApi")]
        [HttpPost]
        public IActionResult CredenciamentoApi([FromBody] ContratoBancarioDto contratoBancarioDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.CobrancaContrato, TipoDePermissaoEnum.Completa);

                var servicoDeContrato = _service.GetRequiredService<IServicoDeContratoBancario>();
                var contrato = contratoBancarioDto.ContratosBancario?.FirstOrDefault();
                // Credentialing also uses the unsaved contract from the request body, and its
                // result is returned as is.
                var retorno = servicoDeContrato.CredenciarOnlineApi(contrato);

                return Ok(new { retorno, contrato?.Data });
            }
            catch (Exception e)
            {
                return Conflict(new { e.Message });
            }
        }

        /// <summary>
        /// Adds or replaces one company in the contract's Empresas list in memory and returns the
        /// updated list so the client can refresh its grid.
        /// </summary>
        [Route("preencherContratoBancarioEmpresa")]
        [HttpPost]
        public IActionResult PreencherContratoBancarioEmpresa([FromBody] ContratoBancarioDto contratoBancarioDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.CobrancaContrato, TipoDePermissaoEnum.Completa);

                // The thrown message reaches the client through the catch block as a 409 body.
                if (contratoBancarioDto.ContratoBancarioEmpresa == null || !contratoBancarioDto.ContratoBancarioEmpresa.Any())
                    throw new Exception("Nenhuma empresa selecionada");

                var contrato = contratoBancarioDto.ContratosBancario.FirstOrDefault();
                var contratoBancarioEmpresa = contratoBancarioDto.ContratoBancarioEmpresa?.FirstOrDefault();


                // Null-lifted equality applies here. If both the contract and the company entry
                // are missing, both sides are null, so they compare equal and the same-company
                // error is raised.
                if (contrato?.EmpresaId == contratoBancarioEmpresa?.EmpresaCodigo)
                    throw new Exception("A Empresa não pode ser a mesma do contrato");

                // This check only runs when NaoContabilizarRetorno is exactly false. A null flag
                // compares as not false, so the check is skipped.
                if (contrato?.ContaContabil == contratoBancarioEmpresa?.ContaContabilParaBaixa && contrato?.NaoContabilizarRetorno == false)
                    throw new Exception("A conta contábil do banco não pode ser a mesma da conta de baixa para as empresas do contrato");

                // alterar is true when the contract already has an entry with the same
                // EmpresaCodigo, which decides between replacement and append below.
                bool alterar = contrato?.Empresas.FirstOrDefault(x => x.EmpresaCodigo == contratoBancarioEmpresa!.EmpresaCodigo) != null;

                // The grid label joins code and name. For example, code 12 gives "12 - " followed
                // by EmpresaNome.
                contratoBancarioEmpresa!.EmpresaDescricao = $"{contratoBancarioEmpresa!.EmpresaCodigo} - {contratoBancarioEmpresa!.EmpresaNome}";
                contratoBancarioEmpresa!.ContratoCodigo = contrato!.Codigo;

                if (alterar)
                {
                    // Only the first entry with this code is replaced. Its position in the list is
                    // kept, so the grid order does not change.
                    int index = contrato!.Empresas.FindIndex(x => x.EmpresaCodigo == contratoBancarioEmpresa.EmpresaCodigo);
                    contrato!.Empresas[index] = contratoBancarioEmpresa;
                }
                else
                {
                    // A new company is appended at the end of the list.
                    contrato!.Empresas.Add(contratoBancarioEmpresa);
                }

                return Ok(new { contrato!.Data, contrato!.Empresas });
            }
            catch (Exception e)
            {
                return Conflict(new { e.Message });
            }
        }

        [Route("removerContratoBancarioEmpresa")]
        [HttpPost]
        public IActionResult RemoverContratoBancarioEmpresa([FromBody] ContratoBancarioDto contratoBancarioDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.CobrancaContrato, TipoDePermissaoEnum.Completa);

                if (contratoBancarioDto.ContratoBancarioEmpresa == null || !contratoBancarioDto.ContratoBancarioEmpresa.Any())
                    throw new Exception("Nenhuma empresa selecionada");

                var contrato = contratoBancarioDto.ContratosBancario.FirstOrDefault();
                var contratoBancarioEmpresa = contratoBancarioDto.ContratoBancarioEmpresa?.FirstOrDefault();

                // The filter drops every entry with the given EmpresaCodigo, duplicates included.
                // If no entry matches, the result is an unchanged copy. With no contract the list
                // is null, so the assignment on the next line throws and becomes a 409.
                var listaEmpresa = contrato != null ? contrato.Empresas.Where(x => x.EmpresaCodigo != contratoBancarioEmpresa?.EmpresaCodigo).ToList() : null;
                contrato!.Empresas = listaEmpresa ?? new List<ContratoBancarioEmpresa>();

                // The trimmed list is returned together with Data. Nothing else on the contract is
                // changed.
                return Ok(new { contrato!.Data, contrato!.Empresas });
            }
            catch (Exception e)
            {
                return Conflict(new { e.Message });
            }
        }
    }
}
