/*
 * Links DDA bills (boletos) to open payable installments and copies each matched installment's
 * data onto its bill, returning only the bills that were linked. Two private matchers share the
 * same final steps. The document-based one loads every open installment due within the bills'
 * due-date range and pairs on due date, amount and document number. The one based on tax
 * registration works per contract: it finds each partner's bills by the partner's CNPJ/CPF (or its
 * root) and pairs on due date and amount alone. Both change the matched installments and bills in
 * place and stop one installment from being linked twice.
 */
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Contratos;
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.Pagamentos.DDAs
{
    public partial class ServicoDeDda: IServicoDeDda
    {
        #region Priv

        /// <summary>
        /// Returns the bills that were linked, each with its installment in ListaDeParcelas. It
        /// mutates the shared filter fields _filtroPorVencimento and _filtroPorStatusDaParcela, so
        /// they must be set before ObtemAbertaPor runs and keep these values afterwards. A null
        /// contract list is allowed and means no contract options apply.
        /// </summary>
        private List<Dda>? MontaListaDeDdaEmAbertoPorDocumento(List<Dda> ddasSelecionadas, List<TaxaDeCambio>? taxasDeCambio, List<ContratoBancarioDePagamento>? contratosDosDdas)
        {
            // An empty list returns an empty result before Min and Max are reached; the due-date
            // range of the selected bills limits which open installments are loaded.
            if (!ddasSelecionadas.Any()) return new List<Dda>();
            var dataCapturaMinima = ddasSelecionadas.Min(x => x.VencimentoTitulo);
            var dataCapturaMaxima = ddasSelecionadas.Max(x => x.VencimentoTitulo);

            // The window runs from the earliest to the latest bill due date, so one query covers
            // every bill; each bill later narrows it to its own exact date.
            _filtroPorVencimento.DataDeInicio = dataCapturaMinima;
            _filtroPorVencimento.DataDeTermino = dataCapturaMaxima;

            _filtroPorStatusDaParcela.ParcelasAbertas = true;
            _filtroPorStatusDaParcela.ParcelasFechadas = false;

            var ddaVinculados = new List<Dda>();

            var filtros = new List<IFiltroDaParcela>()
            {
                 _filtroPorVencimento,
                _filtroPorStatusDaParcela
            };

            var parcelasDosDdasFornecedor = _todasAsParcelas.ObtemAbertaPor(filtros.ToArray());

            // GroupBy plus Key gives each supplier code once, even when a supplier has many
            // installments.
            var codigosDosFornecedoresSelecionado = parcelasDosDdasFornecedor.GroupBy(x => x.CodigoFornecedor).Select(x => x.Key).ToList();

            var fornecedores = _todosOsParceiros.ObterTodosPor(codigosDosFornecedoresSelecionado, null);

            // Only fiscal data for the delivery address type is loaded; a partner without it keeps
            // DadosFiscais null, ends up with an empty CNPJ/CPF and is skipped further down.
            var dadosFiscaisDosParceiros = _todosOsDadosFiscaisDoParceiro.ObterTodosPor(codigosDosFornecedoresSelecionado, TiposDeEndereco.TipoDeEnderecoEnum.Entrega);

            // Carregar DadosFiscais no fornecedor
            fornecedores.ForEach(p =>
            {
                p.DadosFiscais = dadosFiscaisDosParceiros.FirstOrDefault(x => x.CodigoDoParceiro == p.Codigo);
            });

            var parcelasVinculadas = new List<Parcela>();

            foreach (var ddaSelecionado in ddasSelecionadas)
            {
                // Installments already linked to an earlier bill are dropped, keyed by
                // NumeroInterno plus NumeroDaParcela, so one installment can't pay two bills
                // processed in the same call.
                parcelasDosDdasFornecedor = parcelasDosDdasFornecedor.Where(p => !parcelasVinculadas.Any(v => v.NumeroInterno == p.NumeroInterno && v.NumeroDaParcela == p.NumeroDaParcela)).ToList();

                var contratoDoDda = contratosDosDdas?.FirstOrDefault(x => x.Codigo == ddaSelecionado.CodigoDoContrato);

                // Bills without a title number can't be matched by document and are left out of
                // the result.
                if (string.IsNullOrEmpty(ddaSelecionado.NumeroTituloCobranca)) { continue; }

                // Trailing spaces and leading zeros are removed, e.g. "000123  " becomes "123";
                // the match below is a substring test, so NumeroNota 123 or 12 both pass for that
                // title.
                var numetoTituloDda = ddaSelecionado.NumeroTituloCobranca.TrimEnd().TrimStart('0');

                // First pass: ordinary installments whose due date and total equal the bill's.
                // When the contract asks to validate the company CNPJ, the installment's branch
                // must also equal the bill's CompanyId.
                var listaDeParcelasParaPagamento = (contratoDoDda != null && contratoDoDda.ValidarCnpjDaEmpresaVinculoAutomaticoDda)
                                                    ? parcelasDosDdasFornecedor.Where(x => x.DataVencimento == ddaSelecionado.VencimentoTitulo
                                                                                                && x.TotalDoPagamento == (decimal)ddaSelecionado.ValorNominalTitulo
                                                                                                && x.Filial == ddaSelecionado.CompanyId
                                                                                                && numetoTituloDda.Contains(x.NumeroNota.ToString())
                                                                                                && x.TipoDeDocumento != TiposDeDocumentosDaParcelaEnum.LancamentoContabilManualDePagamento).ToList()
                                                    : parcelasDosDdasFornecedor.Where(x => x.DataVencimento == ddaSelecionado.VencimentoTitulo
                                                                                                && x.TotalDoPagamento == (decimal)ddaSelecionado.ValorNominalTitulo
                                                                                                && numetoTituloDda.Contains(x.NumeroNota.ToString())
                                                                                                && x.TipoDeDocumento != TiposDeDocumentosDaParcelaEnum.LancamentoContabilManualDePagamento).ToList();

                // Fallback for manual accounting payment entries, which are matched on the invoice
                // number instead. Both sides are trimmed and stripped of leading zeros and must be
                // equal, e.g. "00045" and " 45" match.
                if (!listaDeParcelasParaPagamento.Any())
                {
                    listaDeParcelasParaPagamento = ((contratoDoDda != null && contratoDoDda.ValidarCnpjDaEmpresaVinculoAutomaticoDda)
                                                    ? parcelasDosDdasFornecedor.Where(x => x.DataVencimento == ddaSelecionado.VencimentoTitulo
                                                                                                && x.TotalDoPagamento == (decimal)ddaSelecionado.ValorNominalTitulo
                                                                                                && x.Filial == ddaSelecionado.CompanyId
                                                                                                && numetoTituloDda.Trim().TrimStart('0').Equals(x.NumeroDaFatura.Trim().TrimStart('0').ToString())
                                                                                                && x.TipoDeDocumento == TiposDeDocumentosDaParcelaEnum.LancamentoContabilManualDePagamento).ToList()
                                                    : parcelasDosDdasFornecedor.Where(x => x.DataVencimento == ddaSelecionado.VencimentoTitulo
                                                                                                && x.TotalDoPagamento == (decimal)ddaSelecionado.ValorNominalTitulo
                                                                                                && numetoTituloDda.Trim().TrimStart('0').Equals(x.NumeroDaFatura.Trim().TrimStart('0').ToString())
                                                                                                && x.TipoDeDocumento == TiposDeDocumentosDaParcelaEnum.LancamentoContabilManualDePagamento).ToList());
                }

                // With this contract option an ambiguous bill (two or more candidates) stays
                // unlinked rather than taking the first one.
                if (contratoDoDda != null && contratoDoDda.NaoVincularDdaQuandoEncontrarMaisDeUmaParcela && listaDeParcelasParaPagamento.Count() > 1) { continue; }

                var parcelaDoDda = listaDeParcelasParaPagamento.FirstOrDefault();

                if (parcelaDoDda == null) { continue; }

                // The supplier must have been loaded with the installments; if it wasn't, the bill
                // is skipped.
                var dadosDoFornecedor = fornecedores.FirstOrDefault(x => x.Codigo == parcelaDoDda.CodigoFornecedor);
                if (dadosDoFornecedor is null)
                    continue;

                var cnpjDaParcela = (dadosDoFornecedor.DadosFiscais?.Cnpj?.RemovaSimbolos()?.Trim()) ?? string.Empty;

                // The supplier's CNPJ is used, or its CPF when the CNPJ is empty. It must contain
                // the first TamnhoRaizCnpj characters of the bill's stripped cedente registration,
                // otherwise the bill stays unlinked.
                var cnpj = (string.IsNullOrEmpty(cnpjDaParcela)
                            ? dadosDoFornecedor.DadosFiscais?.Cpf?.RemovaSimbolos()?.Trim()
                            : (dadosDoFornecedor.DadosFiscais?.Cnpj?.RemovaSimbolos()?.Trim()));
                
                // Fazemos uma limpeza dos caracteres especiais no cnpj para fazer a busca
                if (string.IsNullOrEmpty(cnpj) || !cnpj.Contains(ddaSelecionado.CedenteNumeroInscricao.RemovaSimbolos().Substring(0, TamnhoRaizCnpj))) { continue; }

                // The total from before any discount is kept, because ValorNota reports it and
                // ValorDoPagamento is derived from it.
                var totalDoPagamento = parcelaDoDda.TotalDoPagamento;

                // Example: total 1000 and bill discount 50 give the installment a TotalDoPagamento
                // and TotalAPagar of 950. The bill gets ValorNota 1000 and ValorDoPagamento 950.
                // With the parameter off, the installment's existing ValorDoDesconto is what gets
                // subtracted for ValorDoPagamento.
                if (_parametrosPagamento != null && _parametrosPagamento.SugerirDescontoPorInstrucao)
                {
                    parcelaDoDda.ValorDoDesconto = Convert.ToDecimal(ddaSelecionado.Valor1Desconto);
                    parcelaDoDda.TotalDoPagamento = totalDoPagamento - parcelaDoDda.ValorDoDesconto;
                    parcelaDoDda.TotalAPagar = totalDoPagamento - parcelaDoDda.ValorDoDesconto;
                }

                // Here only the matched installment goes through the withheld-tax update, and that
                // update runs before the installment is rebuilt from TotalDoPagamento with the
                // same exchange rates.
                _servicoDeParcela.UpdateParcelaImpostoRetido(new List<Parcela>() { parcelaDoDda }, taxasDeCambio);
                _servicoDeParcela.ObtemNovaParcelaPeloCampo(parcelaDoDda, nameof(Parcela.TotalDoPagamento), taxasDeCambio, 0, false);

                // The payment date is set to the bill's due date; the other fields identify the
                // installment that will pay this bill.
                ddaSelecionado.DataPagamento = ddaSelecionado.VencimentoTitulo;
                ddaSelecionado.CodFilial = parcelaDoDda.CodigoDaFilial;
                ddaSelecionado.CodigoParceiro = parcelaDoDda.CodigoFornecedor;
                ddaSelecionado.NumeroNota = parcelaDoDda.NumeroNota.ToString();
                ddaSelecionado.EmissaoNota = parcelaDoDda.DataLancamento;
                ddaSelecionado.VencimentoNota = parcelaDoDda.DataVencimento;
                ddaSelecionado.ValorNota = Convert.ToDouble(totalDoPagamento);
                ddaSelecionado.ValorDoPagamento = totalDoPagamento - parcelaDoDda.ValorDoDesconto;
                ddaSelecionado.ListaDeParcelas = new List<Parcela>() { parcelaDoDda };
                ddaSelecionado.DocumentoId = parcelaDoDda.NumeroInterno;
                ddaSelecionado.TipoDocumento = parcelaDoDda.CodigoDoTipoDeDocumento;

                // Captura o item de formulario para enviar o CodigoFornecedor na PaymentDocumentEntry
                ddaSelecionado.ItemDeFormulario = parcelaDoDda.ItemDeFormulario;

                // The bill is added unless another bill in the input has the same title number and
                // DocumentoId while this installment is already in the linked list.
                var ddaExiste = ddasSelecionadas.FirstOrDefault(d => 
                                            d.Codigo != ddaSelecionado.Codigo && d.NumeroTituloCobranca == ddaSelecionado.NumeroTituloCobranca && d.DocumentoId == ddaSelecionado.DocumentoId && parcelasVinculadas.Contains(parcelaDoDda));

                if (ddaExiste == null) { ddaVinculados.Add(ddaSelecionado); }
                // The installment is recorded as linked whether or not the bill was added, so
                // later bills can't claim it.
                parcelasVinculadas.Add(parcelaDoDda);
            }

            return ddaVinculados;
        }

        /// <summary>
        /// Unlike the document-based matcher, this one needs a matching contract for every bill's
        /// CodigoDoContrato. Enumerable.First throws when none matches, and the LINQ call throws on
        /// a null contract list. Bills are paired on due date, amount and free payment code, with
        /// no document number check.
        /// </summary>
        private List<Dda> MontaListaDeDdaEmAbertoPorIdentificacaoFiscal(List<Dda> ddasSelecionadas, List<TaxaDeCambio> taxasDeCambio, List<ContratoBancarioDePagamento>? contratosDosDdas)
        {
            var ddaVinculados = new List<Dda>();

            // Company details are read once; only MultiplasFiliaisAtivada is used, to decide
            // whether the branch must match.
            var detalheDaEmpresa = _detalhesDaEmpresa.Obter(null);

            // Installments and partners are loaded per contract group, because the contract's
            // options decide how partners are found.
            foreach (var grupoDdaContrato in ddasSelecionadas.GroupBy(c => c.CodigoDoContrato))
            {
                var contratoDoDda = contratosDosDdas.First(x => x.Codigo == grupoDdaContrato.Key);

                var ddasSelecionadasDoContrato = grupoDdaContrato.ToList();

                var parcelasDosDdasFornecedor = ObterParcelasDosParceiros(ddasSelecionadasDoContrato, contratoDoDda);

                var fornecedores = ObterParceiroDoDda(grupoDdaContrato, contratoDoDda);

                foreach (var dadosDoFornecedor in fornecedores)
                {
                    // In root mode a CPF is padded/cut to TamanhoCpf digits and a CNPJ to its
                    // first TamnhoRaizCnpj digits after symbols are removed. Otherwise the whole
                    // stripped registration is used.
                    var cnpjParceiro = (contratoDoDda.IdentificarParceiroPorCnpjRaizVinculoAutomaticoDda)
                        ? (dadosDoFornecedor.PessoaFisica ? dadosDoFornecedor.CpfCnpj.RemovaSimbolos().PadLeft(TamanhoCpf, '0').Substring(0, TamanhoCpf) : dadosDoFornecedor.CpfCnpj.RemovaSimbolos().PadLeft(TamnhoRaizCnpj, '0').Substring(0, TamnhoRaizCnpj))
                        : dadosDoFornecedor.CpfCnpj.RemovaSimbolos();

                    // Root mode matches bills whose cedente registration contains the partner's
                    // root. Full mode needs the stripped registration to be equal.
                    var ddasDoParceiro = contratoDoDda.IdentificarParceiroPorCnpjRaizVinculoAutomaticoDda ? ddasSelecionadasDoContrato.ToList().Where(d => d.CedenteNumeroInscricao.RemovaSimbolos().Contains(cnpjParceiro)).ToList() :
                                                                                                              ddasSelecionadasDoContrato.ToList().Where(d => d.CedenteNumeroInscricao.RemovaSimbolos() == cnpjParceiro).ToList();

                    // Bills billed to a third party are found through the guarantor's registration
                    // as well; a bill that matches on both fields is added once.
                    if (contratoDoDda.VinculoAutomaticoParaTerceiro) // Cnpj raiz foi ignorado, retorno do dda foi faturado para terceiros
                    {
                        // Montar lista de dda pelo sacador avalista
                        var ddasPorSacadorAvalista = contratoDoDda.IdentificarParceiroPorCnpjRaizVinculoAutomaticoDda
                            ? ddasSelecionadasDoContrato.ToList().Where(d => d.SacadorAvalistaNumeroInscricao.RemovaSimbolos().Contains(cnpjParceiro)).ToList()
                            : ddasSelecionadasDoContrato.ToList().Where(d => d.SacadorAvalistaNumeroInscricao.RemovaSimbolos() == cnpjParceiro).ToList();

                        // Only bills not already found through the cedente are appended, so no
                        // bill appears twice for this partner.
                        ddasDoParceiro.AddRange(ddasPorSacadorAvalista.Where(d => !ddasDoParceiro.Contains(d)).ToList());
                    }

                    if (!ddasDoParceiro.Any()) { continue; }

                    // Obtem as parcelas do fornecedor
                    var parcelasDoFornecedor = parcelasDosDdasFornecedor.Where(p => p.CodigoFornecedor == dadosDoFornecedor.Codigo).ToList();

                    if (!parcelasDoFornecedor.Any()) { continue; }

                    // The withheld-tax update runs on all of this supplier's installments before
                    // matching, not only on the one that ends up linked.
                    _servicoDeParcela.UpdateParcelaImpostoRetido(parcelasDoFornecedor, taxasDeCambio);

                    // The linked list is kept per supplier, which is enough because
                    // parcelasDoFornecedor only holds that supplier's installments.
                    var parcelasVinculadas = new List<Parcela>();

                    foreach (var ddaAberta in ddasDoParceiro)
                    {
                        // Already linked installments are removed before each bill, by
                        // NumeroInterno and NumeroDaParcela, as in the document-based matcher.
                        parcelasDoFornecedor = parcelasDoFornecedor.Where(p => !parcelasVinculadas.Any(v => v.NumeroInterno == p.NumeroInterno && v.NumeroDaParcela == p.NumeroDaParcela)).ToList();

                        // The branch must match only when the company has several branches and the
                        // contract validates the company CNPJ. In every case the installment must
                        // have no payment code yet, meaning null or 0.
                        var listaDeParcelasParaPagamento = (detalheDaEmpresa.MultiplasFiliaisAtivada && contratoDoDda.ValidarCnpjDaEmpresaVinculoAutomaticoDda)
                                                            ? parcelasDoFornecedor.Where(x => x.DataVencimento == ddaAberta.VencimentoTitulo && x.TotalDoPagamento == (decimal)ddaAberta.ValorNominalTitulo
                                                                                                                                                    && x.Filial == ddaAberta.CompanyId
                                                                                                                                                    && (x.CodigoDoPagamento.Equals(null) || x.CodigoDoPagamento == 0)).ToList()
                                                            : parcelasDoFornecedor.Where(x => x.DataVencimento == ddaAberta.VencimentoTitulo
                                                                                           && x.TotalDoPagamento == (decimal)ddaAberta.ValorNominalTitulo
                                                                                           && (x.CodigoDoPagamento.Equals(null) || x.CodigoDoPagamento == 0)).ToList();

                        // An ambiguous bill is skipped under this contract option instead of
                        // taking the first candidate.
                        if (contratoDoDda != null && contratoDoDda.NaoVincularDdaQuandoEncontrarMaisDeUmaParcela && listaDeParcelasParaPagamento.Count() > 1) { continue; }

                        var parcelaDoDda = listaDeParcelasParaPagamento.FirstOrDefault();

                        if (parcelaDoDda == null) { continue; }

                        // Under root matching the same bill can come from several suppliers
                        // sharing a root, so a bill that is already linked is skipped before it or
                        // its installment is changed; the count check looks only at this supplier's bills.
                        if (contratoDoDda != null && contratoDoDda.UsarCnpjRaizNoDda && (ddaVinculados.Count(d => ddasDoParceiro.Contains(d)) == ddasDoParceiro.Count || ddaVinculados.Contains(ddaAberta))) { continue; }

                        // As in the document-based matcher, the total from before the discount
                        // feeds ValorNota and ValorDoPagamento.
                        var totalDoPagamento = parcelaDoDda.TotalDoPagamento;

                        // The bill's discount is applied to the installment itself, so the
                        // installment's totals change.
                        if (_parametrosPagamento != null && _parametrosPagamento.SugerirDescontoPorInstrucao)
                        {
                            parcelaDoDda.ValorDoDesconto = Convert.ToDecimal(ddaAberta.Valor1Desconto);
                            parcelaDoDda.TotalDoPagamento = totalDoPagamento - parcelaDoDda.ValorDoDesconto;
                            parcelaDoDda.TotalAPagar = totalDoPagamento - parcelaDoDda.ValorDoDesconto;
                        }

                        // The installment is rebuilt from its possibly discounted
                        // TotalDoPagamento; its withheld tax was already updated with the whole
                        // supplier list above.
                        _servicoDeParcela.ObtemNovaParcelaPeloCampo(parcelaDoDda, nameof(Parcela.TotalDoPagamento), taxasDeCambio, 0, false);

                        ddaAberta.DataPagamento = ddaAberta.VencimentoTitulo;
                        ddaAberta.CodFilial = parcelaDoDda.CodigoDaFilial;
                        ddaAberta.CodigoParceiro = parcelaDoDda.CodigoFornecedor;
                        ddaAberta.NumeroNota = parcelaDoDda.NumeroNota.ToString();
                        ddaAberta.EmissaoNota = parcelaDoDda.DataLancamento;
                        ddaAberta.VencimentoNota = parcelaDoDda.DataVencimento;
                        ddaAberta.ValorNota = Convert.ToDouble(totalDoPagamento);
                        ddaAberta.ListaDeParcelas = new List<Parcela>() { parcelaDoDda };
                        ddaAberta.ValorDoPagamento = totalDoPagamento - parcelaDoDda.ValorDoDesconto;
                        ddaAberta.DocumentoId = parcelaDoDda.NumeroInterno;
                        ddaAberta.TipoDocumento = parcelaDoDda.CodigoDoTipoDeDocumento;

                        // Captura o item de formulario para enviar o CodigoFornecedor na PaymentDocumentEntry
                        ddaAberta.ItemDeFormulario = parcelaDoDda.ItemDeFormulario;

                        // Adding the bill here is what lets the root check above skip it when
                        // another supplier with the same root reaches it later.
                        ddaVinculados.Add(ddaAberta);
                        parcelasVinculadas.Add(parcelaDoDda);
                    }
                }
            }

            return ddaVinculados;
        }

        #endregion
    }
}
