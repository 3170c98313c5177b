/*
 * Matches Dda payment slips to open payable installments and copies each matched installment's
 * branch, supplier, note, due date and payment values onto its slip. MontarListaDeDdaEmAberto
 * takes the caller's selection, or loads the not-linked slips when that selection is empty. It
 * then fetches the slips' contracts and the server day's exchange rates and passes them to the
 * matcher for the chosen link type. The invoice-number matcher queries open installments once for
 * the whole due-date range and links each installment to at most one slip. The filter objects held
 * in fields are configured in place right before each query, so their settings persist on the
 * service between calls.
 */
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.DDAs.Filtros;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;
using MeldeVel.Dominio.TiposDeEndereco;
using MeldeVel.Infra.Arquivos.Pagamento.DDAs.Enumeradores;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.Pagamentos.DDAs
{
    public partial class ServicoDeDda : IServicoDeDda
    {
        /// <summary>
        /// Sets the slip's partner code from the guarantor's registration number when one is
        /// present, otherwise from the partners already known for the slip.
        /// </summary>
        private void AtualizarParceiroFornecedorCasoNecessario(Dda ddaParam, Parceiro parceiroDoDda,
            List<Parceiro> listaDeParceirosDoDda)
        {
            // Trim('0') removes zeros from both ends, so a blank or all-zero number becomes empty
            // and takes the first branch.
            string cnpjCpfParceiro = ddaParam.SacadorAvalistaNumeroInscricao.RemoverFormatacao().Trim('0').ToString();
            if (string.IsNullOrEmpty(cnpjCpfParceiro))
            {
                // An existing code is kept only when there is more than one candidate partner;
                // with zero or one candidate it is overwritten below.
                if (!string.IsNullOrEmpty(ddaParam.CodigoParceiro) && listaDeParceirosDoDda.Count > 1) return;
                var parceiroSelecionado = listaDeParceirosDoDda.FirstOrDefault();
                // The explicitly given partner wins over the list; with no given partner and an
                // empty list the code becomes null.
                ddaParam.CodigoParceiro = parceiroDoDda != null ? parceiroDoDda.Codigo : parceiroSelecionado?.Codigo;
            }
            else
            {
                // The code is always overwritten here, with null when no supplier has this number.
                var parceiroTotvs = _todosOsParceiros.ObterPorCnpj(cnpjCpfParceiro, TipoDeParceiro.Fornecedor);
                ddaParam.CodigoParceiro = parceiroTotvs?.Codigo;
            }
        }
        /// <summary>
        /// True only for a positive difference while the partial-payment-by-instruction-discount
        /// parameter is off, and missing parameters count as off; a difference of 10 with the flag
        /// off gives true, and a difference of 0 gives false.
        /// </summary>
        private bool ValidarValorPagamentoParcial(decimal difDddaParcelas)
        {
            return difDddaParcelas > decimal.Zero &&
                   !(_parametrosPagamento?.PagamentoParcialDescontoPorInstrucao ?? false);
        }
        /// <summary>
        /// True for a positive difference when either the slip has no instruction discount while
        /// the parameter is on, or the installments sum above the slip's nominal value; 1050 of
        /// installments against a nominal 1000 with a difference of 50 gives true.
        /// </summary>
        private bool ValidarValorDescontoPorInstruçao(Dda ddaParam, decimal vDddaParcelas, decimal difDddaParcelas)
        {
            return (!ddaParam.DescontoPorInstrucao && (_parametrosPagamento?.PagamentoParcialDescontoPorInstrucao ?? false)
               || vDddaParcelas > (decimal)ddaParam.ValorNominalTitulo) && difDddaParcelas > decimal.Zero;
        }

        /// <summary>
        /// The selection is copied, so the caller's list is never replaced, although the matchers
        /// change the Dda objects themselves.
        /// </summary>
        public List<Dda> MontarListaDeDdaEmAberto(List<Dda> ddasSelecionados, TipoVinculoDdaEnum tipoDeVinculo)
        {            
            List<Dda> ddaEmAberto = new List<Dda>();
            ddaEmAberto.AddRange(ddasSelecionados);
            if (!ddaEmAberto.Any())
            {
                // The shared status filter field is set to not-linked right before the query.
                List<IFiltroDda> filtrosDda = new List<IFiltroDda>() { _filtroDdaPorStatus };
                _filtroDdaPorStatus.StatusDda = Convert.ToInt32(EnumDdaTipoStatus.NaoVinculado);
                ddaEmAberto = _todosDda.ObterPor(filtrosDda.ToArray()).ToList();
            }
            int[] listaCodigosDos = ddaEmAberto.Select(d => d.CodigoDoContrato).ToArray();
            var listaContratosDosDdaIn = _servicoDoContrato.ObterPor(listaCodigosDos, false);
            var hoje = _dataDoServidor.DataAgora().Date;
            // Rates are read for the server's date with the time part dropped.
            var taxasDeCambio = _todasAsTaxaDeCambio.ObterPor(hoje);
            List<Dda> listaFinalDdaEmAberto = new List<Dda>();
            // Any link type without a case here returns an empty list.
            switch (tipoDeVinculo)
            {
                case TipoVinculoDdaEnum.VinculoAutomaticoPorIdentificacaoFiscal:
                    {
                        listaFinalDdaEmAberto = MontaListaDeDdaEmAbertoPorIdentificacaoFiscal(ddaEmAberto, taxasDeCambio, listaContratosDosDdaIn);
                        break;
                    }
                case TipoVinculoDdaEnum.VinculoAutomaticoPorDocumento:
                    {
                        listaFinalDdaEmAberto = MontaListaDeDdaEmAbertoPorDocumento(ddaEmAberto, taxasDeCambio, listaContratosDosDdaIn);
                        break;
                    }
                case TipoVinculoDdaEnum.VinculoAutomaticoPorNumeroFatura:
                    {
                        listaFinalDdaEmAberto = MontaListaDeDdaEmAbertoPorNumeroFatura(ddaEmAberto, taxasDeCambio, listaContratosDosDdaIn);
                        break;
                    }
            }
            return listaFinalDdaEmAberto;
        }

        private List<Dda> MontaListaDeDdaEmAbertoPorNumeroFatura(List<Dda> ddasSelecionadas, List<TaxaDeCambio> taxasDeCambio, List<ContratoBancarioDePagamento> contratosDosDdas)
        {
            // Only open installments due between the earliest and latest slip due dates are
            // loaded, so the query covers every slip in a single call. An empty list returns an
            // empty result before Min and Max are reached.
            if (!ddasSelecionadas.Any()) return new List<Dda>();
            var vencimentoMinimo = ddasSelecionadas.Min(x => x.VencimentoTitulo);
            var vencimentoMaximo = ddasSelecionadas.Max(x => x.VencimentoTitulo);
            _filtroPorVencimento.DataDeInicio = vencimentoMinimo;
            _filtroPorVencimento.DataDeTermino = vencimentoMaximo;
            _filtroPorStatusDaParcela.ParcelasAbertas = true;
            _filtroPorStatusDaParcela.ParcelasFechadas = false;
            List<Dda> ddasEncontrados = new List<Dda>();
            List<IFiltroDaParcela> filtrosDaParcela = new List<IFiltroDaParcela>()
            {
                _filtroPorVencimento,
                _filtroPorStatusDaParcela,
            };
            List<Parcela> parcelasEmAbertoFiltradas = _todasAsParcelas.ObtemAbertaPor(filtrosDaParcela.ToArray());
            // Grouping by supplier code yields each distinct supplier once, so partners and fiscal
            // data are loaded in two batch calls.
            List<string> codigosParceirosEmAberto = parcelasEmAbertoFiltradas
               .GroupBy(x => x.CodigoFornecedor)
               .Select(x => x.Key)
               .ToList();
            List<Parceiro> parceirosDasParcelas = _todosOsParceiros.ObterTodosPor(codigosParceirosEmAberto);
            List<DadosFiscaisDoParceiro> dadosFiscaisDosParceiros = _todosOsDadosFiscaisDoParceiro.ObterTodosPor(codigosParceirosEmAberto, TipoDeEnderecoEnum.Entrega, null);
            // Each partner gets the first delivery-address fiscal record with its code, or null
            // when none exists.
            parceirosDasParcelas.ForEach(p => { p.DadosFiscais = dadosFiscaisDosParceiros.FirstOrDefault(x => x.CodigoDoParceiro == p.Codigo); });
            List<Parcela> parcelasVinculadas = new List<Parcela>();            
            // Slips without a collection title number are never matched and are left out of the
            // result.
            foreach (Dda ddaSelecionado in ddasSelecionadas.Where(c => !string.IsNullOrEmpty(c.NumeroTituloCobranca)))
            {
                // Installments already linked to an earlier slip, compared by internal number and
                // installment number, are removed before matching, so an installment cannot serve
                // two slips.
                parcelasEmAbertoFiltradas = parcelasEmAbertoFiltradas.Where(p => !parcelasVinculadas.Any(v => v.NumeroInterno == p.NumeroInterno &&
                                                                                                          v.NumeroDaParcela == p.NumeroDaParcela)).ToList();
                var contratoDda = contratosDosDdas.FirstOrDefault(x => x.Codigo == ddaSelecionado.CodigoDoContrato);
                // For example " 000123 " becomes "123" when it has no symbols; the invoice number
                // is normalized the same way so leading zeros and symbols do not block a match.
                string numetoTituloDda = ddaSelecionado.NumeroTituloCobranca.Trim().RemovaSimbolos().TrimStart('0');
                // A match needs the exact due date, a total equal to the nominal value converted
                // from double, and the normalized numbers to be equal.
                var todasParcelasEmAbertoPorNoTituloCobrancaDda = parcelasEmAbertoFiltradas.Where(x => (x.DataVencimento == ddaSelecionado.VencimentoTitulo &&
                                                                                                        x.TotalDoPagamento == (decimal)ddaSelecionado.ValorNominalTitulo &&
                                                                                                        numetoTituloDda.Equals(x.NumeroDaFatura.Trim().RemovaSimbolos().TrimStart('0')))).ToList();
                // Contracts flagged this way leave an ambiguous slip unlinked instead of taking
                // the first of several matches.
                if (contratoDda != null && contratoDda.NaoVincularDdaQuandoEncontrarMaisDeUmaParcela
                            && todasParcelasEmAbertoPorNoTituloCobrancaDda.Count() > 1) continue;
                Parcela? parcelaDoDda = todasParcelasEmAbertoPorNoTituloCobrancaDda.FirstOrDefault();
                if (parcelaDoDda is null) continue;
                Parceiro parceiroFornecedorDda = parceirosDasParcelas.FirstOrDefault(x => x.Codigo == parcelaDoDda.CodigoFornecedor);
                if (parceiroFornecedorDda is null) continue;
                // When the contract asks for it, the slip's beneficiary registration prefix, its
                // first TamnhoRaizCnpj characters without symbols, must appear in the supplier's
                // CNPJ, or in the CPF when the CNPJ is empty.
                if (contratoDda?.ValidarCnpjDaEmpresaVinculoAutomaticoDda ?? false)
                {
                    string? cnpjCpfFornecedor = (!string.IsNullOrEmpty(parceiroFornecedorDda.DadosFiscais?.Cnpj?.RemovaSimbolos()?.Trim())) ? parceiroFornecedorDda.DadosFiscais?.Cnpj?.RemovaSimbolos()?.Trim() : parceiroFornecedorDda.DadosFiscais?.Cpf?.RemovaSimbolos()?.Trim();
                    if (string.IsNullOrEmpty(cnpjCpfFornecedor) || !cnpjCpfFornecedor.Contains(ddaSelecionado.CedenteNumeroInscricao.RemovaSimbolos().Substring(0, TamnhoRaizCnpj))) continue;
                }
                // The original total is kept before any discount, so with a total of 1000 and a
                // discount of 50 the slip gets ValorNota 1000 and a payment of 950.
                var totalnota = parcelaDoDda.TotalDoPagamento;
                if (_parametrosPagamento is not null && _parametrosPagamento.SugerirDescontoPorInstrucao)
                {
                    parcelaDoDda.ValorDoDesconto = Convert.ToDecimal(ddaSelecionado.Valor1Desconto);
                    parcelaDoDda.TotalDoPagamento = totalnota - parcelaDoDda.ValorDoDesconto;
                    parcelaDoDda.TotalAPagar = totalnota - parcelaDoDda.ValorDoDesconto;
                }
                // Withheld tax is recalculated first, and then the installment is recomputed from
                // its TotalDoPagamento with the same rates.
                _servicoDeParcela.UpdateParcelaImpostoRetido(new List<Parcela> { parcelaDoDda}, taxasDeCambio);
                _servicoDeParcela.ObtemNovaParcelaPeloCampo(parcelaDoDda, "TotalDoPagamento", taxasDeCambio);
                ddaSelecionado.DataPagamento = ddaSelecionado.VencimentoTitulo;
                ddaSelecionado.CodFilial = parcelaDoDda.CodigoDaFilial;
                ddaSelecionado.CodigoParceiro = parcelaDoDda.CodigoFornecedor;
                ddaSelecionado.NumeroNota = parcelaDoDda.NumeroNota.ToString();
                ddaSelecionado.EmissaoNota = parcelaDoDda.DataLancamento;
                ddaSelecionado.VencimentoNota = parcelaDoDda.DataVencimento;
                ddaSelecionado.ValorNota = Convert.ToDouble(totalnota);
                // This subtracts the installment's current discount even when no discount was
                // suggested above.
                ddaSelecionado.ValorDoPagamento = totalnota - parcelaDoDda.ValorDoDesconto;
                ddaSelecionado.ListaDeParcelas = new List<Parcela>() { parcelaDoDda };
                ddaSelecionado.DocumentoId = parcelaDoDda.NumeroInterno;
                ddaSelecionado.TipoDocumento = parcelaDoDda.CodigoDoTipoDeDocumento;
                ddaSelecionado.ItemDeFormulario = parcelaDoDda.ItemDeFormulario;
                ddasEncontrados.Add(ddaSelecionado);
                // Recording the installment here is what makes the filter at the top of the loop
                // skip it for later slips.
                parcelasVinculadas.Add(parcelaDoDda);
            }
            return ddasEncontrados;
        }
    }
}
