/*
 * Turns one installment into a payment document (Boleto) and attaches the payment medium that the
 * installment's numeric medium code selects: bank slip, transfer or Pix transfer, or Pix QR code.
 * Each medium builder first calls PreencherPropriedadesComuns and then sets its own fields, so
 * medium-specific values can overwrite the shared ones. BaixarLancamentoContabilDeRiscoSacado
 * handles settlement of a paid document. It loads the installments linked to the document key,
 * their risk-sacado accounting entries, the risk partner and the matching company bank account,
 * and checks the posting date against the accounting period. It then creates one accounts-payable
 * record per matched installment and saves the payment postings after the loop.
 */
using FluentValidation;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Administracoes.PixQrCodes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Enums;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento;
using MeldeVel.Dominio.Pagamentos.TipoDePagamentoBanco;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.ContasPagar;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Dominio.Sbo.PeriodosContabeis;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Extensoes;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public partial class ServicoDePagamento : IServicoDePagamento
    {
        /// <summary>
        /// Maps installment, contract, supplier, branch, supplier account, contact and both banks
        /// into a Boleto with status Gerado. The supplier account, contact and banks may be null.
        /// Missing account fields become 0, empty string or the enum default. A missing contact
        /// leaves InscricaoTerceiro null and TipoInscricaoTerceiro 0. ObterCodigoBanco and
        /// ObterFormaDePagamentoBanco run here and again inside PreencherPropriedadesComuns, so
        /// both the document and its medium get the same values from the same inputs.
        /// </summary>
        private Boleto CriarBoleto(Parcela previsao, ContratoBancarioDePagamento contrato, Parceiro fornecedor, Filial filial, string centroDeCusto, ContaBancariaDoParceiro contaBancariaFornecedor, ParceiroContato contato, MeldeVel.Dominio.Bancos.Banco bancoDaContaDoParceiro, MeldeVel.Dominio.Bancos.Banco bancoDaContaDoContrato, ConfiguracaoDeBanco configuracao)
        {
            // The occurrence is created with origin GeracaoPagamento and becomes the single entry
            // of ListaDeOcorrenciasDoPagamento.
            var ocorrencia = ObtemOcorrenciaPagamento(EnumOrigemOcorrenciaDoPagamento.GeracaoPagamento, "Inclusão de Pagamento via Serviço");
            // Read once and passed both to Boleto.Finalidade and, for transfers, to the medium's
            // FinalidadeDoDocOuTed, so the two always agree.
            var finalidade = configuracao.FinalidadeDocOuTed;

            // DueDate, DataVencimento and PmntDate all take the installment's payment date, while
            // DataLancamento and TaxDate take its launch date; CreateDate uses the local clock.
            // CardName falls back to NomeFantasia when RazaoSocial is null. Usuario and Signature
            // both come from ObterUsuarioDoProcesso. ValorOutraEntidade is fixed at zero.
            var boleto = new Boleto
            {
                BoeStatusEnum = BoletoStatus.Gerado,
                DueDate = previsao.DataPagamento,
                DataVencimento = previsao.DataPagamento,
                DataLancamento = previsao.DataLancamento,
                CreateDate = DateTime.Now,
                TaxDate = previsao.DataLancamento,
                TipoBoleto = ObterTipoBoleto(previsao.MeioPagamentoEnum).ToString(),
                BoeSum = previsao.TotalDoPagamento,
                BoeSumSC = previsao.TotalMoedaEstrangeira,
                Parcelas = new List<Parcela> { previsao },
                CardCode = fornecedor.Codigo,
                CardName = fornecedor.RazaoSocial ?? fornecedor.NomeFantasia,
                PmntDate = previsao.DataPagamento,
                CodigoBarras = ObterCodigoDeBarras(previsao),
                LinhaDigitavel = previsao.LinhaDigitavel,
                Observacao = previsao.Observacao,
                NumeroDoDocumento = previsao.NumeroInterno.ToString(),
                NumeroDaNota = previsao.NumeroDasNotas,
                SerieStr = previsao.SerieStr,
                NumeroParcelaNotificacao = previsao.NumeroDaParcela.ToString(),
                NumeroDaFatura = previsao.NumeroDaFatura,
                CodigoBanco = ObterCodigoBanco(previsao, contaBancariaFornecedor),
                CodigoContaDoForn = contaBancariaFornecedor?.Codigo ?? 0,
                NumeroDaConta = contaBancariaFornecedor?.NumeroDaConta ?? string.Empty,
                NumeroDaAgencia = contaBancariaFornecedor?.NumeroDaAgencia ?? string.Empty,
                TipoContaFornecedor = contaBancariaFornecedor?.TipoConta ?? default,
                Operacao = contaBancariaFornecedor?.Operacao ?? string.Empty,
                IBAN = contaBancariaFornecedor?.IBAN ?? string.Empty,
                CodigoSwiftContaParceiro = bancoDaContaDoParceiro?.CodigoSwift ?? string.Empty,
                CodigoSwiftContaEmpresa = bancoDaContaDoContrato?.CodigoSwift ?? string.Empty,
                CodigoDoContrato = contrato.Codigo,
                Projeto = contrato.Projeto,
                CodigoDaFilial = previsao.CodigoDaFilial,
                ContaPagarId = previsao.ContaPagarId,
                Usuario = ObterUsuarioDoProcesso(),
                Signature = ObterUsuarioDoProcesso(),
                TipoMeioPagamentoEnum = previsao.MeioPagamentoEnum,
                FormaDePagamentoBanco = (int) ObterFormaDePagamentoBanco(previsao, contaBancariaFornecedor, contrato),
                CodigoDaReceita = previsao.CodigoDaReceita,
                IdentificadorFgts = previsao.IdentificadorFgts,
                ItemDeFormulario = previsao.ItemDeFormulario,
                ValorPrincipal = previsao.ValorParcela,
                ValorDeMulta = previsao.ValorMulta,
                ValorDeJuros = previsao.ValorDoJurosMora,
                ValorOutraEntidade = 0m,
                CpfCnpj = previsao.CpfCnpj,
                CnpjContribuinte = ObterCnpjDoContribuinte(filial),
                NomeDoTerceiro = contato?.NomeDoContato ?? string.Empty,
                InscricaoTerceiro = contato?.CnpjCpfAutorizado.ObterTipoInscricao().FormatarInscricaoCnpjCpf(contato.CnpjCpfAutorizado),
                TipoInscricaoTerceiro = (int?) contato?.CnpjCpfAutorizado.ObterTipoInscricao() ?? 0,
                DonoTitular = previsao.DonoTitular,
                DonoTitularNome = previsao.DonoTitularNome ?? string.Empty,
                Moeda = previsao.Moeda,
                TotalMoedaEstrangeira = previsao.TotalMoedaEstrangeira,
                GrupoParceiro = previsao.GrupoParceiro,
                CentrosDeCusto = centroDeCusto,
                QrCodePix = previsao.QrCodePix,
                ChavePix = contaBancariaFornecedor?.ChavePix ?? string.Empty,
                TipoChavePix = contaBancariaFornecedor?.TipoChavePix ?? default,
                MeioDePagamento = ObterMeioPagamento(previsao, contrato, contaBancariaFornecedor, finalidade),
                ListaDeOcorrenciasDoPagamento = new List<OcorrenciasDoPagamento>() { ocorrencia },
                Finalidade = finalidade
            };
            return boleto;
        }

        /// <summary>
        /// A barcode already stored on the installment always wins. Otherwise only Boleto and
        /// BoletoDeArrecadacao derive one from the digitable line.
        /// </summary>
        private static string ObterCodigoDeBarras(Parcela previsao)
        {
            if (!string.IsNullOrEmpty(previsao.CodigoDeBarras))
                return previsao.CodigoDeBarras;

            // For any other medium the stored value is returned, which at this point is null or
            // empty.
            if (previsao.MeioPagamentoEnum != TiposDeMeioPagamento.Boleto && previsao.MeioPagamentoEnum != TiposDeMeioPagamento.BoletoDeArrecadacao)
                return previsao.CodigoDeBarras;

            // The barcode is computed by LinhaDigitavelDoBoleto from the digitable line assigned
            // to it.
            return new LinhaDigitavelDoBoleto()
            {
                LinhaDigitavel = previsao.LinhaDigitavel
            }.CodigoDeBarras;
        }

        /// <summary>
        /// Only a plain Boleto takes its bank code from the start of the digitable line, limited by
        /// MaxLength(3). Every other medium, including BoletoDeArrecadacao, uses the supplier
        /// account's bank code, or an empty string when there is no account.
        /// </summary>
        private string ObterCodigoBanco(Parcela previsao, ContaBancariaDoParceiro contaBancariaFornecedor)
        {
            if (previsao.MeioPagamentoEnum == TiposDeMeioPagamento.Boleto)
                return previsao.LinhaDigitavel.MaxLength(3);

            return contaBancariaFornecedor?.CodigoDoBanco ?? string.Empty;
        }

        /// <summary>
        /// The switch reads the numeric MeioDePagamento, not MeioPagamentoEnum. The builders
        /// downstream read the enum, so the two values are expected to describe the same medium.
        /// </summary>
        private IMeioDePagamento ObterMeioPagamento(Parcela previsao, ContratoBancarioDePagamento contrato, ContaBancariaDoParceiro contaBancariaFornecedor, string finalidade)
        {
            switch (previsao.MeioDePagamento)
            {
                case 1: //  Boleto
                case 3: // Boleto de arrecadação
                    return CriarMeioPagamentoBoleto(previsao, contrato, contaBancariaFornecedor);
                case 2: //  Transferência
                case 8: //  Pix transferência
                    return CriarMeioPagamentoTransferencia(previsao, contrato, contaBancariaFornecedor, finalidade);
                case 9: //  Pix QR Code
                    return CriarMeioPagamentoPixQrCode(previsao, contrato, contaBancariaFornecedor);
                // Any code outside 1, 2, 3, 8 and 9 yields null, leaving Boleto.MeioDePagamento
                // unset.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Builds a Pix QR code medium by parsing the installment's QR payload with PixQrCode and
        /// taking the amount, link and transaction id from the parsed result.
        /// </summary>
        private IMeioDePagamento CriarMeioPagamentoPixQrCode(Parcela previsao, ContratoBancarioDePagamento contrato, ContaBancariaDoParceiro contaBancariaFornecedor)
        {
            var meioPagamentoPixQrCode = new MeioDePagamentoPixQrCode(_validadorMeioPagamentoPixQrCode);

            PreencherPropriedadesComuns(meioPagamentoPixQrCode, previsao, contrato, contaBancariaFornecedor);

            // A null installment or payload is passed on as an empty string, so PixQrCode always
            // receives a string.
            var pixQrCode = new PixQrCode(previsao?.QrCodePix ?? string.Empty);
            pixQrCode.PreencherPix();

            // Only a valid QR code with no embedded amount falls back to the installment total.
            // For example, a valid static code without an amount on a 150.00 installment gives
            // 150.00. In every other case the parsed Valor is used.
            meioPagamentoPixQrCode.ValorDoBoleto = !pixQrCode.PixTemValor && pixQrCode.EhValido ? previsao.TotalDoPagamento : pixQrCode.Valor;
            meioPagamentoPixQrCode.Observacao = previsao.Observacao;
            meioPagamentoPixQrCode.TipoDePagamento = TiposDeMeioPagamento.PixQrCode;
            meioPagamentoPixQrCode.ItemDeFormulario = previsao.ItemDeFormulario;
            meioPagamentoPixQrCode.QrCodePix = previsao.QrCodePix;
            // The link URL is preferred, then the receiver's Pix key, then an empty string, each
            // trimmed.
            meioPagamentoPixQrCode.LinkUrlPix = (pixQrCode.LinkUrlPix?.Trim()) ?? (pixQrCode.RecebedorChavePix?.Trim() ?? "");
            meioPagamentoPixQrCode.TxId = pixQrCode.TxId;
            meioPagamentoPixQrCode.BeneficiarioDePagamento = previsao.BeneficiarioDePagamento;
            meioPagamentoPixQrCode.Contrato = contrato;
            return meioPagamentoPixQrCode;
        }

        /// <summary>
        /// Builds a transfer medium; ObterMeioPagamento reaches it for codes 2 and 8.
        /// </summary>
        private MeioDePagamentoTransferencia CriarMeioPagamentoTransferencia(Parcela previsao, ContratoBancarioDePagamento contrato, ContaBancariaDoParceiro contaBancariaFornecedor, string finalidade)
        {
            var meioPagamentoTransferencia = new MeioDePagamentoTransferencia(_validadorDeTransferencia);

            PreencherPropriedadesComuns(meioPagamentoTransferencia, previsao, contrato, contaBancariaFornecedor);

            // The numeric code is cast directly to TiposDeMeioPagamento, so the medium type
            // follows the installment's MeioDePagamento value.
            meioPagamentoTransferencia.AtualizarMeioDePagamento((TiposDeMeioPagamento) previsao.MeioDePagamento);

            meioPagamentoTransferencia.CodigoDaContaDoFornecedor = contaBancariaFornecedor?.Codigo ?? 0;
            meioPagamentoTransferencia.NumeroDaAgencia = contaBancariaFornecedor?.NumeroDaAgencia ?? string.Empty;
            meioPagamentoTransferencia.NumeroDaConta = contaBancariaFornecedor?.NumeroDaConta ?? string.Empty;
            meioPagamentoTransferencia.ChavePix = contaBancariaFornecedor?.ChavePix ?? string.Empty;
            meioPagamentoTransferencia.TipoChavePix = contaBancariaFornecedor?.TipoChavePix ?? default;
            meioPagamentoTransferencia.TipoContaFornecedor = contaBancariaFornecedor?.TipoConta ?? default;
            // The transfer type is chosen from MeioPagamentoEnum and from whether the supplier's
            // bank matches the contract's bank.
            meioPagamentoTransferencia.TipoDeTransferencia = ObterTipoTransferencia(previsao.MeioPagamentoEnum, contaBancariaFornecedor, contrato);
            meioPagamentoTransferencia.Contrato = contrato;
            meioPagamentoTransferencia.FinalidadeDoDocOuTed = finalidade;
            return meioPagamentoTransferencia;
        }

        private TiposDeTransferenciaEnum ObterTipoTransferencia(TiposDeMeioPagamento tipoMeioPagamento, ContaBancariaDoParceiro contaBancariaFornecedor, ContratoBancarioDePagamento contrato)
        {
            // With no supplier account the left side is null, so the match is false unless the
            // contract's bank code is also null.
            var ehMesmoBanco = contaBancariaFornecedor?.CodigoDoBanco == contrato.CodigoDoBanco;

            // Pix transfers pick own-bank or other-bank Pix. Every other medium becomes
            // CreditoEmConta for the same bank or TED_CIP for a different bank. For example, a
            // non-Pix transfer to an account at a different bank gives TED_CIP.
            if (tipoMeioPagamento == TiposDeMeioPagamento.PixTransferencia)
                return ehMesmoBanco ? TiposDeTransferenciaEnum.PIXTransferenciaProprioBanco : TiposDeTransferenciaEnum.PIXTransferenciaOutroBanco;

            return ehMesmoBanco ? TiposDeTransferenciaEnum.CreditoEmConta : TiposDeTransferenciaEnum.TED_CIP;
        }

        /// <summary>
        /// Builds a bank-slip medium from the digitable line and validates it before returning.
        /// </summary>
        private MeioDePagamentoBoleto CriarMeioPagamentoBoleto(Parcela previsao, ContratoBancarioDePagamento contrato, ContaBancariaDoParceiro contaBancariaFornecedor)
        {
            var meioPagamentoBoleto = new MeioDePagamentoBoleto(_validatorDeMeiodePagamento);

            PreencherPropriedadesComuns(meioPagamentoBoleto, previsao, contrato, contaBancariaFornecedor);

            var linhaDigitavelDoBoleto = new LinhaDigitavelDoBoleto();
            linhaDigitavelDoBoleto.LinhaDigitavel = previsao.LinhaDigitavel;

            meioPagamentoBoleto.LinhaDigitavel = linhaDigitavelDoBoleto.LinhaDigitavel;
            // A stored barcode takes precedence over the one derived from the digitable line.
            meioPagamentoBoleto.CodigoBarras = !string.IsNullOrEmpty(previsao.CodigoDeBarras) ? previsao.CodigoDeBarras : linhaDigitavelDoBoleto.CodigoDeBarras;
            // This replaces the Vencimento set by PreencherPropriedadesComuns. A plain Boleto uses
            // the due date encoded in the digitable line, and a collection slip keeps the payment
            // date.
            meioPagamentoBoleto.Vencimento = ObterDataVencimentoBoleto(previsao, linhaDigitavelDoBoleto);
            // The slip value comes from the digitable line, while TotalDoPagamento keeps the
            // installment total set by the shared fields.
            meioPagamentoBoleto.ValorDoBoleto = linhaDigitavelDoBoleto.ValorDoBoleto;
            meioPagamentoBoleto.TiposDeMeioDePagamentoBoleto = ObterTipoMeioPagamentoBoleto(previsao);
            meioPagamentoBoleto.TipoDePagamento = previsao.MeioPagamentoEnum;

            // FluentValidation's ValidateAndThrow raises a ValidationException on failure, so an
            // invalid slip aborts CriarBoleto before the Boleto is returned.
            meioPagamentoBoleto.ValidateAndThrow();
            return meioPagamentoBoleto;
        }

        private DateTime ObterDataVencimentoBoleto(Parcela previsao, LinhaDigitavelDoBoleto linhaDigitavelDoBoleto)
        {
            return previsao.MeioPagamentoEnum == TiposDeMeioPagamento.Boleto ? linhaDigitavelDoBoleto.DataDeVencimento : previsao.DataPagamento;
        }

        /// <summary>
        /// Any medium other than a plain Boleto is classified as BoletoDeArrecadacao. Callers only
        /// reach this for codes 1 and 3.
        /// </summary>
        private TiposDeMeioDePagamentoBoleto ObterTipoMeioPagamentoBoleto(Parcela previsao)
        {
            return previsao.MeioPagamentoEnum == TiposDeMeioPagamento.Boleto ? TiposDeMeioDePagamentoBoleto.BoletoBancario : TiposDeMeioDePagamentoBoleto.BoletoDeArrecadacao;
        }

        /// <summary>
        /// Sets the fields every medium shares. Callers must run it before their own assignments,
        /// because some of them, such as Vencimento for slips, are overwritten afterwards.
        /// </summary>
        private void PreencherPropriedadesComuns(IMeioDePagamento meioPagamento, Parcela previsao, ContratoBancarioDePagamento contrato, ContaBancariaDoParceiro contaBancariaFornecedor)
        {
            meioPagamento.Vencimento = previsao.DataPagamento;
            meioPagamento.DataDePagamento = previsao.DataPagamento;
            meioPagamento.TotalDoPagamento = previsao.TotalDoPagamento;
            meioPagamento.RestrigirProjeto = contrato.RestringirProjeto;
            meioPagamento.Projeto = contrato.Projeto;
            // The bank payment type is always supplier, set both as the raw value 1 and as the
            // enum.
            meioPagamento.TipoDePagamentoBanco = 1;
            meioPagamento.TipoDePagamentoBancoEnum = MeldeVel.Dominio.Pagamentos.TipoDePagamentoBanco.TipoDePagamentoBancoEnum.Fornecedor;
            meioPagamento.CodigoDoBanco = ObterCodigoBanco(previsao, contaBancariaFornecedor);
            meioPagamento.CodigoDoContrato = contrato.Codigo;
            meioPagamento.CodigoDaReceita = previsao.CodigoDaReceita;
            meioPagamento.FormaDePagamentoBanco = ObterFormaDePagamentoBanco(previsao, contaBancariaFornecedor, contrato);
        }

        /// <summary>
        /// Settles the risk-sacado accounting entries of a paid document. It builds one
        /// accounts-payable record and one payment posting per installment whose entry is found, in
        /// the order of the installment list.
        /// </summary>
        public void BaixarLancamentoContabilDeRiscoSacado(ContratoBancarioDePagamento contrato, Boleto boleto, DateTime dataProcessamento, StatusDasTransacaosDeBaixa statusOrigem, StatusDasTransacaosDeBaixa statusDestino, RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento, string codigoRetorno = null)
        {
            // All installments linked to the document key. The first one also supplies the
            // fallback form item and due date for the whole run.
            var listaPagamentoParcela = _todosOsPagamentoParcela.ObterPor(boleto.BoeKey);
            var pagamentoParcela = listaPagamentoParcela.FirstOrDefault();

            // Accounting entries are fetched in one call by the installments'
            // LancamentoRiscoSacadoId values and matched back inside the loop.
            var listaDeIdLancamento = listaPagamentoParcela.Select(x => x.LancamentoRiscoSacadoId).ToList();
            var listaLancamentoContabil = _todosOsLancamentosContabil.ObterPor(listaDeIdLancamento);

            var pagamento = ObterPagamento(boleto);
            // The installment's form item is used when it is positive; otherwise the payment's
            // form item is used.
            var formulario = pagamentoParcela.ItemDeFormulario > 0 ? pagamentoParcela.ItemDeFormulario : pagamento.ItemDeFormulario;

            // DateTime.MinValue means no processing date was given, so the first installment's due
            // date is used for every date in the records.
            var dataVencimento = dataProcessamento != DateTime.MinValue ? dataProcessamento : pagamentoParcela.DataVencimento;

            // The counterparty of every payable is the contract's risk partner, not the document's
            // supplier; the first match is used.
            var parceiro = _servicoDeParceiro.ObterPorCodigos(new List<string>() { contrato.ParceiroRiscoSacadoCodigo }).FirstOrDefault();
            var listaLancamentoPagamento = new List<LancamentoPagamento>();

            var todasAsContaBancaria = _todasAsContasBancariasDaEmpresa.ObterTodasPor(new List<string>() { contrato.CodigoDoBanco });
            // Account and agency numbers are compared after trimming, dropping leading zeros and
            // cutting at the first '-'. For example, "000123-4" and "123" both compare as "123".
            // Country and bank codes are only trimmed.
            var contaBancariaDaEmpresa =
                todasAsContaBancaria?.FirstOrDefault(conta =>
                conta.CodigoDoPais.Trim() == contrato.PaisDoBanco?.Trim() &&
                conta.CodigoDoBanco.Trim() == contrato.CodigoDoBanco?.Trim() &&
                conta.NumeroDaConta?.Trim().TrimStart('0').Split('-')[0] == contrato.ContaCorrente?.Trim().TrimStart('0').Split('-')[0] &&
                conta.NumeroDaAgencia?.Trim().TrimStart('0').Split('-')[0] == contrato.Agencia?.Trim().TrimStart('0').Split('-')[0]
            );

            // The period check runs before any record is written, using the single resolved date.
            _servicoDeAutorizacaoDePeriodoContabil.ValidarLancamentoNasDatas(restricaoDeLancamento, new[] { dataVencimento });

            foreach (var parcela in listaPagamentoParcela)
            {
                // An installment whose entry was not found is skipped, so it produces neither a
                // payable nor a posting.
                var lancamentoContabil = listaLancamentoContabil.FirstOrDefault(l => l.TransacaoId == parcela.LancamentoRiscoSacadoId);

                if (lancamentoContabil == null)
                    continue;

                // Due, launch, document and transfer dates all use the resolved date. The transfer
                // pays the installment's TotalDoPagamento in the entry's currency and rate,
                // credited to the company account's ledger account.
                var novaContaPagar = new ContaPagar
                {
                    TipoDeObjeto = ContaPagarTipoEnum.ContaPagarFornecedor,
                    CodigoDoParceiro = parceiro.Codigo,
                    NomeDoParceiro = parceiro.RazaoSocial,
                    CodigoDaFilial = parcela.FilialId,
                    DataDeVencimento = dataVencimento,
                    DataDeLancamento = dataVencimento,
                    DataDoDocumento = dataVencimento,
                    ObervacoesDoDiario = ObterHistoricoPorPagamentoParcela(parcela, contrato),
                    ItemDeFormulario = formulario,
                    Transferencia = new ContaPagarTransferencia
                    {
                        ContaContabil = contaBancariaDaEmpresa.ContaContabil,
                        DataTransferencia = dataVencimento,
                        Referencia = lancamentoContabil.Referencia,
                        ValorTotal = parcela.TotalDoPagamento,
                        Moeda = lancamentoContabil.MoedaCodigo,
                        TaxaMoeda = lancamentoContabil.TaxaMoeda,
                    }
                };

                var novaParcelaContaPagar = new ContaPagarParcela();
                novaParcelaContaPagar.DocumentoId = lancamentoContabil.TransacaoId;
                novaParcelaContaPagar.TipoDocumentoId = lancamentoContabil.TipoDocumento;
                // Only when ConsiderarValorMoedaDocumento is 3 is the paid value converted. For
                // example, a foreign total of 100 at a current rate of 5.2 gives 520. Otherwise
                // the foreign total is used unchanged, and the document total is always the
                // foreign total.
                novaParcelaContaPagar.ValorTotalPagamento = _parametrosPagamento.ConsiderarValorMoedaDocumento == 3
                    ? parcela.TotalMoedaEstrangeira * parcela.TaxaMoedaCorrente
                    : parcela.TotalMoedaEstrangeira;
                novaParcelaContaPagar.ValorDoDesconto = 0;
                novaParcelaContaPagar.ValorTotalDocumento = parcela.TotalMoedaEstrangeira;
                novaParcelaContaPagar.Dimensao1 = parcela.Dimensao1;
                novaParcelaContaPagar.Dimensao2 = parcela.Dimensao2;
                novaParcelaContaPagar.Dimensao3 = parcela.Dimensao3;
                novaParcelaContaPagar.Dimensao4 = parcela.Dimensao4;
                novaParcelaContaPagar.Dimensao5 = parcela.Dimensao5;
                                
                novaParcelaContaPagar.ParcelaId = parcela.ParcelaId;
                // Amounts are stored in the user fields as double through To<double>, and the
                // interest type as a string.
                novaParcelaContaPagar.CamposDeUsuario.Add("U_TotalAPagar", parcela.TotalAPagar.To<double>());
                novaParcelaContaPagar.CamposDeUsuario.Add("U_ValorDoDesconto", parcela.ValorDescontoMoedaEstrangeira.To<double>());
                novaParcelaContaPagar.CamposDeUsuario.Add("U_PorcentMulta", parcela.PorcentagemMulta.To<double>());
                novaParcelaContaPagar.CamposDeUsuario.Add("U_ValorMulta", parcela.ValorMulta.To<double>());
                novaParcelaContaPagar.CamposDeUsuario.Add("U_PrcJurosMora", parcela.PorcentagemJurosMora.To<double>());
                novaParcelaContaPagar.CamposDeUsuario.Add("U_TipoDeJurosId", parcela.TipoJuros.To<string>());
                novaParcelaContaPagar.CamposDeUsuario.Add("U_ValorDoJurosMora", parcela.ValorTotalJurosMora.To<double>());
                novaParcelaContaPagar.CamposDeUsuario.Add("U_TotalDoPagamento", parcela.TotalMoedaEstrangeira.To<double>());
                novaParcelaContaPagar.CamposDeUsuario.Add("U_ImpostoRetidoPag", parcela.ValorDoImpostoRetido.To<double>());

                // The access key field is added only when the installment has one.
                if (!string.IsNullOrEmpty(parcela.ChaveDeAcesso))
                    novaParcelaContaPagar.CamposDeUsuario.Add("U_ChaveAcesso", parcela.ChaveDeAcesso);
                
                novaContaPagar.Parcelas.Add(novaParcelaContaPagar);
                // Each installment is included as its own payable, so a document with three
                // matched installments creates three payables.
                _todosOsContaPagarDoSap.Incluir(novaContaPagar);

                // The posting reads the payable's NumeroInterno after Incluir, and the return code
                // is converted through To<int>.
                listaLancamentoPagamento.Add(new LancamentoPagamento
                {
                    CodigoParcela = lancamentoContabil.TransacaoId,
                    TipoLancamento = TipoLancamentoPagamentoEnum.RiscoSacado.GetDescription(),
                    NumeroPagamento = boleto.BoeKey,
                    NumeroParceiro = parceiro.Codigo,
                    NomeParceiro = parceiro.RazaoSocial,
                    CodigoDaFilial = parcela.FilialId,
                    Observacao = ObterHistoricoPorPagamentoParcela(parcela, contrato),
                    CodigoRetorno = codigoRetorno.To<int>(),
                    CodigoContasPagar = novaContaPagar.NumeroInterno
                });
            }

            // Postings are saved one at a time, only after every payable in the loop has been
            // included.
            listaLancamentoPagamento.ForEach(lancamento =>
            {
                _todosOsLancamentoPagamento.IncluirListaDeLancamento(lancamento);
            });
        }

        /// <summary>
        /// Service runs are labelled "SERVICO - " plus the machine name; interactive runs use the
        /// connected user's name.
        /// </summary>
        private string ObterUsuarioDoProcesso()
        {
            return ChamadoPeloServico ? "SERVICO - " + _informacoesAmbiente.NomeMaquina : _usuarioConectado.UserName;
        }
    }
}
