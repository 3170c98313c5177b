/*
 * Turns a manual payment and its instalments into export objects. For a payment it adds payable
 * lines. For a receipt it builds a receivable with negated notes and a cash, transfer or cheque
 * section. It also creates the cheque records for a manual payment and builds journal remarks from
 * a string template filled with instalment property values. It loads slips either from the slip
 * repository or by converting payments, depending on a payment parameter. Several figures come in
 * two currencies: totals use the payment's currency, and the applied value uses the document's
 * currency.
 */
using FluentValidation;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.PagamentosManual;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.ContasPagar;
using MeldeVel.Dominio.Sbo.ContasRecebers;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public partial class ServicoDePagamento : IServicoDePagamento
    {
        #region Privates

        /// <summary>
        /// Adds one line to the caller's payable document for a single instalment. The payment
        /// total is worked out first, because the document total is capped against it.
        /// </summary>
        private void PreencherLinhasContasAPagar(PagamentoManual pagamentoManual, ContaPagar sboContaAPagar, Parcela parcela)
        {
            var totalPagamento = ObterTotalPagamento(pagamentoManual, parcela);
            // The document total is the payment total capped at the instalment balance in the
            // payment's currency, so this call must come after ObterTotalPagamento.
            var totalDocumento = ObterTotalDocumento(pagamentoManual, parcela, totalPagamento);
            var valorAplicado = ObterValorAplicado(pagamentoManual, parcela);

            // For manual journal-entry instalments the discount is set to zero here.
            // ObterTotalPagamento has already added that discount into ValorTotalPagamento, so it
            // must not be counted twice.
            var sboContaAPagarParcela = new ContaPagarParcela
            {
                DocumentoId = parcela.NumeroInterno,
                TipoDocumentoId = parcela.CodigoDoTipoDeDocumento,
                ParcelaId = parcela.NumeroDaParcela,
                ValorTotalPagamento = totalPagamento,
                ValorDoDesconto = parcela.TipoDeDocumento != TiposDeDocumentosDaParcelaEnum.LancamentoContabilManualDePagamento ? 
                                  parcela.ValorDescontoMoedaEstrangeira : decimal.Zero,
                ValorTotalDocumento = totalDocumento,
                Dimensao1 = parcela.Dimensao1,
                Dimensao2 = parcela.Dimensao2,
                Dimensao3 = parcela.Dimensao3,
                Dimensao4 = parcela.Dimensao4,
                Dimensao5 = parcela.Dimensao5,
                ValorAplicado = valorAplicado
            };

            // The instalment's penalty, interest, withheld tax and discount figures go out as user
            // fields. Numbers are converted to double with the To extension, and the interest type
            // id is converted to a string.
            sboContaAPagarParcela.CamposDeUsuario.Add("U_TotalAPagar", parcela.TotalAPagar.To<double>());
            sboContaAPagarParcela.CamposDeUsuario.Add("U_ValorDoDesconto", parcela.ValorDescontoMoedaEstrangeira.To<double>());
            sboContaAPagarParcela.CamposDeUsuario.Add("U_PorcentMulta", parcela.PorcentagemMulta.To<double>());
            sboContaAPagarParcela.CamposDeUsuario.Add("U_ValorMulta", parcela.ValorMulta.To<double>());
            sboContaAPagarParcela.CamposDeUsuario.Add("U_PrcJurosMora", parcela.PorcentagemJurosMora.To<double>());
            sboContaAPagarParcela.CamposDeUsuario.Add("U_TipoDeJurosId", parcela.TipoDeJurosId.To<string>());
            sboContaAPagarParcela.CamposDeUsuario.Add("U_ValorDoJurosMora", parcela.ValorTotalJurosMora.To<double>());
            sboContaAPagarParcela.CamposDeUsuario.Add("U_TotalDoPagamento", parcela.TotalMoedaEstrangeira.To<double>());
            sboContaAPagarParcela.CamposDeUsuario.Add("U_ImpostoRetidoPag", parcela.ValorDoImpostoRetido.To<double>());
            // The access-key field is only added when the instalment has a non-empty key, so
            // otherwise the line has no such field at all.
            if(!string.IsNullOrEmpty(parcela.ChaveDeAcesso))
                sboContaAPagarParcela.CamposDeUsuario.Add("U_ChaveAcesso", parcela.ChaveDeAcesso);

            sboContaAPagar.Parcelas.Add(sboContaAPagarParcela);
        }

        /// <summary>
        /// Builds a receivable document whose header (partner, branch, currency, rate, cost
        /// centres) comes from the first instalment only. The amount and the licence check use the
        /// whole list. With an empty list the ?. operators leave partner and currency null and set
        /// branch and rate to 0.
        /// </summary>
        private ContaReceber ObterSboContaAReceber(List<Parcela> parcelas, DateTime dataDePagamento, Parceiro parceiro, string historico,
                                                   PagamentoManual pagamentoManual)
        {
            var parcela = parcelas.FirstOrDefault();
            var valorDoRecebimento = ObterValorDoRecebimento(parcelas);
            // The licence check runs on the companies of every instalment before any receivable
            // object is created.
            _validadorDeLicenca.VerificarLicenciamento(ObterEmpresasParaValidarLicenca(parcelas));

            // The instalment's form item wins only when it holds a positive int. Otherwise the
            // manual payment's item is used; for example 0 or null on the instalment gives the
            // payment's value, while 3 gives 3.
            var item = 
                parcela?.ItemDeFormulario is int value && value > 0
                    ? parcela.ItemDeFormulario
                    : pagamentoManual.ItemDeFormulario;

            // The due, posting and document dates all take the given payment date.
            var sboContaAReceber = new ContaReceber
            {
                TipoObjeto = ContaReceberTipoEnum.Fornecedor,
                ParceiroCodigo = parcela?.CodigoFornecedor,
                ParceiroNome = parcela?.NomeFornecedor,
                FilialCodigo = parcela?.CodigoDaFilial ?? 0,
                DataVencimento = dataDePagamento,
                DataLancamento = dataDePagamento,
                DataDocumento = dataDePagamento,
                ObservacaoDiario = historico,
                ItemDeFormulario = item,
                ValorTotal = valorDoRecebimento,
                Moeda = parcela?.Moeda,
                TaxaMoeda = parcela?.TaxaMoeda ?? 0,
                CentroDeCusto = parcela?.Dimensao1,
                CentroDeCusto2 = parcela?.Dimensao2,
                CentroDeCusto3 = parcela?.Dimensao3,
                CentroDeCusto4 = parcela?.Dimensao4,
                CentroDeCusto5 = parcela?.Dimensao5
            };
            // The currency adjustment runs after the header is built. The means of receipt is
            // filled last and receives the same absolute amount as ValorTotal.
            AjustarMoedaDaContaAReceber(sboContaAReceber, parceiro);
            PreencherMeioDeRecebimento(sboContaAReceber, pagamentoManual, parcelas, valorDoRecebimento);
            return sboContaAReceber;
        }

        /// <summary>
        /// The receipt amount is the absolute value of the net settlement balance, so a net of -150
        /// becomes 150.
        /// </summary>
        private decimal ObterValorDoRecebimento(List<Parcela> parcelas)
        {
            return Math.Abs(ObterSaldoLiquidoDaBaixa(parcelas));
        }

        private void AjustarMoedaDaContaAReceber(ContaReceber sboContaAReceber, Parceiro parceiro)
        {
            // The list holds only 0, so the check below goes on only when
            // ConsiderarValorMoedaDocumento is 0.
            var listaParametrosEscolher = new List<int>() { 0 };
            // The currency is switched to the company's local currency only when the partner's
            // currency differs from it and the parameter is 0. For example, with a local currency
            // and a partner in another currency, parameter 0 switches Moeda to the local one,
            // while parameter 1 keeps the instalment's currency.
            var naoContinua = _detalheDaEmpresa.MoedaCorrente == parceiro.Moeda
                              || !listaParametrosEscolher.Contains(_parametrosPagamento.ConsiderarValorMoedaDocumento);
            if(naoContinua)
                return;

            sboContaAReceber.Moeda = _detalheDaEmpresa.MoedaCorrente;
        }

        /// <summary>
        /// Takes the foreign-currency balance when it is non-zero and the local balance otherwise.
        /// It then returns whichever of payment total and balance is smaller in absolute value: a
        /// total of 80 against a balance of 100 gives 80, and a total of 120 gives 100.
        /// </summary>
        private decimal ObterTotalDocumentoDoRecebimento(Parcela parcela, decimal totalPagamento)
        {
            var saldoParcela = 
                    parcela.SaldoParcelaMoedaEstrangeira != decimal.Zero 
                      ? parcela.SaldoParcelaMoedaEstrangeira 
                      : parcela.SaldoParcela;
            return Math.Abs(totalPagamento) <= Math.Abs(saldoParcela) ? totalPagamento : saldoParcela;
        }

        /// <summary>
        /// A positive foreign-currency total is preferred over the local total. For manual
        /// journal-entry instalments a positive discount is added on top, mirroring
        /// ObterTotalPagamento on the payment side.
        /// </summary>
        private decimal ObterTotalPagamentoDoRecebimento(Parcela parcela)
        {
            decimal totalPagamento = 
                  parcela.TotalMoedaEstrangeira > decimal.Zero
                    ? parcela.TotalMoedaEstrangeira
                    : parcela.TotalDoPagamento;

            if(parcela.TipoDeDocumento == TiposDeDocumentosDaParcelaEnum.LancamentoContabilManualDePagamento 
               && parcela.ValorDescontoMoedaEstrangeira > decimal.Zero)
                totalPagamento += parcela.ValorDescontoMoedaEstrangeira;

            return totalPagamento;
        }

        /// <summary>
        /// Adds one note per instalment. The paid, total and discount values are stored negated, so
        /// a payment total of 80 becomes -80.
        /// </summary>
        private void PreencherNotasContasAReceber(ContaReceber sboContaAReceber, Parcela parcela)
        {
            var totalPagamento = ObterTotalPagamentoDoRecebimento(parcela);
            var totalDocumento = ObterTotalDocumentoDoRecebimento(parcela, totalPagamento);

            sboContaAReceber.Notas.Add(new ContaReceberNota
            {
                DocumentoId = parcela.NumeroInterno,
                TipoDocumento = parcela.CodigoDoTipoDeDocumento,
                ParcelaId = parcela.NumeroDaParcela,
                ValorPago = Decimal.Negate(totalPagamento),
                ValorTotal = Decimal.Negate(totalDocumento),
                ValorDesconto = 
                    parcela.TipoDeDocumento != TiposDeDocumentosDaParcelaEnum.LancamentoContabilManualDePagamento ?
                    Decimal.Negate(parcela.ValorDescontoMoedaEstrangeira) : decimal.Zero
            });
        }

        private void PreencherMeioDeRecebimento(ContaReceber sboContaAReceber, PagamentoManual pagamentoManual,
                                                List<Parcela> parcelas, decimal valorDoRecebimento)
        {
            // Each handled type returns straight away. Any other payment type reaches the generic
            // exception below, and the receivable is left without a means of receipt.
            switch (pagamentoManual.TipoDePagamentoManualEnum)
            {
                case TipoDePagamentoManualEnum.Cheque:
                    PreencherMeioRecebimentoCheque(sboContaAReceber, pagamentoManual, parcelas, valorDoRecebimento);
                    return;
                case TipoDePagamentoManualEnum.Dinheiro:
                    PreencherMeioRecebimentoDinheiro(sboContaAReceber, pagamentoManual, valorDoRecebimento);
                    return;
                case TipoDePagamentoManualEnum.Transferencia:
                    PreencherMeioRecebimentoTransferencia(sboContaAReceber, pagamentoManual, valorDoRecebimento);
                    return;
            }

            throw new Exception("Tipo de Pagamento não implementado");
        }

        private void PreencherMeioRecebimentoDinheiro(ContaReceber sboContaAReceber, PagamentoManual pagamentoManual,
                                                      decimal valorDoRecebimento)
        {
            // Cash fills both the general and the cash account with the same account. It also
            // fills both paid fields with the full receipt amount.
            sboContaAReceber.ContaContabil = pagamentoManual.ContaContabilDinheiro;
            sboContaAReceber.ContaContabilDinheiro = pagamentoManual.ContaContabilDinheiro;
            sboContaAReceber.ValorPago = valorDoRecebimento;
            sboContaAReceber.ValorPagoDinheiro = valorDoRecebimento;
        }

        private void PreencherMeioRecebimentoTransferencia(ContaReceber sboContaAReceber, PagamentoManual pagamentoManual,
                                                           decimal valorDoRecebimento)
        {
            sboContaAReceber.Transferencia = new ContaAReceberTransferencia
            {
                ContaContabil = pagamentoManual.ContaContabilTransf,
                DataTransferencia = pagamentoManual.DataPagamento == DateTime.MinValue ? DateTime.Today : pagamentoManual.DataPagamento,
                Referencia = pagamentoManual.ReferenciaTransf,
                ValorTotal = valorDoRecebimento
            };
        }

        private void PreencherMeioRecebimentoCheque(ContaReceber sboContaAReceber, PagamentoManual pagamentoManual,
                                                    List<Parcela> parcelas, decimal valorDoRecebimento)
        {
            // The cheques are chosen by ObterChequesDaBaixaDeRecebimento, either all of them or
            // those matched to these instalments.
            var cheques = ObterChequesDaBaixaDeRecebimento(pagamentoManual, parcelas);
            // A lone cheque carries the full receipt amount; with several cheques each line
            // carries the cheque's own value negated, as the notes negate the instalments,
            // whose net is negative on a receipt.
            sboContaAReceber.Cheques =
                cheques.Select(c => new ContaAReceberCheque
                {
                    CodigoDoBanco = c.Banco,
                    ContaCorrente = c.ContaCorrente,
                    Agencia = c.Agencia,
                    ChequeManual = c.ChequeManual,
                    ContaContabil = c.ContaContabil,
                    DataVencimento = c.DataVencimento,
                    NumeroCheque = c.NumeroDoCheque,
                    PaisDoBanco = c.Pais,
                    Valor = cheques.Count == 1 ? valorDoRecebimento : Decimal.Negate(c.Valor)
                }).ToList();
            // The cheque account comes from the first selected cheque and is null when no cheque
            // matched.
            sboContaAReceber.ContaContabilCheque = cheques.FirstOrDefault()?.ContaContabil;
        }

        /// <summary>
        /// With a single payment to the bank, every cheque on the manual payment is returned.
        /// Otherwise only cheques whose document id, document type and instalment number all match
        /// an instalment in the list are kept, so cheques for other instalments are dropped.
        /// </summary>
        private List<PagamentoManualCheque> ObterChequesDaBaixaDeRecebimento(PagamentoManual pagamentoManual, List<Parcela> parcelas)
        {
            if(pagamentoManual.PagamentoUnicoParaBanco)
                return pagamentoManual.Cheques;

            return pagamentoManual.Cheques.Where(p => parcelas.Exists(c => c.NumeroInterno == p.DocumentoId
                                                                           && c.CodigoDoTipoDeDocumento == p.TipoDocumentoId
                                                                           && c.NumeroDaParcela == p.ParcelaId)).ToList();
        }

        /// <summary>
        /// Caps the payment total at the instalment balance in the payment's currency, using a
        /// signed comparison unlike the receipt variant. A total of 500 against a balance of 300
        /// gives 300.
        /// </summary>
        private decimal ObterTotalDocumento(PagamentoManual pagamentoManual, Parcela parcela, decimal totalPagamento)
        {
            var saldoParcela = pagamentoManual.ObterSaldoDaParcelaNaMoedaDaBaixa(parcela);
            return totalPagamento <= saldoParcela ? totalPagamento : saldoParcela;
        }

        /// <summary>
        /// The total is converted to the payment's currency by the manual payment. A positive
        /// discount on manual journal-entry instalments is added back, which is why the line's own
        /// discount is zeroed in that case.
        /// </summary>
        private decimal ObterTotalPagamento(PagamentoManual pagamentoManual, Parcela parcela)
        {
            decimal totalPagamento = pagamentoManual.ObterTotalDaParcelaNaMoedaDaBaixa(parcela);

            if(parcela.TipoDeDocumento == TiposDeDocumentosDaParcelaEnum.LancamentoContabilManualDePagamento 
               && parcela.ValorDescontoMoedaEstrangeira > decimal.Zero)
                totalPagamento += parcela.ValorDescontoMoedaEstrangeira;

            return totalPagamento;
        }

        /// <summary>
        /// The applied value is the instalment total in the document's currency, while the payment
        /// and document totals above are in the payment's currency.
        /// </summary>
        private decimal ObterValorAplicado(PagamentoManual pagamentoManual, Parcela parcela)
        {
            return pagamentoManual.ObterTotalDaParcelaNaMoedaDoDocumento(parcela);
        }

        /// <summary>
        /// Marks the manual payment for cheque generation and forces the cheque type before filling
        /// company data. Validation runs after that, so the validator sees those values.
        /// FluentValidation's ValidateAndThrow raises a ValidationException if any rule fails, and
        /// then no cheque is produced.
        /// </summary>
        public List<PagamentoManualCheque> GerarPagamentosChequeDe(PagamentoManual pagamentoManual)
        {
            pagamentoManual.EhGeracaoDeCheques = true;
            pagamentoManual.TipoDePagamentoManualEnum = TipoDePagamentoManualEnum.Cheque;
            PreencherDadosDaEmpresaNoPagamentoManual(pagamentoManual);

            _validatorPagamentoManual.ValidateAndThrow(pagamentoManual);

            var pagamentosChequeManual = new List<PagamentoManualCheque>();
            var numeroDoCheque = pagamentoManual.NumeroInicialCheque;
            // A single payment to the bank yields one cheque for the sum of all instalments, using
            // the starting cheque number. Otherwise there is one cheque per instalment, keyed by
            // its document id, type and number.
            if (pagamentoManual.PagamentoUnicoParaBanco)
            {
                pagamentosChequeManual.Add(new PagamentoManualCheque
                {
                    Agencia = pagamentoManual.ContaCorrenteCheque.NumeroDaAgencia.Split('-')[0],
                    Banco = pagamentoManual.ContaCorrenteCheque.CodigoDoBanco,
                    ContaContabil = pagamentoManual.ContaCorrenteCheque.ContaContabil,
                    ContaCorrente = pagamentoManual.ContaCorrenteCheque.NumeroDaConta.Split('-')[0],
                    DataVencimento = pagamentoManual.DataPagamento,
                    Valor = pagamentoManual.Parcelas.Sum(pagamentoManual.ObterTotalDaParcelaNaMoedaDaBaixa),
                    Pais = pagamentoManual.ContaCorrenteCheque.CodigoDoPais,
                    NumeroDoCheque = numeroDoCheque
                });
            }
            else
            {
                foreach (var parcela in pagamentoManual.Parcelas)
                {
                    pagamentosChequeManual.Add(new PagamentoManualCheque
                    {
                        DocumentoId = parcela.NumeroInterno,
                        TipoDocumentoId = parcela.CodigoDoTipoDeDocumento,
                        ParcelaId = parcela.NumeroDaParcela,
                        Agencia = pagamentoManual.ContaCorrenteCheque.NumeroDaAgencia.Split('-')[0],
                        Banco = pagamentoManual.ContaCorrenteCheque.CodigoDoBanco,
                        ContaContabil = pagamentoManual.ContaCorrenteCheque.ContaContabil,
                        ContaCorrente = pagamentoManual.ContaCorrenteCheque.NumeroDaConta.Split('-')[0],
                        DataVencimento = pagamentoManual.DataPagamento,
                        Valor = pagamentoManual.ObterTotalDaParcelaNaMoedaDaBaixa(parcela),
                        Pais = pagamentoManual.ContaCorrenteCheque.CodigoDoPais,
                        NumeroDoCheque = numeroDoCheque
                    });

                    // Cheque numbers run on from NumeroInicialCheque: a start of 100 with three
                    // instalments gives 100, 101 and 102.
                    numeroDoCheque++;
                }
            }

            return pagamentosChequeManual;
        }

        /// <summary>
        /// Reads the values of the listed Parcela properties by reflection into a name-to-value map
        /// for templates. Names with no matching property are skipped. NumeroNota is left out of
        /// the loop and added afterwards with a computed value.
        /// </summary>
        public Dictionary<string, object> ObterCamposDaParcelaEValor(Parcela parcela)
        {
            var campos = ObterCampos(parcela);
            var camposComValor = new Dictionary<string, object>();
            foreach (var campo in campos.Where(c => c.Key != "NumeroNota"))
            {
                PropertyInfo prop = parcela.GetType().GetProperty(campo.Key);
                if (prop != null && !camposComValor.ContainsKey(prop.Name))
                    camposComValor.Add(campo.Key, prop.GetValue(parcela));
            }

            // For manual journal entries the internal number is used when it is positive,
            // otherwise the manual number. For example, NumeroInterno 0 with NumeroManual 42 gives
            // 42. Other document types use NumeroNota.
            var numero = parcela.TipoDeDocumento == TiposDeDocumentosDaParcelaEnum.LancamentoContabilManualDePagamento 
                         ? parcela.NumeroInterno > decimal.Zero 
                             ? parcela.NumeroInterno 
                             : parcela.NumeroManual
                         : parcela.NumeroNota;
            camposComValor.Add("NumeroNota", numero);
            return camposComValor;
        }

        private string ObterObservacaoDiario(Parcela parcela, string template)
        {
            var campoComValor = ObterCamposDaParcelaEValor(parcela);
            // A null template is treated as empty before the instalment values are filled in.
            var observacao = _todasAsTemplateDeString.ObterTemplateDaString(campoComValor, template?.Trim() ?? string.Empty);
            // The remark is trimmed and then limited to 250 characters on SAP 10 or later, or to
            // MaximoHistSap09 on earlier versions. A null result stays null.
            var maximoParaObservacaoDoDiario = _todosSboVersion.EhSap10OuSuperior() ? 250 : MaximoHistSap09;
            return observacao?.Trim().MaxLength(maximoParaObservacaoDoDiario);
        }

        private List<KeyValuePair<string, string>> ObterCampos(Parcela parcela)
        {
            // A null instalment is replaced by a new one only so that its type's properties can be
            // listed; no values are read here.
            if (parcela == null)
                parcela = new Parcela();

            var camposAdicionar = new List<string> { "CodigoFornecedor", "NomeFornecedor", "NumeroNota", "NumeroManual", "Projeto", "Filial", "NumeroDasNotas" };

            PropertyInfo[] pis = parcela.GetType().GetProperties();
            // Keeps only the properties named in the list, with both key and value set to the
            // property name.
            var camposDaParcela = pis.Where(p => camposAdicionar.Contains(p.Name)).ToDictionary(c => c.Name, c => c.Name);
            var campos = camposDaParcela.ToList();
            return campos;
        }

        public List<Boleto> ObterPor(List<long> idsBoletos, bool incluirParcelas = false)
        {
            List<Boleto> boletos;
            // The parameter picks the source: when it is set, payments are loaded and converted
            // into slips; otherwise the slip repository is queried with the ids cast to int.
            if (_parametrosPagamento.NaoUtilizarFuncionalidadeBoletosSap)
            {
                var pagamentos = _todosOsPagamento.ObterPor(idsBoletos);
                boletos = ConvertePagamentoEmBoleto(pagamentos);
            }
            else
            {
                boletos = _todosOsBoletos.ObterPor(idsBoletos.Select(x => (int) x).ToList());    
            }
            
            // Instalments are attached before the last occurrence is filled in, and only when the
            // caller asks for them.
            PreencherParcelasDoBoletoSeNecessario(boletos, incluirParcelas);
            PreencherUltimaOcorrenciaOcorrencia(boletos);

            return boletos;
        }

        private void PreencherParcelasDoBoletoSeNecessario(List<Boleto> boletos, bool incluirParcelas)
        {
            // Nothing is loaded for an empty list or when instalments were not requested.
            if(!boletos.Any() || !incluirParcelas)
                return;

            // One query fetches the instalments of all slips. Each slip then gets those whose
            // CodigoDoPagamento equals its BoeNum.
            var parcelasBoletos = _todasAsParcelas.ObtemParcelaVinculadaAoBoletoPor(boletos.Select(b => b.BoeNum).ToList());
            boletos.ForEach(b => b.Parcelas = parcelasBoletos.Where(p => p.CodigoDoPagamento == b.BoeNum).ToList());
        }
        
        public Boleto ObterPor(long chaveBoleto)    
        {
            if (!_parametrosPagamento.NaoUtilizarFuncionalidadeBoletosSap)
            {
                var boletoDos = _todosOsBoletos.ObterPor((int) chaveBoleto);
                PreencherUltimaOcorrenciaOcorrencia(new List<Boleto>() {boletoDos});
                return boletoDos;
            }
                
            // An unknown key gives no slip, as the SAP slips' branch above gives.
            var pagamento = _todosOsPagamento.ObterPor(chaveBoleto);
            // A missing payment is not converted; a null slip is passed on and returned.
            var  boleto = pagamento == null ? null : ConvertePagamentoEmBoleto(new List<Pagamento>() { pagamento }).FirstOrDefault();
            PreencherUltimaOcorrenciaOcorrencia(new List<Boleto>() { boleto });
            return boleto;
            
        }

        public List<Boleto> ObterPor(FiltroBoletoPagamento filtro)
        {
            List<Boleto> boletos;

            // As in the id lookup, the parameter chooses between payment filters with conversion
            // and slip filters.
            if (_parametrosPagamento.NaoUtilizarFuncionalidadeBoletosSap)
            {
                var filtrosPagamento = ObterFiltrosPagamento(filtro);
                var pagamentos = _todosOsPagamento.ObterPor(filtrosPagamento.ToArray());
                boletos = ConvertePagamentoEmBoleto(pagamentos);
            }
            else
            {
                var filtros = ObterFiltros(filtro);
                boletos = _todosOsBoletos.ObterBoletosPor(filtros.ToArray());    
            }
            
            
            PreencherCombosPrevisoes(boletos, filtro.PreencherCombos);
            PreencherUltimaOcorrenciaOcorrencia(boletos);

            // The data-ownership filter is skipped only when a general parameter exists and turns
            // it off; with no general parameter the filter still applies.
            if (_parametroGeral != null && !_parametroGeral.HabilitarPropriedadeDados)
                return boletos;

            var user = _todosOsUsuariosSbo.ObterPorCodigo(_usuarioConectado.UserName);
            // A master user sees every slip. A user that is not found is not master and goes
            // through the filter.
            if(user != null && user.Master)
                return boletos;

            // The remaining slips are narrowed to those allowed by the connected user's
            // data-ownership entries.
            var listPropriedadeDados = _todasAsPropriedadeDadoUsuario.ObterPor(_usuarioConectado.UserName);
            boletos = ObterBoletosComPropriedadeDeDados(boletos, listPropriedadeDados);
           
            return boletos;
        }
        #endregion
    }

}
