/*
 * HTTP API for bank payment contracts: it lists, searches, saves, duplicates and removes
 * contracts, fills the form's combos, previews journal-note templates and tests or credentials a
 * contract's online API settings. Every action resolves its services from the IServiceProvider
 * when it runs, and every action catches any exception and returns 409 Conflict with the message.
 * Most actions first call the permission service. The new, edit and duplicate actions share
 * ObterAuxiliaresConctrato and ObterAuxiliaresBanco. Both helpers build combos and also write
 * defaults into the contract they are given, so the contract sent back already carries those
 * defaults. Saving compares the stored contract's payment forms with the posted ones to mark each
 * form for insert, update or removal.
 */
using TortaRia.Web.API.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Templates;
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.Auxiliares;
using TortaRia.Web.API.ViewModels.ContratoPagamento;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.Extensions.DependencyInjection;
using MeldeVel.Dominio.Pagamentos.PagamentosOnline;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Arquivos;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.WebHook;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Arquivos.Pagamento;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Arquivos.WebHook;
using MeldeVel.Infra.Arquivos.WebHook.Enums;
using MeldeVel.Dominio.IntegracaosVanOnline.Vans;
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis;
using MeldeVel.Dominio.TiposDeEndereco;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.Infra.Tipos.Extensoes;

namespace TortaRia.Web.API.Controllers.Pagamentos.ContratoPagamento
{
    /// <summary>
    /// Routes resolve under api/ContratoPagamento through the [controller] token, and each action
    /// adds its own segment. [Authorize] requires an authenticated caller before any action runs.
    /// [ApiController] turns on automatic validation responses for bound bodies.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class ContratoPagamentoController : AppController
    {
        /// <summary>
        /// Container from which each action resolves its services on demand. GetService returns
        /// null for an unregistered type. The GetRequiredService calls throw instead, and the
        /// actions' catch blocks turn that into a 409 response.
        /// </summary>
        private readonly IServiceProvider _service;
        /// <summary>
        /// Reassigned at the start of each action that checks permissions, just before
        /// TemPermisssao is called. Its return value is never read, so a check can stop a request
        /// only by throwing into the action's catch block.
        /// </summary>
        private IPermissao _permissao;
        /// <summary>
        /// Default remittance file name template given to new contracts. Its placeholders are
        /// expanded by NomeDeArquivoDeRemessa inside ObterNomeDoProximoArquivoPor, not here.
        /// </summary>
        private const string TemplateNomeArquivoRemessa = "PG{Date:ddMMyy}{SeqFile:N0}{SeqRem:N0}.REM";
        /// <summary>
        /// Default search pattern for return files on a new contract. It matches names that end in
        /// .RET.
        /// </summary>
        private readonly string _filtroPadraoParaArquivoDeRetorno = "*.RET";
        /// <summary>
        /// Starting value of SequencialDaProximaRemessa for a new contract, obtained by converting
        /// decimal.One through the To&lt;int&gt; extension.
        /// </summary>
        private readonly int _numeroInicialSequencialRemessa = decimal.One.To<int>();

        /// <summary>
        /// Field keys and display labels sent to the form as the CamposDiario combo by
        /// ObterAuxiliaresConctrato. The keys are the same as those of _camposDiarioValores.
        /// </summary>
        private Dictionary<string, object> _camposDiario = new()
        {
            { "CodigoFornecedor", "Código Fornecedo" },
            { "NomeFornecedor", "Nome do Fornecedor" },
            { "NumeroNota", "Número da Nota" },
            { "NumeroManual", "Número da Parcela" },
            { "TipoDeDocumento", "Tipo de Documento" },
            { "CodigoDaFilial", "Código da Filial" },
            { "Projeto", "Projeto" }
        };

        /// <summary>
        /// Fixed sample values under the same keys, used by ObterTemplateHistoricoFilial to render
        /// a preview. The values mirror the sample Parcela built in ObterCamposParcelas.
        /// </summary>
        private Dictionary<string, object> _camposDiarioValores = new()
        {
            { "CodigoFornecedor", "F1" },
            { "NomeFornecedor", "Nome do Fornecedor" },
            { "NumeroNota", 123444 },
            { "NumeroManual", 1234 },
            { "TipoDeDocumento", TiposDeDocumentosDaParcelaEnum.AdiantamentoDeFornecedor },
            { "CodigoDaFilial", 1 },
            { "Projeto", "Projeto 1" }
        };

        /// <summary>
        /// Only stores the provider. No service is resolved until an action runs.
        /// </summary>
        public ContratoPagamentoController(IServiceProvider service)
        {
            _service = service;
        }

        /// <summary>
        /// Loads a stored contract so it can be copied. It requires the add permission because the
        /// copy will later be saved as a new record. The response carries the contract, both
        /// auxiliary sets and the next remittance file name.
        /// </summary>
        [Route("obterDadosAuxiliareContratoDuplicar")]
        [HttpGet]
        public IActionResult ObterDadosAuxiliareContratoDuplicar(int contratoId)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();

                _permissao.TemPermisssao(Seguranca.PagamentoContratoAdd, TipoDePermissaoEnum.Completa);

                var _servicoDoContrato = _service.GetService<IServicoDoContrato>();
                var contrato = _servicoDoContrato.ObterPor(contratoId, true);

                // Both helpers may rewrite fields of contrato: branch, address type, layouts, API
                // version, API URLs and API parameters. The contract returned below therefore
                // already holds those defaults.
                var auxiliarFormulario = ObterAuxiliaresConctrato(contrato);
                var auxiliarBanco = ObterAuxiliaresBanco(contrato);
                // Zeroed only after the helpers run; neither helper reads Codigo. With Codigo at
                // zero, SalvarContrato takes its Codigo <= 0 branch, so the copy is inserted
                // instead of overwriting the original.
                contrato.Codigo = 0;

                // The nested result carries three values. The first is the next remittance file
                // name. The second is a flag that is true only when CodigoDoBanco equals "341",
                // and false when the code is null. The third is the general parameters'
                // DefinirItemDeFormulario, false when no parameters come back.
                return Ok(new RetornoDadosViewModel<ContratoBancarioDePagamento, ContratoDadosAuxiliaresDto, ContratoDadosAuxiliaresBancoDto, RetornoDadosViewModel<string, bool, bool>>(contrato, auxiliarFormulario, auxiliarBanco, new(ObterNomeDoProximoArquivoPor(contrato), contrato.CodigoDoBanco?.Equals("341") ?? false, auxiliarFormulario.ParametroPagamento?.DefinirItemDeFormulario ?? false)));
            }
            catch (Exception e)
            {
                // Any exception becomes 409 Conflict carrying only the exception message,
                // including one thrown by the permission check. The same pattern closes every
                // action in this controller.
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Renders a caller-supplied template against the fixed values in _camposDiarioValores. A
        /// null or empty template skips the template service and returns an empty string.
        /// </summary>
        [Route("obterTemplateHistoricoFilial")]
        [HttpPost]
        public IActionResult ObterTemplateHistoricoFilial([FromBody] string template)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();

                _permissao.TemPermisssao(Seguranca.PagamentoContrato, TipoDePermissaoEnum.Completa);

                var templateService = _service.GetService<ITodasAsTemplateDeString>();
                var todasAsTempla = string.Empty;
                if (!string.IsNullOrEmpty(template))
                {
                    todasAsTempla = templateService.ObterTemplateDaString(_camposDiarioValores, template);
                }

                return Ok(new TodasMensagensRetorno<string>(todasAsTempla));

            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Fills ObservacaoDiarioTeste with the installment template rendered against a sample
        /// Parcela, then echoes the whole DTO back. When TemplateObservacaoDiario is empty, the DTO
        /// returns exactly as received.
        /// </summary>
        [Route("obterExemploTemplateParcelas")]
        [HttpPost]
        public IActionResult ObterExemploTemplateParcelas([FromBody] ObservacaoDiarioDto observacaoDiarioDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();

                _permissao.TemPermisssao(Seguranca.PagamentoContrato, TipoDePermissaoEnum.Completa);

                var templateService = _service.GetService<ITodasAsTemplateDeString>();
                if (!string.IsNullOrEmpty(observacaoDiarioDto.TemplateObservacaoDiario))
                {
                    // Field names and values here come from
                    // IServicoDePagamento.ObterCamposDaParcelaEValor, not from
                    // _camposDiarioValores. A change in that service's keys therefore changes what
                    // the preview can resolve.
                    var camposDiario = ObterCamposParcelas();
                    observacaoDiarioDto.ObservacaoDiarioTeste = templateService.ObterTemplateDaString(camposDiario, observacaoDiarioDto.TemplateObservacaoDiario);
                }

                return Ok(new TodasMensagensRetorno<ObservacaoDiarioDto>(observacaoDiarioDto));

            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Same flow as the installment preview, applied to the transfer-between-accounts template.
        /// It writes only TransferenciaEntreContasObservacaoDiarioTeste.
        /// </summary>
        [Route("obterExemploTemplateTransfEntreContas")]
        [HttpPost]
        public IActionResult ObterExemploTemplateTransfEntreContas([FromBody] ObservacaoDiarioDto observacaoDiarioDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();

                _permissao.TemPermisssao(Seguranca.PagamentoContrato, TipoDePermissaoEnum.Completa);

                var templateService = _service.GetService<ITodasAsTemplateDeString>();


                if (!string.IsNullOrEmpty(observacaoDiarioDto.TemplateTransferenciaEntreContasObservacaoDiario))
                {
                    var camposDiario = ObterCamposTransferenciaEntreContas();
                    observacaoDiarioDto.TransferenciaEntreContasObservacaoDiarioTeste = templateService.ObterTemplateDaString(camposDiario, observacaoDiarioDto.TemplateTransferenciaEntreContasObservacaoDiario);
                }

                return Ok(new TodasMensagensRetorno<ObservacaoDiarioDto>(observacaoDiarioDto));

            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Same flow for the transfer-to-customer template. It fills only
        /// TransferenciaParaClienteObservacaoDiarioTeste.
        /// </summary>
        [Route("obterExemploTemplateTransfParaCliente")]
        [HttpPost]
        public IActionResult ObterExemploTemplateTransfParaCliente([FromBody] ObservacaoDiarioDto observacaoDiarioDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();

                _permissao.TemPermisssao(Seguranca.PagamentoContrato, TipoDePermissaoEnum.Completa);

                var templateService = _service.GetService<ITodasAsTemplateDeString>();


                if (!string.IsNullOrEmpty(observacaoDiarioDto.TemplateTransferenciaParaClienteObservacaoDiario))
                {
                    var camposDiario = ObterCamposTransferenciaParaCliente();
                    observacaoDiarioDto.TransferenciaParaClienteObservacaoDiarioTeste = templateService.ObterTemplateDaString(camposDiario, observacaoDiarioDto.TemplateTransferenciaParaClienteObservacaoDiario);
                }

                return Ok(new TodasMensagensRetorno<ObservacaoDiarioDto>(observacaoDiarioDto));

            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Combines the three previews in one call. Each template is rendered only when it is
        /// filled; a skipped one leaves its matching Teste property as the caller sent it. Each
        /// rendered template builds a fresh sample entity, so up to three payment services are
        /// resolved per request.
        /// </summary>
        [Route("obterExemplosTemplate")]
        [HttpPost]
        public IActionResult ObterExemplosTemplate([FromBody] ObservacaoDiarioDto observacaoDiarioDto)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();

                _permissao.TemPermisssao(Seguranca.PagamentoContrato, TipoDePermissaoEnum.Completa);

                var templateService = _service.GetService<ITodasAsTemplateDeString>();
                if (!string.IsNullOrEmpty(observacaoDiarioDto.TemplateObservacaoDiario))
                {
                    var camposDiario = ObterCamposParcelas();
                    observacaoDiarioDto.ObservacaoDiarioTeste = templateService.ObterTemplateDaString(camposDiario, observacaoDiarioDto.TemplateObservacaoDiario);
                }

                if (!string.IsNullOrEmpty(observacaoDiarioDto.TemplateTransferenciaEntreContasObservacaoDiario))
                {
                    var camposDiario = ObterCamposTransferenciaEntreContas();
                    observacaoDiarioDto.TransferenciaEntreContasObservacaoDiarioTeste = templateService.ObterTemplateDaString(camposDiario, observacaoDiarioDto.TemplateTransferenciaEntreContasObservacaoDiario);
                }

                if (!string.IsNullOrEmpty(observacaoDiarioDto.TemplateTransferenciaParaClienteObservacaoDiario))
                {
                    var camposDiario = ObterCamposTransferenciaParaCliente();
                    observacaoDiarioDto.TransferenciaParaClienteObservacaoDiarioTeste = templateService.ObterTemplateDaString(camposDiario, observacaoDiarioDto.TemplateTransferenciaParaClienteObservacaoDiario);
                }

                return Ok(new TodasMensagensRetorno<ObservacaoDiarioDto>(observacaoDiarioDto));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Lists the field keys available to transfer-between-accounts templates as combo entries.
        /// Each key becomes Codigo, and the dictionary value converted with ToString becomes
        /// Descricao. A null value would throw there and return 409.
        /// </summary>
        [Route("obterListaDeCamposTransfEntreContas")]
        [HttpGet]
        public IActionResult ObterListaDeCamposTransfEntreContas()
        {
            // Only the catch block assigns this; the success path returns directly from inside
            // try.
            IActionResult resultado;
            try
            {
                _permissao = _service.GetService<IPermissao>();

                _permissao.TemPermisssao(Seguranca.PagamentoContrato, TipoDePermissaoEnum.Completa);

                var camposDiario = ObterCamposTransferenciaEntreContas();


                return Ok(new TodasMensagensRetorno<IEnumerable<DadosParaCombo>>(camposDiario.Select(c => new DadosParaCombo { Codigo = c.Key, Descricao = c.Value.ToString() })));

            }
            catch (Exception e)
            {
                resultado = Conflict(new MensagemErro<string>(e.Message));
            }

            return resultado;
        }

        /// <summary>
        /// Builds a throwaway TransferenciaEntreConta with fixed sample values and asks the
        /// transfer service for its field-to-value dictionary. DataDoPagamento is DateTime.Now, so
        /// the date shown in previews changes from call to call.
        /// </summary>
        private Dictionary<string, object> ObterCamposTransferenciaEntreContas()
        {
            var _servicoPagamento = _service.GetService<IServicoDeTransferenciaEntreConta>();

            var _parcela = new TransferenciaEntreConta
            {
                Id = 1,
                Status = 1,
                Observacao = "Observação",
                ProjetoDestino = "Projeto",
                DataDoPagamento = DateTime.Now
            };

            var camposDiario = _servicoPagamento.ObterCamposDaTransferenciaEntreContaEValor(_parcela);
            return camposDiario;
        }

        /// <summary>
        /// Same listing as the transfer-between-accounts one, for transfer-to-customer template
        /// fields.
        /// </summary>
        [Route("obterListaDeCamposTransfParaCliente")]
        [HttpGet]
        public IActionResult ObterListaDeCamposTransfParaCliente()
        {
            IActionResult resultado;
            try
            {
                _permissao = _service.GetService<IPermissao>();

                _permissao.TemPermisssao(Seguranca.PagamentoContrato, TipoDePermissaoEnum.Completa);

                var camposDiario = ObterCamposTransferenciaParaCliente();


                return Ok(new TodasMensagensRetorno<IEnumerable<DadosParaCombo>>(camposDiario.Select(c => new DadosParaCombo { Codigo = c.Key, Descricao = c.Value.ToString() })));

            }
            catch (Exception e)
            {
                resultado = Conflict(new MensagemErro<string>(e.Message));
            }

            return resultado;
        }

        /// <summary>
        /// Sample TransferenciaParaCliente used by the previews and the field list. As in the other
        /// samples, the payment date is the current time.
        /// </summary>
        private Dictionary<string, object> ObterCamposTransferenciaParaCliente()
        {
            var _servicoPagamento = _service.GetService<IServicoDeTransferenciaParaCliente>();

            var _parcela = new TransferenciaParaCliente
            {
                Id = 1,
                CodigoCliente = "1",
                NomeCliente = "Nome do Cliente",
                Observacao = "Observação",
                FavorecidoConta = "12345-6",
                DataDoPagamento = DateTime.Now,
            };

            var camposDiario = _servicoPagamento.ObterCamposDaTransferenciaParaClienteEValor(_parcela);
            return camposDiario;
        }

        /// <summary>
        /// Lists installment template fields. The bound contract body may be empty and is never
        /// read by the method.
        /// </summary>
        [Route("obterListaDeCamposParcelas")]
        [HttpGet]
        public IActionResult ObterListaDeCamposParcelas([FromBody(EmptyBodyBehavior = EmptyBodyBehavior.Allow)] ContratoBancarioDePagamento contratoBancarioDePagamento)
        {
            IActionResult resultado;
            try
            {
                _permissao = _service.GetService<IPermissao>();

                _permissao.TemPermisssao(Seguranca.PagamentoContrato, TipoDePermissaoEnum.Completa);

                var camposDiario = ObterCamposParcelas();


                return Ok(new TodasMensagensRetorno<IEnumerable<DadosParaCombo>>(camposDiario.Select(c => new DadosParaCombo { Codigo = c.Key, Descricao = c.Value.ToString() })));

            }
            catch (Exception e)
            {
                resultado = Conflict(new MensagemErro<string>(e.Message));
            }

            return resultado;
        }

        /// <summary>
        /// Sample Parcela whose values match _camposDiarioValores key for key. IServicoDePagamento
        /// turns it into the field dictionary used by the installment previews and the field list.
        /// </summary>
        private Dictionary<string, object> ObterCamposParcelas()
        {
            var _servicoPagamento = _service.GetService<IServicoDePagamento>();

            var _parcela = new Parcela
            {
                CodigoFornecedor = "F1",
                NomeFornecedor = "Nome do Fornecedor",
                NumeroNota = 123444,
                NumeroManual = 1234,
                TipoDeDocumento = TiposDeDocumentosDaParcelaEnum.AdiantamentoDeFornecedor,
                CodigoDaFilial = 1,
                Projeto = "Projeto 1"
            };

            var camposDiario = _servicoPagamento.ObterCamposDaParcelaEValor(_parcela);
            return camposDiario;
        }

        /// <summary>
        /// Deletes the contract identified by the body's Codigo after the delete permission check.
        /// No other field of the posted contract is used.
        /// </summary>
        [Route("removerContrato")]
        [HttpPost]
        public IActionResult RemoverContrato([FromBody] ContratoBancarioDePagamento contratoBancarioDePagamento)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();

                _permissao.TemPermisssao(Seguranca.PagamentoContratoDelete, TipoDePermissaoEnum.Completa);
                
                var _servicoDoContrato = _service.GetService<IServicoDoContrato>();

                _servicoDoContrato.Remover(contratoBancarioDePagamento.Codigo);

                return Ok(new TodasMensagensRetorno<bool>(true));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Inserts or updates a contract under the update permission. The VAN return-file name
        /// templates are validated first, so an invalid template stops the request before anything
        /// is written. A Codigo of zero or less means a new record. Otherwise the stored version is
        /// reloaded to work out each payment form's StateRecord, and Atualizar then receives the
        /// posted contract.
        /// </summary>
        [Route("salvarContrato")]
        [HttpPost]
        public IActionResult SalvarContrato([FromBody] ContratoBancarioDePagamento contratoBancarioDePagamento)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();

                _permissao.TemPermisssao(Seguranca.PagamentoContratoUpdate, TipoDePermissaoEnum.Completa);

                var _servicoDoContrato = _service.GetService<IServicoDoContrato>();

                // Resolved with GetRequiredService, so a missing registration fails the whole save
                // with 409, even when neither validation below runs.
                var _servicoVanApi = _service.GetRequiredService<IServicoVanOnlineApi>();
                // The payment return template is validated only when VAN integration is on and
                // return files are looked up by the configured name. Any exception the validation
                // throws ends the save before Incluir or Atualizar.
                if (contratoBancarioDePagamento.IntegracaoVanApi && contratoBancarioDePagamento.BuscarArquivoRetornoPagamentoPorNomeConfigurado)
                    _servicoVanApi.ValidarTemplateDoNomeDoArquivoVan(contratoBancarioDePagamento.TemplateNomeArquivoRetornoPagamentoVan);

                // Same rule for the DDA return template, checked independently of the payment one.
                if (contratoBancarioDePagamento.IntegracaoVanApi && contratoBancarioDePagamento.BuscarArquivoRetornoDdaPorNomeConfigurado)
                    _servicoVanApi.ValidarTemplateDoNomeDoArquivoVan(contratoBancarioDePagamento.TemplateNomeArquivoRetornoDdaVan);

                if (contratoBancarioDePagamento.Codigo <= 0)
                {
                    // On insert every payment form is marked eAdd, including forms that still
                    // carry a Codigo. This covers forms kept on a contract returned by
                    // ObterDadosAuxiliareContratoDuplicar.
                    contratoBancarioDePagamento.FormasDePagamento.ToList().ForEach(f => f.StateRecord = MeldeVel.Dominio.Comum.EnumStateRecord.eAdd);
                    _servicoDoContrato.Incluir(contratoBancarioDePagamento);
                }
                else
                {
                    // The stored contract is read only to learn which payment form codes already
                    // exist. The posted contract is the one that gets saved.
                    var contratoBanco = _servicoDoContrato.ObterPor(contratoBancarioDePagamento.Codigo, true);
                    AlteraStatusFormasDePgamento(contratoBanco, contratoBancarioDePagamento);
                    _servicoDoContrato.Atualizar(contratoBancarioDePagamento);
                }

                return Ok(new TodasMensagensRetorno<bool>(true));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Marks the posted contract's payment forms by comparing their codes with the stored
        /// contract. Example: stored codes 5 and 7, posted codes 0 and 5. The form with 0 becomes
        /// eAdd, 5 becomes eUpdate, and the stored 7 is marked eRemove and appended to the posted
        /// list so Atualizar sees the removal. A posted positive code absent from storage, such as
        /// 9, keeps whatever StateRecord it arrived with.
        /// </summary>
        private void AlteraStatusFormasDePgamento(ContratoBancarioDePagamento contratoBanco, ContratoBancarioDePagamento contrato)
        {
            // Both code sequences are lazy LINQ queries, so they are evaluated again each time
            // Contains runs against them.
            var formasDePagamentoCodigosBanco = contratoBanco.FormasDePagamento.Select(f => f.Codigo);
            var formasDePagamentoCodigos = contrato.FormasDePagamento.Select(f => f.Codigo);
            //Novas - insert
            contrato.FormasDePagamento.Where(c => c.Codigo <= 0).ToList().ForEach(f => f.StateRecord = MeldeVel.Dominio.Comum.EnumStateRecord.eAdd);
            //Antigas
            contrato.FormasDePagamento.Where(c => formasDePagamentoCodigosBanco.Contains(c.Codigo)).ToList().ForEach(f => f.StateRecord = MeldeVel.Dominio.Comum.EnumStateRecord.eUpdate);

            //Deletadas
            var deletandoFormas = contratoBanco.FormasDePagamento.Where(f => !formasDePagamentoCodigos.Contains(f.Codigo)).ToList();
            // The removal list was materialised with ToList before AddRange runs. Its query reads
            // contrato.FormasDePagamento through formasDePagamentoCodigos, and enumerating it
            // while that same list grows would throw. The appended items are the stored instances,
            // not posted ones.
            if (deletandoFormas.Any())
            {
                deletandoFormas.ForEach(f => f.StateRecord = MeldeVel.Dominio.Comum.EnumStateRecord.eRemove);
                contrato.FormasDePagamento.AddRange(deletandoFormas);
            }
        }

        /// <summary>
        /// Runs a communication test with the posted contract's API settings, which do not need to
        /// be saved first. The boolean returned next to the service's text is true whenever that
        /// text contains "Erro:", and false otherwise.
        /// </summary>
        [Route("testarComunicacaoApi")]
        [HttpPost]
        public IActionResult TestarComunicacaoApi([FromBody] ContratoBancarioDePagamento contratoBancario)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();

                _permissao.TemPermisssao(Seguranca.PagamentoContrato, TipoDePermissaoEnum.Completa);

                var serviceApi = _service.GetService<IServicoPagamentoOnline>();

                var resultado = serviceApi.TestarComunicacaoPagamentoOnlineApi(contratoBancario);
                var sucesso = resultado.Contains("Erro:");

                return Ok(new RetornoDadosViewModel<string, bool>(resultado, sucesso));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Runs API credentialing with the posted contract's settings. It returns the service text
        /// with the same flag: true when the text contains "Erro:".
        /// </summary>
        [Route("credenciamentoApi")]
        [HttpPost]
        public IActionResult CredenciamentoApi([FromBody] ContratoBancarioDePagamento contratoBancario)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();

                _permissao.TemPermisssao(Seguranca.PagamentoContrato, TipoDePermissaoEnum.Completa);

                var serviceApi = _service.GetService<IServicoPagamentoOnline>();

                var resultado = serviceApi.CredenciamentoPagamentoOnlineApi(contratoBancario);
                var sucesso = resultado.Contains("Erro:");

                return Ok(new RetornoDadosViewModel<string, bool>(resultado, sucesso));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Looks up the API version chosen in the form and fills the contract's token and process
        /// URLs for the chosen environment. A VersaoApi of "0" means none was chosen: no lookup
        /// happens, the DTO comes back null and the URLs stay as posted. Unlike
        /// ObterAuxiliaresBanco, this path does not merge the API's parameters into ParametrosApi.
        /// </summary>
        [Route("carregarApiSelecionada")]
        [HttpPost]
        public IActionResult CarregarApiSelecionada([FromBody] ContratoBancarioDePagamento contratoBancario)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();

                _permissao.TemPermisssao(Seguranca.PagamentoContrato, TipoDePermissaoEnum.Completa);

                var _servicoApiPagamento = _service.GetService<IServicoApiDePagamentoOnline>();

                var apiSelecionada = contratoBancario.VersaoApi != "0" ? _servicoApiPagamento.ObterPor(contratoBancario.VersaoApi) : null;
                ApiPagamentoDto _apiViewModel = null;
                if (apiSelecionada != null)
                {
                    // Only the Teste environment value selects the test URIs. Any other
                    // TipoAmbienteApi value selects UriToken and UriRegistro.
                    bool ehAmbienteTeste = contratoBancario.TipoAmbienteApi == EnumTipoAmbienteProcessoApi.Teste.To<int>();
                    _apiViewModel = new ApiPagamentoDto().CopyPropertiesFrom(apiSelecionada);
                    contratoBancario.UrlTokenApi = ehAmbienteTeste ? apiSelecionada.UriTokenTeste : apiSelecionada.UriToken;
                    contratoBancario.UrlProcessoApi = ehAmbienteTeste ? apiSelecionada.UriRegistroTeste : apiSelecionada.UriRegistro;
                }

                return Ok(new RetornoDadosViewModel<ApiPagamentoDto, ContratoBancarioDePagamento>(_apiViewModel, contratoBancario));
            }
            catch (Exception ex)
            {
                return Conflict(new MensagemErro<string>(ex.Message));
            }
        }

        /// <summary>
        /// Returns the file name the next remittance would get, from the posted contract's sequence
        /// and template. Nothing is saved.
        /// </summary>
        [Route("obterNomeDoProximoArquivo")]
        [HttpPost]
        public IActionResult ObterNomeDoProximoArquivo([FromBody] ContratoBancarioDePagamento contratoBancarioDePagamento)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();

                _permissao.TemPermisssao(Seguranca.PagamentoContrato, TipoDePermissaoEnum.Completa);

                var proximoNomeArquivo = ObterNomeDoProximoArquivoPor(contratoBancarioDePagamento);
                return Ok(new TodasMensagensRetorno<string>(proximoNomeArquivo));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Shares its C# name with the GET action for a new contract but is routed at
        /// obterDadosAuxiliareBanco. It reruns the bank-dependent defaults on the posted contract
        /// and returns that contract with the bank combos. The "341" flag here tolerates a null
        /// body and a null bank code.
        /// </summary>
        [Route("obterDadosAuxiliareBanco")]
        [HttpPost]
        public IActionResult ObterDadosAuxiliareContratoNovo([FromBody] ContratoBancarioDePagamento contratoBancario)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();

                _permissao.TemPermisssao(Seguranca.PagamentoContrato, TipoDePermissaoEnum.Completa);

                var auxiliarBanco = ObterAuxiliaresBanco(contratoBancario);

                return Ok(new RetornoDadosViewModel<ContratoBancarioDePagamento, ContratoDadosAuxiliaresBancoDto, TodasMensagensRetorno<bool>>(contratoBancario, auxiliarBanco, new(contratoBancario?.CodigoDoBanco?.Equals("341") ?? false)));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Builds the bank-dependent combos and also normalises the given contract in place. The
        /// WebHook version, the remittance, return and DDA layout codes, the API version, the API
        /// URLs and the API parameters may all be rewritten. The constant "0" is the placeholder
        /// code for no API or WebHook version, and both version lists start with a "0" entry.
        /// </summary>
        private ContratoDadosAuxiliaresBancoDto ObterAuxiliaresBanco(ContratoBancarioDePagamento contratoBancario)
        {
            const string apiPadrao = "0";
            var _servicoTodosOsEnumeradores = _service.GetService<ITodosOsEnumeradores>();
            var _servicoContrato = _service.GetService<IServicoDoContrato>();
            var _servicoApiPagamento = _service.GetService<IServicoApiDePagamentoOnline>();
            var _serviceApiWebHook = _service.GetService<IServicoWebHook>();

            // WebHook versions are looked up with the bank code even when it is null. The
            // resulting list then gets a "Nao informado" entry with code "0" at index 0.
            var versoesWebHook = _serviceApiWebHook.ObterTodosPor(contratoBancario?.CodigoDoBanco, TipoWebHookEnum.Pagamento);
            // A null, empty or blank WebHook version becomes "0". A filled one is kept as it is,
            // without trimming.
            contratoBancario.ApiWebHookVersao = !string.IsNullOrEmpty(contratoBancario?.ApiWebHookVersao?.Trim()) ? contratoBancario?.ApiWebHookVersao : apiPadrao;
            List<DadosParaCombo> versoesWebHooksViewModel = versoesWebHook.Select(w => new DadosParaCombo { Codigo = w.CodigoApi, Descricao = w.DescricaoApi }).ToList();
            versoesWebHooksViewModel.Insert(0, new DadosParaCombo { Codigo = apiPadrao, Descricao = "Nao informado" });


            #region Layouts
            var banco = contratoBancario.CodigoDoBanco;
            Dictionary<object, string> layoutsRemessa = ObterLayoutsRemessa(banco, _servicoContrato);
            Dictionary<object, string> layoutsRetorno = ObterLayoutsRetorno(banco, _servicoContrato);
            Dictionary<object, string> layoutsDda = ObterLayoutDda(banco, _servicoContrato);


            // A remittance layout code that is empty, or not among the listed keys, is replaced.
            // The replacement is the first key the dictionary enumerates, or an empty string when
            // the bank has no layout. Example: keys 10 and 20 with a stored "30" gives "10". Keys
            // are compared through ToString, so "10" matches a key of 10.
            if (string.IsNullOrEmpty(contratoBancario.CodigoDoLayoutDaRemessa) || !layoutsRemessa.ToList().Exists(l => l.Key.ToString() == contratoBancario?.CodigoDoLayoutDaRemessa))
                contratoBancario.CodigoDoLayoutDaRemessa = layoutsRemessa.FirstOrDefault().Key?.ToString() ?? string.Empty;


            // Same replacement rule for the return layout.
            if (string.IsNullOrEmpty(contratoBancario.CodigoDoLayoutDeRetorno) || !layoutsRetorno.ToList().Exists(l => l.Key.ToString() == contratoBancario?.CodigoDoLayoutDeRetorno))
                contratoBancario.CodigoDoLayoutDeRetorno = layoutsRetorno.FirstOrDefault().Key?.ToString() ?? string.Empty;


            // Same replacement rule for the DDA layout.
            if (string.IsNullOrEmpty(contratoBancario.CodigoDoLayoutDeDda) || !layoutsDda.ToList().Exists(l => l.Key.ToString() == contratoBancario?.CodigoDoLayoutDeDda))
                contratoBancario.CodigoDoLayoutDeDda = layoutsDda.FirstOrDefault().Key?.ToString() ?? string.Empty;

            #endregion 

            var versoesApi = new List<DadosParaCombo>();
            var tiposAmbienteApi = new List<DadosParaCombo>();

            // API versions and environments are loaded only when a bank is set. Without a bank
            // both combos go out empty, and VersaoApi is still normalised below.
            if (!string.IsNullOrEmpty(contratoBancario.CodigoDoBanco))
            {
                var api = _servicoApiPagamento.ObterTodosPor(contratoBancario.CodigoDoBanco);
                var tiposDeAmbienteApi = _servicoTodosOsEnumeradores.ObterTodos<EnumTipoAmbienteProcessoApi>();

                versoesApi = api.Select(v => new DadosParaCombo { Codigo = v.CodigoApi, Descricao = v.DescricaoApi }).ToList();
                // The "Não informada" entry with code "0" is put first, so it is the fallback
                // picked just below.
                versoesApi.Insert(0, new DadosParaCombo { Codigo = apiPadrao, Descricao = "Não informada" });


                tiposAmbienteApi = tiposDeAmbienteApi.Select(t => new DadosParaCombo
                {
                    Codigo = t.ID.To<int>().ToString(),
                    Descricao = t.Description
                })
                .ToList();

                // A filled VersaoApi that this bank does not offer resets to the first entry of
                // versoesApi, which is always the "0" placeholder inserted above. Example: the
                // bank offers "v1" and "v2" and the contract holds "v9", so it becomes "0".
                if (!string.IsNullOrEmpty(contratoBancario.VersaoApi) && !api.Exists(a => a.CodigoApi == contratoBancario.VersaoApi))
                {
                    contratoBancario.VersaoApi = versoesApi.FirstOrDefault()?.Codigo ?? apiPadrao;
                }
            }

            // Null or blank becomes "0", and any other value is trimmed, so " v1 " is kept as
            // "v1". This also runs when no bank is set, so a version the contract already held
            // survives in that case.
            contratoBancario.VersaoApi = !string.IsNullOrEmpty(contratoBancario.VersaoApi?.Trim()) ? contratoBancario.VersaoApi?.Trim() : apiPadrao;
            // Only a version other than "0" is looked up. A null lookup result leaves DadosApi
            // null and the URLs untouched.
            var apiSelecionada = contratoBancario.VersaoApi != apiPadrao ? _servicoApiPagamento.ObterPor(contratoBancario.VersaoApi) : null;
            ApiPagamentoDto _apiViewModel = null;
            if (apiSelecionada != null)
            {
                bool ehAmbienteTeste = contratoBancario.TipoAmbienteApi == EnumTipoAmbienteProcessoApi.Teste.To<int>();
                _apiViewModel = new ApiPagamentoDto().CopyPropertiesFrom(apiSelecionada);
                contratoBancario.UrlTokenApi = ehAmbienteTeste ? apiSelecionada.UriTokenTeste : apiSelecionada.UriToken;
                contratoBancario.UrlProcessoApi = ehAmbienteTeste ? apiSelecionada.UriRegistroTeste : apiSelecionada.UriRegistro;

                // Only parameters whose Nome is not already on the contract are added, after the
                // contract's existing ParametrosApi.
                if (_apiViewModel.ParametrosApi.Any())
                {
                    //Verifica se os parametros da api já foram gravados
                    var paramentroJaAdicionados = contratoBancario.ParametrosApi.Select(c => c.Nome);
                    // Example: the contract holds parameters A and B, and the API defines B and C.
                    // The result is A, B, C, and B keeps the contract's stored value instead of
                    // the API's default.
                    contratoBancario.ParametrosApi = contratoBancario.ParametrosApi.Concat(_apiViewModel.ParametrosApi.Where(p => !paramentroJaAdicionados.Contains(p.Nome))
                        .Select(p => new ContratoBancarioDePagamentoParametroApi { Nome = p.Nome, Valor = p.Valor })).ToList();
                }
            }


            // Layout keys are typed as object, so ToString turns them into combo codes that match
            // the comparison used for the defaults above.
            return new ContratoDadosAuxiliaresBancoDto
            {
                LayoutsDaRemessa = layoutsRemessa.Select(l => new DadosParaCombo { Codigo = l.Key.ToString(), Descricao = l.Value }).ToList(),

                LayoutsRetorno = layoutsRetorno.Select(l => new DadosParaCombo { Codigo = l.Key.ToString(), Descricao = l.Value }).ToList(),

                LayoutsDeDda = layoutsDda.Select(l => new DadosParaCombo { Codigo = l.Key.ToString(), Descricao = l.Value }).ToList(),

                TiposAmbienteApi = tiposAmbienteApi,
                VersaoApi = versoesApi,
                DadosApi = _apiViewModel,
                versaoWebHook = versoesWebHooksViewModel
            };
        }

        /// <summary>
        /// Builds the certificate combo for one branch. Each entry shows the expiry date as
        /// dd/MM/yyyy, where the slash follows the current culture's date separator, then the
        /// description passed through MaxLength(80). A "Não Informado" entry with code "0" always
        /// comes first, even when the branch has no certificates.
        /// </summary>
        private List<DadosParaCombo> ObteCombosCertificadoApi(int codigoDaFilial)
        {
            var certificados = ObterCertificaficadosFilial(codigoDaFilial);

            var retorno = new List<DadosParaCombo>();
            if (certificados.Any())
            {
                foreach (var item in certificados)
                {
                    string descricao = $"Data Expiracao:{item.DataDeExpiracao:dd/MM/yyyy} - {item.Descricao.MaxLength(80)}";
                    retorno.Add(new DadosParaCombo { Codigo = item.Codigo.ToString(), Descricao = descricao });
                }
            }

            retorno.Insert(0, new DadosParaCombo { Codigo = 0.ToString(), Descricao = "Não Informado" });
            return retorno;
        }
        private List<Certificado> ObterCertificaficadosFilial(int codigoDaFilial)
        {
            var _certificado = _service.GetService<IServicoCertificado>();
            var certificados = _certificado.ObterTodosPor(codigoDaFilial, false);
            return certificados;
        }

        /// <summary>
        /// Lists DDA layouts as a key-to-description dictionary. A null bank asks for every bank's
        /// layouts; otherwise only that bank's are listed. The service parameter defaults to null
        /// but is called either way, so callers pass it.
        /// </summary>
        private Dictionary<object, string> ObterLayoutDda(string banco = null, IServicoDoContrato servicoDoContrato = null)
        {
            List<int> layoutsPesquisar = new() { EnumTipoLayoutGenerico.LayoutDda.To<int>() };
            return banco == null ? servicoDoContrato.ObterLayouties(layoutsPesquisar) : servicoDoContrato.ObterLayouties(layoutsPesquisar, banco);
        }

        /// <summary>
        /// Return layouts include the combined remittance-and-return type, so a combined layout
        /// shows up in both the return and the remittance combos.
        /// </summary>
        private Dictionary<object, string> ObterLayoutsRetorno(string banco = null, IServicoDoContrato servicoDoContrato = null)
        {
            List<int> layoutsPesquisar = new() { EnumTipoLayoutGenerico.LayoutRetorno.To<int>(), EnumTipoLayoutGenerico.LayoutRemessaERetorno.To<int>() };
            return banco == null ? servicoDoContrato.ObterLayouties(layoutsPesquisar) : servicoDoContrato.ObterLayouties(layoutsPesquisar, banco);
        }

        /// <summary>
        /// Remittance layouts are the pure remittance type plus the combined type. The same bank
        /// rule applies as in the other layout helpers.
        /// </summary>
        private Dictionary<object, string> ObterLayoutsRemessa(string banco = null, IServicoDoContrato servicoDoContrato = null)
        {
            List<int> layoutsPesquisar = new() { EnumTipoLayoutGenerico.LayoutRemessa.To<int>(), EnumTipoLayoutGenerico.LayoutRemessaERetorno.To<int>() };
            return banco == null ? servicoDoContrato.ObterLayouties(layoutsPesquisar) : servicoDoContrato.ObterLayouties(layoutsPesquisar, banco);
        }


        /// <summary>
        /// Starts a blank contract under the add permission, using the defaults from this class's
        /// fields: the starting sequence, the *.RET filter, the remittance name template and
        /// VersaoApi "0". Only the contract auxiliaries are built here; the bank auxiliaries are
        /// not.
        /// </summary>
        [Route("obterDadosAuxiliareContratoNovo")]
        [HttpGet]
        public IActionResult ObterDadosAuxiliareContratoNovo()
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();

                _permissao.TemPermisssao(Seguranca.PagamentoContratoAdd, TipoDePermissaoEnum.Completa);

                var novoContrato = new ContratoBancarioDePagamento
                {
                    DataCadastro = DateTime.Now,
                    RestringirProjeto = false,
                    SequencialDaProximaRemessa = _numeroInicialSequencialRemessa,
                    FiltroParaArquivoDeRetorno = _filtroPadraoParaArquivoDeRetorno,
                    TemplateDoNomeDoArquivoDeRemessa = TemplateNomeArquivoRemessa,
                    VersaoApi = decimal.Zero.ToString()
                };
                // Also sets CodigoDaFilial and CodigoDoTipoDeEndereco to the first available
                // entries, since both are still zero on the new object.
                var auxiliarFormulario = ObterAuxiliaresConctrato(novoContrato);

                // CodigoDoBanco is not set in the initializer above, so the "341" flag is false
                // unless the contract's own construction fills it.
                return Ok(new RetornoDadosViewModel<ContratoBancarioDePagamento, ContratoDadosAuxiliaresDto, RetornoDadosViewModel<string, bool, bool>>(novoContrato, auxiliarFormulario, new(ObterNomeDoProximoArquivoPor(novoContrato), novoContrato.CodigoDoBanco?.Equals("341") ?? false, auxiliarFormulario.ParametroPagamento?.DefinirItemDeFormulario ?? false)));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Loads a stored contract for editing under the update permission and returns it with both
        /// auxiliary sets and the next remittance file name. Defaults the helpers write into it are
        /// not persisted until SalvarContrato runs.
        /// </summary>
        [Route("obterDadosAuxiliareContratoEditar")]
        [HttpGet]
        public IActionResult ObterDadosAuxiliareContratoEditar(int contratoId)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();

                _permissao.TemPermisssao(Seguranca.PagamentoContratoUpdate, TipoDePermissaoEnum.Completa);

                var _servicoDoContrato = _service.GetService<IServicoDoContrato>();
                var contrato = _servicoDoContrato.ObterPor(contratoId, true);

                var auxiliarFormulario = ObterAuxiliaresConctrato(contrato);
                var auxiliarBanco = ObterAuxiliaresBanco(contrato);

                return Ok(new RetornoDadosViewModel<ContratoBancarioDePagamento, ContratoDadosAuxiliaresDto, ContratoDadosAuxiliaresBancoDto, RetornoDadosViewModel<string, bool, bool>>(contrato, auxiliarFormulario, auxiliarBanco, new(ObterNomeDoProximoArquivoPor(contrato), contrato.CodigoDoBanco?.Equals("341") ?? false, auxiliarFormulario.ParametroPagamento?.DefinirItemDeFormulario ?? false)));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Asks NomeDeArquivoDeRemessa for the name an inclusion remittance would get. It uses the
        /// contract's next sequence and name template, with the file sequence fixed at 1. Nothing
        /// here increments or stores the sequence.
        /// </summary>
        private string ObterNomeDoProximoArquivoPor(ContratoBancarioDePagamento novoContrato)
        {
            var nomeArquivoRemessa = new NomeDeArquivoDeRemessa
            {
                SequenciaDaRemessa = novoContrato.SequencialDaProximaRemessa,
                SequenciaDoArquivo = 1,
                TeamplateDoArquivo = novoContrato.TemplateDoNomeDoArquivoDeRemessa,
                TipoDaRemessa = TipoDaOrdemDePagamentoEnum.InclusaoDePagamento
            };

            var proximoNomeArquivo = nomeArquivoRemessa.ObternhaUmNomeValido();
            return proximoNomeArquivo;
        }

        /// <summary>
        /// Builds the bank-independent combos for the contract form. It writes two defaults into
        /// the contract: the first address type when CodigoDoTipoDeEndereco is zero or less, and
        /// the first branch when CodigoDaFilial is zero or less, each falling back to 0 when the
        /// list is empty. The branch default has to be set before the certificate combo is built,
        /// because certificates are listed per branch.
        /// </summary>
        private ContratoDadosAuxiliaresDto ObterAuxiliaresConctrato(ContratoBancarioDePagamento contratoPagamento)
        {
            var _todosOsEnums = _service.GetService<ITodosOsEnumeradores>();
            var _servicoDoContrato = _service.GetService<IServicoDoContrato>();
            var _servicoFilial = _service.GetService<ITodasAsFiliais>();
            var _todosCodigosDeMovimento = _service.GetService<ITodosOsCodigosDeMovimentoDeRemessa>();
            var _servicoTodosItensError = _service.GetService<ITodosOsSboItensDeFormulario>();
            var _servicoVanApi = _service.GetService<IServicoVanOnlineApi>();
            var _parametroPagamento = _service.GetService<ITodosOsParametros>();
            var _servicoFormasDePagamentoPagamento = _service.GetService<ITodasAsFormasDePagamento>();

            var vans = _servicoVanApi.ObterTodas();
            // A placeholder VAN is put first. Its Id is left at its default, and that value
            // becomes the combo code.
            vans.Insert(0, new VanOnlineApi { DescricaoApi = "Não Informada" });

            var codigosRemessa = _todosCodigosDeMovimento.ObterTodos();
            var servicoTipoEndereco = _service.GetService<ITodosOsTipoDeEndereco>();
            var tipoDeEndereco = servicoTipoEndereco.ObterTodos();

            if (contratoPagamento.CodigoDoTipoDeEndereco <= decimal.Zero)
            {
                contratoPagamento.CodigoDoTipoDeEndereco = tipoDeEndereco?.FirstOrDefault()?.Codigo ?? 0;
            }

            var tiposValidacaoInscricaoTitular = _todosOsEnums.ObterTodos<EnumTipoValidacaoInscricsoTitularNoBanco>().ToList();
            var tiposProcesso = _todosOsEnums.ObterTodos<TiposDeAprovacoesEnum>();
            var sboItensDeFormularios = _servicoTodosItensError.ObterTodos();
            // A placeholder form item is put first, with Codigo left at its default.
            sboItensDeFormularios.Insert(0, new MeldeVel.Dominio.Sbo.ItensDeFormulario.SboItensDeFormulario { Descricao = "Não Informado" });
            var bancos = _servicoDoContrato.ObterBancosComLayouties().ToList();

            var filiais = _servicoFilial.ObterTodas();

            if (contratoPagamento.CodigoDaFilial <= decimal.Zero)
                contratoPagamento.CodigoDaFilial = filiais?.FirstOrDefault()?.Codigo ?? 0;

            var certificados = ObteCombosCertificadoApi(contratoPagamento.CodigoDaFilial);
            var parametrosGerais = _parametroPagamento.Obter();
            // When the general parameters set NaoUtilizarFuncionalidadeBoletosSap, both transfer
            // and boleto payment forms are offered. Otherwise, including when no parameters exist,
            // only transfer forms are offered.
            var formasDePagamento = parametrosGerais?.NaoUtilizarFuncionalidadeBoletosSap == true ? _servicoFormasDePagamentoPagamento.ObterPor(TiposDaFormaDePagamento.Pagamento, new List<MeiosDaFormaDePagamento> { MeiosDaFormaDePagamento.Transferencia, MeiosDaFormaDePagamento.Boleto }) : _servicoFormasDePagamentoPagamento.ObterPorTipo(TiposDaFormaDePagamento.Pagamento, MeiosDaFormaDePagamento.Transferencia);
            var meiosDePagamento = _todosOsEnums.ObterTodos<TiposDeMeioPagamento>();
            return new ContratoDadosAuxiliaresDto
            {
                Bancos = bancos.Select(
                  b => new DadosParaCombo
                  {
                      Codigo = b.Codigo,
                      Descricao = b.Nome
                  }).ToList(),

                Filiais = filiais.Select(
                   f => new DadosParaCombo
                   {
                       Codigo = f.Codigo.ToString(),
                       Descricao = f.NomeDaEmpresa ?? f.NomeDaFilial
                   }).ToList(),

                MovimentosRemessa = codigosRemessa.Select(
                   b => new DadosParaCombo
                   {
                       Codigo = b.Codigo.ToString(),
                       Descricao = b.Descricao
                   }).ToList(),
                TiposDeEndereco = tipoDeEndereco.Select(
                        b => new DadosParaCombo
                        {
                            Codigo = b.Codigo.ToString(),
                            Descricao = b.Descricao
                        }).ToList(),
                TiposValidacaoInscricaoTitularNoBanco = tiposValidacaoInscricaoTitular.Select(
                   b => new DadosParaCombo
                   {
                       Codigo = b.ID.To<int>().ToString(),
                       Descricao = b.Description
                   }).ToList(),

                ItensDeFormularioPadrao = sboItensDeFormularios.Select(
                   b => new DadosParaCombo
                   {
                       Codigo = b.Codigo.ToString(),
                       Descricao = b.Descricao
                   }).ToList(),
                TiposProcessoAprovacaoPagamento = tiposProcesso.Select(
                   b => new DadosParaCombo
                   {
                       Codigo = b.ID.To<int>().ToString(),
                       Descricao = b.Description
                   }).ToList(),
                TiposVanApi = vans.Select(
                   v => new DadosParaCombo
                   {
                       Codigo = v.Id.To<int>().ToString(),
                       Descricao = v.DescricaoApi
                   }).ToList(),
                CertificadoApi = certificados,
                ParametroPagamento = parametrosGerais,
                MeiosDePagamento = meiosDePagamento.Select(b => new DadosParaCombo { Codigo = b.ID.To<int>().ToString(), Descricao = b.Description }).ToList(),
                FormasDePagamento = formasDePagamento.Select(v => new DadosParaCombo { Codigo = v.Codigo, Descricao = v.Descricao }).ToList(),
                CamposDiario = _camposDiario.Select(c => new DadosParaCombo { Codigo = c.Key, Descricao = c.Value.ToString() }).ToList()
            };
        }

        /// <summary>
        /// Searches contracts with the posted filter under read-only permission. PreencheCombos is
        /// forced to true on every request, whatever the caller sent.
        /// </summary>
        [Route("obterPorFiltro")]
        [HttpPost]
        public IActionResult ObterPorFiltro([FromBody] FiltroContratoDePagamento contratoFiltro)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();

                _permissao.TemPermisssao(Seguranca.PagamentoContrato, TipoDePermissaoEnum.SomenteLeitura);
                var servicoDoContrato = _service.GetService<IServicoDoContrato>();


                contratoFiltro.PreencheCombos = true;
                var resultadoPor = servicoDoContrato.ObterPor(contratoFiltro);

                return Ok(new TodasMensagensRetorno<List<ContratoBancarioDePagamento>>(resultadoPor));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Returns the bank combo for the search screen. It lists every bank from ITodosOsBancos,
        /// unlike the contract form, which lists only banks from ObterBancosComLayouties.
        /// </summary>
        [Route("obterDadosAuxiliares")]
        [HttpGet]
        public IActionResult ObterDadosAuxiliares()
        {
            try
            {
                var auxiliar = ObterDadosAuxiliaresFiltros();

                return Ok(new TodasMensagensRetorno<ContratoDadosAuxiliaresFiltrosDto>(auxiliar));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        private ContratoDadosAuxiliaresFiltrosDto ObterDadosAuxiliaresFiltros()
        {
            var _todosOsBancos = _service.GetService<ITodosOsBancos>();
            var bancos = _todosOsBancos.ObterTodos();

            var banco = bancos.Select(x =>
                                   new DadosParaCombo
                                   {
                                       Codigo = x.Codigo,
                                       Descricao = x.Nome
                                   }).ToList();

            var auxiliar = new ContratoDadosAuxiliaresFiltrosDto
            {
                Bancos = banco
            };

            return auxiliar;
        }

        /// <summary>
        /// Lists the contracts of the branches linked to the connected user in the connected
        /// company database. The branch codes go into the filter object, and the service's results
        /// become anonymous rows; each row carries the user's full branch list. When the user,
        /// company or branch service is missing, the null-conditional calls pass nulls down instead
        /// of failing at this point.
        /// </summary>
        [Route("obterTodos")]
        [HttpGet]
        public IActionResult ObterTodos()
        {
            try
            {
                var empresa = _service.GetService<IEmpresaDoSapConectada>();
                var user = _service.GetService<IUsuarioConectado>();
                var _servicoTodosOsRegistrosDePagamentoDaFilial = _service.GetService<IServicoDeFilial>();
                var todasAsFiliaisDoUsuario = _servicoTodosOsRegistrosDePagamentoDaFilial?.ObterPorUsuario(user?.UserName, empresa?.CompanyDb);
                var _servicoDoContrato = _service.GetService<IServicoDoContrato>();
                var filtroFilialUsuario = _service.GetRequiredService<IFiltraContratoBancarioDePagamentoPorFilial>();
                filtroFilialUsuario.CodigoFilial = todasAsFiliaisDoUsuario?.Select(x => x.Codigo).ToList();
                // A missing contract service yields an empty list rather than an error.
                var contrato = _servicoDoContrato?.ObterPor(new[] { filtroFilialUsuario }, false) ?? new List<ContratoBancarioDePagamento>();

                var todos = contrato.Select(x =>
                new
                {
                    x.Codigo,
                    x.Agencia,
                    x.DescricaoComContaEBanco,
                    x.CodigoDoBanco,
                    x.LayoutDaRemessa,
                    TodasAsFiliaisDoUsuario = todasAsFiliaisDoUsuario,
                    x.ContaCorrente
                })
                .ToList<dynamic>();

                return Ok(new TodasMensagensRetorno<List<dynamic>>(todos));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Free-text search: ObterCondicaoSelecao compares the same text against code, description,
        /// bank, agency and account. Results are restricted to the user's branches by the filter
        /// object carried in the first condition. Unlike ObterTodos, the rows do not include the
        /// branch list.
        /// </summary>
        [Route("obterPorPesquisa")]
        [HttpPost]
        public IActionResult ObterPorPesquisa([FromBody] string dadosPesquisa)
        {
            try
            {
                var empresa = _service.GetService<IEmpresaDoSapConectada>();
                var user = _service.GetService<IUsuarioConectado>();
                var _servicoTodosOsRegistrosDePagamentoDaFilial = _service.GetService<IServicoDeFilial>();
                var todasAsFiliaisDoUsuario = _servicoTodosOsRegistrosDePagamentoDaFilial?.ObterPorUsuario(user?.UserName, empresa?.CompanyDb);

                var servico = _service.GetService<ITodasListaDeSelecao<ContratoBancarioDePagamento>>();

                var filtroFilialUsuario = _service.GetRequiredService<IFiltraContratoBancarioDePagamentoPorFilial>();
                filtroFilialUsuario.CodigoFilial = todasAsFiliaisDoUsuario?.Select(x => x.Codigo).ToList();

                var listaDeCondicoes = ObterCondicaoSelecao(dadosPesquisa, filtroFilialUsuario);

                // The two nulls are passed through to the selection service's ObterPor. A missing
                // service gives an empty list.
                var campos = servico?.ObterPor(null, null, listaDeCondicoes) ?? new List<ContratoBancarioDePagamento>();


                var todos = campos.Select(x =>
                new
                {
                    x.Codigo,
                    x.Agencia,
                    x.DescricaoComContaEBanco,
                    x.CodigoDoBanco,
                    x.LayoutDaRemessa,
                    x.ContaCorrente
                })
                .ToList<dynamic>();
                return Ok(new TodasMensagensRetorno<List<dynamic>>(todos));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Same free-text search as ObterPorPesquisa, narrowed to contracts whose Inativo is false.
        /// Depending on the payment parameters and the posted filter, it is also narrowed to a
        /// project and to a single branch.
        /// </summary>
        [Route("obterPorPesquisaFiltro")]
        [HttpPost]
        public IActionResult ObterPorPesquisaFiltro([FromBody] ContratoFiltroDto filtroContrato)
        {
            try
            {
                var empresaConectada = _service.GetService<IEmpresaDoSapConectada>();
                var user = _service.GetService<IUsuarioConectado>();
                var _servicoFilial = _service.GetService<IServicoDeFilial>();
                // GetRequiredService here means a missing parameter service fails the search with
                // 409. A null parameter result only skips the project rules.
                var _servicoParametroPagamento = _service.GetRequiredService<ITodosOsParametros>();
                var todasAsFiliaisDoUsuario = _servicoFilial?.ObterPorUsuario(user?.UserName, empresaConectada?.CompanyDb);
                var empresa = _service.GetService<ITodasListaDeSelecao<ContratoBancarioDePagamento>>();
                var filtroFilialUsuario = _service.GetRequiredService<IFiltraContratoBancarioDePagamentoPorFilial>();
                filtroFilialUsuario.CodigoFilial = todasAsFiliaisDoUsuario?.Select(x => x.Codigo).ToList();
                Parametro parametroPagamento = _servicoParametroPagamento.Obter();


                var listaDeCondicoes = ObterCondicaoSelecao(filtroContrato.ValorPesquisar, filtroFilialUsuario);
                // Appended after the Or conditions from ObterCondicaoSelecao. How it combines with
                // them is decided by the ITodasListaDeSelecao implementation.
                listaDeCondicoes.Add(new CondicaoListaDeSelecao { Operacao = CondicaoOperacaoEnum.Igual, Propriedade = "Inativo", ValorDaPropriedade = false });

                if (parametroPagamento is not null)
                {
                    if (parametroPagamento.FiltrarContratosPorProjetoProvisaoPagamento)
                    {
                        // The project condition is added only when project filtering is on.
                        // Without branch filtering it is added only when FiltroProjeto is filled,
                        // and it then compares against that value. With branch filtering on,
                        // it compares against ParcelasProjeto instead.
                        if (!parametroPagamento.FiltrarContratoPorFilialNaGeracaoDaPrevisaoPagamento && !string.IsNullOrEmpty(filtroContrato.FiltroProjeto))
                        {
                            listaDeCondicoes.Add(new CondicaoListaDeSelecao { Operacao = CondicaoOperacaoEnum.Igual, Propriedade = "Projeto", ValorDaPropriedade = parametroPagamento.FiltrarContratoPorFilialNaGeracaoDaPrevisaoPagamento ? filtroContrato.FiltroProjeto : filtroContrato.FiltroProjeto });
                        }
                        else if (parametroPagamento.FiltrarContratoPorFilialNaGeracaoDaPrevisaoPagamento)
                        {
                            // Example: with both flags on and ParcelasProjeto "P1", the condition
                            // requires Projeto to equal "P1", whatever FiltroProjeto holds.
                            listaDeCondicoes.Add(new CondicaoListaDeSelecao { Operacao = CondicaoOperacaoEnum.Igual, Propriedade = "Projeto", ValorDaPropriedade = filtroContrato.ParcelasProjeto });
                        }
                    }
                }

                // A branch code above zero adds an exact branch condition on top of the user's
                // branch filter. Zero or less leaves only the user's branch filter.
                if (filtroContrato.CodigoDaFilial > decimal.Zero)
                {
                    listaDeCondicoes.Add(new CondicaoListaDeSelecao { Operacao = CondicaoOperacaoEnum.Igual, Propriedade = "CodigoDaFilial", ValorDaPropriedade = filtroContrato.CodigoDaFilial });
                }
                var campos = empresa?.ObterPor(null, null, listaDeCondicoes) ?? new List<ContratoBancarioDePagamento>();

                var todos = campos.Select(x =>
                    new
                    {
                        x.Codigo,
                        x.Agencia,
                        x.DescricaoComContaEBanco,
                        x.CodigoDoBanco,
                        x.LayoutDaRemessa,
                        x.ContaCorrente
                    })
                    .ToList<dynamic>();
                return Ok(new TodasMensagensRetorno<List<dynamic>>(todos));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        /// <summary>
        /// Builds the shared search conditions. The first carries only the branch filter object in
        /// Filtros. The next five test the same text with the Or criterion: Codigo by equality and
        /// the other four by Contem. Example: text "12" matches a contract whose Codigo equals 12,
        /// or one whose description, bank code, agency or account contains "12". A null text is
        /// placed in every condition unchanged.
        /// </summary>
        private static List<CondicaoListaDeSelecao> ObterCondicaoSelecao(string dadosPesquisa, IFiltraContratoBancarioDePagamentoPorFilial filtraContratoPagamentoPorFilial)
        {
            var condicoes = new List<CondicaoListaDeSelecao>
            {
                new CondicaoListaDeSelecao {Filtros = new List<object> { filtraContratoPagamentoPorFilial } },
                new CondicaoListaDeSelecao { Propriedade = "Codigo", Operacao = CondicaoOperacaoEnum.Igual, ValorDaPropriedade = dadosPesquisa, CriterioConsulta = CriterioConsultaEnum.Or },
                new CondicaoListaDeSelecao { Propriedade = "DescricaoComContaEBanco", Operacao = CondicaoOperacaoEnum.Contem, ValorDaPropriedade = dadosPesquisa, CriterioConsulta = CriterioConsultaEnum.Or },
                new CondicaoListaDeSelecao { Propriedade = "CodigoDoBanco", Operacao = CondicaoOperacaoEnum.Contem, ValorDaPropriedade = dadosPesquisa , CriterioConsulta = CriterioConsultaEnum.Or},
                new CondicaoListaDeSelecao { Propriedade = "Agencia", Operacao = CondicaoOperacaoEnum.Contem, ValorDaPropriedade = dadosPesquisa, CriterioConsulta = CriterioConsultaEnum.Or },
                new CondicaoListaDeSelecao { Propriedade = "ContaCorrente", Operacao = CondicaoOperacaoEnum.Contem, ValorDaPropriedade = dadosPesquisa, CriterioConsulta = CriterioConsultaEnum.Or }
            };
            return condicoes;
        }
    }
}
