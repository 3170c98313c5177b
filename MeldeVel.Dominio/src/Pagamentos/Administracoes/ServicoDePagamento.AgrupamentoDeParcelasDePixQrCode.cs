/*
 * Builds one PIX QR-code payment forecast (a Boleto) from a group of installments and appends it
 * to a list the caller supplies. Along the way it picks the paying contract, the due date and the
 * amount, and records whether the forecast is valid. Smaller members guard payment status changes
 * and format the taxpayer's registration number. Others convert "TPC" selections into client
 * transfers, stamp occurrences with their transfer id before saving them, and prepare boletos or
 * transfers for online processing. They all use the repositories and services held in fields of
 * the partial class.
 */
using FluentValidation;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Administracoes.PixQrCodes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Comum.VencimentosEmDiaUtils;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public partial class ServicoDePagamento : IServicoDePagamento
    {
        /// <summary>
        /// Supplier, branch, QR code and note data come from the first installment only, so the
        /// group is expected to share them. Nothing is returned: the forecast is added to
        /// listaDePrevisaoDePagamento. A validation failure marks the forecast invalid and writes
        /// its log instead of throwing. contratoBancario may be replaced locally by the branch
        /// default.
        /// </summary>
        private void ObterPrevisaoDePagamentoPixQrCodeAgrupamentoDeParcela(
            List<Parcela> parcelas,
            ParametroParaPixQrCodeEmLote parametroParaPixQrCodeEmLote,
            ContratoBancarioDePagamento contratoBancario,
            ICollection<Boleto> listaDePrevisaoDePagamento,
            ParceiroContato contatoBeneficiario = null,
            List<ContratoBancarioDePagamento> contratosPadroesDasFiliais = null)
        {
            var filiais = this._todasAsFiliais.ObterTodas();
            var primeiraParcela = parcelas.FirstOrDefault();
            var codigoDoFornecedor = primeiraParcela?.CodigoFornecedor;
            var fornecedor = this._todosOsParceiros.ObterPor(codigoDoFornecedor);
            // When multiple branches are disabled, the first registered branch is the contributor
            // whatever the installment says.
            var filialContribuinte = this._detalheDaEmpresa.MultiplasFiliaisAtivada
                ? filiais.FirstOrDefault(f => f.Codigo == primeiraParcela?.CodigoDaFilial)
                : filiais.FirstOrDefault();
            // Used as the amount only when the QR code carries no value of its own and parses as
            // valid.
            var valorTotal = parcelas.Sum(p => p.TotalDoPagamento);
            // The branch default is looked up by the first installment's branch code.
            if (parametroParaPixQrCodeEmLote.PagarNoContratoPadraoDaFilial)
            {
                var contratoPadrao = contratosPadroesDasFiliais?.FirstOrDefault(x => x.CodigoDaFilial == primeiraParcela?.CodigoDaFilial);
                if (contratoPadrao == null)
                {
                    // A blank contract stands in when no default matches, so the reads of
                    // contratoBancario below don't fail on null.
                    contratoPadrao = new ContratoBancarioDePagamento();
                }
                contratoBancario = contratoPadrao;
            }
            PixQrCode pix;
            // Both paths call PreencherPix, so the code below always has a parsed PixQrCode. A
            // missing code is parsed from an empty string, and its validity is checked after the
            // validators run.
            if (!string.IsNullOrEmpty(primeiraParcela?.QrCodePix))
            {
                pix = new PixQrCode(primeiraParcela.QrCodePix);
                pix.PreencherPix();
            }
            else
            {
                pix = new PixQrCode(string.Empty);
                pix.PreencherPix();
            }
            // The reference is the installment with the latest due date. Its payment date is used,
            // or today when that date is unset or DateTime.MinValue.
            var parcelaReferencia = parcelas.OrderByDescending(x => x.DataVencimento).FirstOrDefault();
            var dataReferencia = parcelaReferencia?.DataPagamento == null || parcelaReferencia.DataPagamento == DateTime.MinValue
                ? DateTime.Today
                : parcelaReferencia.DataPagamento;
            // A due date encoded in the QR code wins over the installment's date, before the shift
            // to a business day.
            dataReferencia = pix.TemVencimento ? pix.DataDeVencimento : dataReferencia;
            var proximoVencimentoDiaUtil = this._servicoVencimentoDiaUtil.ObterProximoVencimentoDiaUtil(dataReferencia);
            // Example for BoeSum: with installments of 100 and 50 and a valid QR code without an
            // amount, BoeSum is 150. If the QR code has its own amount, or is invalid, pix.Valor
            // is used instead. LinkUrlPix falls back to the receiver's PIX key when the code has
            // no URL.
            var previsaoDePagamento = new Boleto()
            {
                CodigoBanco = pix.CodigoDoBanco ?? "",
                BPBankCod = contratoBancario.CodigoDoBanco,
                CardCode = fornecedor.Codigo,
                CardName = fornecedor.RazaoSocial,
                CodigoDoContrato = contratoBancario.Codigo,
                SituacaoDoBoleto = Convert.ToInt32(BoletoSituacao.Gerado),
                TipoMeioPagamentoEnum = TiposDeMeioPagamento.PixQrCode,
                TipoMeioPagamento = 9,
                TipoTransfEnum = TiposDeTransferenciaEnum.Nenhum,
                TipoBoleto = TiposDeMeioDePagamentoBoleto.NaoDefinido.To<int>().ToString(),
                DueDate = proximoVencimentoDiaUtil,
                QrCodePix = pix.QrCode ?? "",
                LinkUrlPix = pix.LinkUrlPix?.Trim() ?? pix.RecebedorChavePix?.Trim() ?? "",
                TxIdPix = pix.TxId,
                PmntDate = parametroParaPixQrCodeEmLote.SugerirVencimentoComoDataDePagamento ? proximoVencimentoDiaUtil : parametroParaPixQrCodeEmLote.DataDoPagamento,
                BeneficiarioDePagamento = contatoBeneficiario?.Codigo ?? 0,
                CnpjContribuinte = ObterCnpjDoContribuinte(filialContribuinte),
                BoeSum = pix.PixTemValor || !pix.EhValido ? pix.Valor : valorTotal,
                Contrato = contratoBancario,
                ItemDeFormulario = parametroParaPixQrCodeEmLote.ItemDeFormulario,
            };
            // The batch's form item is overridden by the first installment whose item is positive.
            var primeiraParcelaComValor = parcelas.FirstOrDefault(x => x.ItemDeFormulario > 0m);
            if (primeiraParcelaComValor != null)
            {
                previsaoDePagamento.ItemDeFormulario = primeiraParcelaComValor.ItemDeFormulario;
            }
            var ocorrencia = ObtemOcorrenciaPagamento(EnumOrigemOcorrenciaDoPagamento.GeracaoPagamento, "Inclusão de Pagamento no SAP");
            previsaoDePagamento.ListaDeOcorrenciasDoPagamento.Add(ocorrencia);
            // The bank encoded in the QR code is compared with the contract that pays, the branch
            // default when the batch says so. An empty bank code counts as the same institution.
            previsaoDePagamento.FormaDePagamentoBanco = (int)(!string.IsNullOrEmpty(pix.CodigoDoBanco) && pix.CodigoDoBanco != contratoBancario.CodigoDoBanco ? TiposDeFormaDePagamentoBancoEnum.PixQrCodeOutroBanco : TiposDeFormaDePagamentoBancoEnum.PixQrCodeProprioBanco);
            // Note data is copied only when the contract generates segment F. The first
            // installment with a note number must also not be a manual accounting entry.
            var parcelaNfs = parcelas.FirstOrDefault(x => x.NumeroNota > 0m);
            if (parcelaNfs != null && contratoBancario.GerarSegmentoF && parcelaNfs.TipoDeDocumento != TiposDeDocumentosDaParcelaEnum.LancamentoContabilManualDePagamento)
            {
                previsaoDePagamento.DataReferenciaNota = parcelaNfs.DataDocumento;
                previsaoDePagamento.NumeroParcelaNotificacao = parcelaNfs.NumeroDaParcela.ToString();
                previsaoDePagamento.SerieStr = parcelaNfs.SerieStr;
            }
            // Installments must be attached first, because the note number and the discount sum
            // below read previsaoDePagamento.Parcelas.
            previsaoDePagamento.IncluirParcela(parcelas.ToArray());
            previsaoDePagamento.CreateDate = this._dataDoServidor.DataAgora();
            previsaoDePagamento.DueDate = proximoVencimentoDiaUtil;
            previsaoDePagamento.NumeroDaNota = ObterNumeroDaNota(previsaoDePagamento.Parcelas);
            // The validation object copies the forecast's final values, so it is built only after
            // the forecast is complete. When the due date is suggested as the payment date,
            // PmntDate already holds the business-day due date.
            var meioDePagamentoPix = new MeioDePagamentoPixQrCode(new ValidadorDeMeioDePagamentoPixQrCode(this._detalhesDaEmpresa, this._todosOsDetalhesDoFeriado, this._todosOsPagamento, this._todosContratos))
            {
                CodigoDoBanco = previsaoDePagamento.CodigoBanco,
                CodigoDoContrato = previsaoDePagamento.CodigoDoContrato,
                FormaDePagamentoBanco = (TiposDeFormaDePagamentoBancoEnum)previsaoDePagamento.FormaDePagamentoBanco,
                DataDePagamento = parametroParaPixQrCodeEmLote.SugerirVencimentoComoDataDePagamento ? previsaoDePagamento.PmntDate : parametroParaPixQrCodeEmLote.DataDoPagamento,
                TotalDoPagamento = previsaoDePagamento.BoeSum,
                TipoDePagamentoBanco = previsaoDePagamento.TipoDePagamentoBanco,
                RestrigirProjeto = parametroParaPixQrCodeEmLote.RestringirProjeto,
                Projeto = parametroParaPixQrCodeEmLote.Projeto,
                ItemDeFormulario = previsaoDePagamento.ItemDeFormulario,
                QrCodePix = pix.QrCode ?? "",
                LinkUrlPix = pix.LinkUrlPix?.Trim() ?? pix.RecebedorChavePix?.Trim() ?? "",
                TxId = pix.TxId,
                Vencimento = previsaoDePagamento.DueDate,
                TipoDePagamento = previsaoDePagamento.TipoMeioPagamentoEnum,
                BeneficiarioDePagamento = contatoBeneficiario?.Codigo ?? 0,
                CnpjContribuinte = previsaoDePagamento.CnpjContribuinte,
                Contrato = contratoBancario,
            };
            // The forecast starts out valid, and each check below can clear this flag and
            // overwrite the log.
            previsaoDePagamento.BoletoEhValido = true;
            previsaoDePagamento.LogValidacao = "";
            if (_parametrosPagamento != null && _parametrosPagamento.SugerirObservacaoDoumentoNaPrevisao)
            {
                // Distinct non-empty notes are joined in first-seen order. Example: "A", "B", "A"
                // becomes "A, B".
                var textoObservacao = string.Join(", ", parcelas
                    .Where(x => !string.IsNullOrEmpty(x.Observacao))
                    .GroupBy(x => x.Observacao)
                    .Select(x => x.Key));
                meioDePagamentoPix.Observacao = textoObservacao;
                previsaoDePagamento.Observacao = textoObservacao;
            }
            if (this._parametrosPagamento != null && this._parametrosPagamento.SugerirDescontoPorInstrucao)
            {
                // The flag is true when the attached installments' discounts add up to more than
                // zero, and it is set on both objects.
                meioDePagamentoPix.DescontoPorInstrucao = previsaoDePagamento.DescontoPorInstrucao = previsaoDePagamento.Parcelas.Sum(c => c.ValorDoDesconto) > 0M;
            }
            // Any exception from either validator is caught. The message loses the "Validation
            // failed: " prefix, and its line breaks become spaces so it fits on one log line.
            try
            {
                ValidarValorDasParcelasDoPixQrCode(parcelas.ToList(), meioDePagamentoPix);
                meioDePagamentoPix.ValidateAndThrow();
            }
            catch (Exception ex)
            {
                previsaoDePagamento.BoletoEhValido = false;
                previsaoDePagamento.LogValidacao = ex.Message.Replace("Validation failed: ", "").Replace("\n", " ").Replace("\r", " ");
            }
            // An invalid QR code replaces any earlier validation message with its own.
            if (!pix.EhValido)
            {
                previsaoDePagamento.LogValidacao = "QrCode do Pix é inválido!";
                previsaoDePagamento.BoletoEhValido = false;
            }
            ValidarEPreencherLogParaContratoPadraoFilial(parametroParaPixQrCodeEmLote.PagarNoContratoPadraoDaFilial, previsaoDePagamento);
            ValidarParcelasRestringidasPorFilialSeNecessario(previsaoDePagamento);
            // The payment method is bound and the forecast is listed even when invalid, so the
            // caller sees the log.
            previsaoDePagamento.VinculeMeioDePagamento(meioDePagamentoPix);
            listaDePrevisaoDePagamento.Add(previsaoDePagamento);
        }

        /// <summary>
        /// Returns "type#number" with the type's integer code. A CPF is stripped of symbols, while
        /// a CNPJ is used as stored. A null branch gives an empty string.
        /// </summary>
        private static string ObterCnpjDoContribuinte(Filial filialContribuinte)
        {
            if (filialContribuinte == null)
                return string.Empty;

            return filialContribuinte.PessoaFisica
                ? string.Format("{0}#{1}", EnumTipoDeInscricaoGenerico.Cpf.To<int>(), filialContribuinte.Cpf.RemovaSimbolos())
                : string.Format("{0}#{1}", EnumTipoDeInscricaoGenerico.Cnpj.To<int>(), filialContribuinte.Cnpj);
        }

        /// <summary>
        /// A paid payment may only move to Liquidado, and a cancelled one only to Cancelado. A
        /// generated one may move to neither of these. Any other status is not checked, and a
        /// refused change throws a plain Exception carrying the payment number.
        /// </summary>
        private void ValidaStatusParaAlteracaoDaSituacaoDoBOoleto(Boleto pagamento, BoletoSituacao situacao)
        {
            switch (pagamento.BoeStatusEnum)
            {
                case BoletoStatus.Pago:
                    {
                        if (situacao != BoletoSituacao.Liquidado)
                            throw new Exception($"Alteração da Situação para [{situacao.ToString()}] Não Permitido para Boleto Nº [{pagamento.BoeNum}] com Status [Pago]!");
                    }
                    break;
                case BoletoStatus.Cancelado:
                    {
                        if (situacao != BoletoSituacao.Cancelado)
                            throw new Exception($"Alteração da Situação para [{situacao.ToString()}] Não Permitido para Boleto Nº [{pagamento.BoeNum}] com Status [Cancelado]!");
                    }
                    break;
                case BoletoStatus.Gerado:
                    {
                        if (situacao == BoletoSituacao.Cancelado || situacao == BoletoSituacao.Liquidado)
                            throw new Exception($"Alteração da Situação para [{situacao.ToString()}] Não Permitido para Boleto Nº [{pagamento.BoeNum}] com Status [Gerado]!");
                    }
                    break;
            }
        }

        public List<TransferenciaParaCliente> ConvertPagamentoSelecaoEmTransferenciaParaClientes(List<PagamentoSelecao> pagamentoSelecoes)
        {
            // Only selections whose transfer number starts with "TPC" are converted. Both the
            // payment and entry dates come from DataCriacao, and the transfer date comes from
            // DataVencimento. Each matching selection must have TransferenciaClienteOrigem set,
            // since several fields are read from it.
            return pagamentoSelecoes.Where(c => !string.IsNullOrEmpty(c.NrTransferencia) && c.NrTransferencia.StartsWith("TPC"))
                .Select(x => new TransferenciaParaCliente()
                {
                    Id = x.TecId,
                    ContratoOrigem = x.ContratoOrigem,
                    DataDoPagamento = x.DataCriacao,
                    DataLancamento = x.DataCriacao,
                    DataTransferencia = x.DataVencimento,
                    ValorDaTransferencia = x.TotalPagamento,
                    ValorPorExtenso = x.TotalPorExtenso,
                    Status = x.Status,
                    Situacao = x.Situacao,
                    CodigoCliente = x.CardCode,
                    NomeCliente = x.CardName,
                    TipoDeTransfrencia = x.TipoDeTransfrencia,
                    Finalidade = x.Finalidade,
                    FormaDePagamentoBanco = x.TransferenciaClienteOrigem.FormaDePagamentoBanco,
                    FavorecidoBanco = x.TransferenciaClienteOrigem.FavorecidoBanco,
                    FavorecidoAgencia = x.TransferenciaClienteOrigem.FavorecidoAgencia,
                    FavorecidoConta = x.TransferenciaClienteOrigem.FavorecidoConta,
                    ProtocoloPagamentoOnline = x.TransferenciaClienteOrigem.ProtocoloPagamentoOnline,
                    DataCriacaoPagamento = x.TransferenciaClienteOrigem.DataCriacaoPagamento,
                    Usuario = x.TransferenciaClienteOrigem.Usuario,
                    TipoChavePix = x.TransferenciaClienteOrigem.TipoChavePix,
                    ChavePix = x.TransferenciaClienteOrigem.ChavePix,
                    TxIdPix = x.TransferenciaClienteOrigem.TxIdPix,
                    TipoConta = x.TransferenciaClienteOrigem.TipoConta,
                    ItemDeFormulario = x.TransferenciaClienteOrigem.ItemDeFormulario
                }).ToList();
        }

        /// <summary>
        /// Each occurrence object is changed in place to point at its transfer's Id. All of them
        /// are then saved in a single Incluir call.
        /// </summary>
        public void IncluirOcorreciaNoPagamento(List<TransferenciaParaCliente> transferenciaParaClientes)
        {
            List<OcorrenciasDoPagamento> ocorrenciasParaIncluir = new List<OcorrenciasDoPagamento>();
            foreach (var transferenciaParaCliente in transferenciaParaClientes)
            {
                transferenciaParaCliente.Ocorrencias.ForEach(o => o.ChaveTransferenciaCliente = transferenciaParaCliente.Id);
                ocorrenciasParaIncluir.AddRange(transferenciaParaCliente.Ocorrencias);
            }
            _todasOcorrenciasDoPagamento.Incluir(ocorrenciasParaIncluir);
        }

        /// <summary>
        /// Returns (integer code, description) pairs for five inscription types, in the fixed order
        /// of the list below.
        /// </summary>
        public List<KeyValuePair<int, string>> ObterTodasAsInscricaoContribuinte()
        {
            var todosTiposDeIdentificacoes = new List<KeyValuePair<int, string>>();
            var TIPOS_INSCRICOES_CONTRIBUINTE = new List<EnumTipoDeInscricaoGenerico>
            {
                EnumTipoDeInscricaoGenerico.NaoInformado,
                EnumTipoDeInscricaoGenerico.Cpf,
                EnumTipoDeInscricaoGenerico.Cnpj,
                // PIS, NIT and PASEP are one number: one entry.
                EnumTipoDeInscricaoGenerico.PisPasep,
                EnumTipoDeInscricaoGenerico.Cei
            };
            TIPOS_INSCRICOES_CONTRIBUINTE.ForEach(tipo =>
            {
                todosTiposDeIdentificacoes.Add(new KeyValuePair<int, string>((int)tipo, tipo.GetDescription()));
            });

            return todosTiposDeIdentificacoes;
        }

        /// <summary>
        /// Boletos need no preparation and are converted directly.
        /// </summary>
        public List<PagamentoSelecao> ObterPagamentosParaProcessamentoOnline(List<Boleto> boletos) => ConvertBoletosEmPagamentoSelecao(boletos);

        public List<PagamentoSelecao> ObterPagamentosParaProcessamentoOnline(List<TransferenciaEntreConta> tranferenciaEntreContas)
        {
            // Account data must be refreshed before conversion, so the selections carry origin and
            // destination details.
            AtualizaTransferenciasComDadosDasContasDeOrigemEDestino(tranferenciaEntreContas);
            return ConvertTransferenciaEntreContasEmPagamentoSelecao(tranferenciaEntreContas);
        }

        public List<PagamentoSelecao> ObterPagamentosParaProcessamentoOnline(List<TransferenciaParaCliente> transferenciaCliente)
        {
            // Client transfer data is refreshed first, so the conversion below works on updated
            // transfers.
            AtualizaDadosTransferenciasParaCliente(transferenciaCliente);
            return ConverterTransferenciaParaClienteEmPagamentoSelecao(transferenciaCliente);
        }
    }
}
