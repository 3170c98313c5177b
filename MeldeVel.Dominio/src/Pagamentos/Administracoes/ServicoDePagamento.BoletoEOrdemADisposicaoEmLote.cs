/*
 * Builds batches of Boleto previews from installments, either for barcode bills or for payment
 * orders at disposal, and then saves a preview batch. Both preview methods collect the distinct
 * branch codes and optionally load those branches' default contracts. They then read the bank
 * configuration for the chosen contract's bank and pass each group of installments to a helper
 * that appends to one shared result list. The bill path also loads supplier contacts once, up
 * front. Saving calls Incluir for each preview and collects rejected installments instead of
 * stopping at the first failure.
 */
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.OrdensDePagamentoADisposicao;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public partial class ServicoDePagamento : IServicoDePagamento
    {
        public List<Boleto> ObterListaDePrevisaoPorBoletoEmLote(List<Parcela> parcelas, ParametroParaBoletoEmLote parametroParaBoletoEmLote)
        {
            // The shared _parametrosPagamento field is reloaded on every call, before the null
            // check, so it is refreshed even when the method returns null.
            _parametrosPagamento = _todosOsParametros.Obter();
            var listaDePrevisao = new List<Boleto>();

            if (parametroParaBoletoEmLote == null) return null;

            // Grouping and taking keys yields each branch code once, e.g. installments from
            // branches 1, 1 and 2 give [1, 2].
            var filiaisIds =
                parcelas
                .GroupBy(x => x.CodigoDaFilial)
                .Select(x => x.Key)
                .ToList();

            // When PagarNoContratoPadraoDaFilial is false this is an empty list and no contract
            // query runs.
            var contratosPadroesDasFiliais = ObterContratosPadroesDasFiliais(filiaisIds, parametroParaBoletoEmLote.PagarNoContratoPadraoDaFilial);

            var contrato = parametroParaBoletoEmLote.Contrato;
            // Contrato is dereferenced with no check, so the parameter must carry a contract or
            // this throws.
            var configuracaoDeBanco = _todasAsConfiguracaoesDeBancos.ObterPor(contrato.CodigoDoBanco);

            var codigosDosFornecedores =
                parcelas
                .GroupBy(p => p.CodigoFornecedor)
                .Select(p => p.Key)
                .ToList();

            // Contacts for every supplier are fetched in one query and matched in memory inside
            // the loops.
            var parceirosContatos = _todosOsParceiroContato.ObterTodosPor(codigosDosFornecedores, true, null);

            // An installment counts as a barcode bill if either the barcode or the typeable line
            // is non-blank after trimming.
            var parcelasCodigoDeBarras = parcelas.Where(p => !string.IsNullOrEmpty(p.CodigoDeBarras?.Trim()) || !string.IsNullOrEmpty(p.LinhaDigitavel?.Trim()));

            // Keys use the untrimmed values plus the supplier, so three installments sharing a
            // barcode and supplier become one group. Values that differ only by whitespace form
            // separate groups.
            foreach (var grupoPorCodigoDeBarras in parcelasCodigoDeBarras.GroupBy(x => new { x.CodigoDeBarras, x.LinhaDigitavel, x.CodigoFornecedor }))
            {
                var parcelasPorCodigoDeBarras = grupoPorCodigoDeBarras.ToList();

                // This may be null when the supplier has no contact; it is passed by ref so the
                // next call can replace it.
                var parceiroContato = parceirosContatos.FirstOrDefault(x => x.ParceiroCodigo == grupoPorCodigoDeBarras.Key.CodigoFornecedor);
                TrocarBeneficiarioPagamentoPorBeneficiarioNotaSeNecessario(parcelasPorCodigoDeBarras, ref parceiroContato, parceirosContatos, grupoPorCodigoDeBarras.Key.CodigoFornecedor);

                ObterPrevisaoDePagamentoBoletoAgrupamentoDeParcela(parcelasPorCodigoDeBarras, parametroParaBoletoEmLote, contrato, listaDePrevisao, parceiroContato, configuracaoDeBanco, contratosPadroesDasFiliais);
            }

            // This filter is the exact complement of the one above, so every installment goes
            // through exactly one of the two loops.
            var parcelasSemCodigoDeBarras = parcelas.Where(p => string.IsNullOrEmpty(p.CodigoDeBarras?.Trim()) && string.IsNullOrEmpty(p.LinhaDigitavel?.Trim()));
            foreach (var parcela in parcelasSemCodigoDeBarras)
            {
                var parcelasPorCodigoDeBarras = new List<Parcela>() { parcela };

                var parceiroContato = parceirosContatos.FirstOrDefault(x => x.ParceiroCodigo == parcela.CodigoFornecedor);
                TrocarBeneficiarioPagamentoPorBeneficiarioNotaSeNecessario(parcelasPorCodigoDeBarras, ref parceiroContato, parceirosContatos, parcela.CodigoFornecedor);

                ObterPrevisaoDePagamentoBoletoAgrupamentoDeParcela(parcelasPorCodigoDeBarras, parametroParaBoletoEmLote, contrato, listaDePrevisao, parceiroContato, configuracaoDeBanco, contratosPadroesDasFiliais);
            }

            // The accumulated previews are post-processed by
            // PreencherValidacaoParceiroNegocioComCredito, and its result is what callers receive.
            return PreencherValidacaoParceiroNegocioComCredito(listaDePrevisao);
        }

        private List<ContratoBancarioDePagamento> ObterContratosPadroesDasFiliais(List<int> filiaisIds, bool pagarNoContratoPadraoDaFilial)
        {
            var contratosPadroesDasFiliais = new List<ContratoBancarioDePagamento>();
            if (!pagarNoContratoPadraoDaFilial) return contratosPadroesDasFiliais;

            // This writes the branch list into the shared filter field, so the field keeps these
            // codes after the method returns.
            _filtraContratoBancarioDePagamentoPorFilial.CodigoFilial = filiaisIds;

            // Only contracts flagged ContratoPadraoDaFilial are kept from the query result.
            contratosPadroesDasFiliais = _servicoDoContrato.ObterPor(new IFiltraContratoBancarioDePagamento[] { _filtraContratoBancarioDePagamentoPorFilial }, true)
                .Where(x => x.ContratoPadraoDaFilial).ToList();

            return contratosPadroesDasFiliais;
        }

        public List<Boleto> ObterListaDePrevisaoPorOrdemDePagamentoADisposicaoEmLote(List<Parcela> parcelas, ParametroDaOrdemDePagamentoADisposicao parametroDaOrdemDePagamentoADisposicao)
        {
            var listaDePrevisao = new List<Boleto>();
            // Unlike the bill path, this method does not reload _parametrosPagamento before
            // running.
            if (parametroDaOrdemDePagamentoADisposicao == null) return null;

            var filiaisIds =
                parcelas
                .GroupBy(x => x.CodigoDaFilial)
                .Select(x => x.Key)
                .ToList();

            var contratosPadroesDasFiliais = ObterContratosPadroesDasFiliais(filiaisIds, parametroDaOrdemDePagamentoADisposicao.PagarNoContratoPadraoDaFilial);

            var contrato = parametroDaOrdemDePagamentoADisposicao.Contrato;
            var configuracaoDeBanco = _todasAsConfiguracaoesDeBancos.ObterPor(contrato.CodigoDoBanco);
            // With AgrupaPorParceiro set, the helper runs once per supplier with all that
            // supplier's installments. Otherwise it runs once per installment.
            if (parametroDaOrdemDePagamentoADisposicao.AgrupaPorParceiro)
            {
                foreach (var grupoFornecedor in parcelas.GroupBy(x => x.CodigoFornecedor))
                {
                    // Re-filtering the full list gives the same installments, in the same order,
                    // as the group itself.
                    var parcelasPorFornecedor = parcelas
                        .Where(p => p.CodigoFornecedor == grupoFornecedor.Key)
                        .ToList();

                    ObterOrdemDePagamentoPorAgrupamentoDeParcela(parcelasPorFornecedor, parametroDaOrdemDePagamentoADisposicao, contrato, listaDePrevisao, configuracaoDeBanco, contratosPadroesDasFiliais);
                }
            }
            else
            {
                foreach (var parcela in parcelas)
                {
                    var parcelasPorCodigoBarrasOuDataEVencimento = new List<Parcela>() { parcela };

                    ObterOrdemDePagamentoPorAgrupamentoDeParcela(parcelasPorCodigoBarrasOuDataEVencimento, parametroDaOrdemDePagamentoADisposicao, contrato, listaDePrevisao, configuracaoDeBanco, contratosPadroesDasFiliais);
                }
            }

            return listaDePrevisao;
        }

        public List<Parcela> GeraOrdemDePagamentoADisposicaoEmLote(List<Boleto> listaDePrevisaoDePagamento, Action<int> acaoProgresso = null)
        {
            var parcelasRejeitadas = new List<Parcela>();

            var posicaoInsercao = 0;

            foreach (var prevOrdemDePag in listaDePrevisaoDePagamento)
            {
                try
                {
                    // Each preview is included on its own, so one failure does not stop the
                    // remaining ones.
                    Incluir(prevOrdemDePag);
                }
                catch (Exception e)
                {
                    // The exception text, with any "Validation failed:" marker removed and
                    // trimmed, is stored on each installment of the failed preview. For example,
                    // "Validation failed: X" becomes "X".
                    prevOrdemDePag.Parcelas.ForEach(c => c.Observacao = e.Message.Replace("Validation failed:", "").Trim());
                    parcelasRejeitadas.AddRange(prevOrdemDePag.Parcelas);
                }

                // This runs after every preview, success or failure. The post-increment makes the
                // first reported position 0.
                acaoProgresso?.Invoke(posicaoInsercao++);
            }

            return parcelasRejeitadas;
        }
    }
}
