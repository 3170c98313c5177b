/*
 * Exposes the HTTP endpoints behind the payment-order screen: listing and reading orders, creating
 * orders from selected payments, approving, rejecting, processing, cancelling and removing orders
 * or their payments, downloading an order's generated file, and loading combo and filter defaults.
 * Each action fetches its services from the injected IServiceProvider at call time, runs a
 * permission check through IPermissao when that service is registered, validates the request body,
 * and then hands the work to domain services. Every action wraps its work in try/catch, so any
 * exception, including the validation exceptions thrown at the top of an action, becomes a 409
 * Conflict whose body is { mensagem }. Successful responses are anonymous objects shaped as { List
 * }, { mensagem }, { DadosAuxiliares }, or the path-and-partner object returned when an order is
 * created.
 */
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.OrdemDePagamento;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.AprovacoesPagamento;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Filtros;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Dominio.Parceiros;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TortaRia.Web.API.ViewModels.Auxiliares;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using Microsoft.Net.Http.Headers;
using MeldeVel.Dominio.ContextoDaAplicacao;

namespace TortaRia.Web.API.Controllers.Pagamentos.OrdensDePagamento
{
    /// <summary>
    /// The route template resolves to api/OrdemDePagamento, and each action appends its own
    /// segment. Because of [Authorize], a request must be authenticated before any of the
    /// per-action permission checks run.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class OrdemDePagamentoController : AppController
    {
        /// <summary>
        /// Used as a service locator. GetService returns null for an unregistered service, while
        /// GetRequiredService, used only for the file service, throws instead. In both cases the
        /// failure surfaces inside the action's try block as a 409.
        /// </summary>
        private readonly IServiceProvider _service;
        /// <summary>
        /// Reassigned at the start of every action before it is used, so no value is carried from
        /// one action into another.
        /// </summary>
        private IPermissao _permissao;
        public OrdemDePagamentoController(IServiceProvider service)
        {
            _service = service;
        }

        #region :: Consultas ::

        /// <summary>
        /// POST api/OrdemDePagamento/obterPorFiltro, which lists orders that match the filter in
        /// the body.
        /// </summary>
        [Route("obterPorFiltro")]
        [HttpPost]
        public IActionResult ObterPorFiltro([FromBody] FiltroOrdemDePagamento filtro)
        {
            try
            {
                // When no IPermissao is registered, the null-conditional call below skips the
                // permission check entirely.
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.PagamentoOrdemPagamento, TipoDePermissaoEnum.SomenteLeitura);
                // Forced on regardless of what the client sent, so the service always receives the
                // flag set.
                filtro.PreencherCombo = true;
                var servico = _service.GetService<IServicoDeOrdemDePagamento>();
                // Results come back newest code first. For example, codes 3, 10 and 7 are returned
                // as 10, 7, 3.
                var list = servico.ObterPor(filtro).OrderByDescending(x => x.Codigo).ToList() ?? new List<MeldeVel.Dominio.Pagamentos.OrdemDePagamento.OrdemDePagamento>();
                return Ok(new { List = list } );
            }
            catch (Exception ex)
            {
                return Conflict(new { mensagem = ex.Message } );
            }

        }

        [Route("obterPagamentos")]
        [HttpPost]
        public IActionResult ObterPagamentos([FromBody] OrdemDePagamentoDto ordemDePagamentoDto)
        {
            try
            {
                #region :: Validações ::


                // The selection is validated before the permission service is resolved, so an
                // empty or missing list returns its message without any permission lookup.
                if (ordemDePagamentoDto.OrdensDePagamento == null || !ordemDePagamentoDto.OrdensDePagamento.Any())
                    throw new Exception("Nenhuma ordem de pagamento Selecionada");

                #endregion

                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.PagamentoOrdemPagamento, TipoDePermissaoEnum.SomenteLeitura);

                var servico = _service.GetService<IServicoDeOrdemDePagamento>();
                // Only the first selected order is queried. If the client sends orders 5 and 8,
                // the response holds only the payments of order 5.
                var ordemSelecionada = ordemDePagamentoDto.OrdensDePagamento.FirstOrDefault();
                var list = servico.ObterPagamentosPor(new List<int>() { ordemSelecionada.Codigo });
                return Ok(new { List = list } );
            }
            catch (Exception ex)
            {
                return Conflict(new { mensagem = ex.Message } );
            }
        }

        #endregion :: Consultas ::

        #region :: Ordens de Pagamento ::

        [Route("novaOrdemDePagamento")]
        [HttpPost]
        public IActionResult NovaOrdemDePagamento([FromBody] OrdemDePagamentoDto ordemDePagamentoDto)
        {
            try
            {
                #region :: Validações ::

                // At least one payment must always be selected, whether a new order is being
                // created or items are being added to an existing one.
                if (ordemDePagamentoDto.PagamentosSelecao == null || !ordemDePagamentoDto.PagamentosSelecao.Any())
                    throw new Exception("Nenhum pagamento selecionado para inclusão");

                // A target order is required only when SomenteItem is true, meaning payments are
                // added to an existing order. With SomenteItem false an empty order list is
                // allowed, and the service then receives null from the ?.FirstOrDefault() call
                // below.
                if ((ordemDePagamentoDto.OrdensDePagamento == null || !ordemDePagamentoDto.OrdensDePagamento.Any()) && ordemDePagamentoDto.SomenteItem)
                    throw new Exception("Nenhuma ordem de pagamento disponível para inclusão de pagamentos");

                #endregion :: Validações ::

                _permissao = _service.GetService<IPermissao>();
                // Creation checks the PagamentoOrdemPagamentoAdd permission, not the general
                // listing permission.
                _permissao?.TemPermisssao(Seguranca.PagamentoOrdemPagamentoAdd, TipoDePermissaoEnum.SomenteLeitura);

                var servico = _service.GetService<IServicoDeOrdemDePagamento>();
                var servicoDePagamento = _service.GetService<IServicoDePagamento>();
                var selecaoDeTodosPagamentos = ordemDePagamentoDto.PagamentosSelecao;
                // Transfers are split by the prefix of NrTransferencia. Items with a null or empty
                // number, or any other prefix, land in neither transfer list. StartsWith(string)
                // compares using the current culture, so the comparison is case-sensitive.
                var selecaoDeTransferenciasEntreContas = selecaoDeTodosPagamentos.Where(x => !string.IsNullOrEmpty(x.NrTransferencia) && x.NrTransferencia.StartsWith("TEC")).ToList();
                var selecaoDeTransferenciasParaClientes = selecaoDeTodosPagamentos.Where(x => !string.IsNullOrEmpty(x.NrTransferencia) && x.NrTransferencia.StartsWith("TPC")).ToList();
                var listDetransferenciasEntreContas = servicoDePagamento.ConvertPagamentoSelecaoEmTransferenciaEntreContas(selecaoDeTransferenciasEntreContas).ToList();
                var listDeTransferenciasParaClientes = servicoDePagamento.ConvertPagamentoSelecaoEmTransferenciaParaClientes(selecaoDeTransferenciasParaClientes);
                // Boletos are picked by a positive ChaveDoBoleto, independently of
                // NrTransferencia. An item that also carries a matching transfer number is
                // therefore placed in both its transfer list and the boleto list.
                var selecaoDeBoletos = selecaoDeTodosPagamentos.Where(x => x.ChaveDoBoleto > 0).ToList();
                var listBoleto = servicoDePagamento.ConvertPagamentoSelecaoEmBoleto(selecaoDeBoletos).ToList();
                // Delegates to the order service, which returns the boletos to use for generation
                // and reports partners lacking an address through the two out parameters.
                var validaBoleto = ValidaEnderecosDeParceirosParaGeracaoDePagamento(listBoleto, servico, out var parceirosComErro, out var mensagemParceiro);
                // The cast does not check the value, so an integer outside the enum's members
                // passes through unchanged.
                var tipoDeOrdemDePagamentoEnum = (TipoDaOrdemDePagamentoEnum)ordemDePagamentoDto.TipoDaOrdemDePagamento;
                // Filled by the service through the ref parameter below.
                var mensagemDeConclusao = string.Empty;
                var pathOrdem = string.Empty;

                // The order is generated only when the partner validation produced no message.
                // Otherwise pathOrdem stays empty, and the client still gets a 200 response
                // carrying the message and the list of partners in error.
                if (string.IsNullOrEmpty(mensagemParceiro))
                    pathOrdem = servico.GeraOrdemDePagamentosOuIncluiPagamentosNaOrdemSelecionada(ordemDePagamentoDto.SomenteItem, 
                        validaBoleto, 
                        listDetransferenciasEntreContas, 
                        listDeTransferenciasParaClientes, 
                        ordemDePagamentoDto.OrdensDePagamento?.FirstOrDefault(),
                        ref mensagemDeConclusao,
                        tipoDeOrdemDePagamentoEnum );

                string path = pathOrdem;

                // The same response shape is used on both branches, so the client tells success
                // from a partner problem by checking whether mensagemParceiro is set or path is
                // empty.
                return Ok(new
                {
                    path = path,
                    mensagemParceiro = mensagemParceiro,
                    listDeParceirosParaExibirErro = parceirosComErro
                });
            }
            catch (Exception ex)
            {
                return Conflict(new { mensagem = ex.Message } );
            }
        }

        /// <summary>
        /// Valida se os parceiros dos boletos selecionados possui endereço cadastrado a ser utilizado na geração da ordem de pagamento.
        /// </summary>
        private List<Boleto> ValidaEnderecosDeParceirosParaGeracaoDePagamento(List<Boleto> boletosSelecionados, IServicoDeOrdemDePagamento servicoDeOrdemDePagamento, out List<Parceiro> parceirosComErro, out string mensagemParceiro)
        {
            // Forwards to the service and copies its list of partners without an address into the
            // caller's out parameter. The message out parameter is passed straight through.
            var validaBoleto = servicoDeOrdemDePagamento.ValidaEnderecosDeParceirosParaGeracaoDeOrdemDePagamento(boletosSelecionados, out var parceirosSemEndereco, out mensagemParceiro);
            parceirosComErro = parceirosSemEndereco;
            return validaBoleto;
        }

        [Route("removerOrdemDePagamento")]
        [HttpPost]
        public IActionResult RemoverOrdemDePagamento([FromBody] OrdemDePagamentoDto ordemDePagamentoDto)
        {
            try
            {
                #region :: Validações ::


                // All selected orders are passed to the service, not only the first one.
                if (ordemDePagamentoDto.OrdensDePagamento == null || !ordemDePagamentoDto.OrdensDePagamento.Any())
                    throw new Exception("Nenhuma ordem de pagamento Selecionada");

                #endregion


                _permissao = _service.GetService<IPermissao>();
                // Removing an order checks the PagamentoOrdemPagamentoRemove permission.
                _permissao?.TemPermisssao(Seguranca.PagamentoOrdemPagamentoRemove, TipoDePermissaoEnum.SomenteLeitura);

                var servico = _service.GetService<IServicoDeOrdemDePagamento>();
                servico.Remover(ordemDePagamentoDto.OrdensDePagamento);
                return Ok(new { mensagem = "Ordem(s) removida(s) com sucesso!" } );
            }
            catch (Exception ex)
            {
                return Conflict(new { mensagem = ex.Message } );
            }
        }

        [Route("aprovarOrdemDePagamento")]
        [HttpPost]
        public IActionResult AprovarOrdemDePagamento([FromBody] OrdemDePagamentoDto ordemDePagamentoDto)
        {
            try
            {
                #region :: Validações ::


                if (ordemDePagamentoDto.OrdensDePagamento == null || !ordemDePagamentoDto.OrdensDePagamento.Any())
                    throw new Exception("Nenhuma ordem de pagamento selecionada para aprovar");

                #endregion


                _permissao = _service.GetService<IPermissao>();
                // Approval is checked against the same permission identifier as the listing
                // endpoints.
                _permissao?.TemPermisssao(Seguranca.PagamentoOrdemPagamento, TipoDePermissaoEnum.SomenteLeitura);

                var servico = _service.GetService<IServicoAprovacaoPagamento>();
                var usuarioConectado = _service.GetService<IUsuarioConectado>();
                // Only orders whose Status, as sent in the request body, equals
                // AguardandoAprovacao are forwarded; any others are dropped without an error. If
                // none qualify, the service receives an empty list and the response still reports
                // success.
                var selecionadasParaAprovar = ordemDePagamentoDto.OrdensDePagamento.Where(c => c.Status == StatusDaOrdemDePagamentoEnum.AguardandoAprovacao).ToList();
                // The connected user's UserName is handed to the service as the approver.
                servico.AprovarOrdemPagamento(selecionadasParaAprovar, usuarioConectado.UserName);
                return Ok(new { mensagem = "Ordem(s) aprovadas(s) com sucesso!" });
            }
            catch (Exception ex)
            {
                return Conflict(new { mensagem = ex.Message } );
            }
        }

        [Route("reprovarOrdemDePagamento")]
        [HttpPost]
        public IActionResult ReprovarOrdemDePagamento([FromBody] OrdemDePagamentoDto ordemDePagamentoDto)
        {
            try
            {
                #region :: Validações ::


                if (ordemDePagamentoDto.OrdensDePagamento == null || !ordemDePagamentoDto.OrdensDePagamento.Any())
                    throw new Exception("Nenhuma ordem de pagamento selecionada para reprovar");

                #endregion


                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.PagamentoOrdemPagamento, TipoDePermissaoEnum.SomenteLeitura);

                var servico = _service.GetService<IServicoAprovacaoPagamento>();
                var usuarioConectado = _service.GetService<IUsuarioConectado>();
                // Uses the same status filter as approval, so only orders awaiting approval reach
                // the service.
                var selecionadasParaAprovar = ordemDePagamentoDto.OrdensDePagamento.Where(c => c.Status == StatusDaOrdemDePagamentoEnum.AguardandoAprovacao).ToList();
                // The rejection reason comes straight from the DTO and is passed along together
                // with the user name.
                servico.ReprovarOrdemPagamento(selecionadasParaAprovar, usuarioConectado.UserName, ordemDePagamentoDto.MotivoReprovacao );
                return Ok(new { mensagem = "Ordem(s) reprovadas(s) com sucesso!" } );
            }
            catch (Exception ex)
            {
                return Conflict(new { mensagem = ex.Message } );
            }
        }

        [Route("processarOrdemDePagamento")]
        [HttpPost]
        public IActionResult ProcessarOrdemDePagamento([FromBody] OrdemDePagamentoDto ordemDePagamentoDto)
        {
            try
            {
                #region :: Validações ::


                if (ordemDePagamentoDto.OrdensDePagamento == null || !ordemDePagamentoDto.OrdensDePagamento.Any())
                    throw new Exception("Nenhuma ordem de pagamento selecionada para processar");

                #endregion

                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.PagamentoOrdemPagamentoProcessar, TipoDePermissaoEnum.SomenteLeitura);

                var servico = _service.GetService<IServicoDeOrdemDePagamento>();
                // The selection is partitioned by TipoDePagamentoEnum. For example, orders A
                // (InclusaoDePagamentoOnline) and B (any other type) lead to Processar([B]) and
                // then ProcessarOnline([A]).
                var ordensDePagamentoOffLine = ordemDePagamentoDto.OrdensDePagamento.Where(c => c.TipoDePagamentoEnum != TipoDaOrdemDePagamentoEnum.InclusaoDePagamentoOnline).ToList();
                var ordensDePagamentoOnLine = ordemDePagamentoDto.OrdensDePagamento.Where(c => c.TipoDePagamentoEnum == TipoDaOrdemDePagamentoEnum.InclusaoDePagamentoOnline).ToList();

                // Each service call runs only when its list is non-empty. Offline orders go first,
                // so an exception thrown there means the online orders in the same request are
                // never processed.
                if( ordensDePagamentoOffLine.Any() )
                    servico.Processar(ordensDePagamentoOffLine);

                if (ordensDePagamentoOnLine.Any() )
                    servico.ProcessarOnline(ordensDePagamentoOnLine);

                return Ok(new { mensagem = "Ordem(s) processadas(s) com sucesso!" } );
            }
            catch (Exception ex)
            {
                return Conflict(new { mensagem = ex.Message } );
            }
        }

        [Route("cancelarOrdemDePagamento")]
        [HttpPost]
        public IActionResult CancelarOrdemDePagamento([FromBody] OrdemDePagamentoDto ordemDePagamentoDto)
        {
            try
            {
                #region :: Validações ::


                if (ordemDePagamentoDto.OrdensDePagamento == null || !ordemDePagamentoDto.OrdensDePagamento.Any())
                    throw new Exception("Nenhuma ordem de pagamento selecionada para cancelar");

                #endregion

                _permissao = _service.GetService<IPermissao>();
                // Cancelling checks the same Processar permission as processing.
                _permissao?.TemPermisssao(Seguranca.PagamentoOrdemPagamentoProcessar, TipoDePermissaoEnum.SomenteLeitura);

                var servico = _service.GetService<IServicoDeOrdemDePagamento>();
                servico.Cancelar(ordemDePagamentoDto.OrdensDePagamento);
                return Ok(new { mensagem = "Ordem(s) canceladas(s) com sucesso!" } );
            }
            catch (Exception ex)
            {
                return Conflict( new { mensagem = ex.Message } );
            }
        }
        #endregion :: Ordens de Pagamento ::

        [Route("salvarArquivo")]
        [HttpPost]
        public IActionResult SalvarArquivo([FromBody] OrdemDePagamentoDto ordemDePagamentoDto)
        {
            // Declared outside the try block so the finally clause can read it. It is still an
            // empty string if an exception occurs before it is assigned.
            var nomeDoArquivo = string.Empty;
            try
            {
                #region ::Validações::
                _permissao = _service.GetService<IPermissao>();
                // In this action the permission check runs before the request is validated, and it
                // uses the RemSaveFile permission.
                _permissao?.TemPermisssao(Seguranca.RemSaveFile, TipoDePermissaoEnum.SomenteLeitura);

                if (!ordemDePagamentoDto.OrdensDePagamento.Any())
                    throw new Exception("Nenhuma ordem de pagamento selecionada para salvar");

                #endregion
                var servicoDeAracivoInfra = _service.GetService<IServicoDeInfraArquivo>();
                // Because the list was just checked to be non-empty and any online order is
                // rejected below, this order is non-null by the time its file name is read.
                var ordem = ordemDePagamentoDto.OrdensDePagamento.FirstOrDefault(c => c.TipoDePagamentoEnum != TipoDaOrdemDePagamentoEnum.InclusaoDePagamentoOnline);
                var ordemOnLine = ordemDePagamentoDto.OrdensDePagamento.FirstOrDefault(c => c.TipoDePagamentoEnum == TipoDaOrdemDePagamentoEnum.InclusaoDePagamentoOnline);

                // A single online order rejects the whole request, even when offline orders are
                // also selected. Joining a single code gives, for example, "Ordens [12] não
                // permite salvar arquivos".
                if (ordemOnLine != null)
                    throw new Exception($"Ordens [{string.Join(",", ordemOnLine.Codigo)}] não permite salvar arquivos");

                // GetFileName keeps only the last path segment, so a stored name such as
                // dir/sub/rem.txt becomes rem.txt for the download.
                nomeDoArquivo = Path.GetFileName(ordem.NomeDoArquivo);
                // The file is written to the operating system's temporary directory.
                var diretorioDoArquivo = Path.GetTempPath();
                var arquivo = SalvarEObterArquivo(ordem, diretorioDoArquivo, nomeDoArquivo, out var diretorioEArquivo);

                var contentDisposition = new ContentDispositionHeaderValue("attachment");
                Response.Headers[HeaderNames.ContentDisposition] = contentDisposition.ToString();
                Response.StatusCode = 200;
                contentDisposition.SetHttpFileName(nomeDoArquivo);
                
                // The full path returned by SalvarEObterArquivo is removed once the file has been
                // read back into arquivo.
                servicoDeAracivoInfra.Remover(diretorioEArquivo);

                // When File is given a download name, ASP.NET Core writes an attachment
                // Content-Disposition header carrying that name as the result executes.
                return File(arquivo.Conteudo, "text/plain", nomeDoArquivo);
            }
            catch (Exception ex)
            {
                return Conflict(new { mensagem = ex.Message } );
            }
            finally
            {
                // Runs on success and failure alike, and passes only the bare file name, not the
                // temporary-directory path removed above.
                RemoverArquivo(nomeDoArquivo);
            }
        }

        /// <summary>
        /// Wraps the single order in a list because the service saves in bulk, then takes the first
        /// path it returns. A null list leaves the out path as null, which is then handed to
        /// LerArquivo.
        /// </summary>
        private MeldeVel.Dominio.Arquivos.Arquivo SalvarEObterArquivo(MeldeVel.Dominio.Pagamentos.OrdemDePagamento.OrdemDePagamento ordemDePagamento, string diretorioDoArquivo, string nomeDoArquivo, out string nomeEDiretorio)
        {
            var servico = _service.GetService<IServicoDeOrdemDePagamento>();
            var servicoDeArquivo = _service.GetRequiredService<MeldeVel.Dominio.Arquivos.IServicoDeArquivo>();
            var listDeDiretorio = servico.SalveUltimoArquivoGeradoEm(new List<MeldeVel.Dominio.Pagamentos.OrdemDePagamento.OrdemDePagamento>() { ordemDePagamento }, diretorioDoArquivo);
            nomeEDiretorio = listDeDiretorio != null ? listDeDiretorio.FirstOrDefault() : null;
            var arquivo = servicoDeArquivo.LerArquivo(nomeEDiretorio);
            return arquivo;
        }

        private void RemoverArquivo(string nomeDoArquivo)
        {
            var servicoDeAracivoInfra = _service.GetService<IServicoDeInfraArquivo>();
            servicoDeAracivoInfra.Remover(nomeDoArquivo);
        }
         
        #region :: Pagamentos ::

        /// <summary>
        /// POST api/OrdemDePagamento/montarListaDeSelecaoDePagamentos, which lists the payments
        /// that can be chosen for a new order.
        /// </summary>
        [Route("montarListaDeSelecaoDePagamentos")]
        [HttpPost]
        public IActionResult MontarListaDeSelecaoDePagamentos([FromBody] FiltroPagamentoSelecao filtroPagamentoSelecao)
        {
            try
            {
                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.PagamentoOrdemPagamentoAdd, TipoDePermissaoEnum.SomenteLeitura);

                var servico = _service.GetService<IServicoDePagamento>();
                // As with the order filter, this flag is always forced on before the query runs.
                filtroPagamentoSelecao.PreencherCombo = true;
                var list = servico.ObterPagamentosParaOrdemDePagamentoPor(filtroPagamentoSelecao);
                return Ok(new { List = list });
            }
            catch (Exception ex)
            {
                return Conflict(new { mensagem = ex.Message });
            }

        }

        #endregion :: Pagamentos ::

        #region :: Remoção de Pagamentos da Ordem ::

        [Route("removerPagamento")]
        [HttpPost]
        public IActionResult RemoverPagamento([FromBody] OrdemDePagamentoDto ordemDePagamentoDto)
        {
            try
            {
                #region :: Validações ::

                // Validates only the payment list. The order passed below comes from
                // OrdensDePagamento, and only its first element is used as the order the payments
                // are removed from.
                if (ordemDePagamentoDto.PagamentoDaOrdemDePagamento == null || !ordemDePagamentoDto.PagamentoDaOrdemDePagamento.Any())
                    throw new Exception("Nenhum pagamento selecionado para remover");

                #endregion :: Validações ::

                _permissao = _service.GetService<IPermissao>();
                _permissao?.TemPermisssao(Seguranca.PagamentoOrdemPagamentoRemove, TipoDePermissaoEnum.SomenteLeitura);

                var servico = _service.GetService<IServicoDeOrdemDePagamento>();
                servico.RemoverPagamentos(ordemDePagamentoDto.PagamentoDaOrdemDePagamento, ordemDePagamentoDto.OrdensDePagamento.FirstOrDefault());
                return Ok(new { mensagem = "Ordem(s) removida(s) com sucesso!" });
            }
            catch (Exception ex)
            {
                return Conflict(new { mensagem = ex.Message });
            }
        }

        #endregion :: Remoção de Pagamentos da Ordem ::
        
        #region :: Dados Auxiliares ::
        /// <summary>
        /// GET endpoint that returns the defaults the client uses to initialise the order filter
        /// screen.
        /// </summary>
        [Route("obterDadosAuxiliares")]
        [HttpGet]
        public IActionResult ObterDadosAuxiliares()
        {
            try
            {
                var dadosAuxiliares = ObterDadosAuxiliaresFiltro();
                return Ok(new { DadosAuxiliares = dadosAuxiliares });
            }
            catch (Exception ex)
            {
                return Conflict(new { mensagem = ex.Message });
            }
        }

        private OrdemDePagamentoFiltroDto ObterDadosAuxiliaresFiltro()
        {
            var servicoDeParamentro = _service.GetService<IServicoDeParametro>();
            var paramentro = servicoDeParamentro.Obter();
            // The default range runs from yesterday to today by the server's local clock. A
            // default contract is included, and a boleto feature flag that is the negation of the
            // parameter's opt-out flag, or false when no parameter record exists.
            var result = new OrdemDePagamentoFiltroDto()
            {
                DataOrdemInicio = DateTime.Today.AddDays(-1),
                DataOrdemFim = DateTime.Today,
                ContratoDePagamento = ObterContratoPadrao(),
                UtilizarFuncionalidadeBoletosSap = paramentro != null && !paramentro.NaoUtilizarFuncionalidadeBoletosSap
            };
            return result;
        }

        [Route("obterDadosAuxiliaresPagamento")]
        [HttpPost]
        public IActionResult ObterDadosAuxiliaresPagamento([FromBody] OrdemDePagamentoDto ordemDePagamentoDto)
        {
            try
            {
                // TipoDaOrdemDePagamento from the body decides which boleto situations are offered
                // to the client.
                var dadosAuxiliares = ObterDadosAuxiliaresFiltroPagamento(ordemDePagamentoDto.TipoDaOrdemDePagamento);
                return Ok(new { DadosAuxiliares = dadosAuxiliares });
            }
            catch (Exception ex)
            {
                return Conflict(new { mensagem = ex.Message });
            }
        }

        private OrdemDePagamentoFiltroDto ObterDadosAuxiliaresFiltroPagamento( int tipoDaOrdemDePagamentoEnum )
        {
            var servicoTipoDeMeioDePagamento = _service.GetService<ITodosOsTiposDeMeioDePgto>();
            var servicoDeTodasAsSituacoes = _service.GetService<ITodasAsSituacoesDoBoleto>();
            var tipoDePagamento = servicoTipoDeMeioDePagamento.ObterTodos();
            var situacoes = servicoDeTodasAsSituacoes.ObterTodos();
            // Situation keys offered for every order type other than InclusaoDePagamento.
            var listaSituacoesParaFiltro = new List<int>() { 
                1, 
                4 
            };

            // Every payment method becomes a combo entry, with its key rendered as a string code.
            var tipoPagamentoDto = tipoDePagamento.Select(s => new DadosParaCombo
            {
                Codigo = s.Key.ToString(),
                Descricao = s.Value
            }).ToList();

            // For InclusaoDePagamento, only the situation with key 3 is listed; for any other
            // type, only keys 1 and 4. If a key is missing from the service's result, its entry is
            // simply absent.
            var situcaoPagamentoDto = tipoDaOrdemDePagamentoEnum == (int)TipoDaOrdemDePagamentoEnum.InclusaoDePagamento 
                ? situacoes.Where(x => x.Key == 3).Select(s => new DadosParaCombo
                {
                    Codigo = s.Key.ToString(),
                    Descricao = s.Value
                }).ToList() 
                : situacoes.Where(x => listaSituacoesParaFiltro.Contains(x.Key)).Select(s => new DadosParaCombo
                {
                    Codigo = s.Key.ToString(),
                    Descricao = s.Value
                }).ToList();

            var result = new OrdemDePagamentoFiltroDto()
            {
                Situacoes = situcaoPagamentoDto,
                TipoPagamento = tipoPagamentoDto
            };
            return result;
        }

        #endregion :: Dados Auxiliares :: 

        /// <summary>
        /// Picks the default contract shown in the filter. It returns null when no contract has
        /// ContratoPadrao set, or when none matches the user's branches under branch restriction.
        /// </summary>
        private ContratoBancarioDePagamento ObterContratoPadrao()
        {
            var servicoDeContrato = _service.GetService<MeldeVel.Dominio.Pagamentos.Contratos.IServicoDoContrato>();
            var servicoDeParamentrosGerais = _service.GetService<IServicoDeParametrosGerais>();
            // Branches are loaded even when the branch-restriction parameter is off and they go
            // unused.
            var listFilial = ObterFiliais();
            var list = servicoDeContrato.ObterTodos();
            // A missing parameter record is replaced by a newly constructed ParametroGeral, so the
            // property read below never dereferences null.
            var parametro = servicoDeParamentrosGerais.Obter() ?? new ParametroGeral();
            // With restriction on, the first default contract whose CodigoDaFilial is among the
            // user's branches wins. For example, with user branches {2, 5} and default contracts
            // for branches 1 and 5, the branch 5 contract is returned.
            var contrato = parametro.ExibirSomenteTituloFilialUsuario
                ? list.FirstOrDefault(x => x.ContratoPadrao && listFilial.Select(f => f.Codigo).Contains(x.CodigoDaFilial))
                : list.FirstOrDefault(x => x.ContratoPadrao);
            return contrato;
        }

        private List<Filial> ObterFiliais()
        {
            var usuarioConectado = _service.GetService<IUsuarioConectado>();
            var servicoDeFilial = _service.GetService<IServicoDeFilial>();

            // When no branch service is registered, an empty list is returned. Under branch
            // restriction, ObterContratoPadrao then yields null.
            if (servicoDeFilial == null)
                return new();

            // Branches are looked up by the connected user's UserName.
            var list = servicoDeFilial.ObterPorUsuario(usuarioConectado.UserName);
            return list;
        }
    }

}
