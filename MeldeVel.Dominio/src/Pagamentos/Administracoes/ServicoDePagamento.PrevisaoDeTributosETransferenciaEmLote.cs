/*
 * Turns accounts-payable installments into payment forecast entries (Boleto objects) for two batch
 * flows: untaxed-barcode tax payments and bank transfers. The tax flow works per installment,
 * building one boleto each, and appends it to a list the caller supplies. The transfer flow first
 * bulk-loads the partners, bank accounts, contacts, branch default contracts, bank settings and
 * DOC/TED purpose for the whole batch. It then splits installments into groups according to the
 * batch parameters and hands each group to a shared builder that appends to one list. The final
 * list is post-processed for combo data and partner credit checks before it is returned.
 */
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.VencimentosEmDiaUtils;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Administracoes.TributosSemCodigoDeBarras;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.TipoDePagamentoBanco;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.Documentos;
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
        /// Builds one tax boleto per installment and appends it to listaDePrevisaoDePagamento,
        /// returning nothing. The contract argument may be replaced per installment when the batch
        /// pays on each branch's default contract. The three campo* strings are user-field keys
        /// looked up in the matching SAP document installment.
        /// </summary>
        private void PreencherPrevisaoDeTributosSemCodigoDeBarras(List<Parcela> parcelas,
            List<Boleto> listaDePrevisaoDePagamento,
            List<Filial> filiais, ContratoBancarioDePagamento contratoBancario,
            ParametroDaTributoSemCodigoDeBarraEmLote parametroParaTributoSemCodigoDeBarraEmLote,
            List<ParcelaDoDocumentoDoSap> parcelasComCampoUsuario,
            List<ContratoBancarioDePagamento> contratosPadroesDasFiliais,
            string campoMultaParcela, string campoJurosParcela, string campoDescontoParcela)
        {
            foreach (var parcela in parcelas)
            {
                // The discount is zeroed before the installment is recomputed on the
                // "ValorDoDesconto" field, with an empty exchange-rate list. Any discount the
                // boleto gets comes later, from the SAP user field.
                parcela.ValorDoDesconto = Decimal.Zero;

                // With multiple branches off, the first branch in the list is used whatever the
                // installment's branch code. With them on, the branch is matched by code and may
                // be null when none matches.
                var filial = !_detalheDaEmpresa.MultiplasFiliaisAtivada ? filiais.FirstOrDefault() : filiais.FirstOrDefault(f => f.Codigo == parcela.CodigoDaFilial);

                _servicoDeParcela.ObtemNovaParcelaPeloCampo(parcela, "ValorDoDesconto", new List<TaxaDeCambio>(), 0, false);


                if (parametroParaTributoSemCodigoDeBarraEmLote.PagarNoContratoPadraoDaFilial)
                {
                    // Reassigned on every iteration, so each installment gets its own branch's
                    // default contract. A branch with no default contract gets an empty contract
                    // object instead of null.
                    contratoBancario = (contratosPadroesDasFiliais?.FirstOrDefault(x => x.CodigoDaFilial == parcela.CodigoDaFilial)) ?? new ContratoBancarioDePagamento();
                }

                var valorTotal = parcela.TotalDoPagamento;
                // Principal is the total minus fine and late interest. For example, a total of
                // 1000 with a fine of 20 and interest of 10 gives a principal of 970.
                var valorPrincipal = parcela.TotalDoPagamento - (parcela.ValorMulta + parcela.ValorDoJurosMora);

                var valorOutrasEntidades = Decimal.Zero;
                var valorMulta = parcela.ValorMulta;
                var valorJuros = parcela.ValorDoJurosMora;

                // The SAP installment is matched on three keys at once: document entry, object
                // type and installment number. A miss leaves it null, and every user-field read
                // below then yields zero.
                var parcelaDoDocumentoDoSap = parcelasComCampoUsuario.FirstOrDefault(x => x.DocEntry == parcela.NumeroInterno &&
                                                                  x.ObjType == parcela.TipoDeDocumento.To<int>() &&
                                                                     x.InstlmntID == parcela.NumeroDaParcela);

                // When this setting is on, fine and interest come from the SAP user fields instead
                // of the installment, and principal is recomputed from them. A missing field
                // counts as zero, which moves that amount into principal.
                if (_parametrosPagamento != null && _parametrosPagamento.ConsiderarJurosMultaCampoUsuarioParcelaPagamentoImposto)
                {
                    valorMulta = (parcelaDoDocumentoDoSap?.CamposDeUsuario.FirstOrDefault(x => x.Key == campoMultaParcela).Value ?? Decimal.Zero).To<decimal>();
                    valorJuros = (parcelaDoDocumentoDoSap?.CamposDeUsuario.FirstOrDefault(x => x.Key == campoJurosParcela).Value ?? Decimal.Zero).To<decimal>();
                    valorPrincipal = parcela.TotalDoPagamento - (valorMulta + valorJuros);
                }
                // The discount user field is read whatever the setting above says. It lowers only
                // principal, so BoeSum stays the full total. Continuing the example, a discount of
                // 5 gives a principal of 965 while BoeSum stays 1000.
                var valorDesconto = (parcelaDoDocumentoDoSap?.CamposDeUsuario.FirstOrDefault(x => x.Key == campoDescontoParcela).Value ?? Decimal.Zero).To<decimal>();
                valorPrincipal -= valorDesconto;

                DateTime data;
                if (parcela == null)
                    data = DateTime.Today;
                else
                    data = parcela.DataVencimento;

                // The installment due date is moved to the next business day. The boleto keeps
                // this adjusted date, while the payment medium below also receives the original
                // date as Vencimento.
                data = _servicoVencimentoDiaUtil.ObterProximoVencimentoDiaUtil(data);

                // For GPS tax payments the fine is reported as other-entities value instead. For
                // example, a fine of 20 becomes ValorOutraEntidade 20 and ValorDeMulta 0. This
                // runs after principal is computed, so principal is unchanged.
                if (parametroParaTributoSemCodigoDeBarraEmLote.TiposDeFormaDePagamentoBancoEnum == TiposDeFormaDePagamentoBancoEnum.TributoGps)
                {
                    valorOutrasEntidades = valorMulta;
                    valorMulta = 0;
                }

                // Bank, agency and account fields are set to zero or empty values. DueDate is the
                // batch payment date, while DataVencimento is the business-day-adjusted
                // installment due date.
                var boleto = new Boleto
                {
                    CardCode = parcela.CodigoFornecedor,
                    CardName = parcela.NomeFornecedor,
                    CodigoDoContrato = contratoBancario.Codigo,
                    CodigoContaDoForn = Convert.ToInt32(0),
                    CodigoBanco = $"{(decimal)0}",
                    NumeroDaAgencia = string.Empty,
                    NumeroDaConta = string.Empty,
                    BoeSum = valorTotal,
                    ValorPrincipal = valorPrincipal,
                    ValorDeMulta = valorMulta,
                    ValorDeJuros = valorJuros,
                    ValorOutraEntidade = valorOutrasEntidades,
                    DueDate = parametroParaTributoSemCodigoDeBarraEmLote.DataDoPagamento,
                    TipoBoleto = Convert.ToInt32(TiposDeMeioDePagamentoBoleto.NaoDefinido).ToString(),
                    SituacaoDoBoleto = Convert.ToInt32(BoletoSituacao.Gerado),
                    TipoMeioPagamentoEnum = TiposDeMeioPagamento.TributoSemCodigoDeBarras,
                    TipoMeioPagamento = 4,
                    SegmentoDoBoleto = 0,
                    DataVencimento = data,
                    TipoDePagamentoBancoEnum = TipoDePagamentoBanco.TipoDePagamentoBancoEnum.Tributo,
                    FormaDePagamentoBanco = parametroParaTributoSemCodigoDeBarraEmLote.TiposDeFormaDePagamentoId,
                    CodigoDaReceita = parcela.CodigoDaReceita,
                    CodigoDaFilial = parcela.CodigoDaFilial,
                    TipoDeDocumento = (int)parcela.TipoDeDocumento,
                    DocumentoId = parcela.NumeroInterno,
                    ItemDeFormulario = parametroParaTributoSemCodigoDeBarraEmLote.ItemDeFormulario,
                    CnpjContribuinte = ObterCnpjDoContribuinte(filial),
                    TipoIdentificacaoContribuite = EnumTipoDeInscricaoGenerico.Cnpj.To<int>(),
                    Contrato = contratoBancario,
                    BoletoEhValido = true
                };

                // The current installment is used when its note number is > 0. So each boleto
                // gets its own note reference date, installment number and series.
                var parcelaComNumeroNota = parcela.NumeroNota > 0 ? parcela : null;
                // Note reference data is copied only when the contract generates segment F and the
                // document is not a manual journal payment entry.
                if (parcelaComNumeroNota != null && contratoBancario.GerarSegmentoF &&
                     parcelaComNumeroNota.TipoDeDocumento != TiposDeDocumentosDaParcelaEnum.LancamentoContabilManualDePagamento)
                {
                    boleto.DataReferenciaNota = parcelaComNumeroNota.DataDocumento;
                    boleto.NumeroParcelaNotificacao = parcelaComNumeroNota.NumeroDaParcela.ToString();
                    boleto.SerieStr = parcelaComNumeroNota.SerieStr;
                }

                var itemDeFormularioParcela = parcela.ItemDeFormulario;
                // A positive form item on the installment overrides the one taken from the batch
                // parameters. Zero or negative values keep the batch value.
                if (itemDeFormularioParcela > 0)
                {
                    boleto.ItemDeFormulario = itemDeFormularioParcela;
                }

                // A null parameter object counts as "suggest", so the reference period and
                // document number are filled unless the setting is explicitly on.
                if (!(_parametrosPagamento?.NaoSugerirPeriodoPagamentoImpostosSemCodDeBarras ?? false))
                {
                    boleto.DataReferencia = parcela.DataDocumento;
                    boleto.NumeroDoDocumento = parcela.NumeroNota.ToString();
                }

                // Each boleto gets a "generation" occurrence and its single installment. Its
                // creation date comes from the server clock and not the local machine.
                var ocorrencia = ObtemOcorrenciaPagamento(EnumOrigemOcorrenciaDoPagamento.GeracaoPagamento, "Inclusão de Pagamento no SAP");
                boleto.ListaDeOcorrenciasDoPagamento.Add(ocorrencia);
                boleto.IncluirParcela(parcela);
                boleto.CreateDate = _dataDoServidor.DataAgora();
                boleto.DueDate = parametroParaTributoSemCodigoDeBarraEmLote.DataDoPagamento;

                // Derived from the boleto's installment list, so it must run after IncluirParcela.
                boleto.NumeroDaNota = ObterNumeroDaNota(boleto.Parcelas);

                // The payment medium mirrors the boleto values and carries a validator built from
                // company, holiday and contract data. Its DataReferencia and NumeroDoDocumento
                // always come from the installment, even when the setting above left them unset on
                // the boleto.
                var meioDePagamentoTributoSemCodigoDeBarra =
                    new MeioDePagamentoTributoSemCodigoDeBarra(new ValidadorDeMeioDePagamentoTributoSemCodigoDeBarra(_detalhesDaEmpresa, _todosOsDetalhesDoFeriado, _todosContratos))
                    {
                        DataVencimento = boleto.DataVencimento,
                        TipoDePagamentoBancoEnum = boleto.TipoDePagamentoBancoEnum,
                        CodigoDaReceita = boleto.CodigoDaReceita,
                        DataDePagamento = parametroParaTributoSemCodigoDeBarraEmLote.DataDoPagamento,
                        FormaDePagamentoBanco = (TiposDeFormaDePagamentoBancoEnum)boleto.FormaDePagamentoBanco,
                        DataReferencia = parcela.DataDocumento,
                        Projeto = parametroParaTributoSemCodigoDeBarraEmLote.Projeto,
                        RestrigirProjeto = parametroParaTributoSemCodigoDeBarraEmLote.RestringirProjeto,
                        SegmentoDoBoleto = (TipoSegmentoDeBoletoEnum)boleto.SegmentoDoBoleto,
                        TipoDePagamentoBanco = boleto.TipoDePagamentoBanco,
                        NumeroDoDocumento = parcela.NumeroNota.ToString(),
                        CodigoDoContrato = boleto.CodigoDoContrato,
                        TotalDoPagamento = boleto.BoeSum,
                        ValorPrincipal = valorPrincipal,
                        ValorMulta = valorMulta,
                        ValorJuro = valorJuros,
                        ValorOutraEntidade = valorOutrasEntidades,
                        Vencimento = parcela.DataVencimento,
                        CodigoDoBanco = boleto.CodigoBanco,
                        ItemDeFormulario = parametroParaTributoSemCodigoDeBarraEmLote.ItemDeFormulario,
                        CnpjContribuinte = boleto.CnpjContribuinte,
                        TipoDeIdentificacaoContribuite = EnumTipoDeInscricaoGenerico.Cnpj.To<int>()
                    };

                if (_parametrosPagamento != null && _parametrosPagamento.SugerirObservacaoDoumentoNaPrevisao)
                {
                    // Joins the distinct non-empty observations of every installment in the batch,
                    // not just the current one, so each boleto gets the same text. For example,
                    // observations "A", "B", "A" and "" become "A, B".
                    var observacaoAgrupada = string.Join(", ", parcelas
                        .Where(x => !string.IsNullOrEmpty(x.Observacao))
                        .GroupBy(x => x.Observacao)
                        .Select(x => x.Key));
                    boleto.Observacao = observacaoAgrupada;
                }

                // These validations run in order on the finished boleto, before the payment medium
                // is linked and before the boleto is added to the output list.
                ValidarEPreencherLogParaTributoSemCodigoDeBarras(boleto);

                ValidarParcelasRestringidasPorFilialSeNecessario(boleto);

                ValidarEPreencherLogParaContratoPadraoFilial(parametroParaTributoSemCodigoDeBarraEmLote.PagarNoContratoPadraoDaFilial, boleto);

                boleto.VinculeMeioDePagamento(meioDePagamentoTributoSemCodigoDeBarra);

                // Every installment produces exactly one boleto in the caller's list, whatever the
                // validation results above.
                listaDePrevisaoDePagamento.Add(boleto);
            }

        }

        /// <summary>
        /// Builds the transfer forecast for a batch and returns the list produced by the
        /// partner-credit validation step.
        /// </summary>
        public List<Boleto> ObterListaDePrevisaoPorTransferenciaEmLote(List<Parcela> parcelas,
                                                                       ParametroDaTransferenciaEmLote parametroDaTransferenciaEmLote)
        {
            var listaDePrevisaoDePagamento = new List<Boleto>();

            // A null parameter object returns null, not an empty list.
            if (parametroDaTransferenciaEmLote == null)
                return null;

            var contrato = parametroDaTransferenciaEmLote.Contrato;

            // Distinct supplier codes let partners, their bank accounts and their contacts each be
            // loaded once for the whole batch, instead of once per group.
            var parcelasNpIdico = parcelas.GroupBy(p => p.CodigoFornecedor).Select(p => p.Key).ToList();

            var parceiros = _todosOsParceiros.ObterTodosPor(parcelasNpIdico, null);

            var contasBancariasDoParceiro = _todasAsContasBancariasDoParceiro.ObterPor(parcelasNpIdico, (string)null);

            var parceirosContatos = _todosOsParceiroContato.ObterTodosPor(parcelasNpIdico, true);

            var filiaisId = parcelas.GroupBy(x => x.CodigoDaFilial).Select(x => x.Key).ToList();

            var contratosPadroesDasFiliais = ObterContratosPadroesDasFiliais(filiaisId,
                                                                             parametroDaTransferenciaEmLote.PagarNoContratoPadraoDaFilial);

            // Bank settings are loaded for every bank that appears in the branch default
            // contracts, plus the batch contract's bank when it has one, since either may end up
            // paying.
            var codigosDosBancos = contratosPadroesDasFiliais.GroupBy(x => x.CodigoDoBanco).Select(x => x.Key).ToList();

            if (!string.IsNullOrEmpty(contrato?.CodigoDoBanco))
            {
                codigosDosBancos.Add(contrato.CodigoDoBanco);
            }

            var configuracaoDeBancos = _todasAsConfiguracaoesDeBancos.ObterTodosPorBancos(codigosDosBancos);

            // The DOC/TED purpose is resolved once, against the batch contract's bank. A missing
            // contract or purpose code is looked up with empty strings.
            var finalidadeDocOuTed = _todasAsFinalidadesDeTedOuDoc.ObterPor(parametroDaTransferenciaEmLote.Contrato?.CodigoDoBanco ?? "",
                                                                             parametroDaTransferenciaEmLote.FinalidadeDocOuTed.Codigo ?? "");

            // Three grouping modes exist. Grouping by partner without due-date payment yields one
            // group per supplier and branch. Adding due-date payment also splits each group by due
            // date. Otherwise every installment is its own group.
            if (parametroDaTransferenciaEmLote.AgrupaPorParceiro && !parametroDaTransferenciaEmLote.PagarNaDataVencimentoDaPacela)
            {
                var parcelasAgrupadasPorCliente = parcelas.GroupBy(x => new { x.CodigoFornecedor, x.CodigoDaFilial });

                foreach (var grupoFornecedor in parcelasAgrupadasPorCliente)
                {
                    var parcelasPorFornecedor = grupoFornecedor.ToList();

                    // A null partner makes the contact match compare against null codes, so
                    // normally no contact is found.
                    var parceiro = parceiros.FirstOrDefault(p => p.Codigo == grupoFornecedor.Key.CodigoFornecedor);

                    // Prefers a payment-beneficiary contact whose name equals the partner's
                    // contact person. If there is none, any payment-beneficiary contact of the
                    // partner is taken, and the result may still be null.
                    var parceiroContato = parceirosContatos.FirstOrDefault(x => x.ParceiroCodigo == parceiro?.Codigo &&
                                                       x.BeneficiarioPagamento && x.Nome == parceiro?.CntctPrsn);

                    if (parceiroContato == null)
                    {
                        parceiroContato = parceirosContatos.FirstOrDefault(x => x.ParceiroCodigo == parceiro?.Codigo &&
                                                          x.BeneficiarioPagamento);
                    }

                    // Passed by ref, so the helper can replace the chosen contact for the whole
                    // group before forecasts are built.
                    TrocarBeneficiarioPagamentoPorBeneficiarioNotaSeNecessario(parcelasPorFornecedor, ref parceiroContato, parceirosContatos, grupoFornecedor.Key.CodigoFornecedor);

                    // Appends the group's forecast entries to listaDePrevisaoDePagamento, along
                    // with the batch-wide data loaded above.
                    ObterPrevisaoDePagamentoPorAgrupamentoDeParcela(parcelasPorFornecedor,
                                                                    parametroDaTransferenciaEmLote, contrato, listaDePrevisaoDePagamento, parceiroContato,
                                                                        configuracaoDeBancos, finalidadeDocOuTed,
                                                                            parceiros, contasBancariasDoParceiro, contratosPadroesDasFiliais);
                }
            }
            else if (parametroDaTransferenciaEmLote.AgrupaPorParceiro &&
                     parametroDaTransferenciaEmLote.PagarNaDataVencimentoDaPacela)
            {
                // Two installments of the same supplier and branch that fall due on different
                // dates land in separate groups, and so in separate forecast entries.
                var parcelasAgrupadasPorCliente =
                                        parcelas.GroupBy(x => new { x.CodigoFornecedor, x.DataVencimento, x.CodigoDaFilial });

                foreach (var grupoFornecedor in parcelasAgrupadasPorCliente)
                {
                    var parcelasPorFornecedor = grupoFornecedor.ToList();

                    var parceiro = parceiros.FirstOrDefault(p => p.Codigo == grupoFornecedor.Key.CodigoFornecedor);

                    var parceiroContato = parceirosContatos.FirstOrDefault(x => x.ParceiroCodigo == parceiro?.Codigo &&
                                                       x.BeneficiarioPagamento && x.Nome == parceiro?.CntctPrsn);

                    if (parceiroContato == null)
                    {
                        parceiroContato = parceirosContatos.FirstOrDefault(x => x.ParceiroCodigo == parceiro?.Codigo &&
                                                          x.BeneficiarioPagamento);
                    }

                    TrocarBeneficiarioPagamentoPorBeneficiarioNotaSeNecessario(parcelasPorFornecedor, ref parceiroContato, parceirosContatos, grupoFornecedor.Key.CodigoFornecedor);

                    ObterPrevisaoDePagamentoPorAgrupamentoDeParcela(parcelasPorFornecedor,
                                                                    parametroDaTransferenciaEmLote, contrato, listaDePrevisaoDePagamento, parceiroContato,
                                                                            configuracaoDeBancos, finalidadeDocOuTed, parceiros, contasBancariasDoParceiro,
                                                                            contratosPadroesDasFiliais);
                }
            }
            else
            {
                foreach (var parcela in parcelas)
                {
                    var parceiro = parceiros.FirstOrDefault(p => p.Codigo == parcela.CodigoFornecedor);

                    var parceiroContato = parceirosContatos.FirstOrDefault(x => x.ParceiroCodigo == parceiro?.Codigo &&
                                                       x.BeneficiarioPagamento && x.Nome == parceiro?.CntctPrsn);

                    if (parceiroContato == null)
                    {
                        parceiroContato = parceirosContatos.FirstOrDefault(x => x.ParceiroCodigo == parceiro?.Codigo &&
                                                          x.BeneficiarioPagamento);
                    }

                    // A single-item list lets the same group helper handle the ungrouped mode.
                    var parcelasPorFornecedor = new List<Parcela>() { parcela };

                    TrocarBeneficiarioPagamentoPorBeneficiarioNotaSeNecessario(parcelasPorFornecedor, ref parceiroContato, parceirosContatos, parcela.CodigoFornecedor);

                    ObterPrevisaoDePagamentoPorAgrupamentoDeParcela(parcelasPorFornecedor,
                                                                    parametroDaTransferenciaEmLote, contrato, listaDePrevisaoDePagamento, parceiroContato, configuracaoDeBancos,
                                                                    finalidadeDocOuTed, parceiros, contasBancariasDoParceiro, contratosPadroesDasFiliais);
                }
            }

            // Runs after all modes have filled the list, so combos are filled for every forecast
            // entry at once.
            PreencherCombosPrevisoes(listaDePrevisaoDePagamento, true);

            var listaRetorno = PreencherValidacaoParceiroNegocioComCredito(listaDePrevisaoDePagamento);

            return listaRetorno;
        }
    }
}
