/*
 * Turns a forecast Boleto (the "previsao") into a Pagamento record, and provides the checks and
 * state change used to cancel a boleto. ObterPagamento first ensures the contract is loaded and
 * resolves cost-center names from the parcel dimensions, writing both back onto the previsao. It
 * then converts each parcel through ObterPagamentoParcelas and copies the header fields. Finally
 * it overrides fields according to the runtime type of MeioDePagamento. For cancellation,
 * ValidaStatusNoCancelamentoBoleto must run before AlteraSituacaoParaBoletoCancelado, because it
 * rejects a boleto whose status is already Cancelado.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Pagamentos.Administracoes.OrdensDePagamentoADisposicao;
using MeldeVel.Dominio.Pagamentos.Administracoes.PixQrCodes;
using MeldeVel.Dominio.Pagamentos.Administracoes.TributosSemCodigoDeBarras;

namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    using Boletos;
    using Comum.Enumeradores;
    using Contratos;
    using Infra.Tipos.Extensoes;
    using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
    using MeldeVel.Dominio.Pagamentos.Parcelas;
    using MeldeVel.Dominio.ParametroGerais;
    using MeldeVel.Dominio.Sbo;
    using MeldeVel.Dominio.Sbo.CentrosDeCusto;
    using MeldeVel.Dominio.Sbo.Impostos;
    using Parcela = Parcelas.Parcela;

    public partial class ServicoDePagamento : IServicoDePagamento
    {
        /// <summary>
        /// Mutates previsao as a side effect: it may assign Contrato and CentrosDeCusto before
        /// reading them back into the new Pagamento. The header is filled from previsao first, and
        /// the per-method blocks at the end overwrite the fields that method owns.
        /// </summary>
        private Pagamento ObterPagamento(Boleto previsao)
        {
            // The initializer and the per-method blocks read previsao.Contrato members with no
            // null check, so the contract has to be present after this step.
            if (previsao.Contrato == null)
                previsao.Contrato = _todosContratos.ObterPor(previsao.CodigoDoContrato);

            // Each `as` cast gives null unless MeioDePagamento is that exact type or derives from
            // it, so only the matching block below runs. If none match, the Pagamento keeps just
            // the header values copied from previsao.
            var boleto = previsao.MeioDePagamento as MeioDePagamentoBoleto;
            var meioDePagamentoTransferencia = previsao.MeioDePagamento as MeioDePagamentoTransferencia;
            var meioDePagamentoPixQrCode = previsao.MeioDePagamento as MeioDePagamentoPixQrCode;
            var meioDePagamentoTributoSemCodigoDeBarra = previsao.MeioDePagamento as MeioDePagamentoTributoSemCodigoDeBarra;
            var meioDePagamentoOrdemDePagamentoADisposicao = previsao.MeioDePagamento as MeioDePagamentoOrdemDePagamentoADisposicao;

            // Gathers the non-empty codes of all five dimension fields across every parcel.
            // Duplicates are kept, which is harmless because the list is only used with Contains.
            // Example: parcels with Dimensao1 "A", "A" and Dimensao2 "B" give [A, A, B].
            var centrosDeCusto = previsao.Parcelas.Where(x => !string.IsNullOrEmpty(x.Dimensao1)).Select(x => x.Dimensao1).ToList();

            centrosDeCusto.AddRange(previsao.Parcelas.Where(x => !string.IsNullOrEmpty(x.Dimensao2)).Select(x => x.Dimensao2).ToList());

            centrosDeCusto.AddRange(previsao.Parcelas.Where(x => !string.IsNullOrEmpty(x.Dimensao3)).Select(x => x.Dimensao3).ToList());

            centrosDeCusto.AddRange(previsao.Parcelas.Where(x => !string.IsNullOrEmpty(x.Dimensao4)).Select(x => x.Dimensao4).ToList());

            centrosDeCusto.AddRange(previsao.Parcelas.Where(x => !string.IsNullOrEmpty(x.Dimensao5)).Select(x => x.Dimensao5).ToList());

            // When no parcel carries a dimension, the cost-center service is not called and
            // previsao.CentrosDeCusto keeps whatever value it already had.
            if (centrosDeCusto.Any())
            {
                // Loads the whole cost-center list, passing null as the argument, and does the
                // matching locally against the collected codes.
                var centrosDeCustoCaixa = _servicoDeSboCentroDeCusto.ObterTodosCentroDeCusto(null);

                // The names come out in the order of the fetched list, not the parcels, so a code
                // used by several parcels yields its name once. A null Nome stays null and
                // string.Join renders it as an empty segment.
                var nomesCentrosCustoCaixa = centrosDeCustoCaixa.Where(x => centrosDeCusto.Contains(x.Codigo))
                    .Select(x => x.Nome?.ToUpper()).ToList();

                // Example: codes [A, B] matching names "Obra" and "Sede" give "OBRA, SEDE". The
                // joined text passes through the MaxLength(300) extension before it is stored on
                // previsao, where the initializer picks it up.
                previsao.CentrosDeCusto = string.Join(", ", nomesCentrosCustoCaixa.Select(x => x)).MaxLength(300);
            }

            // Parcels are built before the Pagamento because they are both assigned to it and
            // summed for the fine and interest totals further down.
            var parcelas = ObterPagamentoParcelas(previsao);

            // ParceiroNome falls back to the first parcel's NomeFornecedor when CardName is null.
            // Agencia and ContaCorrente append the check digit after a hyphen: Agencia "1234" with
            // digit "5" gives "1234-5", an empty digit gives "1234", and a null Agencia with no
            // digit gives "". DataCriacao uses local time.
            var pagamento = new Pagamento
            {
                BoletoId = previsao.BoeKey,
                ChavePix = previsao.ChavePix,
                TipoContaFornecedor = previsao.TipoContaFornecedor,
                TipoChavePix = previsao.TipoChavePix,
                QrCodePix = previsao.QrCodePix,
                TxIdPix = previsao.TxIdPix,
                LinkUrlPix = previsao.LinkUrlPix,
                CodigoDoContrato = previsao.CodigoDoContrato,
                BoletoSituacao = previsao.BoletoSituacaoEnum,
                QuantidadeAssinaturas = previsao.QuantidadeAssinaturas,
                LinhaDigitavel = previsao.LinhaDigitavel,
                CodigoBarras = previsao.CodigoBarras,
                Observacao = previsao.Observacao,
                NossoNumeroBanco = previsao.NossoNumeroBanco,
                AutenticacaoPagamento = previsao.AutenticacaoPagamento,
                TipoMeioPagamento = previsao.TipoMeioPagamento,
                TipoTransf = previsao.TipoTransf,
                CodigoBanco = previsao.CodigoBanco,
                TipoBoleto = previsao.TipoBoleto.To<int>(),
                NumeroDoDocumento = previsao.NumeroDoDocumento,
                VlDescAntecip1 = previsao.VlDescAntecip1,
                PrcDescAntecip1 = previsao.PrcDescAntecip1,
                VlDescAntecip2 = previsao.VlDescAntecip2,
                PrcDescAntecip2 = previsao.PrcDescAntecip2,
                CodigoContaDoForn = previsao.CodigoContaDoForn,
                NumeroDaConta = previsao.NumeroDaConta,
                NumeroDaAgencia = previsao.NumeroDaAgencia,
                Finalidade = previsao.Finalidade,
                FormaPagtoBanco = previsao.FormaDePagamentoBanco,
                SegmentoDoBoleto = previsao.SegmentoDoBoleto,
                CodigoDaReceita = previsao.CodigoDaReceita,
                IdentificadorFgts = previsao.IdentificadorFgts,
                TipoDePagamento = previsao.TipoDePagamentoBanco,
                VlrPrincipDarf = previsao.ValorPrincipal,
                VlrMultaDarf = previsao.ValorDeMulta,
                VlrJuroDarf = previsao.ValorDeJuros,
                ItemDeFormulario = previsao.ItemDeFormulario,
                NomeDoTerceiro = previsao.NomeDoTerceiro,
                InscricaoTerceiro = previsao.InscricaoTerceiro,
                TipoInscricaoTerceiro = previsao.TipoInscricaoTerceiro,
                CnpjContribuinte = previsao.CnpjContribuinte,
                BoletoMultaJuros = previsao.PermitirPagaBoletoMultaJuros,
                CentrosDeCusto = previsao.CentrosDeCusto,
                DonoTitular = previsao.DonoTitular,
                DonoTitularNome = previsao.DonoTitularNome,
                PermitirRiscoSacado = previsao.PermitirRiscoSacado,
                TaxaAntecipacao = previsao.TaxaAntecipacao,
                SerieStr = previsao.SerieStr,
                NumeroParcelaNotificacao = previsao.NumeroParcelaNotificacao,
                DataReferenciaNota = previsao.DataReferenciaNota,
                Projeto = previsao.Projeto,
                FilialId = previsao.CodigoDaFilial,
                ParceiroCodigo = previsao.CardCode,
                ParceiroNome = previsao.CardName ?? previsao.Parcelas.FirstOrDefault()?.NomeFornecedor,
                FormaDePagamento = previsao.PayMethCod,
                FormaDePagamentoNome = previsao.PymMethNam,
                PaisDoBanco = previsao.Contrato.PaisDoBanco,
                Banco = previsao.Contrato.CodigoDoBanco,
                Agencia = !string.IsNullOrEmpty(previsao.Contrato.AgenciaDigito) ? previsao.Contrato.Agencia + "-" + previsao.Contrato.AgenciaDigito : previsao.Contrato.Agencia ?? "",
                ContaCorrente = !string.IsNullOrEmpty(previsao.Contrato.ContaDigito) ? previsao.Contrato.ContaCorrente + "-" + previsao.Contrato.ContaDigito : previsao.Contrato.ContaCorrente ?? "",
                TotalPagamento = previsao.BoeSum,
                DataCriacao = DateTime.Now,
                CpfCnpj = previsao.CpfCnpj,
                StatusId = previsao.BoeStatusEnum.To<int>(),
                Parcelas = parcelas,
                ContaPagarId = previsao.ContaPagarId,
                Usuario = previsao.Usuario,
                Moeda = previsao.Moeda,
                TotalMoedaEstrangeira = previsao.TotalMoedaEstrangeira,
                GrupoParceiro = previsao.GrupoParceiro,
                Ocorrencia = previsao.Ocorrencia,
                Operacao = previsao.Operacao,
                NumeroDaFatura = previsao.NumeroDaFatura,
                IBAN = previsao.IBAN,
                CodigoSwiftContaParceiro = previsao.CodigoSwiftContaParceiro,
                CodigoSwiftContaEmpresa = previsao.CodigoSwiftContaEmpresa,
                NumeroDaNota = ObterNumeroDaNota(previsao.Parcelas)
            };

            // For every method type except TributoSemCodigoDeBarras, the DARF fine and interest
            // from previsao are replaced by parcel totals. Example: fines of 10 and 5.5 give
            // VlrMultaDarf 15.5. This test uses the enum, while the tributo block below uses the
            // runtime type, so the two can disagree.
            if (previsao.TipoMeioPagamentoEnum != TiposDeMeioPagamento.TributoSemCodigoDeBarras)
            {
                pagamento.VlrMultaDarf = parcelas.Sum(x => x.ValorMulta);
                pagamento.VlrJuroDarf = parcelas.Sum(x => x.ValorTotalJurosMora);
            }

            // The property pattern is false when _parametroGeral is null, so the owner override
            // only applies when the parameter object exists and the flag is on.
            if (_parametroGeral is { HabilitarPropriedadeDados: true })
            {
                // Takes the first parcel with a positive owner. If none has one, the DonoTitular
                // values copied from previsao stay.
                var titular = previsao.Parcelas.FirstOrDefault(x => x.DonoTitular > 0);

                if (titular is not null)
                {
                    pagamento.DonoTitular = titular.DonoTitular;
                    // A null owner name is stored as an empty string.
                    pagamento.DonoTitularNome = titular.DonoTitularNome ?? "";
                }
            }

            // Transfer: the due date is taken from the first parcel unless a contract transfer
            // supplies its own, so at least one parcel is required.
            if (meioDePagamentoTransferencia is not null)
            {
                var parcela = previsao.Parcelas.FirstOrDefault();

                // An empty parcel list aborts building the payment with a plain Exception.
                if (parcela is null)
                    throw new Exception("Não há nenhuma parcela para gerar o pagamento");

                // DateTime.MinValue is the default of an unset DateTime, so previsao's due date is
                // used only for contract transfers where it was actually filled in. Otherwise the
                // first parcel's due date is used.
                pagamento.DataDaTransf = EhTransferenciaDeContrato && previsao.DataVencimento != DateTime.MinValue
                    ? previsao.DataVencimento
                    : parcela.DataVencimento;

                // Vencimento receives the method's payment date, while DataDaTransf above holds a
                // due date. The boleto, Pix, tributo and ordem blocks map their dates the same
                // way.
                pagamento.Vencimento = meioDePagamentoTransferencia.DataDePagamento;
                pagamento.TipoTransf = meioDePagamentoTransferencia.TipoDeTransferencia.To<int>();
                pagamento.CodigoContaDoForn = meioDePagamentoTransferencia.CodigoDaContaDoFornecedor;
                pagamento.CodigoBanco = meioDePagamentoTransferencia.CodigoDoBanco;
                pagamento.NumeroDaConta = meioDePagamentoTransferencia.NumeroDaConta;
                pagamento.NumeroDaAgencia = meioDePagamentoTransferencia.NumeroDaAgencia;
                pagamento.Finalidade = meioDePagamentoTransferencia.FinalidadeDoDocOuTed;
                pagamento.VlDaTransferencia = meioDePagamentoTransferencia.TotalDoPagamento;
                pagamento.TipoDePagamento = meioDePagamentoTransferencia.TipoDePagamentoBanco;
                pagamento.IdentificacaoJudicial = meioDePagamentoTransferencia.IdentificacaoJudicial;
                pagamento.IdentificadorTedJudicial = meioDePagamentoTransferencia.IdentificadorTedJudicial;
                pagamento.RestrigirProjeto = meioDePagamentoTransferencia.RestrigirProjeto;
                // The method's own contract wins. Otherwise the previsao contract, ensured at the
                // top of the method, supplies the flag.
                pagamento.AtribuirProjetoDocumentoPagamento = (meioDePagamentoTransferencia.Contrato ?? previsao.Contrato).AtribuirProjetoDocumentoPagamento;

                pagamento.Operacao = meioDePagamentoTransferencia.Operacao;
                // Runs after every transfer field is assigned, so it sees the final values of
                // previsao, the method and pagamento together.
                AtualizaFormaDePagamentoSeNecessario(previsao, meioDePagamentoTransferencia, pagamento);
            }

            // Boleto: TipoTransf is reset to Nenhum because the initializer copied
            // previsao.TipoTransf, which does not apply to a boleto payment.
            if (boleto is not null)
            {
                pagamento.TipoTransf = TiposDeTransferenciaEnum.Nenhum.To<int>();
                pagamento.DataDaTransf = boleto.Vencimento;
                pagamento.Vencimento = boleto.DataDePagamento;
                pagamento.ValorDoBoleto = boleto.ValorDoBoleto;
                // Replaces the value converted from previsao.TipoBoleto in the initializer with
                // the boleto method's own type.
                pagamento.TipoBoleto = boleto.TipoDoBoleto;
                pagamento.VlDescAntecip1 = boleto.ValorDescontoPorAntecipacao1;
                pagamento.VlDescAntecip2 = boleto.ValorDescontoPorAntecipacao2;
                pagamento.PrcDescAntecip1 = boleto.PorcentagemDescontoPorAntecipacao1;
                pagamento.PrcDescAntecip2 = boleto.PorcentagemDescontoPorAntecipacao2;
                pagamento.CodigoDaReceita = boleto.CodigoDaReceita;
                pagamento.IdentificadorFgts = boleto.IdentificadorFgts;
                pagamento.TipoDePagamento = boleto.TipoDePagamentoBanco;
                pagamento.CnpjContribuinte = boleto.CnpjContribuinte;
                pagamento.BoletoMultaJuros = boleto.PermitirPagaBoletoMultaJuros;
                pagamento.RestrigirProjeto = boleto.RestrigirProjeto;
                // Same contract fallback as the transfer block: the method's contract first, then
                // previsao.Contrato.
                pagamento.AtribuirProjetoDocumentoPagamento = (boleto.Contrato ?? previsao.Contrato).AtribuirProjetoDocumentoPagamento;
            }

            // Pix QR code: shares the boleto field layout, storing the QR amount in ValorDoBoleto
            // and clearing TipoTransf.
            if (meioDePagamentoPixQrCode is not null)
            {
                pagamento.TipoTransf = TiposDeTransferenciaEnum.Nenhum.To<int>();
                pagamento.Vencimento = meioDePagamentoPixQrCode.DataDePagamento;
                pagamento.DataDaTransf = meioDePagamentoPixQrCode.Vencimento;
                pagamento.ValorDoBoleto = meioDePagamentoPixQrCode.ValorDoBoleto;
                pagamento.CodigoBanco = meioDePagamentoPixQrCode.CodigoDoBanco;
                pagamento.CodigoDaReceita = meioDePagamentoPixQrCode.CodigoDaReceita;
                pagamento.TipoDePagamento = meioDePagamentoPixQrCode.TipoDePagamentoBanco;
                pagamento.CnpjContribuinte = meioDePagamentoPixQrCode.CnpjContribuinte;
                pagamento.BoletoMultaJuros = meioDePagamentoPixQrCode.PermitirPagaBoletoMultaJuros;
                pagamento.RestrigirProjeto = meioDePagamentoPixQrCode.RestrigirProjeto;
                pagamento.AtribuirProjetoDocumentoPagamento = (meioDePagamentoPixQrCode.Contrato ?? previsao.Contrato).AtribuirProjetoDocumentoPagamento;
            }

            // Tributo without barcode: its principal, fine and interest replace the previsao
            // values that the sum step above left untouched for this enum type.
            // AtribuirProjetoDocumentoPagamento is not assigned here, so it keeps the value the
            // initializer left.
            if (meioDePagamentoTributoSemCodigoDeBarra is not null)
            {
                pagamento.NumeroDoDocumento = meioDePagamentoTributoSemCodigoDeBarra.NumeroDoDocumento;
                pagamento.TipoTransf = TiposDeTransferenciaEnum.Nenhum.To<int>();
                pagamento.Vencimento = meioDePagamentoTributoSemCodigoDeBarra.DataDePagamento;
                pagamento.DataDaTransf = meioDePagamentoTributoSemCodigoDeBarra.Vencimento;
                // The total to pay is stored in ValorDoBoleto, the same field the boleto, Pix and
                // ordem blocks use for the amount.
                pagamento.ValorDoBoleto = meioDePagamentoTributoSemCodigoDeBarra.TotalDoPagamento;
                pagamento.VlrPrincipDarf = meioDePagamentoTributoSemCodigoDeBarra.ValorPrincipal;
                pagamento.VlrMultaDarf = meioDePagamentoTributoSemCodigoDeBarra.ValorMulta;
                pagamento.ValorOutraEntidade = meioDePagamentoTributoSemCodigoDeBarra.ValorOutraEntidade;
                pagamento.VlrJuroDarf = meioDePagamentoTributoSemCodigoDeBarra.ValorJuro;
                pagamento.DtReferenciaDarf = meioDePagamentoTributoSemCodigoDeBarra.DataReferencia;
                pagamento.CodigoDaReceita = meioDePagamentoTributoSemCodigoDeBarra.CodigoDaReceita;
                pagamento.TipoDePagamento = meioDePagamentoTributoSemCodigoDeBarra.TipoDePagamentoBanco;
                pagamento.CnpjContribuinte = meioDePagamentoTributoSemCodigoDeBarra.CnpjContribuinte;
                pagamento.TipoIdentificacaoContribuite = meioDePagamentoTributoSemCodigoDeBarra.TipoDeIdentificacaoContribuite;
                pagamento.DividaAtivaEtiqueta = meioDePagamentoTributoSemCodigoDeBarra.DividaAtivaEtiqueta;
                pagamento.NumeroParcelaNotificacao = meioDePagamentoTributoSemCodigoDeBarra.NumeroParcelaNotificacao;
                pagamento.RestrigirProjeto = meioDePagamentoTributoSemCodigoDeBarra.RestrigirProjeto;
            }

            // Ordem de pagamento à disposição: carries supplier bank account data like a transfer
            // but sets TipoTransf to Nenhum, and the amount goes to ValorDoBoleto rather than
            // VlDaTransferencia.
            if (meioDePagamentoOrdemDePagamentoADisposicao is not null)
            {
                pagamento.Vencimento = meioDePagamentoOrdemDePagamentoADisposicao.DataDePagamento;
                pagamento.DataDaTransf = meioDePagamentoOrdemDePagamentoADisposicao.DataVencimento;
                pagamento.CodigoContaDoForn = meioDePagamentoOrdemDePagamentoADisposicao.CodigoDaContaDoFornecedor;
                pagamento.CodigoBanco = meioDePagamentoOrdemDePagamentoADisposicao.CodigoDoBanco;
                pagamento.NumeroDaConta = meioDePagamentoOrdemDePagamentoADisposicao.NumeroDaConta;
                pagamento.NumeroDaAgencia = meioDePagamentoOrdemDePagamentoADisposicao.NumeroDaAgencia;
                pagamento.TipoTransf = TiposDeTransferenciaEnum.Nenhum.To<int>();
                pagamento.ValorDoBoleto = meioDePagamentoOrdemDePagamentoADisposicao.TotalDoPagamento;
                pagamento.TipoDePagamento = meioDePagamentoOrdemDePagamentoADisposicao.TipoDePagamentoBanco;
                pagamento.RestrigirProjeto = meioDePagamentoOrdemDePagamentoADisposicao.RestrigirProjeto;
                pagamento.AtribuirProjetoDocumentoPagamento = (meioDePagamentoOrdemDePagamentoADisposicao.Contrato ?? previsao.Contrato).AtribuirProjetoDocumentoPagamento;
            }

            return pagamento;
        }

        /// <summary>
        /// Produces one PagamentoParcela per parcel, in the same order, and an empty list when
        /// previsao has no parcels. Several fields change shape: NumeroNota and CondicaoDePagamento
        /// become strings, and Observacao goes to ObervacoesDoDiario.
        /// </summary>
        private List<PagamentoParcela> ObterPagamentoParcelas(Boleto previsao)
        {
            var parcelasPgt = new List<PagamentoParcela>();

            // List<T>.ForEach walks the parcels in list order. The lambda only reads each parcel
            // and appends to parcelasPgt.
            previsao.Parcelas.ForEach(parcela =>
            {
                // ValorMulta and ValorTotalJurosMora set here are the values ObterPagamento sums
                // into VlrMultaDarf and VlrJuroDarf.
                var parcelaDoPagamento = new PagamentoParcela
                {
                    TipoDocumento = parcela.TipoDeDocumento.To<int>(),
                    DocumentoId = parcela.NumeroInterno,
                    ParcelaId = parcela.NumeroDaParcela,
                    NumeroNota = parcela.NumeroNota.ToString(),
                    SerieStr = parcela.SerieStr,
                    ParceiroCodigo = parcela.CodigoFornecedor,
                    ParceiroNome = parcela.NomeFornecedor,
                    DataDocumento = parcela.DataDocumento,
                    DataLancamento = parcela.DataLancamento,
                    DataVencimento = parcela.DataVencimento,
                    FormaPagamento = parcela.FormaDePagamento,
                    CondicaoPagamento = parcela.CondicaoDePagamento.ToString(),
                    PercentualParcela = parcela.PercentualDaParcela,
                    ValorParcela = parcela.ValorParcela,
                    ValorPago = parcela.ValorPago,
                    FilialId = parcela.CodigoDaFilial,
                    TotalAPagar = parcela.TotalAPagar,
                    PorcentagemDesconto = parcela.PorcentagemDesconto,
                    ValorDoDesconto = parcela.ValorDoDesconto,
                    PorcentagemMulta = parcela.PorcentagemMulta,
                    ValorMulta = parcela.ValorMulta,
                    PorcentagemJurosMora = parcela.PorcentagemJurosMora,
                    TipoJuros = parcela.TipoDeJurosId,
                    ValorTotalJurosMora = parcela.ValorDoJurosMora,
                    TotalDoPagamento = parcela.TotalDoPagamento,
                    ValorDoImpostoRetido = parcela.ValorDoImpostoRetido,
                    PercentualDescontoMoedaEstrangeira = parcela.PercentualDescontoMoedaEstrangeira,
                    ValorDescontoMoedaEstrangeira = parcela.ValorDescontoMoedaEstrangeira,
                    TotalMoedaEstrangeira = parcela.TotalMoedaEstrangeira,
                    Projeto = parcela.Projeto,
                    Dimensao1 = parcela.Dimensao1,
                    Dimensao2 = parcela.Dimensao2,
                    Dimensao3 = parcela.Dimensao3,
                    Dimensao4 = parcela.Dimensao4,
                    Dimensao5 = parcela.Dimensao5,
                    ObervacoesDoDiario = parcela.Observacao,
                    ChaveDeAcesso = parcela.ChaveDeAcesso,
                    CodigoDeBarras = parcela.CodigoDeBarras,
                    LinhaDigitavel = parcela.LinhaDigitavel,
                    TipoImposto = parcela.TipoImposto,
                    Moeda = parcela.Moeda,
                    TaxaMoedaCorrente = parcela.TaxaMoedaCorrente,
                    ContaPagarId = parcela.ContaPagarId,
                    VariacaoCambial = parcela.VariacaoCambial
                };
                
                // Appending inside the loop keeps the payment parcels in the same order as
                // previsao.Parcelas.
                parcelasPgt.Add(parcelaDoPagamento);
            });

            return parcelasPgt;
        }

        /// <summary>
        /// Sets both the status enum and the numeric situation so the two stay consistent. It
        /// changes the instance passed in and returns that same object for chaining, without
        /// running any validation itself.
        /// </summary>
        private static Boleto AlteraSituacaoParaBoletoCancelado(Boleto pagamento)
        {
            pagamento.BoeStatusEnum = BoletoStatus.Cancelado;
            pagamento.SituacaoDoBoleto = Convert.ToInt32(BoletoSituacao.Cancelado);

            return pagamento;
        }

        /// <summary>
        /// Throws on the first blocking state it finds, checking situation first and then status. A
        /// boleto passes only when its situation is not Liquidado, Agendado or AguardandoLiberacao,
        /// and its status is neither Pago nor Cancelado.
        /// </summary>
        private static void ValidaStatusNoCancelamentoBoleto(Boleto pagamento)
        {
            // SituacaoDoBoleto is an int, so each enum value is converted with Convert.ToInt32
            // before comparing.
            if (pagamento.SituacaoDoBoleto == Convert.ToInt32(BoletoSituacao.Liquidado))
                throw new Exception($"Cancelamento Não Permitido para Boleto Nº [{pagamento.BoeNum}] com Situação [Liquidado]!");

            if (pagamento.SituacaoDoBoleto == Convert.ToInt32(BoletoSituacao.Agendado))
                throw new Exception($"Cancelamento Não Permitido para Boleto Nº [{pagamento.BoeNum}] com Situação [Agendado]!");

            // Unlike the other messages, this one takes the situation label from the enum's
            // description instead of a fixed text.
            if (pagamento.SituacaoDoBoleto == Convert.ToInt32(BoletoSituacao.AguardandoLiberacao))
                throw new Exception($"Cancelamento Não Permitido para Boleto Nº [{pagamento.BoeNum}] com Situação [{BoletoSituacao.AguardandoLiberacao.GetDescription()}]!");

            // Status is checked apart from situation, so a boleto whose situation allows
            // cancelling is still refused when its status is Pago.
            if (pagamento.BoeStatusEnum == BoletoStatus.Pago)
                throw new Exception($"Cancelamento Não Permitido para Boleto Nº [{pagamento.BoeNum}] com Status [Pago]!");

            // Refusing a boleto that is already Cancelado stops the same boleto from being
            // cancelled twice. It is also why this check must come before
            // AlteraSituacaoParaBoletoCancelado.
            if (pagamento.BoeStatusEnum == BoletoStatus.Cancelado)
                throw new Exception($"Cancelamento Não Permitido para Boleto Nº [{pagamento.BoeNum}] com Status [Cancelado]!");
        }
    }
}
