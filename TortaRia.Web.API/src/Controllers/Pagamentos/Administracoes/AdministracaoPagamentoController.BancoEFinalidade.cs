/*
 * An HTTP GET endpoint on the partial payment-administration controller returns what a transfer
 * screen needs for one partner bank account and one payment contract: the payee bank code, TED/DOC
 * purpose options with a preselected code, the bank payment forms linked to the chosen transfer
 * kind, and two sets of transfer flags. Each dependency is resolved from _service per request,
 * after the permission call. Availability flags come from ObterTiposTransacoesDisponiveis.
 * Selection flags depend on whether the account has a Pix key and are collapsed by
 * ObterTipoDeTransferencia into one type that filters the payment-form links. A configured batch
 * default can then override the selection, and any exception becomes a 409 Conflict.
 */
using System.Data;
using TortaRia.Web.API.ViewModels.Auxiliares;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using static MeldeVel.Dominio.AutorizacoesDeUsuario.Seguranca;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Enums;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Parceiros;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using TortaRia.Web.API.Controllers.Apps;
using MeldeVel.Infra.Tipos.Extensoes;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Web.API.Controllers.Pagamentos.Administracoes
{
    public partial class AdministracaoPagamentoController : AppController
    {
        [Route("obterDadosBancoEFinalidade")]
        [HttpGet]
        public IActionResult ObterDadosBancoEFinalidade(int codigoDaConta, int contratoId)
        {
            try
            {
                // The permission call runs before any repository is resolved or queried, and
                // stores the permission service in the shared _permissao field.
                _permissao = _service.GetRequiredService<IPermissao>();
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddTrans, TipoDePermissaoEnum.SomenteLeitura);

                var todosOsTiposDeFormasDePagamentoBanco = _service.GetRequiredService<ITodosOsTiposDeFormasDePagamentoBanco>();
                var todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento = _service.GetRequiredService<ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento>();

                var todosOsParametros = _service.GetRequiredService<ITodosOsParametros>();
                var parametros = todosOsParametros.Obter();

                var servicoDoContrato = _service.GetRequiredService<IServicoDoContrato>();

                var todasAsContasBancariasDoParceiro = _service.GetRequiredService<ITodasAsContasBancariasDoParceiro>();

                var todasAsFinalidadesDeTedOuDoc = _service.GetRequiredService<ITodasAsFinalidadesDeTedOuDoc>();
                var todasAsConfiguracaoesDeBancos = _service.GetService<ITodasAsConfiguracaoesDeBancos>();

                var contaBancariaDoParceiro = todasAsContasBancariasDoParceiro.ObterPor(codigoDaConta);
                var contratoBancarioDePagamento = servicoDoContrato.ObterPor(contratoId);
                // Purposes are looked up by the contract's bank code, so with no contract found a
                // null bank code is passed.
                var finalidadesParaCombo = todasAsFinalidadesDeTedOuDoc.ObterPor(contratoBancarioDePagamento?.CodigoDoBanco).Select(f => new DadosParaCombo
                {
                    Codigo = f.Codigo,
                    Descricao = f.Descricao
                }).ToList();

                // Preselected purpose: the bank configuration's FinalidadeDocOuTed if present,
                // otherwise the first combo entry's code, otherwise null.
                string codigoFinalidadeSelecionada = todasAsConfiguracaoesDeBancos
                                                                .ObterPor(contratoBancarioDePagamento?.CodigoDoBanco)?.FinalidadeDocOuTed
                                                    ?? finalidadesParaCombo?.FirstOrDefault()?.Codigo;

                var tipoDeTransacoesDisponiveis = ObterTiposTransacoesDisponiveis(contratoBancarioDePagamento, contaBancariaDoParceiro);
                // Each tela* flag records availability and is returned unchanged. Each eh* flag is
                // the current selection and is adjusted below.
                var telaTed = tipoDeTransacoesDisponiveis.Any(c => c == TiposDeTransferenciaEnum.TED_CIP);
                var ehTed = tipoDeTransacoesDisponiveis.Any(x => x == TiposDeTransferenciaEnum.TED_CIP);
                var telaDoc = tipoDeTransacoesDisponiveis.Any(c => c == TiposDeTransferenciaEnum.DOC);
                var telaCreditoEmConta = tipoDeTransacoesDisponiveis.Any(c => c == TiposDeTransferenciaEnum.CreditoEmConta);
                var ehCreditoEmConta = tipoDeTransacoesDisponiveis.Any(c => c == TiposDeTransferenciaEnum.CreditoEmConta);
                var telaPix = tipoDeTransacoesDisponiveis.Any(c => c == TiposDeTransferenciaEnum.PIXTransferenciaProprioBanco);
                var ehPix = false;
                var telaPixOutroBanco = tipoDeTransacoesDisponiveis.Any(c => c == TiposDeTransferenciaEnum.PIXTransferenciaOutroBanco);
                var ehPixOutroBanco = false;

                // With a Pix key, the Pix selections follow availability and TED is dropped, while
                // credit-in-account keeps its availability value. Without one, credit-in-account
                // and TED take their availability values and both Pix selections stay false.
                if (!string.IsNullOrEmpty(contaBancariaDoParceiro?.ChavePix))
                {
                    ehPix = tipoDeTransacoesDisponiveis.Any(x => x == TiposDeTransferenciaEnum.PIXTransferenciaProprioBanco);
                    ehPixOutroBanco = tipoDeTransacoesDisponiveis.Any(x => x == TiposDeTransferenciaEnum.PIXTransferenciaOutroBanco);
                    ehTed = false;
                }
                else
                {
                    ehCreditoEmConta = tipoDeTransacoesDisponiveis.Any(x => x == TiposDeTransferenciaEnum.CreditoEmConta);
                    ehTed = tipoDeTransacoesDisponiveis.Any(x => x == TiposDeTransferenciaEnum.TED_CIP);
                }

                var tipoMeioPagamento = TiposDeMeioPagamento.Transferencia;

                // ehDoc is still false when the filter type is computed. Only case 3 of the batch
                // default below can set it, so it never affects which payment forms are returned.
                var ehDoc = false;

                // Example: with a Pix key, and both Pix kinds and credit-in-account available, Pix
                // wins over credit and the result is PIXTransferenciaOutroBanco.
                var tipoTransferencia = ObterTipoDeTransferencia(ehCreditoEmConta, ehDoc, ehTed, ehPix, ehPixOutroBanco);

                if (ehPixOutroBanco || ehPix)
                    tipoMeioPagamento = TiposDeMeioPagamento.PixTransferencia;

                // The segment is NaoDefinido because this lookup is for transfers, not boletos.
                var filtros = ContruaListaDeFiltro(tipoMeioPagamento, TipoSegmentoDeBoletoEnum.NaoDefinido, tipoTransferencia);

                // Without a partner account no links are queried and the form list ends up empty.
                // Two links with the same FormaDePagamentoBanco make ToDictionary throw, which the
                // catch turns into a Conflict.
                var vinculoFormaPagtoBancoMeioPagto = contaBancariaDoParceiro == null
                            ? new Dictionary<int, int>()
                            : todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento
                                .ObterPor(filtros)
                                .ToDictionary(c => (int)c.FormaDePagamentoBanco, c => c.Codigo);

                var todosOsTiposDePagamentoPorCodigo = todosOsTiposDeFormasDePagamentoBanco.ObterTodos();

                // Only bank payment form types whose code has a link for the current filter are
                // kept.
                var formasDePagamentoBanco = todosOsTiposDePagamentoPorCodigo.Where(c => vinculoFormaPagtoBancoMeioPagto.Keys.Contains(c.Key)).ToList();

                var formaPagamentoBanco = formasDePagamentoBanco.FirstOrDefault().Key;

                // The batch default is skipped when it is not configured or credit-in-account is
                // selected. It runs after the filter, so the returned forms reflect the selection
                // made before this override.
                if (parametros.MeioPagamentoPadraoTransferenciaEmLote != TipoTransferenciaPadraoEnum.NaoConfigurado.To<int>() && !ehCreditoEmConta)
                {
                    switch (parametros.MeioPagamentoPadraoTransferenciaEmLote)
                    {
                        // TED is chosen only when the partner's bank differs from the contract's.
                        // For example, 341 vs 001 gives ehTed true and clears both Pix flags. With
                        // the same bank, ehTed becomes false and the Pix flags are kept.
                        case 1: // Ted
                            ehTed = contaBancariaDoParceiro?.CodigoDoBanco != contratoBancarioDePagamento?.CodigoDoBanco;

                            if (ehTed)
                            {
                                ehPix = false;
                                ehPixOutroBanco = false;
                            }
                            break;

                        // Pix is forced and TED cleared. Different banks set ehPixOutroBanco and
                        // same bank sets ehPix, while the other Pix flag keeps its earlier value.
                        // Two null bank codes compare equal and count as the same bank.
                        case 2:
                            ehTed = false;

                            if (contaBancariaDoParceiro?.CodigoDoBanco != contratoBancarioDePagamento?.CodigoDoBanco)
                                ehPixOutroBanco = true;
                            else
                                ehPix = true;
                            break;
                      
                        // DOC is chosen when the banks differ, and then every other selection
                        // except credit-in-account is cleared. With the same bank, ehDoc stays
                        // false and nothing else changes. Values other than 1, 2 and 3 leave the
                        // flags as they are.
                        case 3:
                            ehDoc = contaBancariaDoParceiro?.CodigoDoBanco != contratoBancarioDePagamento?.CodigoDoBanco;

                            if (ehDoc)
                            {
                                ehPix = false;
                                ehPixOutroBanco = false;
                                ehTed = false;
                            }

                            break;
                    }
                }

                // The payee bank code is an empty string when no partner account is found. The
                // Tela* flags report availability, while TiposDeTransferencia reports the final
                // selection.
                return Ok(new
                {
                    CodBancoFavorecido = contaBancariaDoParceiro?.CodigoDoBanco ?? string.Empty,
                    FinalidadesParaCombos = finalidadesParaCombo,
                    CodigoFinalidadeSelecionada = codigoFinalidadeSelecionada,
                    FormasDePagamento = formasDePagamentoBanco.Select(f => new DadosParaCombo
                    {
                        Codigo = f.Key.ToString(),
                        Descricao = f.Value
                    }).ToList(),
                    TiposDeTransferencia = new
                    {
                        ehTed,
                        ehCreditoEmConta,
                        ehPix,
                        ehPixOutroBanco,
                        ehDoc
                    },
                    TipoTransacaoDisponivel = new
                    {
                        TelaTed = telaTed,
                        TelaCreditoEmConta = telaCreditoEmConta,
                        telaPix = telaPix,
                        telaPixOutroBanco = telaPixOutroBanco,
                        TelaDoc = telaDoc
                    }
                });
            }
            catch (Exception e)
            {
                // Every failure inside the action, including lookups and the permission call, is
                // answered with 409 and only the exception message.
                return Conflict(new { message = e.Message });
            }
        }

        /// <summary>
        /// Priority order: Pix first (another bank over the same bank), then credit-in-account,
        /// DOC, TED, and Nenhum when no flag is set. For example, ehCreditoEmConta and ehTed both
        /// true yields CreditoEmConta.
        /// </summary>
        private TiposDeTransferenciaEnum ObterTipoDeTransferencia(bool ehCreditoEmConta, bool ehDoc, bool ehTed, bool ehPix, bool ehPixOutroBanco)
        {
            if ((ehPix || ehPixOutroBanco))
                return ehPixOutroBanco ? TiposDeTransferenciaEnum.PIXTransferenciaOutroBanco : TiposDeTransferenciaEnum.PIXTransferenciaProprioBanco;

            if (ehCreditoEmConta)
                return TiposDeTransferenciaEnum.CreditoEmConta;
            else if (ehDoc)
                return TiposDeTransferenciaEnum.DOC;
            else if (ehTed)
                return TiposDeTransferenciaEnum.TED_CIP;
            else
                return TiposDeTransferenciaEnum.Nenhum;
        }
    }
}
