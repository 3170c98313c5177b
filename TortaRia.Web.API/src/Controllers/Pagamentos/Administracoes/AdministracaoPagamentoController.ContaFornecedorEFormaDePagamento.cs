/*
 * Three POST endpoints that supply data for a payment-administration screen. The first builds
 * combo options for creating a supplier bank account from a list of installments. The second
 * totals the installments and the payment-condition discount for a transfer date. The third lists
 * the bank payment forms linked to the kind of transfer chosen. Each action resolves its services
 * from `_service` on every call and checks a full permission before doing any work. Any exception,
 * including one from that check, is turned into a 409 Conflict whose body carries only the
 * exception message.
 */
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.Arquivos.Bancos;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.AdministracoesPagamento;
using TortaRia.Web.API.ViewModels.Auxiliares;
using System.Net.Http;

namespace TortaRia.Web.API.Controllers.Pagamentos.Administracoes

{
    public partial class AdministracaoPagamentoController : AppController
    {
        /// <summary>
        /// Returns Pix key types and bank account types as code/description pairs for combos, plus
        /// the supplier label and code taken from the first installment.
        /// </summary>
        [Route("obterDadosAuxiliaresCriarContaFornecedor")]
        [HttpPost]
        public IActionResult ObterDadosAuxiliaresCriarContaFornecedor([FromBody] List<Parcela> parcelas)
        {
            try
            {
                // The permission check is inside the try block, so if it throws, the caller
                // receives a Conflict with that message rather than a server error.
                _permissao = _service.GetRequiredService<IPermissao>();
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoNovaConta
                                        , TipoDePermissaoEnum.Completa
                                        , true);

                // Random-key Pix is dropped from the options, so it can never be offered when
                // registering a supplier account this way.
                List<BaseParaEnumerador<TipoChavePixEnum>> tiposChavePix = _service.GetService<ITodosOsEnumeradores>().ObterTodos<TipoChavePixEnum>().Where(x => x.ID != TipoChavePixEnum.ChaveAleatoria).ToList();

                // Only the first installment is read, and the later installments are not compared
                // with it. For code 123 and name X the label is "123 - X". An empty list makes
                // FirstOrDefault yield null, and the property access then lands in the catch.
                var contaCortex = parcelas.FirstOrDefault().CodigoFornecedor + " - " + parcelas.FirstOrDefault().NomeFornecedor;
                var tipoContaBancaria = _service.GetService<ITodosOsEnumeradores>().ObterTodos<TipoContaBancariaEnum>();

                // Codes are the enum's integer value as text, and both preselection indexes are
                // fixed at 0.
                return Ok(new
                {
                    dadosAuxiliares = new
                    {
                        auxDadosTipoChavePix = tiposChavePix
                        .Select(tcp => new DadosParaCombo
                        {
                            Codigo = ((int)tcp.ID).ToString(),
                            Descricao = tcp.Description
                        })
                        .ToList(),
                        auxDadosTipoContaBancaria = tipoContaBancaria
                        .Select(tc => new DadosParaCombo
                        {
                            Codigo = ((int)tc.ID).ToString(),
                            Descricao = tc.Description
                        })
                        .ToList(),
                    },
                    contaCortex,
                    contaParceiro = parcelas.FirstOrDefault().CodigoFornecedor,
                    indiceTipoChavePix = 0,
                    indiceTipoContaBancaria = 0,
                });
            }
            catch (Exception ex)
            {
                // Only the message is returned, not the exception type or stack.
                return Conflict(new { mensagem = ex.Message });
            }
        }

        /// <summary>
        /// Returns the discount that the payment condition grants for the transfer date, alongside
        /// the gross total of the installments.
        /// </summary>
        [Route("obterTotalDeDescontoCondicaoDePagamento")]
        [HttpPost]
        public IActionResult ObterTotalDeDescontoCondicaoDePagamento([FromBody] AdministracaoPagamentoMeioPagamentoDto meioPagamentoDto)
        {
            try
            {
                _permissao = _service.GetRequiredService<IPermissao>();
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddTrans
                                        , TipoDePermissaoEnum.Completa
                                        , true);

                var servicoDeParcela = _service.GetService<IServicoDeParcela>();
                // The `!` only silences the nullable warning. A missing DataTransferencia still
                // makes `.Value` throw, which ends as a Conflict.
                decimal valorDescontoAplicado = servicoDeParcela.ObterTotalDeDescontoCondicaoDePagamento(meioPagamentoDto.Parcelas, meioPagamentoDto.DataTransferencia!.Value);
                // The total is not reduced by the discount: installments of 100 and 50 give 150
                // whatever discount comes back.
                decimal valorTotal = meioPagamentoDto.Parcelas.Sum(c => c.TotalDoPagamento);
                return Ok(new
                {
                    ValorDescontoCondicaoPagamento = valorDescontoAplicado,
                    ValorTotalCalculado = valorTotal
                });
            }
            catch (Exception ex)
            {
                return Conflict(new { mensagem = ex.Message });
            }
        }

        /// <summary>
        /// Builds the list of bank payment forms that fit the account, the contract and the
        /// transfer flags sent, and preselects the first one.
        /// </summary>
        [Route("obterDadosFormaDePagamentoBanco")]
        [HttpPost]
        public IActionResult ObterDadosFormaDePagamentoBanco([FromBody] MeioPagamentoTransferenciaDto meioPagamentoTransferencia)
        {
            try
            {

                _permissao = _service.GetRequiredService<IPermissao>();
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddTrans
                                        , TipoDePermissaoEnum.Completa
                                        , true);

                var todasOsTipoFormaDePagamentoBanco = _service.GetRequiredService<ITodosOsTiposDeFormasDePagamentoBanco>();
                var todosAsFormaDePagamentoBancoComMeioPagamento = _service.GetRequiredService<ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento>();
                var todosOsContrato = _service.GetRequiredService<IServicoDoContrato>();
                var todasAsContasBancaria = _service.GetRequiredService<ITodasAsContasBancariasDoParceiro>();
                var todasAsFinalidadesDeTed = _service.GetRequiredService<ITodasAsFinalidadesDeTedOuDoc>();
                var todasAsConfiguracaoesDeBancos = _service.GetService<ITodasAsConfiguracaoesDeBancos>();

                var contaBancaria = todasAsContasBancaria.ObterPor(meioPagamentoTransferencia.CodigoDaConta);
                // The message thrown here reaches the client unchanged through the Conflict
                // response.
                if (contaBancaria == null) { throw new Exception("Conta Bancaria  não cadastrada!"); };

                var contratoBancarioDePagamento = todosOsContrato.ObterPor(meioPagamentoTransferencia.ContratoCodigo, false);
                // This result is not used further in this method.
                var tiposTransacoesDisponiveis = ObterTiposTransacoesDisponiveis(contratoBancarioDePagamento, contaBancaria);

                // The five request flags are folded into one transfer type, which then narrows the
                // filter built below.
                var tipoDeTransferencia = ObterTipoDeTransferencia(ehCreditoEmConta: meioPagamentoTransferencia.EhCreditoEmConta,
                                                                   ehDoc: meioPagamentoTransferencia.EhDoc,
                                                                   ehTed: meioPagamentoTransferencia.EhTed,
                                                                   ehPix: meioPagamentoTransferencia.EhPix,
                                                                   ehPixOutroBanco: meioPagamentoTransferencia.EhPixOutroBanco
                                                                   );
                var tipoDeMeioPagamento = TiposDeMeioPagamento.Transferencia;
                // Pix to the same bank or to another bank switches the payment means to
                // PixTransferencia. Every other combination keeps Transferencia.
                if (meioPagamentoTransferencia.EhPixOutroBanco || meioPagamentoTransferencia.EhPix)
                    tipoDeMeioPagamento = TiposDeMeioPagamento.PixTransferencia;

                // The boleto segment is passed as NaoDefinido because this lookup concerns
                // transfers only.
                IFiltroFormaDePagamentoBancoComMeioDePagamento[] listaFiltro = ContruaListaDeFiltro(tipoDeMeioPagamento, TipoSegmentoDeBoletoEnum.NaoDefinido, tipoDeTransferencia);

                // Links are keyed by their bank payment form. Two links for the same form would
                // make ToDictionary throw, ending in a Conflict.
                var vinculos = todosAsFormaDePagamentoBancoComMeioPagamento.ObterPor(listaFiltro)
                                 .ToDictionary(c => (int)c.FormaDePagamentoBanco, c => c.Codigo);

                // Keeps only the form types that have a link, in the order ObterTodos returns
                // them. Only the dictionary keys matter here.
                var formaPagtoBanco = todasOsTipoFormaDePagamentoBanco.ObterTodos().Where(c => vinculos.Keys.Contains(c.Key)).ToList();

                // The preselected id is the key of the first matching form, so it depends on the
                // ordering described above.
                var idPreSelecionado = formaPagtoBanco.FirstOrDefault().Key;
                return Ok(new
                {
                    auxiliaresFormasPagtoBanco = formaPagtoBanco.Select(f => new DadosParaCombo
                    {
                        Codigo = f.Key.ToString(),
                        Descricao = f.Value
                    }).ToList(),
                    indiceFormasPagtoBanco = idPreSelecionado
                });
            }
            catch (Exception ex)
            {
                // Every failure above, including a missing account, ends here as a 409 Conflict
                // with the exception message.
                return Conflict(new { mensagem = ex.Message });
            }
        }
    }
}
