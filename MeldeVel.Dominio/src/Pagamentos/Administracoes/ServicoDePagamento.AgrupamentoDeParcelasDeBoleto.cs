/*
 * Turns a group of payment installments into one grouped boleto payment forecast, and provides
 * helpers that mark a forecast invalid with a log message. The private builder takes supplier,
 * branch and barcode from the first installment and combines values across the whole group. It
 * fills a Boleto, adjusts its bank payment form, then mirrors it into a MeioDePagamentoBoleto that
 * is validated. Failures from that validation are caught and written into BoletoEhValido and
 * LogValidacao. The forecast is then appended to the caller's collection whether or not it passed.
 */
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Parceiros;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public partial class ServicoDePagamento : IServicoDePagamento
    {
        /// <summary>
        /// The first installment supplies supplier, branch, barcode and typed line. The whole list
        /// supplies the summed total and the latest due date. For optional fields, the first
        /// installment that has a value wins. The result goes into listaDePrevisaoDePagamento
        /// instead of being returned.
        /// </summary>
        private void ObterPrevisaoDePagamentoBoletoAgrupamentoDeParcela(List<Parcela> parcelas, ParametroParaBoletoEmLote parametroParaBoletoEmLote, ContratoBancarioDePagamento contratoBancario, ICollection<Boleto> listaDePrevisaoDePagamento,
            ParceiroContato contatoBeneficiario = null, ConfiguracaoDeBanco configuracaoDeBanco = null, List<ContratoBancarioDePagamento> contratosPadroesDasFiliais = null)
        {
            var todasAsFiliais = _todasAsFiliais.ObterTodas();
            Parcela primeiraParcela = parcelas.FirstOrDefault();
            var codigoFornecedor = primeiraParcela?.CodigoFornecedor;
            var parceiro = _todosOsParceiros.ObterPor(codigoFornecedor);
            // With multiple branches disabled, the first registered branch is used. Otherwise the
            // branch matching the first installment's branch code is used, and it can be null when
            // none matches. It is only used to derive the taxpayer CNPJ.
            var filial = !_detalheDaEmpresa.MultiplasFiliaisAtivada ? todasAsFiliais.FirstOrDefault() : todasAsFiliais.FirstOrDefault(f => f.Codigo == primeiraParcela?.CodigoDaFilial);

            if (parametroParaBoletoEmLote.PagarNoContratoPadraoDaFilial)
            {
                // In branch-default mode the caller's contract is replaced. If the branch has no
                // default, a newly constructed contract is used instead.
                // ValidarEPreencherLogParaContratoPadraoFilial later flags that case through its
                // zero contract code.
                contratoBancario = contratosPadroesDasFiliais?.FirstOrDefault(x => x.CodigoDaFilial == primeiraParcela?.CodigoDaFilial) ?? new ContratoBancarioDePagamento();
            }

            // This sum becomes BoeSum only when the typed line carries no value of its own.
            decimal valorTotal = parcelas.Sum(p => p.TotalDoPagamento);

            LinhaDigitavelDoBoleto linhaDigitavelDoBoleto;
            // A barcode takes precedence, and the typed line is generated from it. Without one,
            // the installment's typed line is used as given.
            if (!string.IsNullOrEmpty(primeiraParcela?.CodigoDeBarras))
            {
                linhaDigitavelDoBoleto = new LinhaDigitavelDoBoleto
                {
                    CodigoDeBarras = primeiraParcela.CodigoDeBarras
                };
                linhaDigitavelDoBoleto.GeraLinhaDigitavel();
            }
            else
            {
                linhaDigitavelDoBoleto = new LinhaDigitavelDoBoleto
                {
                    LinhaDigitavel = primeiraParcela?.LinhaDigitavel
                };
            }

            // The latest installment due date is used, or today when there are none. For example,
            // installments due on the 10th and the 25th give the 25th. A due date encoded in the
            // boleto line overrides this.
            var ultimoVencimento = parcelas.OrderByDescending(x => x.DataVencimento).FirstOrDefault();
            var vencimento = ultimoVencimento?.DataVencimento ?? DateTime.Today;
            if (linhaDigitavelDoBoleto.BoletoTemVencimento)
                vencimento = linhaDigitavelDoBoleto.DataDeVencimento;

            //meio pgto
            TiposDeMeioPagamento meioPagamento = (linhaDigitavelDoBoleto.TipoDeBoleto == TiposDeMeioDePagamentoBoleto.BoletoBancario)
                ? TiposDeMeioPagamento.Boleto : (linhaDigitavelDoBoleto.TipoDeBoleto == TiposDeMeioDePagamentoBoleto.BoletoDeArrecadacao)
                ? TiposDeMeioPagamento.BoletoDeArrecadacao : TiposDeMeioPagamento.Transferencia;

            // Collection slips can report a minimum date as their encoded due date. In that case
            // the installment-based date is restored.
            if (meioPagamento == TiposDeMeioPagamento.BoletoDeArrecadacao)
            {
                if (vencimento == DateTime.MinValue)
                {
                    vencimento = ultimoVencimento?.DataVencimento ?? DateTime.Today;
                }
            }

            // The due date is moved to the next business day. The same adjusted value becomes
            // DueDate and, when the suggestion flag is set, the payment date.
            var dataDoVencimento = _servicoVencimentoDiaUtil.ObterProximoVencimentoDiaUtil(vencimento);
            Boleto previsao = new Boleto
            {
                CodigoBanco = linhaDigitavelDoBoleto.CodigoDoBanco ?? "",
                BPBankCod = contratoBancario?.CodigoDoBanco,
                CardCode = parceiro.Codigo,
                CardName = parceiro.RazaoSocial,
                CodigoDoContrato = contratoBancario?.Codigo ?? 0,
                TipoBoleto = ((int)linhaDigitavelDoBoleto.TipoDeBoleto).ToString(),
                SituacaoDoBoleto = Convert.ToInt32(BoletoSituacao.Gerado),
                TipoMeioPagamentoEnum = meioPagamento,
                TipoMeioPagamento = (int)meioPagamento,
                SegmentoDoBoleto = (int)linhaDigitavelDoBoleto.SegmentoDoBoleto,
                TipoTransfEnum = Administracoes.Transferencia.TiposDeTransferenciaEnum.Nenhum,
                DueDate = dataDoVencimento,
                CodigoBarras = linhaDigitavelDoBoleto.CodigoDeBarras,
                LinhaDigitavel = linhaDigitavelDoBoleto.LinhaDigitavel,
                PmntDate = parametroParaBoletoEmLote.SugerirVencimentoComoDataDePagamento ? dataDoVencimento : parametroParaBoletoEmLote.DataDoPagamento,
                BeneficiarioDePagamento = contatoBeneficiario?.Codigo ?? 0,
                CnpjContribuinte = ObterCnpjDoContribuinte(filial),
                Contrato = contratoBancario,
                ConfiguracaoDeBanco = configuracaoDeBanco,
                ItemDeFormulario = parametroParaBoletoEmLote.ItemDeFormulario

            };

            // A positive form item on any installment overrides the batch parameter's item set in
            // the initializer. The first match wins.
            var parcelaComItemFormaulario = parcelas.FirstOrDefault(x => x.ItemDeFormulario > 0);
            if (parcelaComItemFormaulario != null)
            {
                previsao.ItemDeFormulario = parcelaComItemFormaulario.ItemDeFormulario;
            }

            // The first non-empty revenue code in the group is used, and later ones are ignored.
            var parcelaComCodigoReceita = parcelas.FirstOrDefault(x => !string.IsNullOrEmpty(x.CodigoDaReceita));
            if (parcelaComCodigoReceita != null)
            {
                previsao.CodigoDaReceita = parcelaComCodigoReceita.CodigoDaReceita;
            }

            var parcelaComFGTS = parcelas.FirstOrDefault(x => !string.IsNullOrEmpty(x.IdentificadorFgts));
            if (parcelaComFGTS != null)
            {
                previsao.IdentificadorFgts = parcelaComFGTS.IdentificadorFgts;
            }
            var parcelaComNota = parcelas.FirstOrDefault(x => x.NumeroNota > 0);
            // Invoice reference data for segment F is filled only when the contract asks for that
            // segment. Installments from manual journal entries are excluded.
            if (parcelaComNota != null && contratoBancario.GerarSegmentoF && parcelaComNota.TipoDeDocumento != Parcelas.TiposDeDocumentosDaParcelaEnum.LancamentoContabilManualDePagamento)
            {
                previsao.DataReferenciaNota = parcelaComNota.DataDocumento;
                previsao.NumeroParcelaNotificacao = parcelaComNota.NumeroDaParcela.ToString();
                previsao.SerieStr = parcelaComNota.SerieStr;
            }


            // A value encoded in the line wins over the installment sum. For example, a line worth
            // 150 with installments of 100 and 40 gives BoeSum 150.
            previsao.BoeSum = linhaDigitavelDoBoleto.BoletoTemValor ? linhaDigitavelDoBoleto.ValorDoBoleto : valorTotal;
            var ocorrencia = ObtemOcorrenciaPagamento(EnumOrigemOcorrenciaDoPagamento.GeracaoPagamento, "Inclusão de Pagamento no SAP");
            previsao.ListaDeOcorrenciasDoPagamento.Add(ocorrencia);

            ObterFormaDePagamentoBancoTransferenciaEmLote(previsao);

            // "Own bank" settlement is downgraded to "other banks" when the boleto's issuing bank
            // differs from the contract's bank. For example, boleto bank A with contract bank B
            // becomes payment of other banks' titles.
            if (previsao.FormaDePagamentoBanco == (int)TiposDeFormaDePagamentoBancoEnum.LiquidacaoTitulosDoProprioBanco)
            {
                if (previsao.CodigoBanco != previsao.BPBankCod)
                {
                    previsao.FormaDePagamentoBanco = (int)TiposDeFormaDePagamentoBancoEnum.PagamentoDeTitulosDeOutrosBancos;
                }
            }

            previsao.IncluirParcela(parcelas.ToArray());
            previsao.CreateDate = _dataDoServidor.DataAgora();
            // This reassigns the same business-day date set in the initializer.
            previsao.DueDate = dataDoVencimento;
            previsao.NumeroDaNota = ObterNumeroDaNota(previsao.Parcelas);

            // For government collection slips, the bank payment form comes from the first
            // installment's tax type. If any installment has tax type 90, the form becomes 90 and
            // DueDate reverts to the first installment's due date, without the business-day
            // adjustment.
            if (linhaDigitavelDoBoleto.TipoDeBoleto == Administracoes.Boletos.TiposDeMeioDePagamentoBoleto.BoletoDeArrecadacao
                && linhaDigitavelDoBoleto.SegmentoDoBoleto == TipoSegmentoDeBoletoEnum.OrgaosGovernamentais)
            {
                var tributosID = parcelas.Where(c => c.TipoImposto == 90).Select(c => c.TipoImposto);

                if (primeiraParcela != null) previsao.FormaDePagamentoBanco = primeiraParcela.TipoImposto;

                if (tributosID.Any())
                {
                    previsao.FormaDePagamentoBanco = 90;
                    previsao.DueDate = primeiraParcela.DataVencimento;
                }
            }



            // The payment means copies the finished boleto so the validator checks the final
            // values, including the adjustments above. With the suggestion flag set, PmntDate
            // already equals the adjusted due date.
            var meioDePagamentoBoleto = new MeioDePagamentoBoleto(new ValidadorDeMeioDePagamentoBoleto(_todosOsPagamento, _todosContratos, _servicoVencimentoDiaUtil))
            {
                CodigoDoBanco = previsao.CodigoBanco,
                CodigoDoContrato = previsao.CodigoDoContrato,
                FormaDePagamentoBanco = (TiposDeFormaDePagamentoBancoEnum)previsao.FormaDePagamentoBanco,
                DataDePagamento = parametroParaBoletoEmLote.SugerirVencimentoComoDataDePagamento ? previsao.PmntDate : parametroParaBoletoEmLote.DataDoPagamento,
                SegmentoDoBoleto = (TipoSegmentoDeBoletoEnum)previsao.SegmentoDoBoleto,
                TipoDoBoleto = Convert.ToInt32(previsao.TipoBoleto),
                TotalDoPagamento = previsao.BoeSum,
                ValorDoBoleto = previsao.BoeSum,
                TipoDePagamentoBanco = previsao.TipoDePagamentoBanco,
                RestrigirProjeto = parametroParaBoletoEmLote.RestringirProjeto,
                Projeto = parametroParaBoletoEmLote.Projeto,
                ItemDeFormulario = previsao.ItemDeFormulario,
                CodigoBarras = linhaDigitavelDoBoleto.CodigoDeBarras,
                LinhaDigitavel = linhaDigitavelDoBoleto.LinhaDigitavel,
                BoletoSemValor = !linhaDigitavelDoBoleto.BoletoTemValor,
                Vencimento = previsao.DueDate,
                TipoDePagamento = previsao.TipoMeioPagamentoEnum,
                BeneficiarioDePagamento = contatoBeneficiario?.Codigo ?? 0,
                CnpjContribuinte = previsao.CnpjContribuinte,
                Contrato = contratoBancario,
                CodigoDaReceita = previsao.CodigoDaReceita,
                IdentificadorFgts = previsao.IdentificadorFgts
            };

            // The forecast starts out valid with an empty log. Each later step can only mark it
            // invalid and change the log.
            previsao.BoletoEhValido = true;
            previsao.LogValidacao = "";

            if (_parametrosPagamento?.SugerirObservacaoDoumentoNaPrevisao == true)
            {
                // Distinct non-empty observations are joined by ", ". For example, "A", "B", "A"
                // gives "A, B".
                var observacoes = string.Join(", ", parcelas
                    .Where(x => !string.IsNullOrEmpty(x.Observacao))
                    .GroupBy(x => x.Observacao)
                    .Select(x => x.Key)
                );
                previsao.Observacao = observacoes;
                meioDePagamentoBoleto.Observacao = observacoes;
            }

            // The boleto and the payment means get the same flag, which is true when the
            // installments' discounts add up to more than zero.
            if (_parametrosPagamento?.SugerirDescontoPorInstrucao == true)
                meioDePagamentoBoleto.DescontoPorInstrucao = previsao.DescontoPorInstrucao = previsao.Parcelas.Sum(c => c.ValorDoDesconto) > 0;

            // The installment-value check runs first, so if it throws, ValidateAndThrow is
            // skipped. Either exception is caught here, not propagated.
            try
            {
                ValidarValorDasParcelasDoBoleto(parcelas.ToList(), meioDePagamentoBoleto);

                meioDePagamentoBoleto.ValidateAndThrow();
            }
            catch (Exception e)
            {
                previsao.BoletoEhValido = false;
                // The "Validation failed: " prefix is removed and line breaks are turned into
                // spaces, so the log stays on a single line.
                previsao.LogValidacao = e.Message.Replace("Validation failed: ", "").Replace("\n", " ").Replace("\r", " ");
            }


            // An invalid line overwrites the whole log, discarding any earlier validation
            // messages.
            if (!linhaDigitavelDoBoleto.LinhaEhValida)
            {
                previsao.LogValidacao = "Código de Barras inválido!";
                previsao.BoletoEhValido = false;
            }

            ValidarEPreencherLogParaContratoPadraoFilial(parametroParaBoletoEmLote.PagarNoContratoPadraoDaFilial, previsao);

            ValidarParcelasRestringidasPorFilialSeNecessario(previsao);

            previsao.VinculeMeioDePagamento(meioDePagamentoBoleto);

            // Invalid forecasts are added as well. Validity is carried in BoletoEhValido and
            // LogValidacao.
            listaDePrevisaoDePagamento.Add(previsao);
        }

        /// <summary>
        /// Acts only in branch-default mode when the forecast has contract code zero. The message
        /// is appended after a space, or becomes the whole log if the log is empty.
        /// </summary>
        public void ValidarEPreencherLogParaContratoPadraoFilial(bool pagarNoContratoPadraoDaFilial, Boleto previsao)
        {
            if (previsao.CodigoDoContrato != 0 || !pagarNoContratoPadraoDaFilial) return;

            previsao.LogValidacao = string.IsNullOrEmpty(previsao.LogValidacao) ? "Não existe contrato bancário padrão para a filial " : previsao.LogValidacao + " Não existe contrato bancário padrão para a filial ";
            previsao.BoletoEhValido = false;
        }

        /// <summary>
        /// The two checks are independent, so both messages can be added. Starting from an empty
        /// log with both fields missing gives "Código da Receita não preenchido, Data Referencia
        /// não preenchida".
        /// </summary>
        public void ValidarEPreencherLogParaTributoSemCodigoDeBarras(Boleto previsao)
        {
            if (string.IsNullOrEmpty(previsao.CodigoDaReceita))
            {
                previsao.LogValidacao = string.IsNullOrEmpty(previsao.LogValidacao) ? "Código da Receita não preenchido" : previsao.LogValidacao + ", Código da Receita não preenchido";
                previsao.BoletoEhValido = false;
            }

            // A reference date equal to DateTime.MinValue counts as not filled.
            if (previsao.DataReferencia != DateTime.MinValue) return;

            previsao.LogValidacao = string.IsNullOrEmpty(previsao.LogValidacao) ? "Data Referencia não preenchida" : previsao.LogValidacao + ", Data Referencia não preenchida";
            previsao.BoletoEhValido = false;

        }


    }
}
