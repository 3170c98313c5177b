/*
 * Posts card receipts to bank deposits in batches, one transaction per batch. BaixaComprovantes
 * groups the receipts by movement type, settlement date, accounts, branch, project and,
 * optionally, receipt number. It splits each group into batches of _nrComprovantePorDeposito,
 * checks licensing for each batch's branches, then calls GerarDepositoCartaoELogComprovantes to
 * insert the deposit, stamp its id as DocBaixa and write logs. It may then adjust the deposit's
 * journal entry and copies DocBaixa onto matching processed movements. A failing batch is rolled
 * back and its movements are flagged as errors while later batches continue.
 */
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Licenciamentos;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.Depositos;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;



namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao
{
    public partial class ServicoDeMovimentoDeCartao : IServicoDeMovimentoDeCartao
    {
        private void BaixaComprovantes(List<ComprovanteDeCartaoSap> listaDeComprovanteDeCartao,
                                  List<MovimentoDeCartao> movimentoComErro,
                                  List<MovimentoDeCartao> grupoDeContrato,
                                  List<MovimentoDeCartao> listaDeMovimentosProcessados,
                                  List<ComprovanteDeCartao> comprovantesDeCartao,
                                  bool gravarNrComprovanteLcmDeposito = false,
                                  bool geraComprovanteDeCartao = false)
        {
            // When gravarNrComprovanteLcmDeposito is false, Comprovante is a constant in the key,
            // so receipts with different numbers can share one deposit; when true, each receipt
            // number forms its own group.
            var grupoItensLcm = gravarNrComprovanteLcmDeposito
                ? listaDeComprovanteDeCartao.GroupBy(x => new { x.TipoMovimentoEnum, x.DataDaBaixa, x.ContaContabilBaixa, x.ContaContabilComissao, x.FilialId, x.Comprovante, x.Projeto })
                : listaDeComprovanteDeCartao.GroupBy(x => new { x.TipoMovimentoEnum, x.DataDaBaixa, x.ContaContabilBaixa, x.ContaContabilComissao, x.FilialId, Comprovante = "", x.Projeto });

            foreach (var agrupado in grupoItensLcm)
            {
                //Agrupa os comprovantes em lotes por depósito
                var index = 0;
                // Example: with _nrComprovantePorDeposito = 10 and 25 receipts in a group, the
                // batches hold 10, 10 and 5 receipts, and each becomes one deposit.
                while (index < agrupado.Count())
                {
                    var itensParaCadaIteracao = agrupado.Skip(index).Take(_nrComprovantePorDeposito).ToList();
                    index += itensParaCadaIteracao.Count;

                    // The first receipt's number stands for the batch; when numbers are recorded
                    // they are part of the grouping key, so every receipt in the batch has the
                    // same number.
                    var historico = gravarNrComprovanteLcmDeposito
                    ? $"Recebimento de Cartão - Comp. {itensParaCadaIteracao.FirstOrDefault()?.Comprovante}"
                    : "Recebimento de Cartão";

                    // This must come before the deposit is generated, because
                    // GerarDepositoCartaoELogComprovantes takes the deposit history from the first
                    // receipt's Historico.
                    itensParaCadaIteracao.ForEach(f => f.Historico = historico);

                    // Everything done for the batch (deposit, logs, journal entry and movement
                    // updates) is kept only if Complete is reached at the end of the try block.
                    using (var controleDeTransacao = _controleDeTransacao.Crie())
                    {
                        try
                        {
                            //valida licença de acordo com filial dos comprovantes
                            _validadorDeLicenca.VerificarLicenciamento(ObterEmpresasParaValidarLicenca(itensParaCadaIteracao.Select(c => c.FilialId).ToList()));

                            //incluir base de baixa
                            GerarDepositoCartaoELogComprovantes(itensParaCadaIteracao, comprovantesDeCartao);


                            // By this point DocBaixa holds the id of the deposit just inserted for
                            // this batch.
                            var itemParaBaixar = itensParaCadaIteracao.FirstOrDefault();

                            // Runs only when a deposit id above zero was stamped and receipt
                            // numbers are being recorded; a null item makes the comparison false.
                            if (itemParaBaixar?.DocBaixa > 0 & gravarNrComprovanteLcmDeposito)
                            {
                                //atualizar vencimento das linhas do lcm do Banco
                                var deposito = _todosOsDepositoSap.ObterPor(itemParaBaixar.DocBaixa);
                                if (deposito != null)
                                {
                                    var lcmDoBanco = _todosOsLancamentoContabilDoSap.ObterPor(deposito.TransacaoId);
                                    // The copy receives the changes, and the entry as read is
                                    // passed alongside it to Atualizar.
                                    var contabilCopia = lcmDoBanco.Copy2();

                                    if (geraComprovanteDeCartao)
                                    {
                                        contabilCopia.Linhas.ForEach(c => c.Projeto = lcmDoBanco.Linhas?.FirstOrDefault()?.Projeto);
                                    }

                                    // Lines whose due date differs from the entry's own due date
                                    // are given the deposit date; lines that already match are
                                    // left out of the update.
                                    var linhasParaAtualizar = contabilCopia.Linhas.Where(x => x.DataVencimento != lcmDoBanco.DataVencimento).ToList();
                                    linhasParaAtualizar.ForEach(f => f.DataVencimento = deposito.Data);

                                    contabilCopia.Linhas = linhasParaAtualizar;

                                    // The entry as read is narrowed to the same LinhaId values, so
                                    // both arguments to Atualizar describe the same set of lines.
                                    var listaAntiga = lcmDoBanco.Linhas.Where(l => linhasParaAtualizar.Select(x => x.LinhaId).ToList().Contains(l.LinhaId)).ToList();
                                    lcmDoBanco.Linhas = listaAntiga;

                                    _todosOsLancamentoContabilDoSap.Atualizar(contabilCopia, lcmDoBanco);
                                }
                            }

                            // Sets every line of the deposit's journal entry to the project of its
                            // first line.
                            if (geraComprovanteDeCartao)
                            {
                                var deposito = _todosOsDepositoSap.ObterPor(itemParaBaixar.DocBaixa);
                                var lcmDoBanco = _todosOsLancamentoContabilDoSap.ObterPor(deposito.TransacaoId);
                                var contabilCopia = lcmDoBanco.Copy2();
                                contabilCopia.Linhas.ForEach(l => l.Projeto = lcmDoBanco.Linhas?.FirstOrDefault()?.Projeto);

                                _todosOsLancamentoContabilDoSap.Atualizar(contabilCopia, lcmDoBanco);
                            }

                            // Movements are linked to a receipt through
                            // ComprovanteDeCartaoLinhaId, and they take the receipt's deposit id.
                            foreach (var comprovanteDeCartao in itensParaCadaIteracao)
                            {
                                listaDeMovimentosProcessados
                                    .Where(x => x.ComprovanteDeCartaoLinhaId == comprovanteDeCartao.Id)
                                    .ToList()
                                    .ForEach(m => m.DepositoFinanceiroId = comprovanteDeCartao.DocBaixa);
                            }

                            // The filter runs over the whole processed list, so movements linked
                            // in earlier batches are sent to Atualizar again with each later
                            // batch.
                            var movimentosAAtualizar = listaDeMovimentosProcessados.Where(x => x.DepositoFinanceiroId > 0).ToList();
                            _todosMovimentoDeCartao.Atualizar(movimentosAAtualizar);

                            controleDeTransacao.Complete();
                        }
                        catch (Exception ex)
                        {
                            var comprovateIdsComErros = itensParaCadaIteracao.ToList().Select(c => c.Id);

                            movimentoComErro ??= new List<MovimentoDeCartao>();

                            // The affected movements are looked up in grupoDeContrato by the ids
                            // of this batch's receipts.
                            var cartoesComErrosParaAdicionarNaLista = grupoDeContrato
                                .Where(c => comprovateIdsComErros.Contains(c.ComprovanteDeCartaoLinhaId))
                                .ToList();

                            // The deposit id is cleared because the rollback below undoes the
                            // deposit, and the exception message is kept as the reason.
                            cartoesComErrosParaAdicionarNaLista.ToList().ForEach(c =>
                            {
                                c.Observacoes = ex.Message;
                                c.DepositoFinanceiroId = 0;
                            });

                            movimentoComErro.AddRange(cartoesComErrosParaAdicionarNaLista);

                            // Only this batch is undone; the while loop goes on with the next
                            // batch and the next group.
                            controleDeTransacao.RollBack();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one licensing entry per distinct branch, all using the connected company
        /// database; for example, branches [3, 3, 5] give two entries, for 3 and 5.
        /// </summary>
        private List<EmpresaLicenciamento> ObterEmpresasParaValidarLicenca(List<int> filiais)
        {
            return filiais.GroupBy(f => f)
                .Select(grupoFiliais => new EmpresaLicenciamento()
                {
                    CodigoDaFilial = grupoFiliais.Key,
                    BancoDeDados = _empresaDoSapConectada.CompanyDb
                })
                .ToList();
        }

        /// <summary>
        /// Builds one deposit for the whole batch. The header fields come from the first receipt,
        /// which shares the grouping key with the others, and there is one card line per receipt.
        /// An empty list returns without doing anything.
        /// </summary>
        private void GerarDepositoCartaoELogComprovantes(List<ComprovanteDeCartaoSap> comprovantesParaDeposito, List<ComprovanteDeCartao> comprovantesDeCartao)
        {
            var comprovanteParaDeposito = comprovantesParaDeposito.FirstOrDefault();
            if (comprovanteParaDeposito == null) return;

            // The history is limited to 254 characters on SAP 10 or later and to 50 characters on
            // older versions.
            var deposito = new DepositoSap()
            {
                ContaContabilBanco = comprovanteParaDeposito.ContaContabilBaixa,
                Historico = _todosSboVersion.EhSap10OuSuperior()
                    ? comprovanteParaDeposito.Historico.MaxLength(254)
                    : comprovanteParaDeposito.Historico.MaxLength(50)
            };

            // A branch is set on the deposit only when the receipt has a positive FilialId.
            if (comprovanteParaDeposito.FilialId > 0)
            {
                deposito.FilialId = Convert.ToInt32(comprovanteParaDeposito.FilialId);
            }

            deposito.Data = comprovanteParaDeposito.DataDaBaixa;
            deposito.ContaContabilBanco = comprovanteParaDeposito.ContaContabilBaixa;
            deposito.ContaContabilComissao = comprovanteParaDeposito.ContaContabilComissao;
            deposito.DataComissao = comprovanteParaDeposito.DataDaBaixa;

            // Amounts are rounded to two places with banker's rounding; for example, 10.125
            // becomes 10.12 and 10.135 becomes 10.14.
            var cartoes = comprovantesParaDeposito
                .Select(x => new DepositoCartaoSap()
                {
                    ComprovanteId = x.Id,
                    Valor = decimal.Round(x.ValorDaParcela, 2, MidpointRounding.ToEven),
                    ValorComissao = decimal.Round(x.ValorComissao, 2, MidpointRounding.ToEven)
                }).ToList();


            // Cost centers are copied only when the first receipt has them enabled, and they then
            // apply to the whole deposit.
            if (comprovanteParaDeposito.HabilitarCentrosDeCustos)
            {
                deposito.HabilitarCentrosDeCustos = comprovanteParaDeposito.HabilitarCentrosDeCustos;
                deposito.CentroDeCustos1 = comprovanteParaDeposito.CentroDeCustos1;
                deposito.CentroDeCustos2 = comprovanteParaDeposito.CentroDeCustos2;
                deposito.CentroDeCustos3 = comprovanteParaDeposito.CentroDeCustos3;
                deposito.CentroDeCustos4 = comprovanteParaDeposito.CentroDeCustos4;
                deposito.CentroDeCustos5 = comprovanteParaDeposito.CentroDeCustos5;
            }

            deposito.DepositoCartoes = cartoes;

            var depositoId = _todosOsDepositoSap.Incluir(deposito);

            // Every receipt in the batch gets the new deposit id, which BaixaComprovantes reads
            // afterwards to update the journal entry and the movements.
            comprovantesParaDeposito.ForEach(c => c.DocBaixa = depositoId);

            AtualizarOuIncluirComprovanteSeNecessario(comprovantesParaDeposito, comprovantesDeCartao, TipoAcaoDeComprovanteDeCartaoEnum.Nenhuma);

            var listaDeLogs = new List<ComprovanteDeCartaoLog>();
            // Writes one log per receipt with the connected user, the local time and the new
            // deposit id, all saved in a single Incluir call.
            foreach (var comprovanteDeCartao in comprovantesParaDeposito)
            {
                var log = new ComprovanteDeCartaoLog()
                {
                    Usuario = _usuarioConectado.UserName,
                    DataDeCricao = DateTime.Now,
                    ComprovanteId = comprovanteDeCartao.Id,
                    DepositoId = comprovanteDeCartao.DocBaixa,
                    MensagemLog = "Baixado por liquidação de pagamento",
                    Origem = Convert.ToInt32(TipoDeConciliacao.ConciliacaoDeCartoesDeCredito)
                };
                listaDeLogs.Add(log);
            }
            _todosComprovanteDeCartaoLog.Incluir(listaDeLogs);
        }

    }
}
