/*
 * Serves the endpoints behind the transfer-between-accounts form and manual payments. Each action
 * resolves a permission checker from the controller's service provider and checks a full-access
 * permission. It then resolves the domain services it needs, changes the posted model and returns
 * it inside an anonymous JSON object, together with combo lists and flags. The three transfer
 * actions each fill part of the same TransferenciaEntreConta model: the origin contract, the bank
 * payment form for the transfer type, and the destination account, contract and TED purpose. Any
 * exception in an action becomes a 409 Conflict response carrying the exception message.
 */
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.Auxiliares;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.PagamentosManual;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Infra.Tipos.Extensoes;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Web.API.Controllers.Pagamentos.Administracoes
{
    public partial class AdministracaoPagamentoController : AppController
    {
        /// <summary>
        /// Narrows the bank payment forms to those linked with the chosen transfer type, and
        /// preselects the first one on the model it returns.
        /// </summary>
        [Route("obterFormaDePagamentoBancoTransfEntreContas")]
        [HttpPost]
        public IActionResult ObterFormaDePagamentoBancoTransfEntreContas([FromBody] TransferenciaEntreConta transferenciaEntreConta)
        {
            try
            {
                // _permissao is overwritten at the start of every action, so each check uses the
                // instance just resolved from _service.
                _permissao = _service.GetRequiredService<IPermissao>();
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddTrans, TipoDePermissaoEnum.Completa);

                var servicoDeFormaDePagtoBanco = _service.GetRequiredService<ITodosOsTiposDeFormasDePagamentoBanco>();
                var servicoDervinculoFormaPagtoBancoComMeioDePagto = _service.GetRequiredService<ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento>();

                var tipoMeioDePagamento = TiposDeMeioPagamento.Todos;

                var tipoTransferenciasProprias = new List<TiposDeTransferenciaEnum> { TiposDeTransferenciaEnum.BancoParaInvestimento, TiposDeTransferenciaEnum.InvestimentoParaBanco };
                if (tipoTransferenciasProprias.Contains(transferenciaEntreConta.TiposDeTransferenciaEnum))
                    tipoMeioDePagamento = TiposDeMeioPagamento.Investimento;

                var filtros = ContruaListaDeFiltro(tipoMeioDePagamento, TipoSegmentoDeBoletoEnum.NaoDefinido, transferenciaEntreConta.TiposDeTransferenciaEnum);
                // The dictionary is keyed by the bank payment form's integer value. ToDictionary
                // throws if two links share a form, and that exception ends in the Conflict
                // response.
                var vinculoFormaPagtoBancoMeioPagto = servicoDervinculoFormaPagtoBancoComMeioDePagto.ObterPor(filtros).ToDictionary(c => ((int)c.FormaDePagamentoBanco), c => c.Codigo);
                // Only forms whose key appears among the linked forms are kept, in the order
                // ObterTodos returns them.
                var formaPagtoBanco = servicoDeFormaDePagtoBanco.ObterTodos().Where(c => vinculoFormaPagtoBancoMeioPagto.Keys.Contains(c.Key)).ToList();

                var codigoPadrao = formaPagtoBanco.FirstOrDefault().Key;
                transferenciaEntreConta.FormaDePagamentoBanco = codigoPadrao;

                // The combo stays disabled unless more than one form is available.
                return Ok(new
                {
                    formaPagtoBanco = formaPagtoBanco.Select(f => new DadosParaCombo { Codigo = f.Key.ToString(), Descricao = f.Value }).ToList(),
                    habilitarCombo = formaPagtoBanco.Count > 1,
                    transferenciaEntreConta
                });
            }
            catch (Exception e)
            {
                // Errors are returned as 409 with the exception text, so the permission check's
                // failure reaches the client the same way as a service error.
                return Conflict(new { Mensagem = e.Message });
            }
        }

        /// <summary>
        /// Resolves the origin contract, the branch combo and the fixed list of transfer types for
        /// opening the transfer form.
        /// </summary>
        [Route("obterAuxiliaresTransferenciaEntreContas")]
        [HttpPost]
        public IActionResult ObterAuxiliaresTransferenciaEntreContas([FromBody] TransferenciaEntreConta transferenciaEntreConta)
        {
            try
            {
                _permissao = _service.GetRequiredService<IPermissao>();
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddTrans, TipoDePermissaoEnum.Completa);

                var servicoDoContrato = _service.GetService<IServicoDoContrato>();
                var todasAsFiliais = _service.GetRequiredService<ITodasAsFiliais>();

                var contratoBancarioDePagamento = servicoDoContrato.ObterPorCodigo(transferenciaEntreConta.ContratoOrigem);
                // A missing contract, or one with code 0, falls back to the default contract. For
                // example, ContratoOrigem 0 with a default contract of code 7 selects contract 7.
                var contratoBancarioSelecionado = contratoBancarioDePagamento == null || contratoBancarioDePagamento.Codigo == 0 ? servicoDoContrato.ObterPadrao() : contratoBancarioDePagamento;

                // If there is no default contract either, the model's origin is reset to 0.
                transferenciaEntreConta.ContratoOrigem = contratoBancarioSelecionado?.Codigo ?? 0;

                // The contract is read again by the possibly replaced code, so every later use
                // sees the selected contract.
                var contratoBancario = servicoDoContrato.ObterPorCodigo(transferenciaEntreConta.ContratoOrigem);

                var projeto = string.Empty;
                // The contract's project is only sent when that contract restricts the project. It
                // travels back in the NomeDoUsuario field.
                if (contratoBancario?.RestringirProjeto ?? false)
                {
                    projeto = contratoBancario.Projeto;
                }

                var filiais = ObterFilialUsuario();
                // Branches with code 0 or less are dropped, because code 0 is taken by the
                // "Nenhuma" entry inserted at the top below.
                filiais = filiais.Where(f => f.Codigo > 0).ToList();

                // The label prefers the company name and falls back to the branch name, or to an
                // empty string when both are missing.
                var comboDeFilial = filiais.Select(f => new DadosParaCombo { Codigo = f.Codigo.ToString(), Descricao = string.IsNullOrEmpty(f.NomeDaEmpresa) ? f.NomeDaFilial ?? string.Empty : f.NomeDaEmpresa }).ToList();
                comboDeFilial.Insert(0, new DadosParaCombo() { Codigo = 0.ToString(), Descricao = "Nenhuma" });

                // comboTipoTransferencia is an anonymous object, so each listed enum member
                // becomes a property named after that member and holding its value.
                return Ok(new
                {
                    informacoesDoUsuario = new
                    {
                        NomeDoUsuario = projeto,
                        haMultiplasFiliais = _detalhesDaEmpresa.MultiplasFiliaisAtivada,
                        RestringirProjeto = contratoBancario?.RestringirProjeto ?? false,
                        ContratoBancario = contratoBancario != null ? $"{contratoBancario.Codigo} - {contratoBancario.DescricaoComContaEBanco}" : string.Empty
                    },
                    auxiliares = new
                    {
                        comboDeFilial,
                        comboTipoTransferencia = new
                        {
                            TiposDeTransferenciaEnum.CONTA_CORRENTE,
                            TiposDeTransferenciaEnum.CreditoEmConta,
                            TiposDeTransferenciaEnum.PIX,
                            TiposDeTransferenciaEnum.InvestimentoParaBanco,
                            TiposDeTransferenciaEnum.BancoParaInvestimento,
                            TiposDeTransferenciaEnum.TED_CIP
                        },
                    },
                    transferenciaEntreConta,
                });
            }
            catch (Exception e)
            {
                return Conflict(new { Mensagem = e.Message });
            }
        }

        /// <summary>
        /// Finds the destination account and its contract and sets the transfer status fields. It
        /// also offers the TED purposes for the origin contract's bank.
        /// </summary>
        [Route("atualizaParametroTransferenciaEntreContas")]
        [HttpPost]
        public IActionResult AtualizaParametroTransferenciaEntreContas([FromBody] TransferenciaEntreConta transferenciaEntreConta)
        {
            try
            {
                _permissao = _service.GetRequiredService<IPermissao>();
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddTrans, TipoDePermissaoEnum.Completa);

                var todosAsContasBancariasDaEmpresa = _service.GetRequiredService<ITodasAsContasBancariasDaEmpresa>();
                var todasAsFinalidadesDeTedOuDoc = _service.GetRequiredService<ITodasAsFinalidadesDeTedOuDoc>();

                // A null bank country or bank code is searched as an empty string.
                var contasBancariaLocados = todosAsContasBancariasDaEmpresa.ObterPorBanco(transferenciaEntreConta.FavorecidoPaisBanco ?? string.Empty, transferenciaEntreConta.FavorecidoBanco ?? string.Empty);

                // For example, an agency of 0042 becomes 42 and an account of 10500 becomes 105
                // before matching.
                var numeroDaAgncia = transferenciaEntreConta.FavorecidoAgencia?.RemoverFormatacao().Trim().TrimStart('0');
                var numeroDaConta = transferenciaEntreConta.FavorecidoConta?.RemoverFormatacao().Trim().TrimEnd('0');
                // Agency is compared without leading zeros and account without trailing zeros,
                // both after removing formatting, and Contains rather than equality is used, so a
                // partial number can match. The first account that matches wins. A null agency or
                // account from the request matches no account.
                var contaBancariaDestinoSelecionado = numeroDaAgncia == null || numeroDaConta == null ? null : contasBancariaLocados?.FirstOrDefault(c => c.NumeroDaAgencia.Trim().RemoverFormatacao().TrimStart('0').Contains(numeroDaAgncia) && c.NumeroDaConta.Trim().RemoverFormatacao().TrimEnd('0').Contains(numeroDaConta));

                var servicoDoContrato = _service.GetService<IServicoDoContrato>();
                var contratosBancarioDePagamento = servicoDoContrato.ObterTodos();

                // With multiple origin accounts, the contract of the first listed account is used,
                // or code 0 when that list is null or empty.
                var contratoBancario = !transferenciaEntreConta.MultiplasContasOrigem
                    ? servicoDoContrato.ObterPorCodigo(transferenciaEntreConta.ContratoOrigem)
                    : servicoDoContrato.ObterPorCodigo(transferenciaEntreConta.MultiplasContas?.FirstOrDefault()?.ContratoOrigemMultiplas ?? 0);
                // Only the part before the first hyphen of the account and agency is compared, so
                // 12345-6 matches 12345-0. Without a destination account the right-hand sides are
                // null, and no contract matches.
                var contratoBancarioValidacao = contratosBancarioDePagamento.FirstOrDefault(c => c.ContaCorrente.Split('-')[0] == contaBancariaDestinoSelecionado?.NumeroDaConta?.Split('-')[0] && c.Agencia.Split('-')[0] == contaBancariaDestinoSelecionado?.NumeroDaAgencia?.Split('-')[0]);

                // The destination project is only replaced when the matched contract has one;
                // otherwise the posted value is kept.
                if (!string.IsNullOrEmpty(contratoBancarioValidacao?.Projeto))
                    transferenciaEntreConta.ProjetoDestino = contratoBancarioValidacao?.Projeto;

                // Every call resets the transfer to the generated status and the Transferencia
                // payment means, whatever the request sent.
                transferenciaEntreConta.SituacaoEnum = BoletoSituacao.Gerado;
                transferenciaEntreConta.StatusEnum = BoletoStatus.Gerado;
                transferenciaEntreConta.MeioDePagamentoEnum = TiposDeMeioPagamento.Transferencia;

                // The amount in words is only recalculated for positive amounts. Zero or negative
                // amounts keep the posted text.
                if (transferenciaEntreConta.ValorDaTransferencia > 0)
                    transferenciaEntreConta.ValorPorExtenso = MeldeVel.Dominio.Comum.ValorEmExtenso.DecimalParaExtenso(transferenciaEntreConta.ValorDaTransferencia);

                // When neither a destination account nor a contract was found, both sides are null
                // and compare equal, so copiaLigada is true.
                var mesmoBancoOrigemeDestino = contaBancariaDestinoSelecionado?.CodigoDoBanco == contratoBancario?.CodigoDoBanco;
                // Pix fields are shown only when a contract exists and its remittance layout
                // supports Pix.
                var mostrarPixDoFavorecido = contratoBancario != null && contratoBancario.LayoutDaRemessa.PixImplementado;

                var finalidadeDocOuTed = todasAsFinalidadesDeTedOuDoc.ObterPor(contratoBancario?.CodigoDoBanco);
                var comboDeFinalidadeTED = finalidadeDocOuTed.Select(f => new DadosParaCombo { Codigo = f.Codigo.ToString(), Descricao = f.Descricao });
                // The first purpose returned becomes the default. It is null when there are none.
                transferenciaEntreConta.Finalidade = finalidadeDocOuTed?.FirstOrDefault()?.Codigo ?? null;

                return Ok(new
                {
                    configuracoes = new
                    {
                        copiaLigada = mesmoBancoOrigemeDestino,
                        mostrarPixDoFavorecido,
                    },
                    auxiliares = new
                    {
                        comboDeFinalidadeTED,
                    },
                    contaBancariaDestinoSelecionado,
                    contratoBancario,
                    transferenciaEntreConta,
                });
            }
            catch (Exception e)
            {
                return Conflict(new { Mensagem = e.Message });
            }
        }

        /// <summary>
        /// Settles payments from the manual payment data. It returns the resulting list with parcel
        /// combos filled in and a flag for an empty result.
        /// </summary>
        [Route("gerarPagamentoManual")]
        [HttpPost]
        public IActionResult GerarPagamentoManual([FromBody] PagamentoManual pagamentoManual)
        {
            try
            {
                _permissao = _service.GetRequiredService<IPermissao>();
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoBaixarPagamentoManual, TipoDePermissaoEnum.Completa);

                var servicoDePagamento = _service.GetRequiredService<IServicoDePagamento>();
                var servicoDeParcela = _service.GetService<IServicoDeParcela>();

                var listaDePagamentosManuais = servicoDePagamento.BaixarPorPagamentoManual(pagamentoManual);
                // The parcel combo data is filled into the returned list before it is sent back.
                servicoDeParcela.PreencherComboParcela(listaDePagamentosManuais, true);

                return Ok(new
                {
                    listaDePagamentos = listaDePagamentosManuais,
                    mensagemDeNenhumPagamentoAdicionado = !listaDePagamentosManuais.Any()
                });
            }
            catch (Exception e)
            {
                return Conflict(new { Mensagem = e.Message });
            }
        }

        /// <summary>
        /// Attaches the cheque account to the manual payment and generates its cheques, returning
        /// the updated model.
        /// </summary>
        [Route("gerarChequesPagamentoManual")]
        [HttpPost]
        public IActionResult GerarChequesPagamentoManual([FromBody] PagamentoManual pagamentoManual)
        {
            try
            {
                _permissao = _service.GetRequiredService<IPermissao>();
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoBaixarPagamentoManual, TipoDePermissaoEnum.Completa);

                var todasAsContaCorrente = _service.GetRequiredService<ITodasAsContasBancariasDaEmpresa>();
                // Only accounts of the single bank code given for the cheque are loaded.
                var contaCorrente = todasAsContaCorrente.ObterTodasPor(new List<string> { pagamentoManual.CodigoDoBancoCheque });
                var servicoDePagamento = _service.GetRequiredService<IServicoDePagamento>();
                // The account number must match exactly, with no formatting removed. When nothing
                // matches, ContaCorrenteCheque is null.
                pagamentoManual.ContaCorrenteCheque = contaCorrente.FirstOrDefault(c => c.NumeroDaConta == pagamentoManual.NumeroDaContaCheque);
                // The account is set on the model before the cheques are generated, so the payment
                // service receives it together with the rest of the data.
                pagamentoManual.Cheques = servicoDePagamento.GerarPagamentosChequeDe(pagamentoManual);

                return Ok(new
                {
                    pagamentoManual
                });
            }
            catch (Exception e)
            {
                return Conflict(new { Mensagem = e.Message });
            }
        }
    }
}
