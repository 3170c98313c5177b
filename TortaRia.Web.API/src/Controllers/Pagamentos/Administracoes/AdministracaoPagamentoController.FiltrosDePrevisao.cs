/*
 * Turns a payment-administration forecast request into separate filters for slips, transfers
 * between accounts and transfers to clients, and maps slips and transfers onto one shared
 * selection DTO so they can be listed together. Each filter builder returns null when the request
 * names payment types that exclude its kind. Branch restriction depends on the controller flag
 * _exibirSomenteTituloFilialUsuario and on the user's branches from ObterFilialUsuario. A POST
 * endpoint also loads installments, fetches exchange rates for their currencies at the server's
 * current date, and updates interest and fines before returning them.
 */
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.Extensions;
using TortaRia.Web.API.ViewModels;
using TortaRia.Web.API.ViewModels.AdministracoesPagamento;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Infra.Tipos.Extensoes;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TortaRia.Web.API.Controllers.Pagamentos.Administracoes
{
    public partial class AdministracaoPagamentoController : AppController
    {
        /// <summary>
        /// Maps transfers between accounts onto the shared forecast DTO. ValorDaTransferencia fills
        /// both ValorPrincipal and TotalPagamento. Fields that only slips carry, such as barcode,
        /// Pix data, interest and fines, keep their defaults. FavorecidoContaDigito goes to
        /// FavorecidoConta, and FavorecidoContaNome goes to ContaDestino. ContasPagar falls back to
        /// 0 when the transfer has no payable code.
        /// </summary>
        private List<AdministracaoPagamentoPrevisaoSelecaoDto> ObterPrevisoesSelecaoDe(List<TransferenciaEntreConta> trasnferenciasEntreContas)
        {
            // ToList materializes the projection, so each DTO is built once here and not again
            // each time the caller enumerates the result.
            return trasnferenciasEntreContas.Select(t => new AdministracaoPagamentoPrevisaoSelecaoDto
            {
                NumeroInterno = t.Id,
                NumeroPagamento = t.NrTransferencia,
                AutenticacaoPagamento = t.AutenticacaoDoPagamento,
                Observacao = t.Observacao,
                ProtocoloPagamentoOnline = t.ProtocoloPagamentoOnline,
                QuantidadeAssinaturas = t.QuantidadeAssinaturas,
                TipoMeioDePagamento = t.MeioDePagamento,
                ValorPrincipal = t.ValorDaTransferencia,
                MeioDePagamentoCombo = t.MeioDePagamentoEnum.GetDescription(),
                TotalPagamento = t.ValorDaTransferencia,
                DataGeracao = t.DataCriacaoPagamento,
                DataPagamento = t.DataDoPagamento,
                DataLancamento = t.DataLancamento,
                FavorecidoBanco = t.FavorecidoBanco,
                FavorecidoAgencia = t.FavorecidoAgencia,
                FavorecidoConta = t.FavorecidoContaDigito,
                ContasPagar = t?.ContasAPagarCodigo ?? 0,
                ContratoPagamentoCombo = t.ContratoOrigemCombo,
                ContratoDestinoCombo = t.ContratoDestinoCombo,
                TipoContaFornecedorCombo = t.TipoDeTransfrenciaCombo,
                SituacaoCombo = t.SituacaoCombo,
                StatusCombo = t.StatusCombo,
                Usuario = t.Usuario,
                ValorPorExtenso = t.ValorPorExtenso,
                LcmDestino = t.LcmDestino,
                ContaDestino = t.FavorecidoContaNome,
                FilialCombo = t.FilialDestinoCombo,
                FormaDePagamentoBancoCombo = t.FormaDePagamentoBancoCombo
            })
            .ToList();
        }
        /// <summary>
        /// Maps slips onto the same DTO so they can sit next to transfers. Several source names
        /// differ from the target: BoeKey becomes NumeroInterno, BoeNum is turned into text for
        /// NumeroPagamento, BoeSum is the total, TotalWords is the amount in words, and PmntNum
        /// fills ContasPagar.
        /// </summary>
        private List<AdministracaoPagamentoPrevisaoSelecaoDto> ObterPrevisoesSelecaoDe(List<Boleto> boletos)
        {
            // Two due dates are kept. DueDate goes to DataVencimento, while the slip's own
            // DataVencimento goes to DataVencimentoOrigem, so both values travel side by side.
            // Parcelas and CentrosDeCusto are passed through as they are.
            return boletos.Select(b => new AdministracaoPagamentoPrevisaoSelecaoDto
            {
                AutenticacaoPagamento = b.AutenticacaoPagamento,
                CentrosDeCusto = b.CentrosDeCusto,
                ChavePix = b.ChavePix,
                CodigoBarras = b.CodigoBarras,
                CodigoDaReceita = b.CodigoDaReceita,
                ContasPagar = b.PmntNum,
                ContratoPagamentoCombo = b.ContratoPagamentoCombo,
                DataGeracao = b.DataCriacaoPagamento,
                DataPagamento = b.DataPagamento,
                DataVencimento = b.DueDate,
                DataVencimentoOrigem = b.DataVencimento,
                DonoTitularNome = b.DonoTitularNome,
                FavorecidoAgencia = b.FavorecidoAgencia,
                FavorecidoBanco = b.FavorecidoBanco,
                EmailSolicitante = b.EmailSolicitante,
                FavorecidoConta = b.FavorecidoConta,
                FilialCombo = b.FilialCombo,
                IdentificadorFgts = b.IdentificadorFgts,
                LinhaDigitavel = b.LinhaDigitavel,
                LinkUrlPix = b.LinkUrlPix,
                NumeroDaNota = b.NumeroDaNota,
                NumeroInterno = b.BoeKey,
                NumeroPagamento = b.BoeNum.ToString(),
                TipoMeioDePagamento = b.TipoMeioPagamento,
                MeioDePagamentoCombo = b.TipoMeioPagamentoCombo,
                Observacao = b.Observacao,
                ParceiroCodigo = b.CardCode,
                ParceiroNome = b.CardName,
                ProtocoloPagamentoOnline = b.ProtocoloPagamentoOnline,
                QrCodePix = b.QrCodePix,
                QuantidadeAssinaturas = b.QuantidadeAssinaturas,
                SegmentoDoBoletoCombo = b.SegmentosDeBoletoCombo,
                SituacaoCombo = b.SituacaoCombo,
                SituacaoId = b.SituacaoDoBoleto,
                ContratoId = b.CodigoDoContrato,
                StatusCombo = b.StatusCombo,
                TipoChavePixCombo = b.TipoChavePixCombo,
                TipoContaFornecedorCombo = b.TipoContaFornecedorCombo,
                TipoTransfCombo = b.TipoTransfCombo,
                TotalPagamento = b.BoeSum,
                TxIdPix = b.TxIdPix,
                Usuario = b.Usuario,
                ValorDeJuros = b.ValorDeJuros,
                ValorDeMulta = b.ValorDeMulta,
                ValorOutraEntidade = b.ValorOutraEntidade,
                ValorPrincipal = b.ValorPrincipal,
                ValorPorExtenso = b.TotalWords,
                FormaDePagamentoBancoCombo = b.FormaDePagamentoBancoCombo,
                Parcelas = b.Parcelas,
                LinkComprovante = b.LinkComprovante,
            })
            .ToList();
        }
        /// <summary>
        /// Builds the slip filter. A null result tells the caller to skip slips entirely. When the
        /// request names no payment types, the filter is returned early with no type list. The
        /// branch restriction is applied on both paths.
        /// </summary>
        private FiltroBoletoPagamento ObterFiltrosParaBoletos(AdministracaoPagamentoFiltroPrevisaoDto filtroPrevisaoDto)
        {
            // Starts empty. It stays empty after the typed branch only when every requested type
            // was removed, and that leads to the null return further down.
            var tiposDePagamento = new List<int>();

            // A non-empty type list takes the typed path. An empty list falls to the else branch,
            // which returns a filter with no TiposPagamento.
            if (filtroPrevisaoDto.TiposDePagamento.Any())
            {
                // These three kinds are excluded from the slip type list. The two transfer kinds
                // have their own filter builders below.
                var tiposParaRemoverDaLista = new List<int>
                {
                    TiposDeMeioPagamento.TransferenciaEntreContas.To<int>(),
                    TiposDeMeioPagamento.TransferenciaParaCliente.To<int>(),
                    TiposDeMeioPagamento.AutorizacaoDePagamento.To<int>(),
                };

                // Each requested type arrives as text and is converted with To<int> before being
                // compared with the removed kinds. Example: a request for only
                // TransferenciaEntreContas and TransferenciaParaCliente leaves an empty list, so
                // the method returns null at the check below. Adding any other type keeps that
                // type in the list.
                tiposDePagamento = filtroPrevisaoDto?.TiposDePagamento?.Any() ?? false ? filtroPrevisaoDto.TiposDePagamento.Select(t => t.To<int>()).Where(t => !tiposParaRemoverDaLista.Contains(t)).ToList() : new List<int>();
            }
            else
            {
                // Early return when no types are requested. TiposPagamento stays unset, so every
                // payment type is allowed.
                var filtroSemTipos = new FiltroBoletoPagamento
                {
                    PreencherCombos = true,
                    CodigoBarras = filtroPrevisaoDto.CodigoDeBarras,
                    ContratoCodigo = filtroPrevisaoDto.ContratoCodigo,
                    ParceiroCodigo = filtroPrevisaoDto.ParceiroCodigo,
                    StatusIds = filtroPrevisaoDto.StatusIds.Select(c => c.To<int>()).ToList(),
                    SituacaoIds = filtroPrevisaoDto.SituacaoIds.Select(c => c.To<int>()).ToList(),
                    Projeto = filtroPrevisaoDto.Projeto,
                    VencimentoInicio = filtroPrevisaoDto.DataVencimentoInicio,
                    VencimentoTermino = filtroPrevisaoDto.DataVencimentoTermino,
                    FormaPagamentoBanco = (filtroPrevisaoDto?.FormaDePagamento ?? "0").To<int>()
                };

                // With the branch flag set, slips are limited to the codes of the user's branches;
                // otherwise FilialIds stays unset.
                if (_exibirSomenteTituloFilialUsuario)
                {
                    filtroSemTipos.FilialIds = ObterFilialUsuario().Select(x => x.Codigo).ToList();
                }

                return filtroSemTipos;
            }

            // Reached only when types were requested but none of them survived the removal above.
            if (!tiposDePagamento.Any()) return null;

            // Uses the same fields as the untyped filter, plus TiposPagamento. A missing
            // FormaDePagamento becomes the text "0" and therefore 0.
            var filtro = new FiltroBoletoPagamento
            {
                PreencherCombos = true,
                TiposPagamento = tiposDePagamento,
                CodigoBarras = filtroPrevisaoDto.CodigoDeBarras,
                ContratoCodigo = filtroPrevisaoDto.ContratoCodigo,
                ParceiroCodigo = filtroPrevisaoDto.ParceiroCodigo,
                StatusIds = filtroPrevisaoDto.StatusIds.Select(c => c.To<int>()).ToList(),
                SituacaoIds = filtroPrevisaoDto.SituacaoIds.Select(c => c.To<int>()).ToList(),
                Projeto = filtroPrevisaoDto.Projeto,
                VencimentoInicio = filtroPrevisaoDto.DataVencimentoInicio,
                VencimentoTermino = filtroPrevisaoDto.DataVencimentoTermino,
                FormaPagamentoBanco = (filtroPrevisaoDto?.FormaDePagamento ?? "0").To<int>()
            };

            // The user's branches are read on this path every time, but their codes go into
            // FilialIds only when the branch flag is set.
            var filiais = ObterFilialUsuario();

            if (_exibirSomenteTituloFilialUsuario)
            {
                filtro.FilialIds = filiais.Select(x => x.Codigo).ToList();
            }

            return filtro;
        }
        /// <summary>
        /// Builds the filter for transfers between accounts. It returns null when the request names
        /// payment types and none of them is this kind. A null or empty type list means no type
        /// restriction, so the filter is built.
        /// </summary>
        private FiltroTransferenciaEntreConta ObterFiltrosParaTransferenciaEntreContas(AdministracaoPagamentoFiltroPrevisaoDto filtroPrevisaoDto)
        {
            if (filtroPrevisaoDto.TiposDePagamento?.Any() ?? false)
            {
                // Types are compared as text. The enum is turned into its integer and then into a
                // string before Contains, so the request must hold exactly that decimal text.
                if (!filtroPrevisaoDto.TiposDePagamento.Contains(TiposDeMeioPagamento.TransferenciaEntreContas.To<int>().ToString())) return null;
            }

            // Null situation or status lists become empty lists. Unlike the slip filter, this one
            // also copies the launch-date bounds.
            var filtro = new FiltroTransferenciaEntreConta
            {
                PreencherCombos = true,
                ListaDeSituacao = filtroPrevisaoDto.SituacaoIds?.Select(s => s.To<int>()).ToList() ?? new List<int>(),
                ListaDeStatus = filtroPrevisaoDto.StatusIds?.Select(st => st.To<int>()).ToList() ?? new List<int>(),
                DataVencimentoDe = filtroPrevisaoDto.DataVencimentoInicio,
                DataVencimentoAte = filtroPrevisaoDto.DataVencimentoTermino,
                DataLancamentoDe = filtroPrevisaoDto.DataLancamentoInicio,
                DataLancamentoAte = filtroPrevisaoDto.DataLancamentoTermino
            };

            var codigoContrato = filtroPrevisaoDto.ContratoCodigo;
            // ObterFilialUsuario runs on every path, but its result is used only in the
            // branch-restricted case.
            var filiais = ObterFilialUsuario();

            // A positive contract code takes priority: only that contract is searched, and the
            // branch restriction is not applied.
            if (codigoContrato > 0)
            {
                filtro.ContratosCodigo = new List<int> { codigoContrato };
            }
            else
            {
                // When no contract is given and the branch flag is off, ContratosCodigo is left
                // unset.
                if (_exibirSomenteTituloFilialUsuario)
                {
                    // The branch filter is resolved from the container and has CodigoFilial set
                    // before it is passed on, so the contract service sees the user's branch
                    // codes.
                    var filtroPorFilial = _service.GetRequiredService<IFiltraContratoBancarioDePagamentoPorFilial>();
                    var servicoDeContrato = _service.GetRequiredService<IServicoDoContrato>();

                    filtroPorFilial.CodigoFilial = filiais.Select(x => x.Codigo).ToList();
                    // The contract service returns the bank contracts that match the branch
                    // filter, and their codes become the allowed contract list for the transfer
                    // query.
                    var contratosBancarioPorFilial = servicoDeContrato.ObterPor(new IFiltraContratoBancarioDePagamento[] { filtroPorFilial }, false);
                    filtro.ContratosCodigo = contratosBancarioPorFilial.Select(x => x.Codigo).ToList();
                }
            }

            return filtro;
        }
        /// <summary>
        /// Does the same as the transfers-between-accounts builder, but for transfers to clients.
        /// It uses the same null rule keyed on TransferenciaParaCliente, the same null-safe status
        /// and situation lists, and the same choice between a single contract and the bank
        /// contracts of the user's branches.
        /// </summary>
        private FiltroTransferenciaParaCliente ObterFiltrosParaTransferenciaParaClientes(AdministracaoPagamentoFiltroPrevisaoDto filtroPrevisaoDto)
        {
            if (filtroPrevisaoDto.TiposDePagamento?.Any() ?? false)
            {
                // Returns null when types were requested and the TransferenciaParaCliente integer,
                // written as text, is not among them.
                if (!filtroPrevisaoDto.TiposDePagamento.Contains(TiposDeMeioPagamento.TransferenciaParaCliente.To<int>().ToString())) return null;
            }

            var filtro = new FiltroTransferenciaParaCliente
            {
                PreencherCombos = true,
                ListaDeSituacao = filtroPrevisaoDto.SituacaoIds?.Select(s => s.To<int>()).ToList() ?? new List<int>(),
                ListaDeStatus = filtroPrevisaoDto.StatusIds?.Select(st => st.To<int>()).ToList() ?? new List<int>(),
                DataVencimentoDe = filtroPrevisaoDto.DataVencimentoInicio,
                DataVencimentoAte = filtroPrevisaoDto.DataVencimentoTermino,
                DataLancamentoDe = filtroPrevisaoDto.DataLancamentoInicio,
                DataLancamentoAte = filtroPrevisaoDto.DataLancamentoTermino
            };

            var codigoContrato = filtroPrevisaoDto.ContratoCodigo;
            var filiais = ObterFilialUsuario();

            // As in the other transfer builder, a positive contract code skips the branch lookup
            // entirely.
            if (codigoContrato > 0)
            {
                filtro.ContratosCodigo = new List<int> { codigoContrato };
            }
            else
            {
                // In the branch-restricted case, contract codes come from the bank contracts of
                // the user's branches. With the flag off, ContratosCodigo stays unset.
                if (_exibirSomenteTituloFilialUsuario)
                {
                    var filtroPorFilial = _service.GetRequiredService<IFiltraContratoBancarioDePagamentoPorFilial>();
                    var servicoDeContrato = _service.GetRequiredService<IServicoDoContrato>();

                    filtroPorFilial.CodigoFilial = filiais.Select(x => x.Codigo).ToList();
                    var contratosBancarioPorFilial = servicoDeContrato.ObterPor(new IFiltraContratoBancarioDePagamento[] { filtroPorFilial }, false);
                    filtro.ContratosCodigo = contratosBancarioPorFilial.Select(x => x.Codigo).ToList();
                }
            }

            return filtro;
        }

        /// <summary>
        /// The POST route obterPorFiltro returns installments after their interest and fines are
        /// updated with current exchange rates.
        /// </summary>
        [Route("obterPorFiltro")]
        [HttpPost]
        public IActionResult ObterPorFiltro([FromBody] AdministracaoPagamentoFiltroParcelaDto filtroDto)
        {
            try
            {
                // The resolved permission object is stored in the controller field _permissao, not
                // in a local variable, so it stays on the controller after this call.
                _permissao = _service.GetRequiredService<IPermissao>();
                // The permission check runs before any installment data is loaded.
                _permissao?.TemPermisssao(Seguranca.PagamentoAdmPagamento, TipoDePermissaoEnum.SomenteLeitura, true);

                var servicoDeParcela = _service.GetRequiredService<IServicoDeParcela>();
                var taxaDeCambioServico = _service.GetRequiredService<ITodasAsTaxaDeCambio>();
                var dataDoServidorServico = _service.GetRequiredService<IDataDoServidor>();
                // ObterFiltroParcelaDe turns the request DTO into an installment filter for the
                // installment service.
                var parcelas = servicoDeParcela.ObterPor(ObterFiltroParcelaDe(filtroDto));
                // GroupBy on Moeda followed by Key yields each currency once. Example:
                // installments in currencies A, B, A give the list A, B.
                var moedasEncontradas = parcelas.GroupBy(g => g.Moeda).Select(p => p.Key).ToList();

                // Rates are requested only for those currencies and for the server's current date
                // with the time dropped, so the rate day follows the server clock.
                var taxasDeCambio = taxaDeCambioServico.ObterPor(moedasEncontradas, dataDoServidorServico.DataAgora().Date);
                // UpdateParcelaJurosMulta receives the installment list and the rates. The
                // response then returns that same list object, so any changes made to its items
                // are included.
                servicoDeParcela.UpdateParcelaJurosMulta(parcelas, taxasDeCambio);

                // The installments are wrapped in an anonymous object, so the JSON body carries
                // them under a value property.
                return Ok(new { value = parcelas });
            }
            catch (Exception ex)
            {
                // Any exception in the block, including one from the permission check or the
                // services, becomes HTTP 409 whose body holds only the exception message.
                return Conflict(new { message = ex.Message });
            }
        }
    }
}
