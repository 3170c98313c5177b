/*
 * Performs and undoes manual reconciliation of card movements against card receipts. The manual
 * path checks one movement's date and amount against one receipt, copies the receipt's data onto
 * it and passes it to ProcessarConciliacaoDeVenda. The undo path runs inside one transaction and
 * splits the movements by type. For adjustments and for cancellations or chargebacks, it first
 * widens the set to every movement that shares a deposit or accounting entry. It then cancels
 * those deposits or entries in SAP, resets the movements to open and saves them. Lookups go
 * through injected filter objects whose properties are set just before each query, so those
 * objects keep state between calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao.Filtro;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.Depositos;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao
{
  public partial class ServicoDeMovimentoDeCartao : IServicoDeMovimentoDeCartao
  {
    public void ProcessarConciliacaoDeVendaManual(MovimentoDeCartao movimento, ComprovanteDeCartaoSap comprovantesDeCartao)
    {
      // AjusteCredito and AjusteAluguel skip both the date and the value checks, and they never
      // receive the receipt's data; only the manual flag is set on them.
      var listaDeTipoDeMovimento = new List<TipoDeMovimentoCartaoEnum>()
      {
        TipoDeMovimentoCartaoEnum.AjusteCredito,
        TipoDeMovimentoCartaoEnum.AjusteAluguel
      };

      var contratoDeCreditoMovimento = _servicoDeContratoDeCartaoDeCredito.ObterPor(movimento.ContratoCodigo);
      var consolidadorDeCartao = _todosConsolidadorDeCartao.ObterPor(movimento.ConsolidadorCodigo);

      // The contract decides which receipt date the movement is compared with: the card
      // transaction date or the document date.
      var dataTransacaoCompare = contratoDeCreditoMovimento.UsarDataTransacaoCartao ?
        comprovantesDeCartao.DataTransacaoCartao: comprovantesDeCartao.DataDoDocumento;


      // Only the date part is compared, and a consolidator flag can turn the check off entirely.
      if (!consolidadorDeCartao.NaoValidarDataNaConciliacao &&
          (movimento.DataDaTransacao.Date != dataTransacaoCompare.Date && !listaDeTipoDeMovimento.Contains(movimento.TipoDeMovimentoEnum)))
      {
        throw new Exception(
          $"As datas não conferem!\nData do comprovante [{dataTransacaoCompare:d}] \nData do extrato da adquirentre [{movimento.DataDaTransacao:d}]");
      }

      // For AjusteDebito the movement's value is the adjustment plus the fee; for every other type
      // it is the instalment plus the fee. For example, an instalment of 100.00 with a fee of 2.50
      // gives 102.50.
      var valormovimento = Math.Round(movimento.TipoDeMovimentoEnum == TipoDeMovimentoCartaoEnum.AjusteDebito ? movimento.ValorDoAjuste + movimento.TaxaDeAdministracao :
        movimento.ValorDaParcela + movimento.TaxaDeAdministracao,2);

      // The receipt value is also rounded to 2 places. A receipt of 102.55 against 102.50 gives a
      // difference of 0.05. This passes a contract tolerance of 0.10 or -0.10, since both sides
      // are compared as absolute values, but fails a tolerance of 0.03.
      var variacaoValor = Math.Round(comprovantesDeCartao.ValorDaParcela,2) - valormovimento;
      if (Math.Abs(variacaoValor) > Math.Abs(contratoDeCreditoMovimento.VariacaoParaConciliacaoManual) && !listaDeTipoDeMovimento.Contains(movimento.TipoDeMovimentoEnum))
      {
        throw new Exception($"Os valores não conferem!\nValor do comprovante [{comprovantesDeCartao.ValorDaParcela}] \nValor do extrato da adquirentre [{valormovimento}]");
      }

      // The manual flag is set only after both checks pass, so a thrown exception leaves the
      // movement unchanged.
      movimento.ConciliadoManual = Convert.ToInt32(true);

      if (!listaDeTipoDeMovimento.Contains(movimento.TipoDeMovimentoEnum))
      {
        movimento.ComprovanteDeCartaoCodigo = comprovantesDeCartao.DocNumero;
        movimento.ComprovanteDeCartaoLinhaId = comprovantesDeCartao.Id;
        movimento.Identificado = Convert.ToInt32(true);
        movimento.CodigoDoParceiro = comprovantesDeCartao.CodigoDoParceiro;
        movimento.NomeDoParceiro = comprovantesDeCartao.NomeDoParceiro;
      }

      // A single-item list is passed so the manual path reuses the same processing as batch
      // reconciliation.
      var movimentosDeVenda = new List<MovimentoDeCartao>()
      {
        movimento
      };

      ProcessarConciliacaoDeVenda(movimentosDeVenda);
    }

    /// <summary>
    /// The scope is marked complete only after every group has been handled; an exception in any
    /// group skips Complete. Types not listed in the switch are ignored.
    /// </summary>
    public void DesfazerConciliacaoDeVenda(List<MovimentoDeCartao> movimentos)
    {
      using (var transacao = _controleDeTransacao.Crie())
      {
        // Each case filters the full list again by the group's key, which yields the same
        // movements as the group itself.
        var movimentosGrupadosPorTipoMovimento = movimentos.GroupBy(x => x.TipoDeMovimentoEnum);
        foreach (var grupoDeTipoDeMovimento in movimentosGrupadosPorTipoMovimento)
        {
          switch (grupoDeTipoDeMovimento.Key)
          {
            case TipoDeMovimentoCartaoEnum.AjusteCredito:
            case TipoDeMovimentoCartaoEnum.AjusteDebito:
            case TipoDeMovimentoCartaoEnum.AjusteAluguel:
              var movimentoDeAjuste = movimentos.Where(m => m.TipoDeMovimentoEnum == grupoDeTipoDeMovimento.Key).ToList();
              RemoverConciliacaoDeAjustesVenda(movimentoDeAjuste);
              break;
            case TipoDeMovimentoCartaoEnum.Cancelamento:
            case TipoDeMovimentoCartaoEnum.ChargeBack:
              var movimentoDeCacelamentoOuChargeBack = movimentos.Where(m => m.TipoDeMovimentoEnum == grupoDeTipoDeMovimento.Key).ToList();
              RemoverConciliacaoDeCancelamentoDeVenda(movimentoDeCacelamentoOuChargeBack);
              break;
            case TipoDeMovimentoCartaoEnum.VendaCredito:
            case TipoDeMovimentoCartaoEnum.VendaDebito:
              var movimentoDeVenda = movimentos.Where(m => m.TipoDeMovimentoEnum == grupoDeTipoDeMovimento.Key).ToList();
              RemoverConciliacaoDeVenda(movimentoDeVenda);
              break;
          }
        }
        transacao.Complete();
      }
    }

    /// <summary>
    /// The input is widened first, so undoing one movement also undoes every movement tied to the
    /// same deposit or accounting entry.
    /// </summary>
    private void RemoverConciliacaoDeCancelamentoDeVenda(List<MovimentoDeCartao> movimentos)
    {
      var novaListaDeMovimentos = new List<MovimentoDeCartao>();
      // Movements with neither a deposit nor an accounting entry are taken as they are, because
      // there is nothing to expand them by.
      movimentos.Where(m => m.DepositoFinanceiroId == 0 && m.LancamentoContabilId == 0).ToList()
        .ForEach(m => novaListaDeMovimentos.Add(m));
      PreencherMovimentoDeCartaoPorDepositoAgrupado(movimentos,novaListaDeMovimentos);

      PreencherMovimentoDeCartaoPorLancamentoContabilAgrupado(movimentos, novaListaDeMovimentos);

      // Only movements that carry a deposit are sent for cancellation. This must happen before the
      // reset below, which sets DepositoFinanceiroId back to 0.
      var depositosParaCancelar = novaListaDeMovimentos.Where(m => m.DepositoFinanceiroId > 0).ToList();
      var comprovante = new ComprovanteDeCartaoLog()
      {
        MensagemLog = "Remoção da Conciliação de Cancelamento",
        Origem = Convert.ToInt32(TipoDeConciliacao.Manual)
      };

      CancelarDepositoFinanceiro(depositosParaCancelar, TipoAcaoDeComprovanteDeCartaoEnum.ReconhecerCancelamento,
        comprovante);

      // The reconciliation links, flags and partner data are cleared and the status goes back to
      // open, so the movement can be reconciled again.
      novaListaDeMovimentos.ForEach(m =>
      {
        m.CodigoDoParceiro = string.Empty;
        m.NomeDoParceiro = string.Empty;
        m.ComprovanteDeCartaoCodigo = Convert.ToInt32(0.0M);
        m.ComprovanteDeCartaoLinhaId = Convert.ToInt32(0.0M);
        m.Reconhecido = Convert.ToInt32(0.0M);
        m.ConciliadoManual = Convert.ToInt32(0.0M);
        m.StatusEnum = StatusDoMovimentoDeCartaoEnum.Aberto;
        m.LancamentoContabilId = Convert.ToInt32(0.0M);
        m.DepositoFinanceiroId = Convert.ToInt32(0.0M);
      });

      _todosMovimentoDeCartao.Atualizar(novaListaDeMovimentos);
    }

    /// <summary>
    /// Uses the same widening as the cancellation path, but cancels and saves contract by contract.
    /// Each contract's movements are reset and saved right after their SAP documents are cancelled.
    /// </summary>
    private void RemoverConciliacaoDeAjustesVenda(List<MovimentoDeCartao> movimentos)
    {
      var novaListaDeMovimentos = new List<MovimentoDeCartao>();
      movimentos.Where(m => m.DepositoFinanceiroId == 0 && m.LancamentoContabilId == 0).ToList()
        .ForEach(m => novaListaDeMovimentos.Add(m));
      PreencherMovimentoDeCartaoPorDepositoAgrupado(movimentos, novaListaDeMovimentos);

      PreencherMovimentoDeCartaoPorLancamentoContabilAgrupado(movimentos, novaListaDeMovimentos);

      var gruposDeMovimentoDeContrato = novaListaDeMovimentos.GroupBy(c => c.ContratoCodigo);
      foreach (var grupoDeContrato in gruposDeMovimentoDeContrato)
      {
        var listaDeMovimentoDoContrato = novaListaDeMovimentos.Where(m => m.ContratoCodigo == grupoDeContrato.Key).ToList();
        // Cancellation reads LancamentoContabilId and DepositoFinanceiroId, so it must run before
        // the reset that zeroes them.
        RemoverConciliacaoDeAjusteVenda(listaDeMovimentoDoContrato);
        listaDeMovimentoDoContrato.ForEach(m =>
        {
          m.CodigoDoParceiro = string.Empty;
          m.NomeDoParceiro = string.Empty;
          m.ComprovanteDeCartaoCodigo = Convert.ToInt32(0.0M);
          m.ComprovanteDeCartaoLinhaId = Convert.ToInt32(0.0M);
          m.Reconhecido = Convert.ToInt32(0.0M);
          m.ConciliadoManual = Convert.ToInt32(0.0M);
          m.StatusEnum = StatusDoMovimentoDeCartaoEnum.Aberto;
          m.LancamentoContabilId = Convert.ToInt32(0.0M);
          m.DepositoFinanceiroId = Convert.ToInt32(0.0M);
        });
        _todosMovimentoDeCartao.Atualizar(listaDeMovimentoDoContrato);
      }
    }

    /// <summary>
    /// Chooses per movement which SAP document to cancel. Rental and credit adjustments cancel
    /// their accounting entry. Debit adjustments cancel their accounting entry if they have one,
    /// and otherwise cancel their deposit. Any other type is left alone.
    /// </summary>
    private void RemoverConciliacaoDeAjusteVenda(List<MovimentoDeCartao> listaDeMovimentoDoContrato)
    {
      foreach (var movimento in listaDeMovimentoDoContrato)
      {
        var lancamentoContabil = new LancamentoContabil();

        switch (movimento.TipoDeMovimentoEnum)
        {
          case TipoDeMovimentoCartaoEnum.AjusteAluguel:
            lancamentoContabil.TransacaoId = movimento.LancamentoContabilId;
            _todosOsLancamentoContabilDoSap.Cancelar(lancamentoContabil);
            break;

          case TipoDeMovimentoCartaoEnum.AjusteCredito:
            lancamentoContabil.TransacaoId = movimento.LancamentoContabilId;
            _todosOsLancamentoContabilDoSap.Cancelar(lancamentoContabil);
            break;

          case TipoDeMovimentoCartaoEnum.AjusteDebito:
            if (movimento.LancamentoContabilId > 0)
            {
              lancamentoContabil.TransacaoId = movimento.LancamentoContabilId;
              _todosOsLancamentoContabilDoSap.Cancelar(lancamentoContabil);
            }
            else
            {
              var comprovante = new ComprovanteDeCartaoLog()
              {
                Usuario = _usuarioConectado.UserName,
                DataDeCricao = DateTime.Now,
                MensagemLog = "Remoção da Conciliação de Ajuste",
                Origem = Convert.ToInt32(TipoDeConciliacao.Manual)
              };
              // The movement is wrapped in a single-item list because CancelarDepositoFinanceiro
              // works on groups of movements.
              CancelarDepositoFinanceiro(new List<MovimentoDeCartao>() { movimento }, TipoAcaoDeComprovanteDeCartaoEnum.ReconhecerCancelamento, comprovante);
            }
            break;
        }
      }
    }

    /// <summary>
    /// Handles one deposit at a time. It finds the SAP receipts settled by that deposit, clears
    /// their settlement and reconciliation data, and logs each one. Then, in its own transaction,
    /// it saves the logs and receipts and cancels the deposit. A deposit with no such receipts is
    /// not cancelled.
    /// </summary>
    private void CancelarDepositoFinanceiro(List<MovimentoDeCartao> movimentos, TipoAcaoDeComprovanteDeCartaoEnum tipoDeAcao, ComprovanteDeCartaoLog comprovanteDeCartaoLog)
    {
      var movimentosAgrupados = movimentos.GroupBy(m => new { DepositoId = m.DepositoFinanceiroId });
      foreach (var agrupadorDeMovimento in movimentosAgrupados)
      {
        var filtrosComprovante = new List<IFiltroComprovanteDeCartao>()
        {
          _filtroComprovanteDeCartaoPorStatusBaixa,
          _filtroComprovanteDeCartaoPorDocBaixa
        };

        // The filters are shared fields, so their values must be set before each ObterPor call;
        // otherwise the previous deposit's id would be used.
        _filtroComprovanteDeCartaoPorStatusBaixa.Baixado = true.To<int>();
        _filtroComprovanteDeCartaoPorDocBaixa.DocBaixa = agrupadorDeMovimento.Key.DepositoId;
        var listaDeComprovanteDeCartaoSap = _todosComprovanteDeCartaoDoSap.ObterPor(filtrosComprovante.ToArray());
        // A deposit with no settled receipts is skipped, and the remaining deposit groups are
        // still processed.
        if (!listaDeComprovanteDeCartaoSap.Any()) continue;
        var listaDeComprovanteDeCartaoId = listaDeComprovanteDeCartaoSap.Select(x => x.Id).ToList();
        // The matching local receipts are loaded so that AtualizarOuIncluirComprovanteSeNecessario
        // can compare them with the cleared SAP receipts.
        var listaDeComprovanteDeCartao = _todosComprovanteDeCartao.ObterPor(listaDeComprovanteDeCartaoId);
        var listaDeComprovantes = new List<ComprovanteDeCartaoSap>();
        var listaDeLog = new List<ComprovanteDeCartaoLog>();
        foreach (var comprovanteSap in listaDeComprovanteDeCartaoSap)
        {
          comprovanteSap.MovimentoVendaId = Convert.ToInt32(0.0M);
          comprovanteSap.MovimentoPagamentoId = Convert.ToInt32(0.0M);
          comprovanteSap.Banco = string.Empty;
          comprovanteSap.Agencia = string.Empty;
          comprovanteSap.ContaCorrente = string.Empty;
          comprovanteSap.DataDeVencimento = DateTime.MinValue;
          comprovanteSap.NumeroDoDocNsu = string.Empty;
          comprovanteSap.NumeroDoResumoDeVenda = string.Empty;
          comprovanteSap.DataDoResumoDeVenda = DateTime.MinValue;
          comprovanteSap.DataDoReconhecimento = DateTime.MinValue;
          comprovanteSap.Reconhecido = false.To<int>();
          comprovanteSap.TipoDeAcaoEnum = tipoDeAcao;
          comprovanteSap.ConciliadoManual = false.To<int>();
          comprovanteSap.Comprovante = string.Empty;
          // The instalment is stored as text, written in invariant culture so that it reads "0.0"
          // whatever the user's locale.
          comprovanteSap.Parcela = 0.0M.ToString(CultureInfo.InvariantCulture);

          listaDeComprovantes.Add(comprovanteSap);

          // The same log object passed in is filled again for each receipt. Its message, date,
          // user and origin are overwritten here.
          comprovanteDeCartaoLog.ComprovanteId = comprovanteSap.Id;
          comprovanteDeCartaoLog.DepositoId = agrupadorDeMovimento.Key.DepositoId;
          comprovanteDeCartaoLog.MensagemLog = "Cancelamento de depósito";
          comprovanteDeCartaoLog.DataDeCricao = DateTime.Now;
          comprovanteDeCartaoLog.Usuario = _usuarioConectado.UserName;
          comprovanteDeCartaoLog.Origem = 0;

          listaDeLog.Add(comprovanteDeCartaoLog);
        }

        // Logs, receipt updates and the deposit cancellation are committed together for each
        // deposit.
        using (var transacao = _controleDeTransacao.Crie())
        {
          _todosComprovanteDeCartaoLog.Incluir(listaDeLog);
          AtualizarOuIncluirComprovanteSeNecessario(listaDeComprovantes, listaDeComprovanteDeCartao, TipoAcaoDeComprovanteDeCartaoEnum.Nenhuma);

          var deposito = new DepositoSap()
          {
            DepositoId = agrupadorDeMovimento.Key.DepositoId
          };
          _todosOsDepositoSap.Cancelar(deposito);
          transacao.Complete();
        }
      }
    }

    /// <summary>
    /// Collects the distinct deposit ids of the given movements and adds every stored movement with
    /// one of those ids. It then adds copies for movements whose receipts were settled under a
    /// different deposit.
    /// </summary>
    private void PreencherMovimentoDeCartaoPorDepositoAgrupado(List<MovimentoDeCartao> movimentos, List<MovimentoDeCartao> novaListaDeMovimentos)
    {
      var listaDeDepositoId = new List<int>();
      movimentos.Where(m => m.DepositoFinanceiroId > 0).GroupBy(m => m.DepositoFinanceiroId)
        .ToList().ForEach(m => listaDeDepositoId.Add(m.Key));
      var filtros = new List<IFiltraMovimentoDeCartao>()
      {
        _filtraMovimentoDeCartaoPorDepositoId
      };
      _filtraMovimentoDeCartaoPorDepositoId.DepositosIds = listaDeDepositoId;
      var movimentosPorDeposito = _todosMovimentoDeCartao.ObterPor(filtros.ToArray());
      movimentosPorDeposito.ForEach(novaListaDeMovimentos.Add);
      PreencherMovimentosPorDepositoDeComprovante(movimentos, novaListaDeMovimentos);
    }

    /// <summary>
    /// A movement is matched to a receipt through its sales summary number (NumeroDoResumo against
    /// NumeroDoResumoDeVenda). When the receipt was settled under a different deposit, a copy of
    /// the movement is added carrying the receipt's deposit and branch. For example, a movement
    /// with deposit 0 whose receipt has DocBaixa 57 adds a copy with deposit 57, which then goes to
    /// deposit cancellation.
    /// </summary>
    private void PreencherMovimentosPorDepositoDeComprovante(List<MovimentoDeCartao> movimentos, List<MovimentoDeCartao> novaListaDeMovimentos)
    {
      var comprovantesParaExpurgo = movimentos.SelectMany(movimento => ObterComprovantesDoResumoParaBaixa(movimento, ignorarBaixa:true)).ToList();

      comprovantesParaExpurgo.ForEach(comprovante =>
      {
        // Only the first movement with that summary number is used if several share it.
        var movimento = movimentos.FirstOrDefault(x => x.NumeroDoResumo == comprovante.NumeroDoResumoDeVenda);
        if (movimento == null || movimento.DepositoFinanceiroId == comprovante.DocBaixa) return;

        var novoMovimento = movimento.Copy2();
        novoMovimento.DepositoFinanceiroId = comprovante.DocBaixa;
        novoMovimento.FilialId = comprovante.FilialId;
        novaListaDeMovimentos.Add(novoMovimento);
      });
      
    }

    /// <summary>
    /// Works like the deposit version: it adds every stored movement that shares an accounting
    /// entry with the input. There is no receipt-based step here.
    /// </summary>
    private void PreencherMovimentoDeCartaoPorLancamentoContabilAgrupado(List<MovimentoDeCartao> movimentos, List<MovimentoDeCartao> novaListaDeMovimentos)
    {
      var listaDeLancamentoContabilId = new List<int>();
      movimentos.Where(m => m.LancamentoContabilId > 0).GroupBy(m => m.LancamentoContabilId)
        .ToList().ForEach(m => listaDeLancamentoContabilId.Add(m.Key));
      var filtros = new List<IFiltraMovimentoDeCartao>()
      {
        _filtraMovimentoDeCartaoPorLancamentoContabilId
      };
      _filtraMovimentoDeCartaoPorLancamentoContabilId.LancamentoContabilIds = listaDeLancamentoContabilId;
      var movimentosPorLancamentoContabil = _todosMovimentoDeCartao.ObterPor(filtros.ToArray());
      movimentosPorLancamentoContabil.ForEach(novaListaDeMovimentos.Add);
    }
  }
}
