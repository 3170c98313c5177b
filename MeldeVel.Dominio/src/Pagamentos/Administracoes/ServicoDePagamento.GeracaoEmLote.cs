/*
 * Creates payments in batches from payment-forecast boletos and checks the forecasts before they
 * are saved. Each batch method sends every forecast to Incluir on its own. Any exception is caught
 * and written onto that forecast's parcels, and the parcels are returned as rejected, so one bad
 * item does not stop the rest. The same class also sets the bank payment type, checks that parcel
 * totals match the boleto or Pix value, and blocks payment to suppliers that have open advances.
 * It also merges boletos, transfers between accounts and transfers to customers into one list of
 * PagamentoSelecao rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente.Filtros;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.TipoDePagamentoBanco;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;
using MeldeVel.Dominio.Sbo.Adiantamentos;
using MeldeVel.Dominio.Pagamentos.Administracoes.PixQrCodes;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public partial class ServicoDePagamento : IServicoDePagamento
    {
        /// <summary>
        /// Handles forecasts paid by Pix QR code. If the payment means has another type, the cast
        /// throws InvalidCastException. If it is null, reading Contrato throws
        /// NullReferenceException. Both are caught below, so that forecast is only rejected.
        /// </summary>
        public List<Parcela> GeraPixQrCodeEmLote(List<Dominio.Pagamentos.Administracoes.Boletos.Boleto> listaDePrevisaoDePagamento, Action<int> acaoProgresso = null)
        {
            // Holds the parcels of every forecast that threw. An empty result means every forecast
            // was included.
            var listaDeParcelasRejeitadas = new List<Parcela>();
            // The callback gets the value before it is incremented. For three forecasts it reports
            // 0, 1 and 2.
            var progress = 0;

            foreach (var previsao in listaDePrevisaoDePagamento)
            {
                try
                {
                    var meioPgto = (MeioDePagamentoPixQrCode)previsao.MeioDePagamento;
                    // The contract is copied from the payment means onto the forecast before
                    // Incluir runs, so the inclusion sees it.
                    previsao.Contrato = meioPgto.Contrato;

                    // if com desconto por instrução => forçar valor no BoE Sum
                    if (previsao.DescontoPorInstrucao)
                    {
                        // BoeSum is replaced only when the discount-by-instruction flag is set.
                        // Otherwise BoeSum keeps whatever value the forecast already had.
                        previsao.BoeSum = meioPgto.ValorDoBoleto;
                    }

                    // The catch below takes any exception type. A failure from Incluir, or from
                    // the cast above, rejects only this forecast and the loop goes on.
                    Incluir(previsao);
                }
                catch (Exception ex)
                {
                    // Removes the "Validation failed:" prefix and trims the rest. For example,
                    // "Validation failed: Valor inválido" becomes "Valor inválido". Every parcel
                    // of the failing forecast gets the same text. If Parcelas is null, this line
                    // throws from inside the catch and ends the whole batch.
                    previsao.Parcelas.ForEach(c => c.Observacao = ex.Message.Replace("Validation failed:", "").Trim());
                    listaDeParcelasRejeitadas.AddRange(previsao.Parcelas);
                }

                // Progress is reported after each forecast, whether it was included or rejected.
                acaoProgresso?.Invoke(progress++);
            }

            return listaDeParcelasRejeitadas;
        }

        /// <summary>
        /// Works like the Pix batch, but casts to a transfer payment means and never overwrites
        /// BoeSum. Payment type and contract checks happen inside Incluir, not here.
        /// </summary>
        public List<Parcela> GeraTransferenciaEmLote(List<Dominio.Pagamentos.Administracoes.Boletos.Boleto> listaDePrevisaoDePagamento, Action<int> acaoProgresso = null)
        {
            var listaDeParcelasRejeitadas = new List<Parcela>();
            var progress = 0;

            foreach (var previsao in listaDePrevisaoDePagamento)
            {
                try
                {
                    // A payment means of another type makes the cast throw, and the forecast is
                    // rejected through the catch.
                    var meioPgto = (MeioDePagamentoTransferencia)previsao.MeioDePagamento;
                    previsao.Contrato = meioPgto.Contrato;
                    Incluir(previsao);
                }
                catch (Exception ex)
                {
                    previsao.Parcelas.ForEach(c => c.Observacao = ex.Message.Replace("Validation failed:", "").Trim());
                    listaDeParcelasRejeitadas.AddRange(previsao.Parcelas);
                }

                acaoProgresso?.Invoke(progress++);
            }

            return listaDeParcelasRejeitadas;
        }

        /// <summary>
        /// Does no cast and copies no contract. Each forecast must already carry what Incluir
        /// needs, and any failure is recorded as a rejection in the same way as the other batches.
        /// </summary>
        public List<Parcela> GeraTributosSemCodigoDeBarrasEmEmLote(List<Dominio.Pagamentos.Administracoes.Boletos.Boleto> listaDePrevisaoDePagamento, Action<int> acaoProgresso = null)
        {
            var listaDeParcelasRejeitadas = new List<Parcela>();
            var progress = 0;

            foreach (var previsao in listaDePrevisaoDePagamento)
            {
                try
                {
                    Incluir(previsao);
                }
                catch (Exception ex)
                {
                    previsao.Parcelas.ForEach(c => c.Observacao = ex.Message.Replace("Validation failed:", "").Trim());
                    listaDeParcelasRejeitadas.AddRange(previsao.Parcelas);
                }

                acaoProgresso?.Invoke(progress++);
            }

            return listaDeParcelasRejeitadas;
        }

        /// <summary>
        /// Sets the payment type on both the forecast and its boleto payment means. It starts from
        /// Fornecedor and switches to Tributo only for the listed segment values. For example,
        /// segment 5 gives Tributo, while segment 2 stays Fornecedor.
        /// </summary>
        public void ConverteParaTipoDePagamento(Dominio.Pagamentos.Administracoes.Boletos.Boleto previsao, MeioDePagamentoBoleto meioPgtoBoleto)
        {
            // Both objects get the default before the check, so the early return still leaves them
            // set to Fornecedor instead of their old values.
            previsao.TipoDePagamentoBancoEnum = TipoDePagamentoBancoEnum.Fornecedor;
            meioPgtoBoleto.TipoDePagamentoBancoEnum = TipoDePagamentoBancoEnum.Fornecedor;

            // Tributo is chosen only for segment values 1, 5, 6 and 7. Any other value returns
            // here.
            if (previsao.SegmentoDoBoleto != 5 && previsao.SegmentoDoBoleto != 1 && previsao.SegmentoDoBoleto != 7 && previsao.SegmentoDoBoleto != 6)
                return;

            previsao.TipoDePagamentoBancoEnum = TipoDePagamentoBancoEnum.Tributo;
            meioPgtoBoleto.TipoDePagamentoBancoEnum = previsao.TipoDePagamentoBancoEnum;
        }

        /// <summary>
        /// Works out the transfer payment type from the purpose (finalidade) set up for the
        /// contract's bank. It then copies the forecast's observation and judicial identifiers onto
        /// the payment means.
        /// </summary>
        public void ConverteParaTipoDePagamento(Dominio.Pagamentos.Administracoes.Boletos.Boleto previsao, MeioDePagamentoTransferencia meioPgtoTransf)
        {
            // Uses the contract already attached to the payment means. If there is none, it looks
            // it up by code, and throws if neither gives a contract.
            var contrato = meioPgtoTransf.Contrato ?? _todosContratos.ObterPor(meioPgtoTransf.CodigoDoContrato);
            if (contrato == null)
            {
                throw new Exception("Contrato não informado!");
            }

            // The lookup uses both the bank code and the purpose code. A purpose that exists for
            // one bank can still fail for another.
            var finalidadeTedOuDoc = _todasAsFinalidadesDeTedOuDoc.ObterPor(contrato.CodigoDoBanco, meioPgtoTransf.FinalidadeDoDocOuTed);
            if (finalidadeTedOuDoc == null)
            {
                // The message tells a blank or whitespace-only purpose apart from one that is not
                // set up for this bank.
                var erroMsg = string.IsNullOrEmpty(meioPgtoTransf.FinalidadeDoDocOuTed?.Trim())
                    ? "Nenhuma finalidade foi selecionada para a previsão de pagamento"
                    : $"Finalidade [{meioPgtoTransf.FinalidadeDoDocOuTed}] não cadastrada para o banco [{contrato.CodigoDoBanco}]";

                throw new Exception(erroMsg);
            }
            
            // A negative TipoDePagamento falls back to 1 before the enum cast. For example, -1
            // gives 1, and 2 stays 2. The same value is then copied to the forecast so both agree.
            meioPgtoTransf.TipoDePagamentoBancoEnum = (TipoDePagamentoBanco.TipoDePagamentoBancoEnum)(finalidadeTedOuDoc.TipoDePagamento >= 0 ? finalidadeTedOuDoc.TipoDePagamento : 1);
            previsao.TipoDePagamentoBancoEnum = meioPgtoTransf.TipoDePagamentoBancoEnum;

            // Each of these copies runs only when the forecast value is present. Empty forecast
            // fields therefore never clear values already held by the payment means.
            if (!previsao.Observacao.IsEmpty()) meioPgtoTransf.Observacoes = previsao.Observacao;

            if (!string.IsNullOrEmpty(previsao.IdentificacaoJudicial))
                meioPgtoTransf.IdentificacaoJudicial = previsao.IdentificacaoJudicial;
            
            if (!string.IsNullOrEmpty(previsao.IdentificadorTedJudicial))
                meioPgtoTransf.IdentificadorTedJudicial = previsao.IdentificadorTedJudicial;
        }

        /// <summary>
        /// Adds up the parcels' TotalDoPagamento, plus their discounts when the discount is by
        /// instruction, and compares the sum with the boleto value. Example: boleto 100, parcels
        /// 90, discounts 10 gives 100, a difference of 0, and no error.
        /// </summary>
        public void ValidarValorDasParcelasDoBoleto(List<Parcela> parcelas, MeioDePagamentoBoleto meioPgtoBoleto)
        {
            var totalParcelas = parcelas.Sum(x => x.TotalDoPagamento);
            if (meioPgtoBoleto.DescontoPorInstrucao)
                totalParcelas += parcelas.Sum(x => x.ValorDoDesconto);

            // Math.Abs means a parcel sum above the boleto value is rejected the same way as one
            // below it.
            var diferenca = Math.Abs(meioPgtoBoleto.ValorDoBoleto - totalParcelas);

            var todasAsParcelasSemMultaEJuros = parcelas.Sum(x => x.ValorMulta) == decimal.Zero &&
                                                parcelas.Sum(x => x.ValorDoJurosMora) == decimal.Zero;

            // This holds only when the multa/juros permission is on and every parcel has zero fine
            // and zero interest.
            var pagarBoletoMultaJuros = meioPgtoBoleto.PermitirPagaBoletoMultaJuros && todasAsParcelasSemMultaEJuros;

            // A difference is allowed in two cases. The first is when the parameters exist,
            // partial payment with discount by instruction is enabled, and this boleto uses that
            // discount. The second is when the multa/juros permission is set.
            if (diferenca > 0 && (_parametrosPagamento == null || !_parametrosPagamento.PagamentoParcialDescontoPorInstrucao || !meioPgtoBoleto.DescontoPorInstrucao) && !meioPgtoBoleto.PermitirPagaBoletoMultaJuros)
                throw new Exception(string.Format("Valor do Boleto [{0:N2}] diferente da Soma das parcelas [{1:N2}]", meioPgtoBoleto.ValorDoBoleto, totalParcelas));

            // With the permission set, a value mismatch is accepted only if at least one parcel
            // has a fine or interest. Otherwise this line throws.
            if (pagarBoletoMultaJuros) throw new Exception("Foi informado que existe multa/juros para o pagamento mas não foram informados valores de multa e/ou juros");

            // Stores the parcel sum without discounts. In the example above that is 90, not 100.
            // This is reached only when no check threw.
            meioPgtoBoleto.TotalDoPagamento = parcelas.Sum(x => x.TotalDoPagamento);
        }

        /// <summary>
        /// Runs the same value rules as the boleto check for a Pix QR code. It first refuses
        /// dynamic QR codes that carry a value, and that check runs before any sums are computed.
        /// </summary>
        public void ValidarValorDasParcelasDoPixQrCode(List<Parcela> parcelas, MeioDePagamentoPixQrCode meioPgtoPixQrCode)
        {
            BloquearQrCodePixDinamicoComValor(meioPgtoPixQrCode.QrCodePix);

            var totalParcelas = parcelas.Sum(x => x.TotalDoPagamento);
            if (meioPgtoPixQrCode.DescontoPorInstrucao)
                totalParcelas += parcelas.Sum(x => x.ValorDoDesconto);

            var diferenca = Math.Abs(meioPgtoPixQrCode.ValorDoBoleto - totalParcelas);

            var todasAsParcelasSemMultaEJuros = parcelas.Sum(x => x.ValorMulta) == decimal.Zero &&
                                                parcelas.Sum(x => x.ValorDoJurosMora) == decimal.Zero;

            var pagarQrCodePixMultaJuros = meioPgtoPixQrCode.PermitirPagaBoletoMultaJuros && todasAsParcelasSemMultaEJuros;

            if (diferenca > 0 && (_parametrosPagamento == null || !_parametrosPagamento.PagamentoParcialDescontoPorInstrucao || !meioPgtoPixQrCode.DescontoPorInstrucao) && !meioPgtoPixQrCode.PermitirPagaBoletoMultaJuros)
                throw new Exception(string.Format("Valor do Pix [{0:N2}] diferente da Soma das parcelas [{1:N2}]", meioPgtoPixQrCode.ValorDoBoleto, totalParcelas));

            if (pagarQrCodePixMultaJuros) throw new Exception("Foi informado que existe multa/juros para o pagamento mas não foram informados valores de multa e/ou juros");

            meioPgtoPixQrCode.TotalDoPagamento = parcelas.Sum(x => x.TotalDoPagamento);
        }

        /// <summary>
        /// A null code is parsed as an empty string. The method throws only when the parsed code is
        /// dynamic and carries a value.
        /// </summary>
        private static void BloquearQrCodePixDinamicoComValor(string qrCodePix)
        {
            var pixQrCode = new PixQrCode(qrCodePix ?? string.Empty);
            pixQrCode.PreencherPix();

            if (!pixQrCode.EhDinamicoComValor) return;

            throw new Exception(MensagemDeQrCodePixDinamicoNaoSuportado);
        }

        /// <summary>
        /// When the parameter is on, refuses a boleto or transfer if any supplier in the parcels
        /// has open advances. Payment means of any other type pass without a check.
        /// </summary>
        public void ValidaCreditoFornecedorNoMeioDePagamento(List<Parcela> parcelas, IMeioDePagamento meioDePagamento, Parametro parametro)
        {
            // The as-casts give null for other types, so at most the branch for the matching type
            // runs.
            var meioPgtoBoleto = meioDePagamento as MeioDePagamentoBoleto;
            var meioPgtoTransferencia = meioDePagamento as MeioDePagamentoTransferencia;

            // Returns before any lookup when the parameter is off, so no advance query is made.
            if (!parametro.NaoGerarPagamentoParaFornecedorComCredito) return;

            // Keeps each distinct supplier code once, so the advance query gets no duplicates.
            var listaDeFornecedoresParaValidar = parcelas
                .GroupBy(f => f.CodigoFornecedor)
                .Select(x => x.Key)
                .ToList();

            var primeiraParcela = parcelas.FirstOrDefault();
            // The message names only the first parcel's supplier, even when several suppliers were
            // checked. With no parcels it reads " - ".
            var fornecedor = $"{primeiraParcela?.CodigoFornecedor} - {primeiraParcela?.NomeFornecedor}";

            // The {0} placeholder is filled later with the numbers of the open advances, joined
            // with ", ".
            var msgErro = "Existem adiantamentos de número(s) [{0}], em aberto para o parceiro de negócio [" + fornecedor + "]";

            if (meioPgtoBoleto != null)
            {
                // The per-means NaoValidarCredito flag skips the check even when the parameter
                // asks for it.
                if (meioPgtoBoleto.NaoValidarCredito) return;

                var todosOsAdiantamentosAbertosFornecedor = _todosOsAdiantamentoFornecedor.ObterAbertoPor(listaDeFornecedoresParaValidar);
                if (todosOsAdiantamentosAbertosFornecedor.Any())
                {
                    var numerosDosAdiantamentosAbertos = string.Join(", ", todosOsAdiantamentosAbertosFornecedor.Select(x => x.Numero).ToList());
                    msgErro = string.Format(msgErro, numerosDosAdiantamentosAbertos);
                    throw new Exception(msgErro);
                }
            }

            // Repeats the boleto logic for transfers, using the same supplier list and message
            // template.
            if (meioPgtoTransferencia == null) return;
            if (meioPgtoTransferencia.NaoValidarCredito) return;

            var todosOsAdiantamentosAbertosFornecedorTransf = _todosOsAdiantamentoFornecedor.ObterAbertoPor(listaDeFornecedoresParaValidar);
            if (!todosOsAdiantamentosAbertosFornecedorTransf.Any()) return;
            var numerosDosAdiantamentosAbertosTransf = string.Join(", ", todosOsAdiantamentosAbertosFornecedorTransf.Select(x => x.Numero).ToList());
            msgErro = string.Format(msgErro, numerosDosAdiantamentosAbertosTransf);
            throw new Exception(msgErro);
        }

        /// <summary>
        /// Each non-null filter adds rows from its source, in this order: boletos, transfers
        /// between accounts, then transfers to customers. With all three filters null, the result
        /// is an empty list.
        /// </summary>
        public List<PagamentoSelecao> ObterPagamentosParaOrdemDePagamento(FiltroBoletoPagamento filtrosParaBoletos, FiltroTransferenciaEntreConta filtrosTransferenciaEntreContas, FiltroTransferenciaParaCliente filtrosTransferenciaParaClientes)
        {
            var todosOsPagamentosSelecao = new List<PagamentoSelecao>();
            if (filtrosParaBoletos!=null)
            {
                var boletos = ObterPor(filtrosParaBoletos);
                var pagamentosSelecaoDeBoletos = ConvertBoletosEmPagamentoSelecao(boletos);
                todosOsPagamentosSelecao.AddRange(pagamentosSelecaoDeBoletos);
            }

            if (filtrosTransferenciaEntreContas != null)
            {
                var transferenciaEntreContas = _servicoDeTransferenciaEntreConta.ObterPor(filtrosTransferenciaEntreContas);
                // Runs before conversion, so whatever it sets on the transfers is copied into the
                // selection rows.
                AtualizaTransferenciasComDadosDasContasDeOrigemEDestino(transferenciaEntreContas);
                var pagamentosEntreContas = ConvertTransferenciaEntreContasEmPagamentoSelecao(transferenciaEntreContas);
                todosOsPagamentosSelecao.AddRange(pagamentosEntreContas);
            }

            if (filtrosTransferenciaParaClientes == null) return todosOsPagamentosSelecao;

            var transferenciaParaCliente = _servicoDeTransferenciaParaCliente.ObterPor(filtrosTransferenciaParaClientes);
            // Runs before conversion for the same reason as the update of transfers between
            // accounts.
            AtualizaDadosTransferenciasParaCliente(transferenciaParaCliente);
            var pagamentosSelecaoTransfParaCliente = ConverterTransferenciaParaClienteEmPagamentoSelecao(transferenciaParaCliente);
            todosOsPagamentosSelecao.AddRange(pagamentosSelecaoTransfParaCliente);

            return todosOsPagamentosSelecao;
        }

        /// <summary>
        /// Maps each customer transfer to a selection row. DataCriacao uses DataDoPagamento and
        /// falls back to DataLancamento when it is null. Boleto type and segment are fixed to
        /// NaoDefinido, and the payment type is fixed to TransferenciaParaCliente. The source
        /// object is kept in TransferenciaClienteOrigem.
        /// </summary>
        private List<PagamentoSelecao> ConverterTransferenciaParaClienteEmPagamentoSelecao(List<TransferenciaParaCliente> transferenciaParaCliente)
        {
            return transferenciaParaCliente.Select(transfCliente =>
                new PagamentoSelecao
                {
                    ContratoOrigem = transfCliente.ContratoOrigem,
                    DataCriacao = transfCliente.DataDoPagamento ?? transfCliente.DataLancamento,
                    DataVencimento = transfCliente.DataTransferencia,
                    DataVencimentoOriginal = transfCliente.DataTransferencia,
                    TotalPagamento = transfCliente.ValorDaTransferencia,
                    TotalPorExtenso = transfCliente.ValorPorExtenso,
                    Status = transfCliente.Status,
                    Situacao = transfCliente.Situacao,
                    CardCode = transfCliente.CodigoCliente,
                    CardName = transfCliente.NomeCliente,
                    NrTransferencia = transfCliente.NrTransferencia,
                    TipoDeTransfrencia = transfCliente.TipoDeTransfrencia,
                    Finalidade = transfCliente.Finalidade,
                    FormaDePagamentoBanco = transfCliente.FormaDePagamentoBanco,
                    TipoBoleto = Convert.ToInt32(TiposDeMeioDePagamentoBoleto.NaoDefinido).ToString(),
                    SegmentoDoBoleto = Convert.ToInt32(TipoSegmentoDeBoletoEnum.NaoDefinido),
                    TipoMeioPagamento = TiposDeMeioPagamento.TransferenciaParaCliente.To<int>(),
                    TecId = transfCliente.Id,
                    Observacoes = transfCliente.Observacao,
                    FavorecidoBanco = transfCliente.FavorecidoBanco,
                    FavorecidoAgencia = transfCliente.FavorecidoAgencia,
                    FavorecidoConta = transfCliente.FavorecidoConta,
                    FavorecidoEnderecoLogradouro = transfCliente.FavorecidoEnderecoLogradouro,
                    FavorecidoEnderecoTipoLogradouro = transfCliente.FavorecidoEnderecoTipoLogradouro,
                    FavorecidoEnderecoComplemento = transfCliente.FavorecidoEnderecoComplemento,
                    FavorecidoEnderecoNumero = transfCliente.FavorecidoEnderecoNumero,
                    FavorecidoEnderecoBairro = transfCliente.FavorecidoEnderecoBairro,
                    FavorecidoEnderecoCep = transfCliente.FavorecidoEnderecoCep,
                    FavorecidoEnderecoMunicipio = transfCliente.FavorecidoEnderecoMunicipio,
                    FavorecidoEnderecoUf = transfCliente.FavorecidoEnderecoUf,
                    FavorecidoTipoInscricao = transfCliente.FavorecidoTipoInscricao,
                    FavorecidoInscricao = transfCliente.FavorecidoInscricao,
                    FavorecidoNome = transfCliente.FavorecidoNome,
                    TransferenciaClienteOrigem = transfCliente,
                    ProtocoloPagamentoOnline = transfCliente.ProtocoloPagamentoOnline,
                    DataCriacaoPagamento = transfCliente.DataCriacaoPagamento,
                    Usuario = transfCliente.Usuario
                }).ToList();
        }

        /// <summary>
        /// Maps each transfer between accounts to a selection row. Unlike customer transfers,
        /// TipoMeioPagamento comes from the transfer's own MeioDePagamento, DataCriacao is always
        /// DataLancamento, and the row also gets the destination contract, destination branch,
        /// project and operation. The source object is kept in TransferenciaOrigem.
        /// </summary>
        private List<PagamentoSelecao> ConvertTransferenciaEntreContasEmPagamentoSelecao(List<TransferenciaEntreConta> transferenciaEntreContas)
        {
            return transferenciaEntreContas.Select(transferencia =>
                new PagamentoSelecao
                {
                    ContratoOrigem = transferencia.ContratoOrigem,
                    ContratoDestino = transferencia.ContratoDestino,
                    DataCriacao = transferencia.DataLancamento,
                    DataVencimento = transferencia.DataTransferencia,
                    DataVencimentoOriginal = transferencia.DataTransferencia,
                    TotalPagamento = transferencia.ValorDaTransferencia,
                    TotalPorExtenso = transferencia.ValorPorExtenso,
                    Status = transferencia.Status,
                    Situacao = transferencia.Situacao,
                    NrTransferencia = transferencia.NrTransferencia,
                    TipoMeioPagamento = transferencia.MeioDePagamento,
                    TipoDeTransfrencia = transferencia.TipoDeTransfrencia,
                    Finalidade = transferencia.Finalidade,
                    FormaDePagamentoBanco = transferencia.FormaDePagamentoBanco,
                    TipoBoleto = Convert.ToInt32(TiposDeMeioDePagamentoBoleto.NaoDefinido).ToString(),
                    SegmentoDoBoleto = Convert.ToInt32(TipoSegmentoDeBoletoEnum.NaoDefinido),
                    TecId = transferencia.Id,
                    FilialDestinoCodigo = transferencia.FilialDestinoCodigo,
                    FavorecidoPaisBanco = transferencia.FavorecidoPaisBanco,
                    FavorecidoBanco = transferencia.FavorecidoBanco,
                    FavorecidoAgencia = transferencia.FavorecidoAgencia,
                    FavorecidoConta = transferencia.FavorecidoConta,
                    FavorecidoContaNome = transferencia.FavorecidoContaNome,
                    Observacoes = transferencia.Observacao,
                    FavorecidoEnderecoLogradouro = transferencia.FavorecidoEnderecoLogradouro,
                    FavorecidoEnderecoTipoLogradouro = transferencia.FavorecidoEnderecoTipoLogradouro,
                    FavorecidoEnderecoComplemento = transferencia.FavorecidoEnderecoComplemento,
                    FavorecidoEnderecoNumero = transferencia.FavorecidoEnderecoNumero,
                    FavorecidoEnderecoBairro = transferencia.FavorecidoEnderecoBairro,
                    FavorecidoEnderecoCep = transferencia.FavorecidoEnderecoCep,
                    FavorecidoEnderecoMunicipio = transferencia.FavorecidoEnderecoMunicipio,
                    FavorecidoEnderecoUf = transferencia.FavorecidoEnderecoUf,
                    FavorecidoTipoInscricao = transferencia.FavorecidoTipoInscricao,
                    FavorecidoInscricao = transferencia.FavorecidoInscricao,
                    FavorecidoNome = transferencia.FavorecidoNome,
                    TransferenciaOrigem = transferencia,
                    ProtocoloPagamentoOnline = transferencia.ProtocoloPagamentoOnline,
                    DataCriacaoPagamento = transferencia.DataCriacaoPagamento,
                    Projeto = transferencia.ProjetoDestino,
                    Usuario = transferencia.Usuario,
                    Operacao = transferencia.Operacao,
                }).ToList();
        }
    }
}
