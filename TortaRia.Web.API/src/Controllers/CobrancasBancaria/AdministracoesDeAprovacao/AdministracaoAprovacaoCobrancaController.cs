/*
 * Exposes HTTP endpoints to list, load, prepare, save, duplicate and remove approval
 * administrations for bank collections. Each action resolves its services from the injected
 * service provider, runs a permission check for the matching security item, then calls the
 * approval service. Any exception in an action becomes a 409 Conflict carrying the exception
 * message; success wraps the data in TodasMensagensRetorno. The Codigo value drives the flow: zero
 * or less means a new record, so duplication resets it to zero and later add/save calls choose the
 * Add permission instead of Update.
 */
using TortaRia.Web.API.Models;
using AutoMapper;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.CobrancaBancaria.AdministracoesDeAprovacao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

using System;
using System.Collections.Generic;
using System.Linq;

using TortaRia.Web.API.ViewModels.AdministracoesDeAprovacao;
using TortaRia.Web.API.ViewModels.Auxiliares;
using TortaRia.Web.API.Controllers.Apps;


namespace TortaRia.Web.API.Controllers.CobrancasBancaria.AdministracoesDeAprovacao
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class AdministracaoAprovacaoCobrancaController : AppController
    {
        /// <summary>
        /// Services are resolved on demand in each action rather than injected individually.
        /// </summary>
        private readonly IServiceProvider _service;
        /// <summary>
        /// Reassigned at the start of every action; if no IPermissao is registered, GetService
        /// returns null and the ?. skips the check.
        /// </summary>
        private IPermissao _permissao;

        public AdministracaoAprovacaoCobrancaController(IServiceProvider service)
        {
            _service = service;
        }


        [Route("obterAdministracaoParaDuplicar")]
        [HttpPost]
        public IActionResult ObterAdministracaoParaDuplicar([FromBody] AdministracaoAprovacaoCobranca administracaoAprovacaoCobranca)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                var empresa = _service.GetService<IServicoDeAdministracaoAprovacaoCobranca>();
                _permissao?.TemPermisssao(Seguranca.AdmAprovacaoDuplicates, TipoDePermissaoEnum.Completa, true);

                // Only the incoming Codigo is used; the stored record replaces the posted body. If
                // the lookup returns null, setting Codigo throws and the catch returns 409.
                administracaoAprovacaoCobranca = empresa.ObterPor(administracaoAprovacaoCobranca.Codigo);
                // Clearing the code makes a later save treat the copy as new, so it is checked
                // against the Add permission.
                administracaoAprovacaoCobranca.Codigo = 0;
                return Ok(new TodasMensagensRetorno<AdministracaoAprovacaoCobranca>(administracaoAprovacaoCobranca));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        [Route("remover")]
        [HttpDelete]
        public IActionResult Remover(int admAprovacaoId)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                var administracaoAprovacaoCobranca = _service.GetService<IServicoDeAdministracaoAprovacaoCobranca>();
                _permissao?.TemPermisssao(Seguranca.AdmAprovacaoRemove, TipoDePermissaoEnum.Completa, true);
                administracaoAprovacaoCobranca.RemoverAdmAprovacaoPor(admAprovacaoId);
                return Ok(new TodasMensagensRetorno<bool>(true));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        [Route("salvar")]
        [HttpPost]
        public IActionResult Salvar([FromBody] AdministracaoAprovacaoCobranca administracaoAprovacaoCobranca)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                var AAC = _service.GetService<IServicoDeAdministracaoAprovacaoCobranca>();
                // Codigo picks the permission: 0 checks AdmAprovacaoAdd, 15 checks
                // AdmAprovacaoUpdate.
                if (administracaoAprovacaoCobranca.Codigo <= 0)
                    _permissao?.TemPermisssao(Seguranca.AdmAprovacaoAdd, TipoDePermissaoEnum.Completa, true);
                else
                    _permissao?.TemPermisssao(Seguranca.AdmAprovacaoUpdate, TipoDePermissaoEnum.Completa, true);

                AAC.Salvar(administracaoAprovacaoCobranca);
                return Ok(new TodasMensagensRetorno<bool>(true));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));

            }
        }

        [Route("obterAdministracaoParaAdicionarOuEditar")]
        [HttpPost]
        public IActionResult ObterAdministracaoParaAdicionarOuEditar([FromBody] AdministracaoAprovacaoCobranca administracaoAprovacaoCobranca)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                var empresa = _service.GetService<IServicoDeAdministracaoAprovacaoCobranca>();
                // Uses the same Add/Update rule as Salvar so the form is gated like the save that
                // follows.
                if (administracaoAprovacaoCobranca.Codigo <= 0)
                    _permissao?.TemPermisssao(Seguranca.AdmAprovacaoAdd, TipoDePermissaoEnum.Completa, true);
                else
                    _permissao?.TemPermisssao(Seguranca.AdmAprovacaoUpdate, TipoDePermissaoEnum.Completa, true);

                // Existing records are reloaded from the service; new ones keep the posted body as
                // the starting point.
                if (administracaoAprovacaoCobranca.Codigo > 0)
                    administracaoAprovacaoCobranca = empresa.ObterPor(administracaoAprovacaoCobranca.Codigo);

                // An unset date (DateTime.MinValue) defaults to today, for both new and loaded
                // records.
                if (administracaoAprovacaoCobranca.DataVigencia == DateTime.MinValue)
                    administracaoAprovacaoCobranca.DataVigencia = DateTime.Today;

                return Ok(new TodasMensagensRetorno<AdministracaoAprovacaoCobranca>(administracaoAprovacaoCobranca));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));

            }
        }

        [Route("obterPorFiltro")]
        [HttpPost]
        public IActionResult ObterPorFiltro([FromBody] AdministracaoAprovacaoCobrancaFiltroDto administracaoAprovacaoCobrancaFiltroDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.AdmAprovacao, TipoDePermissaoEnum.Completa, true);

                var servicoDeEmpresaLocal = _service.GetService<IServicoDeEmpresaLocal>();
                var administracaoAprovacaoCobranca = _service.GetService<IServicoDeAdministracaoAprovacaoCobranca>();


                var empresaLocalLogada = _service.GetService<IEmpresaLocalLogada>();

                // Explicit EmpresaIds win; otherwise all local companies in the logged company's
                // database are used, codes descending. E.g. companies 3 (db A), 5 (db B), 7 (db A)
                // with db A logged in give [7, 3]. A null EmpresaIds makes Any throw, which
                // returns 409.
                var empresaIds = administracaoAprovacaoCobrancaFiltroDto.EmpresaIds.Any() ? administracaoAprovacaoCobrancaFiltroDto.EmpresaIds : servicoDeEmpresaLocal.ObterTodas()
                    .OrderByDescending(c => c.Codigo)
                    .Where(c => c.BancoDeDados == empresaLocalLogada.BancoDeDados)
                    .Select(c => c.Codigo)
                    .ToList();

                var lista = administracaoAprovacaoCobranca.ObterTodasPor(empresaIds, true);
                return Ok(new TodasMensagensRetorno<List<AdministracaoAprovacaoCobranca>>(lista));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }
        [Route("obterParametrosEDadosAuxiliares")]
        [HttpGet]
        public IActionResult ObterParametrosEDadosAuxiliares()
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.AdmAprovacao, TipoDePermissaoEnum.Completa, true);

                // Auxiliary data needs only the general AdmAprovacao permission checked above.
                var dadosAuxiliares = ObterDadosAuxiliares();
                return Ok(new TodasMensagensRetorno<AdministracaoAprovacaoCobrancaAuxiliaresDto>(dadosAuxiliares));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Builds the company combo list from every local company, without the database filter that
        /// ObterPorFiltro applies.
        /// </summary>
        private AdministracaoAprovacaoCobrancaAuxiliaresDto ObterDadosAuxiliares()
        {
            var servicoDeEmpresaLocal = _service.GetService<IServicoDeEmpresaLocal>();
            List<EmpresaLocal> empresaList = servicoDeEmpresaLocal.ObterTodas();
            List<DadosParaCombo> empresasCombo = empresaList.Select(x => new DadosParaCombo
            {
                Codigo = x.Codigo.ToString(),
                Descricao = x.NomeDaEmpresa      
            }).ToList();

            var administracaoAprovacaoCobrancaAutoriazacaoDtoRetorno = new AdministracaoAprovacaoCobrancaAuxiliaresDto
            {
                Empresas = empresasCombo
            };

            return administracaoAprovacaoCobrancaAutoriazacaoDtoRetorno;
        }
       

    }
}
