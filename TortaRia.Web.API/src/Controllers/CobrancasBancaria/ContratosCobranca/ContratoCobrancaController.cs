/*
 * Exposes HTTP endpoints under api/ContratoCobranca for listing, searching, filtering and saving
 * bank collection contracts, and replies with contract DTOs or a message. The read endpoints
 * resolve their services from the injected provider on each call. ObterTodos and ObterPorPesquisa
 * first narrow results to the companies linked to the signed-in user's branches in the selected
 * database. Saving takes the first contract in the DTO, copies API parameters, card brands and
 * remittance actions onto it, then persists it. Every action catches any exception and answers 409
 * Conflict with the exception message.
 */
using TortaRia.Web.API.Models;
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels;
using TortaRia.Web.API.ViewModels.ContratosCobranca;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro;
using MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.IntegracaosVanOnline.Vans;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TortaRia.Web.API.Controllers.CobrancasBancaria.ContratosCobranca
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public partial class ContratoCobrancaController : AppController
    {
        /// <summary>
        /// Service provider used as a locator: GetService yields null for an unregistered service,
        /// while GetRequiredService throws, which the actions' catch blocks turn into a 409.
        /// </summary>
        private readonly IServiceProvider _service;
        /// <summary>
        /// Assigned only in SalvarContrato, just before the permission check.
        /// </summary>
        private IPermissao? _permissao;
        /// <summary>
        /// Remittance actions grouped by occurrence code. Each key is copied onto its actions'
        /// OcorrenciaCodigo when the contract's action list is rebuilt.
        /// </summary>
        private Dictionary<string, List<ContratoBancarioAcoesDaRemessa>> _acoesDaRemessa = new Dictionary<string, List<ContratoBancarioAcoesDaRemessa>>();

        public ContratoCobrancaController(IServiceProvider service)
        {
            _service = service;
        }

        /// <summary>
        /// Returns only active contracts whose company code belongs to a company local to one of
        /// the user's branches in the selected database.
        /// </summary>
        [Route("obterTodos")]
        [HttpGet]
        public IActionResult ObterTodos()
        {
            // Any failure, including a missing required service, becomes a 409 carrying the
            // exception message instead of a 500.
            try
            {
                var empresaSelecionada = ObterEmpresaLocalSelecionada();
                var usuarioConectado = _service.GetService<IUsuarioConectado>();
                var servicoDeFilial = _service.GetService<IServicoDeFilial>();
                // Null-conditional calls let a missing branch service or user reach the company
                // query as null branch codes rather than failing here.
                var filiais = servicoDeFilial?.ObterPorUsuario(usuarioConectado?.UserName, empresaSelecionada?.BancoDeDados);
                var servioDeContratoBancario = _service.GetRequiredService<IServicoDeContratoBancario>();
                var servicoDeEmpresaLocal = _service.GetRequiredService<IServicoDeEmpresaLocal>();
                var empresaLocal = servicoDeEmpresaLocal.ObterPor(new FiltroEmpresaLocal()
                {
                    CodigosDeFilial = filiais?.Select(x => x.Codigo).ToList(),
                    BancoDeDados = empresaSelecionada?.BancoDeDados
                });
                var filtroContratoBancario = new FiltroContratoBancario()
                {
                    Ativo = true,
                    EmpresasIds = empresaLocal.Select(x => x.Codigo).ToList()
                };
                var contratosBancarios = servioDeContratoBancario.ObterPor(filtroContratoBancario);
                // The list view carries only code, description, payment method, bank number,
                // agency and account.
                var contratoBancarioDtos = contratosBancarios
                    .Select(x => new ContratoBancarioDto()
                    {
                        Codigo = x.Codigo,
                        Descricao = x.Descricao,
                        FormaDePagamento = x.FormaDePagamento,
                        Banco = x.BancoNumero,
                        Agencia = x.Agencia,
                        Conta = x.Conta
                    })
                    .ToList();

                return Ok(new TodasMensagensRetorno<List<ContratoBancarioDto>>(contratoBancarioDtos));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Free-text search over contracts. It is scoped to the same branch-derived companies as
        /// ObterTodos, but runs through the generic selection-list service against the selected
        /// database.
        /// </summary>
        [Route("obterPorPesquisa")]
        [HttpPost]
        public IActionResult ObterPorPesquisa([FromBody] string? dadosPesquisa) 
        {
            try
            {
                var listaDeSelecao = _service.GetRequiredService<ITodasListaDeSelecao<ContratoBancario>>();
                var empresaSelecionada = ObterEmpresaLocalSelecionada();
                var usuarioConectado = _service.GetService<IUsuarioConectado>();
                var servicoDeFilial = _service.GetService<IServicoDeFilial>();
                var filiais = servicoDeFilial?.ObterPorUsuario(usuarioConectado?.UserName, empresaSelecionada?.BancoDeDados);
                var servicoDeEmpresaLocal = _service.GetRequiredService<IServicoDeEmpresaLocal>();
                var empresaLocal = servicoDeEmpresaLocal.ObterPor(new FiltroEmpresaLocal()
                {
                    CodigosDeFilial = filiais?.Select(x => x.Codigo).ToList(),
                    BancoDeDados = empresaSelecionada?.BancoDeDados
                });
                // The company filter comes from the container and gets its EmpresaIds here.
                // ObterCondicaoSelecao then embeds the filter object itself, not a copy of its
                // ids.
                var filtroContratoBancario = _service.GetRequiredService<IFiltroContratoBancarioPorEmpresaIds>();
                filtroContratoBancario.EmpresaIds = empresaLocal.Select(x => x.Codigo).ToList();
                var condicaoSelecao = ObterCondicaoSelecao(dadosPesquisa, filtroContratoBancario);
                // The database is passed by name so the first two positional arguments can stay
                // null.
                var contratos = listaDeSelecao.ObterPor(null, null,
                    bancoDeDados: empresaSelecionada?.BancoDeDados,
                    condicaoLista: condicaoSelecao 
                );
                var contratosDtos = contratos
                    .Select(x => new ContratoBancarioDto()
                    {
                        Codigo = x.Codigo,
                        Descricao = x.Descricao,
                        FormaDePagamento = x.FormaDePagamento,
                        Banco = x.BancoNumero,
                        Agencia = x.Agencia,
                        Conta = x.Conta
                    })
                    .ToList();

                return Ok(new TodasMensagensRetorno<List<ContratoBancarioDto>>(contratosDtos));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Builds the selection conditions: one entry carrying the company filter object, then five
        /// text conditions marked Or. For input "12", these test Codigo equal to "12" and
        /// Descricao, FormaDePagamento, Agencia or Conta containing "12". The bank number is
        /// returned in results but never searched. A null search text is passed unchanged into
        /// every text condition.
        /// </summary>
        private static List<CondicaoListaDeSelecao> ObterCondicaoSelecao(string? dadosPesquisa, IFiltroContratoBancarioPorEmpresaIds filtroContratoBancarioPorEmpresaIds)
        {
            var lista = new List<CondicaoListaDeSelecao>
            {
                new CondicaoListaDeSelecao()
                {
                    Filtros = new List<object>()
                    {
                        filtroContratoBancarioPorEmpresaIds
                    }
                },
                new CondicaoListaDeSelecao()
                {
                    Propriedade = nameof(ContratoBancario.Codigo),
                    Operacao = CondicaoOperacaoEnum.Igual,
                    ValorDaPropriedade = dadosPesquisa,
                    CriterioConsulta = CriterioConsultaEnum.Or
                },
                new CondicaoListaDeSelecao()
                {
                    Propriedade = nameof(ContratoBancario.Descricao),
                    Operacao = CondicaoOperacaoEnum.Contem,
                    ValorDaPropriedade = dadosPesquisa,
                    CriterioConsulta = CriterioConsultaEnum.Or
                },
                new CondicaoListaDeSelecao()
                {
                    Propriedade = nameof(ContratoBancario.FormaDePagamento),
                    Operacao = CondicaoOperacaoEnum.Contem,
                    ValorDaPropriedade = dadosPesquisa,
                    CriterioConsulta = CriterioConsultaEnum.Or
                },
                new CondicaoListaDeSelecao()
                {
                    Propriedade = nameof(ContratoBancario.Agencia),
                    Operacao = CondicaoOperacaoEnum.Contem,
                    ValorDaPropriedade = dadosPesquisa,
                    CriterioConsulta = CriterioConsultaEnum.Or
                },
                new CondicaoListaDeSelecao()
                {
                    Propriedade = nameof(ContratoBancario.Conta),
                    Operacao = CondicaoOperacaoEnum.Contem,
                    ValorDaPropriedade = dadosPesquisa,
                    CriterioConsulta = CriterioConsultaEnum.Or
                }
            };

            return lista;
        }

        /// <summary>
        /// Uses the client's filter as given, with no branch or company narrowing added, and always
        /// sets PreencherCombo to true before querying.
        /// </summary>
        [Route("obterPorFiltro")]
        [HttpPost]
        public IActionResult ObterPorFiltro([FromBody] FiltroContratoBancario filtroContratoBancario)
        {
            try
            {
                var servioDeContratoBancario = _service.GetService<IServicoDeContratoBancario>();
                filtroContratoBancario.PreencherCombo = true;
                var contratosBancarios = servioDeContratoBancario.ObterPor(filtroContratoBancario);
                // Unlike the other reads, this mapping includes dates, agreement, bank, company,
                // layout, modality and inactivation fields, so it can feed a detailed grid.
                var contratoBancarioDtos = contratosBancarios
                    .Select(x => new ContratoBancarioDto()
                    {
                        Codigo = x.Codigo,
                        Data = x.Data,
                        Descricao = x.Descricao,
                        Convenio = x.Convenio,
                        BancoDescricao = x.BancoDescricao,
                        Agencia = x.Agencia,
                        Conta = x.Conta,
                        FormaDePagamento = x.FormaDePagamento,
                        EmpresaDescricao = x.EmpresaDescricao,
                        LayoutDeRemessa = x.LayoutDeRemessa,
                        LayoutDeRetorno = x.LayoutDeRetorno,
                        ModalidadeDescricao = x.ModalidadeDescricao,
                        Inativo = x.Inativo,
                        DataInativacao = x.DataInativacao
                        
                    })
                    .ToList();

                return Ok(new TodasMensagensRetorno<List<ContratoBancarioDto>>(contratoBancarioDtos));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Saves a single contract. The steps run in order: permission, input check, optional VAN
        /// template validation, copying the child collections, then Salvar.
        /// </summary>
        [Route("salvarContrato")]
        [HttpPost]
        public IActionResult SalvarContrato([FromBody] ContratoBancarioDto contratoBancarioDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                // The check targets CobrancaContratoNovo with full permission. Its result is not
                // read, so it can stop the save only by throwing into the catch below.
                _permissao?.TemPermisssao(Seguranca.CobrancaContratoNovo, TipoDePermissaoEnum.Completa, true);

                var contratoBancario = contratoBancarioDto.ContratosBancario;

                // A null or empty contract list is rejected with a message, which reaches the
                // client as a 409.
                if (contratoBancario == null || !contratoBancario.Any())
                    throw new Exception("Nenhum contrato encontrado para salvar!");

                var servioDeContratoBancario = _service.GetRequiredService<IServicoDeContratoBancario>();
                // Only the first contract in the list is processed; any further entries are
                // ignored.
                var contrato = contratoBancario.FirstOrDefault();

                // The VAN file-name template is validated only when the contract both integrates
                // with the VAN API and looks up return files by a configured name.
                if (contrato.IntegracaoVanApi && contrato.BuscarArquivoRetornoPorNomeConfigurado)
                    _service.GetRequiredService<IServicoVanOnlineApi>()
                        .ValidarTemplateDoNomeDoArquivoVan(contrato.TemplateNomeArquivoRetornoVan);

                // Child collections are set before Salvar so they are persisted along with the
                // contract.
                PreencherParametrosAPi(contrato, contratoBancarioDto);
                PreencherBandeirasCartao(contrato, contratoBancarioDto);
                PreencherAcoesDaRemessaDoContrato(contrato, contratoBancarioDto.ContratoBancarioComandoDaRemessa);

                servioDeContratoBancario.Salvar(contrato);                
                // A success reply still uses the MensagemErro wrapper, but with status 200.
                return Ok(new MensagemErro<string>("Contrato salvo com sucesso!"));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Replaces contrato.ParametrosApi with entries rebuilt from the DTO and linked to
        /// contrato.Codigo. When the DTO list is empty, the contract's existing parameters are left
        /// untouched.
        /// </summary>
        private static void PreencherParametrosAPi(ContratoBancario contrato, ContratoBancarioDto contratoBancarioDto)
        {
            if (!contratoBancarioDto.ParametrosApi.Any() || contrato is null) return;

            var parametrosApi = contratoBancarioDto.ParametrosApi
                .Select(p => new ContratoBancarioParametrosApi
                {
                    ContratoCodigo = contrato.Codigo,
                    Nome = p.Nome,
                    Valor = p.Valor
                }).ToList();

            contrato.ParametrosApi = parametrosApi;
        }

        /// <summary>
        /// Works the same way for card brands. Each brand and card id pair is linked through
        /// ContratoId to contrato.Codigo, and an empty DTO list leaves the current brands in place.
        /// </summary>
        private static void PreencherBandeirasCartao(ContratoBancario contrato, ContratoBancarioDto contratoBancarioDto)
        {
            if (!contratoBancarioDto.BandeirasCartao.Any() || contrato is null) return;
            
            var bandeirasCartao = contratoBancarioDto.BandeirasCartao
                .Select(b => new ContratoBancarioBandeiraCartao
                {
                    ContratoId = contrato.Codigo,
                    Bandeira = b.Bandeira,
                    CartaoId = b.CartaoId
                }).ToList();

            contrato.BandeirasCartao = bandeirasCartao;
        }
        
        /// <summary>
        /// Rebuilds contrato.AcoesDaRemessa from the licence's remittance actions and the commands
        /// sent in the DTO, flattening _acoesDaRemessa into one list.
        /// </summary>
        private void PreencherAcoesDaRemessaDoContrato(ContratoBancario? contrato,
            List<ContratoBancarioComandoDaRemessa> contratoBancarioComandoDaRemessa)
        {
            if (contrato is null) return;

            // Despite the variable name, this resolves the current-account service, which supplies
            // the licence properties.
            var servioDeContratoBancario = _service.GetService<IServicoDeContaCorrente>();
            // Takes the first licence whose ModalidadeId equals the contract's modality. If none
            // matches, null is passed on to ObterPropriedadeDaLicenca.
            var licenca = contrato.Licencas.FirstOrDefault(x => x.ModalidadeId == contrato.ModalidadeId);
                                    
            var propriedadesDaLicenca = servioDeContratoBancario.ObterPropriedadeDaLicenca(contrato, null, licenca, false)
                .AcoesDeRemessa;
            
            // These two calls run in this order, and the flattening below reads whatever
            // _acoesDaRemessa holds after both.
            PreencherAcoesDaRemessa(contrato, propriedadesDaLicenca);
            
            AtualizarDicionarioComAsAcoesDaRemssaDoContrato(contrato, contratoBancarioComandoDaRemessa);
            
            var acoesComandos = new List<ContratoBancarioAcoesDaRemessa>();
            // Stamps each dictionary key onto its actions before appending them. For example, key
            // "02" holding two actions adds both with OcorrenciaCodigo "02".
            foreach (var item in _acoesDaRemessa)
            {
                item.Value.ForEach(p => p.OcorrenciaCodigo = item.Key);
                acoesComandos.AddRange(item.Value);
            }

            // The contract's remittance actions are replaced as a whole by the flattened list.
            contrato.AcoesDaRemessa = acoesComandos;
        }
    }
}
