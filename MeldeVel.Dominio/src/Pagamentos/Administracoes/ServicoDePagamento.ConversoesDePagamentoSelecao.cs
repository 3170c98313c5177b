/*
 * Converts payment slips (Boleto) to and from the selection rows (PagamentoSelecao) and
 * account-to-account transfers, changes the situation of payment forecasts, and builds batches of
 * Pix QR code payment forecasts from installments. Boleto to selection copies a subset of fields
 * and keeps the whole source object in BoletoOrigem. The reverse conversion reads many fields back
 * from BoletoOrigem, so every selection it receives must still carry one. A situation change
 * records one occurrence per changed boleto and saves situation and occurrences in a single
 * transaction. The batch forecast reloads _parametrosPagamento, which the conversions and the
 * advance check also read.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Administracoes.PixQrCodes;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Sbo.Adiantamentos;
using System;

using System.Linq;
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public partial class ServicoDePagamento : IServicoDePagamento
    {
        /// <summary>
        /// Maps each boleto to one selection row, keeping the order and count of the input list.
        /// Reads _parametrosPagamento, so the parameters must already be loaded, as
        /// ObterListaDePrevisaoPorPixQrCodeEmLote does at its start.
        /// </summary>
        private List<PagamentoSelecao> ConvertBoletosEmPagamentoSelecao(
            List<Boleto> boletos)
        {
            // BoeNum fills both NumeroBoleto and NumeroPagamento. Status holds the integer of
            // BoeStatusEnum and StatusEnum the enum itself. DataVencimento comes from DueDate,
            // while DataVencimentoOriginal keeps the boleto's own DataVencimento. When
            // CodigoDoContrato is 0, Observacoes gets a fixed text instead of the boleto's note.
            // InscricaoTerceiro is blanked unless PermitirCnpjCpfTerceiro is on.
            return boletos.Select(
                boleto => new PagamentoSelecao()
                {
                    ChaveDoBoleto = boleto.BoeKey,
                    NumeroBoleto = boleto.BoeNum,
                    Status = (int)boleto.BoeStatusEnum,
                    DataCriacao = boleto.CreateDate,
                    DataVencimento = boleto.DueDate,
                    DataVencimentoOriginal = boleto.DataVencimento,
                    TipoDeTransfrencia = boleto.TipoTransf,
                    Situacao = boleto.SituacaoDoBoleto,
                    TotalPagamento = boleto.BoeSum,
                    TotalPorExtenso = boleto.TotalWords,
                    ContratoOrigem = boleto.CodigoDoContrato,
                    NumeroPagamento = boleto.BoeNum,
                    CardCode = boleto.CardCode,
                    CardName = boleto.CardName,
                    TipoMeioPagamento = boleto.TipoMeioPagamento,
                    Finalidade = boleto.Finalidade,
                    SegmentoDoBoleto = boleto.SegmentoDoBoleto,
                    TipoBoleto = boleto.TipoBoleto,
                    FormaDePagamentoBanco = boleto.FormaDePagamentoBanco,
                    BeneficiarioPagamento = boleto.BeneficiarioDePagamento,
                    BoletoOrigem = boleto,
                    Observacoes = boleto.CodigoDoContrato == 0 ? "Boleto não gerado pelo TortaRia" : boleto.Observacao,
                    CnpjContribuinte = boleto.CnpjContribuinte,
                    ProtocoloPagamentoOnline = boleto.ProtocoloPagamentoOnline,
                    DataCriacaoPagamento = boleto.DataCriacaoPagamento,
                    Projeto = boleto.Projeto,
                    IdentificacaoJudicial = boleto.IdentificacaoJudicial,
                    DonoTitularNome = boleto.DonoTitularNome,
                    FavorecidoBanco = boleto.FavorecidoBanco,
                    FavorecidoAgencia = boleto.FavorecidoAgencia,
                    FavorecidoConta = boleto.FavorecidoConta,
                    PermitirRiscoSacado = boleto.PermitirRiscoSacado,
                    TaxaAntecipacao = boleto.TaxaAntecipacao,
                    NumeroDaNota = boleto.NumeroDaNota,
                    SerieStr = boleto.SerieStr,
                    NumeroParcela = boleto.NumeroParcelaNotificacao,
                    DataReferenciaNota = boleto.DataReferenciaNota,
                    StatusEnum = boleto.BoeStatusEnum,
                    SituacaoEnum = boleto.BoletoSituacaoEnum,
                    Usuario = boleto.Usuario,
                    Moeda = boleto.Moeda,
                    TotalMoedaEstrangeira = boleto.TotalMoedaEstrangeira,
                    NomeDoTerceiro = boleto.NomeDoTerceiro,
                    InscricaoTerceiro = _parametrosPagamento.PermitirCnpjCpfTerceiro ? boleto.InscricaoTerceiro : string.Empty,
                    TipoInscricaoTerceiro = boleto.TipoInscricaoTerceiro,
                    IdentificadorTedJudicial = boleto.IdentificadorTedJudicial,
                    Operacao = boleto.Operacao,
                    NumeroDaFatura = boleto.NumeroDaFatura,
                    IBAN = boleto.IBAN,
                    CodigoSwiftContaParceiro = boleto.CodigoSwiftContaParceiro,
                    CodigoSwiftContaEmpresa = boleto.CodigoSwiftContaEmpresa
                }).ToList();
        }

        /// <summary>
        /// Keeps only rows whose NrTransferencia starts with "TEC". A null number yields false
        /// through the ?? and is dropped, so "TEC15" becomes a transfer while null or "PIX7" is
        /// skipped. The id comes from TecId, the posting date from DataCriacao, and the transfer
        /// date from DataVencimento.
        /// </summary>
        public List<TransferenciaEntreConta> ConvertPagamentoSelecaoEmTransferenciaEntreContas(
            List<PagamentoSelecao> pagamentoSelecoes)
        {
            return pagamentoSelecoes.Where(c => c.NrTransferencia?.StartsWith("TEC") ?? false).Select(
                x =>
                    new TransferenciaEntreConta()
                    {
                        Id = x.TecId,
                        ContratoOrigem = x.ContratoOrigem,
                        ContratoDestino = x.ContratoDestino,
                        DataLancamento = x.DataCriacao,
                        DataTransferencia = x.DataVencimento,
                        ValorDaTransferencia = x.TotalPagamento,
                        ValorPorExtenso = x.TotalPorExtenso,
                        Status = x.Status,
                        Situacao = x.Situacao,
                        MeioDePagamento = x.TipoMeioPagamento,
                        TipoDeTransfrencia = x.TipoDeTransfrencia,
                        Finalidade = x.Finalidade,
                        FormaDePagamentoBanco = x.FormaDePagamentoBanco,
                        FavorecidoBanco = x.FavorecidoBanco,
                        FavorecidoPaisBanco = x.FavorecidoPaisBanco,
                        FavorecidoAgencia = x.FavorecidoAgencia,
                        FavorecidoConta = x.FavorecidoConta,
                        FilialDestinoCodigo = x.FilialDestinoCodigo,
                        ProtocoloPagamentoOnline = x.ProtocoloPagamentoOnline,
                        DataCriacaoPagamento = x.DataCriacaoPagamento,
                        Usuario = x.Usuario,
                        Operacao = x.Operacao,
                        Observacao = x.Observacoes
                    }).ToList();
        }

        /// <summary>
        /// Rebuilds one Boleto per selection row. Editable values (status, dates, amounts,
        /// contract, partner, third-party and foreign-currency data) come from the row. Bank,
        /// barcode, Pix, address and tax fields come from BoletoOrigem. A row with a null
        /// BoletoOrigem throws NullReferenceException.
        /// </summary>
        public List<Boleto> ConvertPagamentoSelecaoEmBoleto(
            List<PagamentoSelecao> pagamentoSelecoes)
        {
            // The round trip pairs with ConvertBoletosEmPagamentoSelecao. DueDate takes the row's
            // DataVencimento, while DataVencimento is read back from BoletoOrigem, so the original
            // due date survives an edit. Status is cast back to BoletoStatus. InscricaoTerceiro
            // comes from the row, so a value blanked on the way in stays blank. Usuario and
            // ProtocoloPagamentoOnline come from BoletoOrigem, but DataCriacaoPagamento comes from
            // the row.
            return pagamentoSelecoes.Select(
                p => new Boleto()
                {
                    BoeKey = p.ChaveDoBoleto,
                    BoeNum = p.NumeroBoleto,
                    BoeStatusEnum = (BoletoStatus)p.Status,
                    CreateDate = p.DataCriacao,
                    DueDate = p.DataVencimento,
                    TipoTransf = p.TipoDeTransfrencia,
                    SituacaoDoBoleto = p.Situacao,
                    BoeSum = p.TotalPagamento,
                    TotalWords = p.TotalPorExtenso,
                    CodigoDoContrato = p.ContratoOrigem,
                    CardCode = p.CardCode,
                    CardName = p.CardName,
                    TipoMeioPagamento = p.TipoMeioPagamento,
                    Finalidade = p.Finalidade,
                    SegmentoDoBoleto = p.SegmentoDoBoleto,
                    TipoBoleto = p.TipoBoleto,
                    FormaDePagamentoBanco = p.FormaDePagamentoBanco,
                    Address = p.BoletoOrigem.Address,
                    BPBankAct = p.BoletoOrigem.BPBankAct,
                    BPBankBrnc = p.BoletoOrigem.BPBankBrnc,
                    BPBankCod = p.BoletoOrigem.BPBankCod,
                    BPBankCtr = p.BoletoOrigem.BPBankCtr,
                    BPBankNam = p.BoletoOrigem.BPBankNam,
                    BoeAcct = p.BoletoOrigem.BoeAcct,
                    BoeSumSC = p.BoletoOrigem.BoeSumSC,
                    CodigoBanco = p.BoletoOrigem.CodigoBanco,
                    CodigoBarras = p.BoletoOrigem.CodigoBarras,
                    BoeStatus = p.BoletoOrigem.BoeStatus,
                    BoeType = p.BoletoOrigem.BoeType,
                    AutenticacaoPagamento = p.BoletoOrigem.AutenticacaoPagamento,
                    CodigoContaDoForn = p.BoletoOrigem.CodigoContaDoForn,
                    CodigoDaReceita = p.BoletoOrigem.CodigoDaReceita,
                    TipoIdentificacaoContribuite = p.BoletoOrigem.TipoIdentificacaoContribuite,
                    DividaAtivaEtiqueta = p.BoletoOrigem.DividaAtivaEtiqueta,
                    NumeroParcelaNotificacao = p.BoletoOrigem.NumeroParcelaNotificacao,
                    Comments = p.BoletoOrigem.Comments,
                    DataSource = p.BoletoOrigem.DataSource,
                    DataVencimento = p.BoletoOrigem.DataVencimento,
                    VlDescAntecip1 = p.BoletoOrigem.VlDescAntecip1,
                    FavorecidoAgencia = p.BoletoOrigem.FavorecidoAgencia,
                    FavorecidoBanco = p.BoletoOrigem.FavorecidoBanco,
                    TipoContaFornecedor = p.BoletoOrigem.TipoContaFornecedor,
                    FavorecidoConta = p.BoletoOrigem.FavorecidoConta,
                    FavorecidoEnderecoBairro = p.BoletoOrigem.FavorecidoEnderecoBairro,
                    FavorecidoEnderecoCep = p.BoletoOrigem.FavorecidoEnderecoCep,
                    FavorecidoEnderecoComplemento = p.BoletoOrigem.FavorecidoEnderecoComplemento,
                    FavorecidoEnderecoLogradouro = p.BoletoOrigem.FavorecidoEnderecoLogradouro,
                    FavorecidoEnderecoMunicipio = p.BoletoOrigem.FavorecidoEnderecoMunicipio,
                    FavorecidoEnderecoNumero = p.BoletoOrigem.FavorecidoEnderecoNumero,
                    FavorecidoEnderecoTipoLogradouro = p.BoletoOrigem.FavorecidoEnderecoTipoLogradouro,
                    FavorecidoEnderecoUf = p.BoletoOrigem.FavorecidoEnderecoUf,
                    FavorecidoInscricao = p.BoletoOrigem.FavorecidoInscricao,
                    FavorecidoTipoInscricao = p.BoletoOrigem.FavorecidoTipoInscricao,
                    IdentificadorFgts = p.BoletoOrigem.IdentificadorFgts,
                    LinhaDigitavel = p.BoletoOrigem.LinhaDigitavel,
                    MeioDePagamento = p.BoletoOrigem.MeioDePagamento,
                    NossoNumeroBanco = p.BoletoOrigem.NossoNumeroBanco,
                    NumeroDaAgencia = p.BoletoOrigem.NumeroDaAgencia,
                    NumeroDaConta = p.BoletoOrigem.NumeroDaConta,
                    NumeroDoDocumento = p.BoletoOrigem.NumeroDoDocumento,
                    Observacao = p.BoletoOrigem.Observacao,
                    PayMethCod = p.BoletoOrigem.PayMethCod,
                    PmntDate = p.BoletoOrigem.PmntDate,
                    PmntNum = p.BoletoOrigem.PmntNum,
                    PrcDescAntecip1 = p.BoletoOrigem.PrcDescAntecip1,
                    PrcDescAntecip2 = p.BoletoOrigem.PrcDescAntecip2,
                    PymMethNam = p.BoletoOrigem.PymMethNam,
                    Signature = p.BoletoOrigem.Signature,
                    TaxDate = p.BoletoOrigem.TaxDate,
                    TipoDePagamentoBanco = p.BoletoOrigem.TipoDePagamentoBanco,
                    TipoDePagamentoBancoEnum = p.BoletoOrigem.TipoDePagamentoBancoEnum,
                    TipoMeioPagamentoEnum = p.BoletoOrigem.TipoMeioPagamentoEnum,
                    TipoTransfEnum = p.BoletoOrigem.TipoTransfEnum,
                    VlDescAntecip2 = p.BoletoOrigem.VlDescAntecip2,
                    ValorPrincipal = p.BoletoOrigem.ValorPrincipal,
                    ValorDeMulta = p.BoletoOrigem.ValorDeMulta,
                    ValorDeJuros = p.BoletoOrigem.ValorDeJuros,
                    DataReferencia = p.BoletoOrigem.DataReferencia,
                    ItemDeFormulario = p.BoletoOrigem.ItemDeFormulario,
                    BeneficiarioDePagamento = p.BoletoOrigem.BeneficiarioDePagamento,
                    CnpjContribuinte = p.BoletoOrigem.CnpjContribuinte,
                    TipoChavePix = p.BoletoOrigem.TipoChavePix,
                    ChavePix = p.BoletoOrigem.ChavePix,
                    QrCodePix = p.BoletoOrigem.QrCodePix,
                    LinkUrlPix = p.BoletoOrigem.LinkUrlPix,
                    TxIdPix = p.BoletoOrigem.TxIdPix,
                    ValorOutraEntidade = p.BoletoOrigem.ValorOutraEntidade,
                    ProtocoloPagamentoOnline = p.BoletoOrigem.ProtocoloPagamentoOnline,
                    DataCriacaoPagamento = p.DataCriacaoPagamento,
                    IdentificacaoJudicial = p.IdentificacaoJudicial,
                    PermitirRiscoSacado = p.PermitirRiscoSacado,
                    TaxaAntecipacao = p.TaxaAntecipacao,
                    NumeroDaNota = p.NumeroDaNota,
                    SerieStr = p.SerieStr,
                    DataReferenciaNota = p.DataReferenciaNota,
                    Usuario = p.BoletoOrigem.Usuario,
                    Moeda = p.Moeda,
                    TotalMoedaEstrangeira = p.TotalMoedaEstrangeira,
                    NomeDoTerceiro = p.NomeDoTerceiro,
                    TipoInscricaoTerceiro = p.TipoInscricaoTerceiro,
                    InscricaoTerceiro = p.InscricaoTerceiro,
                    IdentificadorTedJudicial = p.IdentificadorTedJudicial,
                    Operacao = p.Operacao,
                    NumeroDaFatura = p.NumeroDaFatura,
                    IBAN = p.IBAN,
                    CodigoSwiftContaParceiro = p.CodigoSwiftContaParceiro,
                    CodigoSwiftContaEmpresa = p.CodigoSwiftContaEmpresa,
                }).ToList();
        }

        /// <summary>
        /// Sets the given situation on each boleto that differs from it, attaches one occurrence
        /// describing the change, and persists only the changed boletos. The list's objects are
        /// mutated in place, so callers see the new situation, status and occurrence list.
        /// </summary>
        public void AlterarSituacaoPrevisaoPagamento(List<Boleto> listaDeBoletos, BoletoSituacao boletoSituacao)
        {
            var boletosParaAlterar = new List<Boleto>();

            foreach (var pagamento in listaDeBoletos)
            {
                // A boleto already in the target situation is left untouched: it is not validated,
                // gets no occurrence and is not saved.
                if (pagamento.SituacaoDoBoleto == (int)boletoSituacao) continue;

                // Runs before any field of this boleto is changed.
                ValidaStatusParaAlteracaoDaSituacaoDoBOoleto(pagamento, boletoSituacao);

                // Replaces any occurrence list the boleto already had, so
                // IncluirOcorreciaNoPagamento receives only this change for it.
                pagamento.ListaDeOcorrenciasDoPagamento = new List<OcorrenciasDoPagamento>()
                {
                    new OcorrenciasDoPagamento
                    {
                        // The text is built before the situation is overwritten below, so it still
                        // reads the old value. For example, moving from Liquidado to Cancelado
                        // gives "Alteração da Situação de [Liquidado] para [Cancelado]".
                        // DataProcesso uses local time.
                        ChaveBoleto = pagamento.BoeKey,
                        DataProcesso = DateTime.Now,
                        Ocorrencia = $"Alteração da Situação de [{((BoletoSituacao)pagamento.SituacaoDoBoleto).ToString()}] para [{boletoSituacao.ToString()}]",
                        Origem = 8,
                        UsuarioProcesso = _usuarioConectado.UserName
                    }
                };

                // Must follow the occurrence text and precede AlterarStatusPrevisaoCasoNecessario,
                // which decides the status from the new situation passed to it.
                pagamento.SituacaoDoBoleto = (int)boletoSituacao;
                AlterarStatusPrevisaoCasoNecessario(pagamento, boletoSituacao);
                boletosParaAlterar.Add(pagamento);
            }

            // When every boleto already had the target situation, no transaction is opened.
            if (!boletosParaAlterar.Any()) return;

            // The situation update and the occurrence insert share one transaction. Complete is
            // reached only if both calls return.
            using (var transaction = _controleDeTransacao.Crie())
            {
                var pagamentosParaAtualizar = ObterPagamento(boletosParaAlterar);
                _todosOsPagamento.AtualizarSituacao(pagamentosParaAtualizar);
                IncluirOcorreciaNoPagamento(boletosParaAlterar);

                transaction.Complete();
            }
        }

        /// <summary>
        /// Keeps the status in line with the new situation, but only when
        /// NaoUtilizarFuncionalidadeBoletosSap is on. Liquidado sets Pago, Cancelado sets
        /// Cancelado, and any other situation sets Gerado.
        /// </summary>
        private void AlterarStatusPrevisaoCasoNecessario(Boleto pagamento, BoletoSituacao situacaoPagamento)
        {
            if (!_parametrosPagamento.NaoUtilizarFuncionalidadeBoletosSap) return;
            switch (situacaoPagamento)
            {
                case BoletoSituacao.Liquidado:
                    // Reassigning the same value would give the same result; the early return only
                    // skips the write.
                    if (pagamento.BoeStatusEnum == BoletoStatus.Pago) return;
                    pagamento.BoeStatusEnum = BoletoStatus.Pago;
                    return;
                case BoletoSituacao.Cancelado:
                    if (pagamento.BoeStatusEnum == BoletoStatus.Cancelado) return;
                    pagamento.BoeStatusEnum = BoletoStatus.Cancelado;
                    return;
            }
            // Reached for every situation other than the two cases above, so a boleto that was
            // Pago or Cancelado goes back to Gerado when its situation moves elsewhere.
            pagamento.BoeStatusEnum = BoletoStatus.Gerado;
        }

        /// <summary>
        /// Builds one forecast per group of installments that share a non-blank Pix QR code and
        /// supplier, plus one per installment without a code. Returns null, not an empty list, when
        /// the parameter object is null.
        /// </summary>
        public List<Boleto> ObterListaDePrevisaoPorPixQrCodeEmLote(List<Parcelas.Parcela> parcelas,
             ParametroParaPixQrCodeEmLote parametroParaPixQrCodeEmLote)
        {
              // Reloads the shared payment parameters. The conversions and
              // PreencherValidacaoParceiroNegocioComCredito then read this fresh copy.
              _parametrosPagamento = _todosOsParametros.Obter();
            var listaPrevisaoPagamento = new List<Boleto>();

            if (parametroParaPixQrCodeEmLote != null)
            {
                // Distinct branch codes of the installments, used to look up each branch's default
                // contract.
                List<int> filiais = parcelas.GroupBy(x => x.CodigoDaFilial).Select(x => x.Key).ToList();
                List<ContratoBancarioDePagamento> contratosPadroes = ObterContratosPadroesDasFiliais(filiais, parametroParaPixQrCodeEmLote.PagarNoContratoPadraoDaFilial);
                var contrato = parametroParaPixQrCodeEmLote.Contrato;
                var codigoParceiros = parcelas.GroupBy(p => p.CodigoFornecedor).Select(p => p.Key).ToList();
                // Partner contacts for all distinct suppliers are loaded in one call and then
                // matched in memory per group.
                var parceiros = _todosOsParceiroContato.ObterTodosPor(codigoParceiros, true);

                // Groups by the untrimmed code and the supplier. Two installments with code "X"
                // for supplier 10 form one group, while the same code for supplier 11, or " X"
                // with a space, forms another. The blank test trims, so whitespace-only codes fall
                // to the loop below.
                foreach (var grupoPorQrCode in parcelas.Where(p => !string.IsNullOrEmpty(p.QrCodePix?.Trim())).GroupBy(x => new { x.QrCodePix, x.CodigoFornecedor }))
                {
                    var parcelaAgrupada = grupoPorQrCode.ToList();
                    // May be null when no contact matches. It is passed by ref so the next call
                    // can replace it with another contact from parceiros.
                    var parceiroContato = parceiros.FirstOrDefault(x => x.ParceiroCodigo == grupoPorQrCode.Key.CodigoFornecedor);
                    TrocarBeneficiarioPagamentoPorBeneficiarioNotaSeNecessario(parcelaAgrupada, ref parceiroContato, parceiros, grupoPorQrCode.Key.CodigoFornecedor);
                    ObterPrevisaoDePagamentoPixQrCodeAgrupamentoDeParcela(parcelaAgrupada,
                        parametroParaPixQrCodeEmLote, 
                        contrato, 
                        listaPrevisaoPagamento,
                        parceiroContato, 
                        contratosPadroes);
                }

                // Null, empty or whitespace-only codes: each such installment becomes its own
                // group of one. Three installments, two sharing "X" for supplier 10 and one blank,
                // thus yield two groups.
                foreach (var parcela in parcelas.Where(p => string.IsNullOrEmpty(p.QrCodePix?.Trim())))
                {
                    var parcelaAgrupada = new List<Parcelas.Parcela> { parcela };
                    var parceiroContato = parceiros.FirstOrDefault(x => x.ParceiroCodigo == parcela.CodigoFornecedor);
                    TrocarBeneficiarioPagamentoPorBeneficiarioNotaSeNecessario(parcelaAgrupada, ref parceiroContato, parceiros, parcela.CodigoFornecedor);
                    ObterPrevisaoDePagamentoPixQrCodeAgrupamentoDeParcela(parcelaAgrupada, 
                        parametroParaPixQrCodeEmLote, 
                        contrato, 
                        listaPrevisaoPagamento,
                        parceiroContato,
                        contratosPadroes);
                }
                
                // Combos are filled on the whole list first; the advance check then runs on the
                // same list and returns it.
                PreencherCombosPrevisoes(listaPrevisaoPagamento, true);
                return  PreencherValidacaoParceiroNegocioComCredito(listaPrevisaoPagamento);
            }

            return default;
        }

        /// <summary>
        /// When NaoGerarPagamentoParaFornecedorComCredito is on, marks as invalid every forecast
        /// whose partner has open advances and records their numbers. Otherwise, or when no
        /// advances are open, it returns the list unchanged. It always returns the same list
        /// instance it received.
        /// </summary>
        private List<Boleto> PreencherValidacaoParceiroNegocioComCredito(List<Boleto> listaDePrevisaoDePagamento)
        {
            if (!_parametrosPagamento.NaoGerarPagamentoParaFornecedorComCredito) return listaDePrevisaoDePagamento;

            // Groups by code and name together. The same CardCode with two different names gives
            // two groups, and the code is then sent twice to the advance lookup.
            var agrupamentoPorParceiro = listaDePrevisaoDePagamento.GroupBy(x => new { ParceiroCodigo = x.CardCode, ParceiroNome = x.CardName }).ToList();

            var adiantamentos = _todosOsAdiantamentoFornecedor.ObterAbertoPor(agrupamentoPorParceiro.Select(x => x.Key.ParceiroCodigo).ToList());

            // No open advance for any partner means nothing is flagged.
            if (!adiantamentos.Any()) return listaDePrevisaoDePagamento;

            // {0} is filled with the comma-separated advance numbers of one partner.
            var mensagem = "Existem adiantamentos de número(s) [{0}], em aberto";

            agrupamentoPorParceiro.ForEach(grupo =>
            {
                var adiantamentosDoParceiro = adiantamentos.Where(x => x.ParceiroCodigo == grupo.Key.ParceiroCodigo).ToList();

                if (!adiantamentosDoParceiro.Any()) return;

                // For example, advances 12 and 15 give "12, 15", and the message becomes "Existem
                // adiantamentos de número(s) [12, 15], em aberto".
                string numerosAdiantamentos = string.Join(", ", adiantamentosDoParceiro.Select(x => x.Numero));

                // ToList copies the group into a new list, but its elements are the same Boleto
                // objects, so the changes reach the returned list.
                grupo.ToList().ForEach(f =>
                {
                    f.ParceiroTemCredito = true;
                    f.ParceiroTemCreditoMensagem = string.Format(mensagem, numerosAdiantamentos);
                    // An empty log gets the message alone. An existing log gets a comma and the
                    // message appended, so earlier validation text is kept.
                    f.LogValidacao =
                        string.IsNullOrEmpty(f.LogValidacao) ? string.Format(mensagem, numerosAdiantamentos) :
                            f.LogValidacao + "," + f.ParceiroTemCreditoMensagem;
                    // The forecast is flagged invalid even if earlier checks had passed.
                    f.BoletoEhValido = false;
                });
            });

            return listaDePrevisaoDePagamento;
        }
    }
}
