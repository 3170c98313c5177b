/*
 * Loads open installments (parcelas) through a set of query filters, converts their amounts
 * according to the configured document-currency mode, and recalculates discount, fine, interest,
 * withheld tax and totals whenever one field changes. ObterPor fills the filter objects and
 * queries the repository. It then applies one of three currency treatments, rescales withheld tax,
 * fills beneficiary names and blanks unknown cost centers, and optionally trims the list by data
 * ownership. ObtemNovaParcelaPeloCampo is the recalculation hub, and most of its paths end in
 * AtualizaTotalDoPagamento. ObtemNovaParcelaPeloCampo and the Update methods store the
 * exchange-rate list in _taxasDeCambio, which the conversion step then reads. Server date, company
 * details and payment parameters are captured once, in the constructor.
 */
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Comum;
using System.Linq;
using System;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Infra.Arquivos.Pagamento.DDAs.Enumeradores;
using MeldeVel.Dominio.Pagamentos.DDAs;
using System.Collections.Generic;
using MeldeVel.Dominio.Sbo.Descontos;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Sbo.PropriedadeDados;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.Colaboradores;
using MeldeVel.Dominio.Sbo.Usuarios;
using MeldeVel.Infra.Tipos.Extensoes;
using Parametro = MeldeVel.Dominio.Pagamentos.Parametros.Parametro;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;

namespace MeldeVel.Dominio.Pagamentos.Parcelas
{
    /// <summary>
    /// Concurrent calls on one instance share _taxasDeCambio and the criteria written into the
    /// injected filter objects, because both are instance state mutated per call.
    /// </summary>
    public class ServicoDeParcela : IServicoDeParcela
    {
        private readonly ITodasAsTaxaDeCambio _todasAsTaxaDeCambio;
        private readonly ITodosOsSboDesconto _todosOsSboDesconto;
        private readonly ITodosOsParametros _todosOsParametros;
        private readonly ITodasAsParcelas _todasAsParcelas;
        private readonly ITodosOsParceiroContato _todosOsParceiroContato;
        private readonly IFiltroPorLancamento _filtroPorLancamento;
        private readonly IFiltroPorVencimento _filtroPorVencimento;
        private readonly IFiltroPorFornecedor _filtroPorFornecedor;
        private readonly IFiltroPorNumeroDaNota _filtroPorNumeroDaNota;
        private readonly IFiltroPorNumeroDoDocumento _filtroPorNumeroDoDocumento;
        private readonly IFiltroPorFilial _filtroPorFilial;
        private readonly IFiltroPorProjeto _filtroPorProjeto;
        private readonly IFiltroPorFormaPagamento _filtroPorFormaPagamento;
        private readonly IFiltroPorNumRefFornecedor _filtroPorNumRefFornecedor;
        private readonly IFiltroPorBloqueioDePagamento _filtroPorBloqueioDePagamento;
        private readonly IFiltroPorGrupoParceiro _filtroPorGrupoParceiro;
        private readonly ITodasAsPropriedadeDadoUsuario _todasAsPropriedadeDadoUsuario;
        private readonly IUsuarioConectado _usuarioConectado;
        private readonly ITodosOsColaborador _todosOsColaborador;
        private readonly ITodosOsUsuariosSbo _todosOsUsuariosSbo;
        private readonly ITodasAsFiliais _todasAsFiliais;
        /// <summary>
        /// Snapshot taken at construction; replaced by a new Parametro when the service returns
        /// null, so members read it without null checks. It is distinct from the per-call
        /// _todosOsParametros.Obter() reads.
        /// </summary>
        private readonly Parametro _parametrosDePagamento;
        private IServicoDeSboCentroDeCusto _servicoDeSboCentroDeCusto;
        private readonly IFiltroStatusProcessamento _filtroPorStatusProcessamento;
        /// <summary>
        /// Date part only, fixed at construction: conversion matches TaxaDeCambio.DataTaxa against
        /// this day, so an instance kept past midnight keeps using the earlier day's rate.
        /// </summary>
        private readonly DateTime _dataDoServidor;
        private readonly DetalheDaEmpresa _dadosDaEmpresa;
        /// <summary>
        /// Fallback used by CasasDecimaisDeValores when the company reports zero or negative
        /// decimal places.
        /// </summary>
        private const int CasasDecimaisPadraoDeValores = 2;
        /// <summary>
        /// Written by ObtemNovaParcelaPeloCampo and the Update methods and read by
        /// ConverterValoresDaParcelaEmMoedaEstrangeira through FirstOrDefault, so it must be
        /// assigned before any conversion runs.
        /// </summary>
        private List<TaxaDeCambio> _taxasDeCambio;
        private readonly ParametroGeral _parametroGeral;
        private readonly IFiltroPorDataPagamento _filtroPorDataPagamento;
        /// <summary>
        /// Compared with Parcela.TipoDeJurosId in UpdateParcelaJurosMulta; only parcels whose value
        /// equals it are recalculated there.
        /// </summary>
        private const int ValorZero = 0;
        /// <summary>
        /// Raw value compared with ConsiderarValorMoedaDocumento in the conversion step; when they
        /// match, exchange variation is forced to zero.
        /// </summary>
        private const int ConsiderarValorMoedaDocumentoSemVariacaoCambial = 3;
        #region [ Construtor ]

        /// <summary>
        /// Besides storing dependencies, it calls Obter on the server date, company details,
        /// general parameters and payment parameters immediately, so those values stay fixed for
        /// the instance's lifetime.
        /// </summary>
        public ServicoDeParcela(IDetalhesDaEmpresa detalhesDaEmpresa, 
            IDataDoServidor dataDoServidor, 
            ITodasAsTaxaDeCambio todasAsTaxaDeCambio,
            ITodosOsSboDesconto todosOsSboDesconto, 
            ITodosOsParametros todosOsParametros, 
            ITodasAsParcelas todasAsParcelas,
            ITodosOsParceiroContato todosOsParceiroContato, 
            IFiltroPorLancamento filtroPorLancamento, 
            IFiltroPorVencimento filtroPorVencimento, 
            IFiltroPorFornecedor filtroPorFornecedor, 
            IFiltroPorNumeroDaNota filtroPorNumeroDaNota,
            IFiltroPorNumeroDoDocumento filtroPorNumeroDoDocumento,
            IFiltroPorFilial filtroPorFilial, 
            IFiltroPorProjeto filtroPorProjeto, 
            IFiltroPorFormaPagamento filtroPorFormaPagamento, 
            IFiltroPorNumRefFornecedor filtroPorNumRefFornecedor,
            IFiltroPorBloqueioDePagamento filtroPorBloqueioDePagamento, 
            IFiltroPorGrupoParceiro filtroPorGrupoParceiro, 
            ITodosOsParametrosGerais todosOsParametrosGerais,
            ITodasAsPropriedadeDadoUsuario todasAsPropriedadeDadoUsuario, 
            IUsuarioConectado usuarioConectado, 
            ITodosOsColaborador todosOsColaborador, 
            ITodosOsUsuariosSbo todosOsUsuariosSbo, 
            IServicoDeParametro parametrosDePagamento,
            ITodasAsFiliais todasAsFiliais,
            IServicoDeSboCentroDeCusto servicoDeSboCentroDeCusto,
            IFiltroStatusProcessamento filtroPorStatusProcessamento,
            IFiltroPorDataPagamento filtroPorDataPagamento)
        {
            _todasAsTaxaDeCambio = todasAsTaxaDeCambio;
            _todosOsSboDesconto = todosOsSboDesconto;
            _todosOsParametros = todosOsParametros;
            _todasAsParcelas = todasAsParcelas;
            _todosOsParceiroContato = todosOsParceiroContato;
            _filtroPorLancamento = filtroPorLancamento;
            _filtroPorVencimento = filtroPorVencimento;
            _filtroPorFornecedor = filtroPorFornecedor;
            _filtroPorNumeroDaNota = filtroPorNumeroDaNota;
            _filtroPorNumeroDoDocumento = filtroPorNumeroDoDocumento;
            _filtroPorFilial = filtroPorFilial;
            _filtroPorProjeto = filtroPorProjeto;
            _filtroPorFormaPagamento = filtroPorFormaPagamento;
            _filtroPorNumRefFornecedor = filtroPorNumRefFornecedor;
            _filtroPorBloqueioDePagamento = filtroPorBloqueioDePagamento;
            _filtroPorGrupoParceiro = filtroPorGrupoParceiro;
            _todasAsPropriedadeDadoUsuario = todasAsPropriedadeDadoUsuario;
            _usuarioConectado = usuarioConectado;
            _todosOsColaborador = todosOsColaborador;
            _todosOsUsuariosSbo = todosOsUsuariosSbo;
            // Dropping the time makes the equality test against DataTaxa compare whole days.
            _dataDoServidor = dataDoServidor.DataAgora().Date;
            _dadosDaEmpresa = detalhesDaEmpresa.Obter();
            _parametroGeral = todosOsParametrosGerais.Obter();
            _todasAsFiliais = todasAsFiliais;
            _parametrosDePagamento = parametrosDePagamento.Obter() ?? new Parametro();
            _servicoDeSboCentroDeCusto = servicoDeSboCentroDeCusto;
            _filtroPorStatusProcessamento = filtroPorStatusProcessamento;
            _filtroPorDataPagamento = filtroPorDataPagamento;
        }
        #endregion

        #region [ MÉTODOS PÚBLICOS ]

        /// <summary>
        /// Order matters: currency treatment must precede the withheld-tax rescale, because that
        /// rescale reads the converted TotalAPagar and ValorParcela. The foreign-currency mirror
        /// fields are refreshed only after all amounts are settled.
        /// </summary>
        public List<Parcela> ObterPor(FiltroDaParcela filtroDaParcela)
        {
            // Read fresh on every call, unlike _parametrosDePagamento, which was captured at
            // construction.
            var parametro = _todosOsParametros.Obter();

            // ObterFiltros writes the request's criteria into the injected filter instances and
            // returns only the ones that apply.
            List<IFiltroDaParcela> filtros = ObterFiltros(filtroDaParcela);
            List<Parcela> parcelas = _todasAsParcelas.ObtemAbertaPor(filtros.ToArray());
            // Every returned parcel starts with the default interest type from the parameters,
            // overwriting whatever the repository loaded.
            parcelas.ForEach(c => c.TipoDeJurosId = parametro.TipoDeJurosPadrao);
            // Distinct currency codes, a null or empty code included, so rates are fetched once
            // per currency for the server date.
            var moedas = parcelas.GroupBy(g => g.Moeda).Select(p => p.Key).ToList();
            var taxasDeCambio = _todasAsTaxaDeCambio.ObterPor(moedas, _dataDoServidor.Date);
            // A null parameter object or any value other than the two named modes falls to the
            // document-currency treatment.
            switch (parametro?.ConsiderarValorMoedaDocumento)
            {
                case (int)ConsiderarValorMoedaDocumentoEnum.MoedaCorrente:
                    AplicarMoedaCorrente(parcelas, taxasDeCambio);
                    break;
                case (int)ConsiderarValorMoedaDocumentoEnum.MoedaCorrenteComTaxaDoDocumento:
                    AplicarMoedaCorrenteComTaxaDoDocumento(parcelas);
                    break;
                default:
                    AplicarMoedaDocumento(parcelas, taxasDeCambio);
                    break;
            }
            // Snapshots each parcel's withheld tax and recomputes totals. Foreign parcels in
            // document-currency mode were already passed through this per parcel inside
            // AplicarMoedaDocumento, so for them this second pass starts from the value the first
            // produced.
            UpdateParcelaImpostoRetido(parcelas, taxasDeCambio);

            // The `!` is lifted over a nullable bool: a null parameter object yields null and then
            // false, so names are filled only when parameters exist and third-party payment is not
            // allowed.
            if (!parametro?.PermitirInformarPagamentoTerceiroDocumento ?? false)
                PreencherBeneficiarios(parcelas);

            ValidarCentroDeCustosDaParcela(parcelas);
            parcelas.ForEach(AtualizarValoresEmMoedaEstrangeira);
            // Owner names and combo descriptions are filled only on the data-ownership path; with
            // the flag off, the list is returned without them.
            return _parametroGeral?.HabilitarPropriedadeDados == true ? FiltrarPorPropriedadeDeDados(parcelas, filtroDaParcela) : parcelas;
        }

        /// <summary>
        /// Local-currency or currency-less parcels are only stamped with the company currency.
        /// Foreign ones get their local balances replaced by the stored foreign balances, and the
        /// total is recomposed as foreign total + interest + fine − foreign discount. Withheld tax
        /// is divided by the document rate, e.g. 500 at TaxaMoeda 5 becomes 100, and is then
        /// rescaled at once for that parcel.
        /// </summary>
        private void AplicarMoedaDocumento(List<Parcela> parcelas, List<TaxaDeCambio> taxasDeCambio)
        {
            parcelas.ForEach(p =>
            {
                // Runs before ValorParcela is replaced, so the Argentine percentage base uses the
                // pre-replacement ValorParcela.
                PreencherImpostoRetidoArgentina(p);

                // An empty currency is treated as the company currency and written back, so later
                // steps see a real code.
                if (p.Moeda == _dadosDaEmpresa.MoedaCorrente || string.IsNullOrEmpty(p.Moeda))
                {
                    p.Moeda = _dadosDaEmpresa.MoedaCorrente;
                    return;
                }

                p.TotalDoPagamento = p.TotalMoedaEstrangeira + (p.ValorDoJurosMora + p.ValorMulta - p.ValorDescontoMoedaEstrangeira);
                p.TotalAPagar = p.TotalAPagarMoedaEstrangeira - p.ValorDescontoMoedaEstrangeira;
                p.SaldoParcela = p.SaldoParcelaMoedaEstrangeira;
                p.ValorParcela = p.ValorParcelaMoedaEstrangeira;
                // Both guards are needed: no tax means nothing to convert, and a zero document
                // rate would make the division throw.
                if (p.ValorDoImpostoRetido > 0 && p.TaxaMoeda != 0)
                    p.ValorDoImpostoRetido /= p.TaxaMoeda;

                UpdateParcelaImpostoRetido(new List<Parcela> { p }, taxasDeCambio);
            });
        }

        /// <summary>
        /// Amounts stay in local currency; only withheld tax is moved from the document rate to
        /// today's rate, tax / TaxaMoeda × today's Taxa. For example, 500 at TaxaMoeda 5 with
        /// today's rate 5.5 gives 100 × 5.5 = 550.
        /// </summary>
        private void AplicarMoedaCorrente(List<Parcela> parcelas, List<TaxaDeCambio> taxasDeCambio)
        {
            parcelas.ForEach(p =>
            {
                // Local-currency parcels need no rate change, only the Argentine percentage step.
                if (p.Moeda == _dadosDaEmpresa.MoedaCorrente)
                {
                    PreencherImpostoRetidoArgentina(p);
                    return;
                }

                // With no tax or no rates at all, the parcel is left untouched, including the
                // Argentine percentage step.
                if (p.ValorDoImpostoRetido <= 0 || !taxasDeCambio.Any())
                    return;

                // A currency without a rate for the day falls back to a new TaxaDeCambio instance
                // instead of null.
                var taxaDeCambio = taxasDeCambio.FirstOrDefault(x => x.Moeda == p.Moeda) ?? new TaxaDeCambio();
                // A zero document rate treats the stored tax as already being in the document
                // currency.
                var valorIntermediario = p.TaxaMoeda != 0 ? p.ValorDoImpostoRetido / p.TaxaMoeda : p.ValorDoImpostoRetido;
                p.ValorDoImpostoRetido = valorIntermediario * taxaDeCambio.Taxa;

                PreencherImpostoRetidoArgentina(p);
            });
        }

        /// <summary>
        /// Keeps local-currency amounts. For foreign parcels, outside Argentina, withheld tax is
        /// multiplied by the document rate, e.g. 100 at TaxaMoeda 5 becomes 500. Local-currency
        /// parcels get only the Argentine step.
        /// </summary>
        private void AplicarMoedaCorrenteComTaxaDoDocumento(List<Parcela> parcelas)
        {
            parcelas.ForEach(p =>
            {
                if (p.Moeda == _dadosDaEmpresa.MoedaCorrente)
                {
                    PreencherImpostoRetidoArgentina(p);
                    return;
                }

                var saldoParcelaAnterior = p.SaldoParcela.Copy2();
                var valorParcelaAnterior = p.ValorParcela.Copy2();
                p.SaldoParcela = p.SaldoParcelaMoedaEstrangeira * p.TaxaMoeda;
                p.ValorParcela = p.ValorParcelaMoedaEstrangeira * p.TaxaMoeda;
                var diferencaDoSaldoDaParcela = p.SaldoParcela - saldoParcelaAnterior;
                var diferencaDoValorDaParcela = p.ValorParcela - valorParcelaAnterior;
                p.SaldoParcela -= diferencaDoSaldoDaParcela;
                p.ValorParcela -= diferencaDoValorDaParcela;

                PreencherImpostoRetidoArgentina(p);

                // Argentina is excluded because PreencherImpostoRetidoArgentina has already turned
                // the value into an amount computed on local ValorParcela.
                if (p.ValorDoImpostoRetido > 0 && p.TaxaMoeda != 0 && _dadosDaEmpresa.Pais != "AR")
                    p.ValorDoImpostoRetido *= p.TaxaMoeda;
            });
        }

        /// <summary>
        /// For Argentine companies, the stored tax is read as a percentage and replaced by that
        /// share of ValorParcela − ValorImpostoIcms. For example, 3 with ValorParcela 1000 and ICMS
        /// 100 gives 3/100 × 900 = 27. Each treatment calls it at most once per parcel, since a
        /// second call would compound.
        /// </summary>
        private void PreencherImpostoRetidoArgentina(Parcela parcela)
        {
            if (_dadosDaEmpresa.Pais != "AR")
                return;

            parcela.ValorDoImpostoRetido = parcela.ValorDoImpostoRetido / 100 * (parcela.ValorParcela - parcela.ValorImpostoIcms);
        }

        /// <summary>
        /// Collects the distinct positive beneficiary codes, fetches their contacts in one query
        /// and matches by code. When no codes or no contacts are found, existing names are left
        /// untouched.
        /// </summary>
        private void PreencherBeneficiarios(List<Parcela> parcelas)
        {
            var beneficiariosPagamento = parcelas.Where(x => x.BeneficiarioDePagamento > 0).GroupBy(b => b.BeneficiarioDePagamento).Select(s => s.Key).ToList();

            if (!beneficiariosPagamento.Any())
                return;

            var parceiros = _todosOsParceiroContato.ObterPor(beneficiariosPagamento);

            if (!parceiros.Any())
                return;

            parcelas.ForEach(p =>
            {
                var parceiro = parceiros.FirstOrDefault(x => x.Codigo == p.BeneficiarioDePagamento);
                // Runs for every parcel, so parcels with no matching contact (including those
                // without a beneficiary) get a null name.
                p.NomeBeneficiarioDePagamento = parceiro?.NomeDoContato;
            });
        }

        /// <summary>
        /// A master user sees everything. Other users keep parcels with no owner (DonoTitular ≤ 0),
        /// plus parcels whose owner and document type pair matches one of their data-ownership
        /// entries. For example, an entry (TipoObjeto 18, DonoTitular 5) keeps an owner-5 parcel of
        /// type 18 but drops an owner-5 parcel of type 19.
        /// </summary>
        private List<Parcela> FiltrarPorPropriedadeDeDados(List<Parcela> parcelas, FiltroDaParcela filtroDaParcela)
        {
            // A null user is treated as non-master and goes through the ownership check.
            var usuario = _todosOsUsuariosSbo.ObterPorCodigo(_usuarioConectado.UserName);

            if (usuario != null && usuario.Master)
                return PreencherTitulares(parcelas, filtroDaParcela);

            var propriedadadeDados = _todasAsPropriedadeDadoUsuario.ObterPor(_usuarioConectado.UserName);

            // Only the two compared fields are kept, so the match inside the per-parcel predicate
            // is a plain pair comparison.
            var propriedadeDadosConvertida = propriedadadeDados.Select(p => new { p.TipoObjeto, p.DonoTitular }).ToList();

            var parcelasFiltradas = parcelas.Where(x => x.DonoTitular <= 0 || propriedadeDadosConvertida.Any(p => p.DonoTitular == x.DonoTitular && p.TipoObjeto == x.CodigoDoTipoDeDocumento)).ToList();

            return PreencherTitulares(parcelasFiltradas, filtroDaParcela);
        }

        /// <summary>
        /// Loads all collaborators once and resolves owner names by code; an owner with no match
        /// gets a null name. It then fills combo fields when requested and returns the same list
        /// instance.
        /// </summary>
        private List<Parcela> PreencherTitulares(List<Parcela> parcelas, FiltroDaParcela filtroDaParcela)
        {
            var titulares = _todosOsColaborador.ObterTodos();

            parcelas.Where(x => x.DonoTitular > 0).ToList().ForEach(p => p.DonoTitularNome = titulares?.FirstOrDefault(c => c.Codigo == p.DonoTitular)?.NomeCompleto);
           
            PreencherComboParcela(parcelas, filtroDaParcela.PreencherCombo);            

            return parcelas;
        }

        /// <summary>
        /// Each of the five dimension lists is loaded once. A non-empty dimension code with no
        /// matching key, with an empty description, or whose list is null is replaced by a single
        /// space. For example, Dimensao2 "CC99" absent from list 2 becomes " ". Empty codes are
        /// left as they are.
        /// </summary>
        private void ValidarCentroDeCustosDaParcela(List<Parcela> parcelas)
        {
            var centrosDeCusto1 = _servicoDeSboCentroDeCusto.ObterTodosCentroDeCustoPor(_servicoDeSboCentroDeCusto.DimensaoId1);
            var centrosDeCusto2 = _servicoDeSboCentroDeCusto.ObterTodosCentroDeCustoPor(_servicoDeSboCentroDeCusto.DimensaoId2);
            var centrosDeCusto3 = _servicoDeSboCentroDeCusto.ObterTodosCentroDeCustoPor(_servicoDeSboCentroDeCusto.DimensaoId3);
            var centrosDeCusto4 = _servicoDeSboCentroDeCusto.ObterTodosCentroDeCustoPor(_servicoDeSboCentroDeCusto.DimensaoId4);
            var centrosDeCusto5 = _servicoDeSboCentroDeCusto.ObterTodosCentroDeCustoPor(_servicoDeSboCentroDeCusto.DimensaoId5);

            parcelas.ForEach(parcela =>
            {
                var centrosDeCustoFiltrado1 = centrosDeCusto1?.FirstOrDefault(x => x.Key == parcela.Dimensao1);
                if (!string.IsNullOrEmpty(parcela.Dimensao1) && string.IsNullOrEmpty(centrosDeCustoFiltrado1?.Value))
                    parcela.Dimensao1 = " ";

                var centrosDeCustoFiltrado2 = centrosDeCusto2?.FirstOrDefault(x => x.Key == parcela.Dimensao2);
                if (!string.IsNullOrEmpty(parcela.Dimensao2) && string.IsNullOrEmpty(centrosDeCustoFiltrado2?.Value))
                    parcela.Dimensao2 = " ";

                var centrosDeCustoFiltrado3 = centrosDeCusto3?.FirstOrDefault(x => x.Key == parcela.Dimensao3);
                if (!string.IsNullOrEmpty(parcela.Dimensao3) && string.IsNullOrEmpty(centrosDeCustoFiltrado3?.Value))
                    parcela.Dimensao3 = " ";

                var centrosDeCustoFiltrado4 = centrosDeCusto4?.FirstOrDefault(x => x.Key == parcela.Dimensao4);
                if (!string.IsNullOrEmpty(parcela.Dimensao4) && string.IsNullOrEmpty(centrosDeCustoFiltrado4?.Value))
                    parcela.Dimensao4 = " ";

                var centrosDeCustoFiltrado5 = centrosDeCusto5?.FirstOrDefault(x => x.Key == parcela.Dimensao5);
                if (!string.IsNullOrEmpty(parcela.Dimensao5) && string.IsNullOrEmpty(centrosDeCustoFiltrado5?.Value))
                    parcela.Dimensao5 = " ";
            });
        }

        /// <summary>
        /// The three date-range filters are always included, whatever their dates; the handling of
        /// unset dates is left to the filter classes. The others are added only when their
        /// criterion is set. The injected instances are reused, so stale values in unused filters
        /// do no harm because those filters are not returned.
        /// </summary>
        private List<IFiltroDaParcela> ObterFiltros(FiltroDaParcela filtroDaParcela)
        {
            List<IFiltroDaParcela> filtros = new List<IFiltroDaParcela>();

            _filtroPorLancamento.DataDeInicio = filtroDaParcela.DataLancamentoInicio;
            _filtroPorLancamento.DataDeTermino = filtroDaParcela.DataLancamentoTermino;
            filtros.Add(_filtroPorLancamento);

            _filtroPorVencimento.DataDeInicio = filtroDaParcela.DataVencimentoInicio;
            _filtroPorVencimento.DataDeTermino = filtroDaParcela.DataVencimentoTermino;
            filtros.Add(_filtroPorVencimento);
            
            _filtroPorDataPagamento.DataDeInicio = filtroDaParcela.DataPagamentoInicio;
            _filtroPorDataPagamento.DataDeTermino = filtroDaParcela.DataPagamentoTermino;
            filtros.Add(_filtroPorDataPagamento);

            // Whitespace-only partner codes add no filter.
            if (!string.IsNullOrWhiteSpace(filtroDaParcela.ParceiroCodigo))
            {
                _filtroPorFornecedor.CardCode = filtroDaParcela.ParceiroCodigo;
                filtros.Add(_filtroPorFornecedor);
            }

            // The collection criteria are tested with Any(), so FiltroDaParcela must supply
            // non-null collections for them.
            if (filtroDaParcela.NumerosDaNotaFiscal.Any())
            {
                _filtroPorNumeroDaNota.NumerosDaNotaFiscal = filtroDaParcela.NumerosDaNotaFiscal;
                filtros.Add(_filtroPorNumeroDaNota);
            }

            if (filtroDaParcela.NumeroDoDocumento.Any())
            {
                _filtroPorNumeroDoDocumento.NumeroDoDocumento = filtroDaParcela.NumeroDoDocumento;
                filtros.Add(_filtroPorNumeroDoDocumento);
            }

            if (filtroDaParcela.CodigoDaFilial.Any())
            {
                _filtroPorFilial.CodigoDaFilial = filtroDaParcela.CodigoDaFilial;
                filtros.Add(_filtroPorFilial);
            }

            if (!string.IsNullOrWhiteSpace(filtroDaParcela.Projeto))
            {
                _filtroPorProjeto.Projeto = filtroDaParcela.Projeto;
                filtros.Add(_filtroPorProjeto);
            }

            // This uses IsNullOrEmpty, so a whitespace-only payment method or supplier reference
            // still produces a filter.
            if (!string.IsNullOrEmpty(filtroDaParcela.FormaDePagamento))
            {
                _filtroPorFormaPagamento.FormaDePagamento = filtroDaParcela.FormaDePagamento;
                filtros.Add(_filtroPorFormaPagamento);
            }

            if (!string.IsNullOrEmpty(filtroDaParcela.NumRefFornecedor))
            {
                _filtroPorNumRefFornecedor.NumRefFornecedor = filtroDaParcela.NumRefFornecedor;
                filtros.Add(_filtroPorNumRefFornecedor);
            }

            // Inverted condition: passing false adds a filter with value false, while passing true
            // adds no payment-block filter at all.
            if (!filtroDaParcela.BloqueioDePagamento)
            {
                _filtroPorBloqueioDePagamento.BloqueioDePagamento = filtroDaParcela.BloqueioDePagamento;
                filtros.Add(_filtroPorBloqueioDePagamento);
            }

            // Zero or negative group codes mean no group filter.
            if (filtroDaParcela.CodigoGrupo > 0)
            {
                _filtroPorGrupoParceiro.CodigoGrupo = filtroDaParcela.CodigoGrupo;
                filtros.Add(_filtroPorGrupoParceiro);
            }

            if (filtroDaParcela.StatusProcessamento.Any())
            {
                _filtroPorStatusProcessamento.StatusProcessamento = filtroDaParcela.StatusProcessamento;
                filtros.Add(_filtroPorStatusProcessamento);
            }

            return filtros;
        }

        /// <summary>
        /// fieldName is the name of the property just edited. The parcel is mutated in place and
        /// returned. Names not matched by the switch only get the withheld-tax rescale below.
        /// diasDeAtrasoDda and ehDda reach the interest calculation only.
        /// </summary>
        public Parcela ObtemNovaParcelaPeloCampo(Parcela parcela, string fieldName, List<TaxaDeCambio> taxasDeCambio, int diasDeAtrasoDda = 0, bool ehDda = false)
        {
            // Stored for ConverterValoresDaParcelaEmMoedaEstrangeira, which
            // AtualizaTotalDoPagamento calls.
            _taxasDeCambio = taxasDeCambio;
            
            // Withheld tax is rescaled from the snapshot in ImpostoRetidoTempParaCalculo in
            // proportion to how much of the parcel is paid. The base is ValorParcela when
            // positive, otherwise SaldoParcela. For example, snapshot 50, ValorParcela 1000,
            // TotalAPagar 450 and discount 50 give 50% and tax 25. When editing ValorDoDesconto,
            // the discount is not added back.
            if (parcela.SaldoParcela > 0)
            {
                var valorParaCalculo = parcela.ValorParcela > 0 ? parcela.ValorParcela : parcela.SaldoParcela;
                var porcentagem = fieldName != "ValorDoDesconto" ? ((parcela.TotalAPagar + parcela.ValorDoDesconto) / valorParaCalculo) * 100 : (parcela.TotalAPagar / valorParaCalculo) * 100;
                parcela.ValorDoImpostoRetido = parcela.ImpostoRetidoTempParaCalculo * porcentagem / 100;
            }

            switch (fieldName)
            {
                // The value comes from the balance and is rounded to 2 places; e.g. 2.5% of 1000
                // gives 25.00 and TotalAPagar 975. A non-positive result leaves TotalAPagar and
                // the totals unchanged.
                case "PorcentagemDesconto":
                    parcela.ValorDoDesconto = Math.Round(parcela.SaldoParcela * parcela.PorcentagemDesconto / 100, 2);

                    if (parcela.ValorDoDesconto <= 0) break;

                    parcela.TotalAPagar = parcela.SaldoParcela - parcela.ValorDoDesconto;
                    AtualizaTotalDoPagamento(parcela);
                    break;
                // Inverse of the percentage case: 25 on a balance of 1000 gives 2.5%.
                case "ValorDoDesconto":
                    parcela.PorcentagemDesconto = (parcela.ValorDoDesconto * 100) / parcela.SaldoParcela;

                    if (parcela.ValorDoDesconto <= 0) break;

                    parcela.TotalAPagar = parcela.SaldoParcela - parcela.ValorDoDesconto;
                    AtualizaTotalDoPagamento(parcela);
                    break;
                // A directly typed amount to pay invalidates any discount, so both discount fields
                // are cleared before totals are recomputed.
                case "TotalAPagar":
                    parcela.PorcentagemDesconto = 0;
                    parcela.ValorDoDesconto = 0;
                    AtualizaTotalDoPagamento(parcela);
                    break;
                // The fine is a percentage of TotalAPagar rounded to 2 places, e.g. 2% of 975
                // gives 19.50.
                case "PorcentagemMulta":                                                                                                 
                    parcela.ValorMulta = Math.Round((parcela.PorcentagemMulta * parcela.TotalAPagar) / 100, 2);
                    AtualizaTotalDoPagamento(parcela);
                    break;
                // The percentage is derived against the current TotalDoPagamento, which already
                // includes fine and interest, not against TotalAPagar.
                case "ValorMulta":
                    parcela.PorcentagemMulta = (parcela.ValorMulta * 100) / parcela.TotalDoPagamento;
                    AtualizaTotalDoPagamento(parcela);
                    break;
                case "PorcentagemJurosMora":
                    CalcularJurosParcela(parcela, fieldName, diasDeAtrasoDda, ehDda);
                    AtualizaTotalDoPagamento(parcela);
                    break;
                case "ValorDoJurosMora":
                    CalcularJurosParcela(parcela, fieldName, diasDeAtrasoDda, ehDda);
                    AtualizaTotalDoPagamento(parcela);
                    break;
                // The tax was already rescaled above, so only the totals need refreshing.
                case "ValorDoImpostoRetido":
                    AtualizaTotalDoPagamento(parcela);
                    break;
                // Changing the interest type clears all interest values via CalcularJurosParcela.
                case "TipoDeJurosId":
                    CalcularJurosParcela(parcela, fieldName, diasDeAtrasoDda, ehDda);
                    AtualizaTotalDoPagamento(parcela);
                    break;
                // The foreign-currency entry is first converted back into the parcel's own
                // discount field, then handled like a local discount edit, with a zero balance
                // giving 0% instead of a division.
                case "ValorDoDescontoMe":
                        AplicarValorInformadoEmMoedaEstrangeira(parcela, fieldName);
                        parcela.PorcentagemDesconto = parcela.SaldoParcela == 0 ? 0 : (parcela.ValorDoDesconto * 100) / parcela.SaldoParcela;

                        if (parcela.ValorDoDesconto <= 0) break;

                        parcela.TotalAPagar = parcela.SaldoParcela - parcela.ValorDoDesconto;
                        AtualizaTotalDoPagamento(parcela);
                        break;
                case "ValorMultaMe":
                        AplicarValorInformadoEmMoedaEstrangeira(parcela, fieldName);
                        parcela.PorcentagemMulta = parcela.TotalDoPagamento == 0 ? 0 : (parcela.ValorMulta * 100) / parcela.TotalDoPagamento;
                        AtualizaTotalDoPagamento(parcela);
                        break;
                // After conversion back, interest is recalculated as though ValorDoJurosMora had
                // been edited.
                case "ValorDoJurosMe":
                        AplicarValorInformadoEmMoedaEstrangeira(parcela, fieldName);
                        CalcularJurosParcela(parcela, "ValorDoJurosMora", diasDeAtrasoDda, ehDda);
                        AtualizaTotalDoPagamento(parcela);
                        break;
                // Parameters are read fresh here. For local-currency parcels, or when parameters
                // exist and the mode is not MoedaCorrente, the rate is reset to 0 and totals are
                // not recomputed.
                case "TaxaMoedaCorrente":
                    var parametros = _todosOsParametros.Obter();
                    if (parcela.Moeda == _dadosDaEmpresa.MoedaCorrente || parametros != null && parametros.ConsiderarValorMoedaDocumento != (int)ConsiderarValorMoedaDocumentoEnum.MoedaCorrente)
                    {
                        parcela.TaxaMoedaCorrente = 0;
                        break;
                    }
                    AtualizaTotalDoPagamento(parcela);
                    break;
            }
            return parcela;
        }

        /// <summary>
        /// Three paths. Changing the type zeroes all interest. Manual interest is proportional to
        /// TotalAPagar. Daily or monthly interest also multiplies by overdue days, taken from
        /// diasDeAtrasoDda when ehDda is set and from the parcel otherwise. Results are rounded to
        /// 8 places.
        /// </summary>
        private void CalcularJurosParcela(Parcela parcela, string fieldName, int diasDeAtrasoDda = 0, bool ehDda = false)
        {
            if ("TipoDeJurosId".Equals(fieldName))
            {
                parcela.ValorTotalJurosMora = 0;
                parcela.PorcentagemJurosMora = 0;
                parcela.ValorDoJurosMora = 0;
            }
            else
            {
                if (parcela.ParcelaTipoDeJurosEnum == ParcelaTipoDeJurosEnum.JurosManual)
                {
                    switch (fieldName)
                    {
                        case "ValorDoJurosMora":
                            var valorDoJurosMora = parcela.ValorDoJurosMora;
                            // Manual value edit: 30 on TotalAPagar 1000 gives 3%, and the total is
                            // recomputed as 3% of 1000 = 30.
                            parcela.PorcentagemJurosMora = Math.Round((valorDoJurosMora / parcela.TotalAPagar) * 100, 8);
                            parcela.ValorTotalJurosMora = Math.Round(((parcela.PorcentagemJurosMora / 100) * parcela.TotalAPagar), 8);
                            break;

                        // Manual percentage edit: 3% of 1000 gives a total of 30, and
                        // ValorDoJurosMora is the total divided by 30, i.e. 1.
                        case "PorcentagemJurosMora":
                            var juroCorrecao = ((parcela.PorcentagemJurosMora) / 100);
                            parcela.ValorTotalJurosMora = Math.Round((juroCorrecao) * parcela.TotalAPagar, 8);
                            parcela.ValorDoJurosMora = Math.Round(parcela.ValorTotalJurosMora / 30, 8);
                            break;
                    }
                }
                else
                {
                    var isJurosAoMes = parcela.ParcelaTipoDeJurosEnum == ParcelaTipoDeJurosEnum.JurosAoMes;
                    var percentualJuro = 0m;
                    // A zero or negative percentage leaves the rate at 0.
                    if (parcela.PorcentagemJurosMora > 0)
                    {
                        percentualJuro = ObterPercentualJuros(parcela);
                    }
                    var diasDeAtraso = ehDda ? diasDeAtrasoDda : parcela.DiasAtraso;
                    switch (fieldName)
                    {
                        // Value edit: 2 on 1000 gives 0.2%; for daily interest over 10 days, total
                        // = 0.002 × 1000 × 10 = 20. For monthly interest the rate is first divided
                        // by 30, so 3% over 10 days gives 0.001 × 1000 × 10 = 10.
                        case "ValorDoJurosMora":
                            var valorDoJurosMora = parcela.ValorDoJurosMora;
                            parcela.PorcentagemJurosMora = Math.Round((valorDoJurosMora / parcela.TotalAPagar) * 100, 8);
                            parcela.ValorTotalJurosMora = isJurosAoMes ? Math.Round(((parcela.PorcentagemJurosMora / 100 / 30) * parcela.TotalAPagar) * diasDeAtraso, 8) : Math.Round(((parcela.PorcentagemJurosMora / 100) * parcela.TotalAPagar) * diasDeAtraso, 8);
                            break;

                        case "PorcentagemJurosMora":
                            // With no overdue days the method returns early, leaving the previous
                            // interest values in place.
                            if (diasDeAtraso == 0)
                                return;

                            // Example: monthly 3% gives a rate of 0.001; with 1000 over 10 days
                            // the total is 10 and the daily value 10 / 10 = 1.
                            parcela.ValorTotalJurosMora = Math.Round(percentualJuro * parcela.TotalAPagar * diasDeAtraso, 8);
                            parcela.ValorDoJurosMora = Math.Round(parcela.ValorTotalJurosMora / diasDeAtraso, 8);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Converts the percentage to a per-day fraction: monthly 3 becomes 0.001, any other type 3
        /// becomes 0.03.
        /// </summary>
        private decimal ObterPercentualJuros(Parcela parcela)
        {
            return parcela.ParcelaTipoDeJurosEnum == ParcelaTipoDeJurosEnum.JurosAoMes ? parcela.PorcentagemJurosMora / 100 / 30 : parcela.PorcentagemJurosMora / 100;
        }

        /// <summary>
        /// Local total and discount are copied into the foreign fields first. For foreign parcels
        /// the conversion overwrites them and sets VariacaoCambial, which must happen before the
        /// total is composed. Example: 975 + 19.50 + 10 − 25 + 0 = 979.50. The mirror fields are
        /// then refreshed from the new total.
        /// </summary>
        private void AtualizaTotalDoPagamento(Parcela parcela)
        {
            parcela.TotalMoedaEstrangeira = parcela.TotalAPagar;
            parcela.ValorDescontoMoedaEstrangeira = parcela.ValorDoDesconto;
            parcela.PercentualDescontoMoedaEstrangeira = parcela.PorcentagemDesconto;
            ConverterValoresDaParcelaEmMoedaEstrangeira(parcela);

            parcela.TotalDoPagamento = parcela.TotalAPagar + parcela.ValorMulta + parcela.ValorTotalJurosMora - parcela.ValorDoImpostoRetido + parcela.VariacaoCambial;

            AtualizarValoresEmMoedaEstrangeira(parcela);
        }

        private void ConverterValoresDaParcelaEmMoedaEstrangeira(Parcela parcela)
        {
            // Empty or company-currency parcels keep the copies AtualizaTotalDoPagamento just
            // made.
            if (string.IsNullOrEmpty(parcela.Moeda?.Trim()) || parcela.Moeda == _dadosDaEmpresa.MoedaCorrente)
                return;

            var moedaCorrenteComTaxaDoDocumento = _parametrosDePagamento.ConsiderarValorMoedaDocumento == (int)ConsiderarValorMoedaDocumentoEnum.MoedaCorrenteComTaxaDoDocumento;
            // Only a rate dated exactly on the server day counts.
            var taxaDeCambioVigente = _taxasDeCambio.FirstOrDefault(x => x.Moeda == parcela.Moeda && x.DataTaxa == _dataDoServidor.Date);

            // A missing rate for the day aborts the recalculation unless
            // NaoUtilizarFuncionalidadeBoletosSap is set, in which case the document rate stands
            // in through ObterTaxaDeConversao.
            if (taxaDeCambioVigente == null && !_parametrosDePagamento.NaoUtilizarFuncionalidadeBoletosSap)
                throw new Exception($"Não encontrada a Taxa para a moeda [{parcela.Moeda}] na data Atual [{_dataDoServidor}]");

            var taxaDeConversao = ObterTaxaDeConversao(parcela, taxaDeCambioVigente, moedaCorrenteComTaxaDoDocumento);

            // A zero rate stops the conversion, leaving the copied values and the previous
            // VariacaoCambial.
            if (taxaDeConversao == 0)
                return;

            // Example: TotalAPagar 975 + discount 25 = 1000; with document rate 5 the foreign
            // total is 200. At today's rate 5.5 this converts to 1100, giving a variation of 100,
            // rounded to 2 places. It is zero when the mode equals
            // ConsiderarValorMoedaDocumentoSemVariacaoCambial.
            var totalMoedaCorrente = decimal.Round(parcela.TotalAPagar + parcela.ValorDoDesconto, 2);
            var taxaDoDocumento = ObterTaxaDoDocumento(parcela, taxaDeConversao, moedaCorrenteComTaxaDoDocumento);
            var totalMoedaEstrangeira = taxaDoDocumento == 0 ? 0 : totalMoedaCorrente / taxaDoDocumento;
            var totalMoedaCorrenteConvertida = totalMoedaEstrangeira * taxaDeConversao;
            var variacaoCambial = _parametrosDePagamento.ConsiderarValorMoedaDocumento != ConsiderarValorMoedaDocumentoSemVariacaoCambial ? decimal.Round(totalMoedaCorrenteConvertida - totalMoedaCorrente, 2) : 0;
            // In document-rate mode the existing variation is kept, since conversion and document
            // rate are the same there.
            parcela.VariacaoCambial = moedaCorrenteComTaxaDoDocumento ? parcela.VariacaoCambial : variacaoCambial;
            // The rate used is stored, so ObterTaxaParaMoedaEstrangeira prefers it when the mirror
            // fields are refreshed.
            parcela.TaxaMoedaCorrente = taxaDeConversao;
            parcela.TotalMoedaEstrangeira = totalMoedaEstrangeira + variacaoCambial;
            parcela.ValorDescontoMoedaEstrangeira = 0;
            parcela.PercentualDescontoMoedaEstrangeira = 0;
        }

        /// <summary>
        /// In document-rate mode a non-zero document rate wins. Otherwise the rate of the day is
        /// used, falling back to the document rate when no rate was found.
        /// </summary>
        private static decimal ObterTaxaDeConversao(Parcela parcela, TaxaDeCambio taxaDeCambioVigente, bool moedaCorrenteComTaxaDoDocumento)
        {
            if (moedaCorrenteComTaxaDoDocumento && parcela.TaxaMoeda != 0)
                return parcela.TaxaMoeda;

            return taxaDeCambioVigente?.Taxa ?? parcela.TaxaMoeda;
        }   
        
        /// <summary>
        /// A non-zero document rate always wins. Otherwise the conversion rate is used in
        /// document-rate mode or for manual journal payments. Any other case returns 0, which makes
        /// the foreign total 0 in the caller.
        /// </summary>
        private static decimal ObterTaxaDoDocumento(Parcela parcela, decimal taxaDeConversao, bool moedaCorrenteComTaxaDoDocumento)
        {
            if (parcela.TaxaMoeda != 0)
                return parcela.TaxaMoeda;

            if (moedaCorrenteComTaxaDoDocumento || parcela.TipoDeDocumento == TiposDeDocumentosDaParcelaEnum.LancamentoContabilManualDePagamento)
                return taxaDeConversao;

            return 0;
        }

        /// <summary>
        /// For example, 0 configured decimals gives 2, and 4 gives 4.
        /// </summary>
        private int CasasDecimaisDeValores => _dadosDaEmpresa.CasasDecimaisDeValores <= 0 ? CasasDecimaisPadraoDeValores : _dadosDaEmpresa.CasasDecimaisDeValores;

        /// <summary>
        /// Local or currency-less parcels use 1. Otherwise the rate stored by the last conversion
        /// comes before the document rate. The final fallback of 1 keeps the divisions in
        /// ConverterParaMoedaEstrangeira away from zero.
        /// </summary>
        private decimal ObterTaxaParaMoedaEstrangeira(Parcela parcela)
        {
            if (string.IsNullOrEmpty(parcela.Moeda?.Trim()) || parcela.Moeda == _dadosDaEmpresa.MoedaCorrente)
                return 1;
            if (parcela.TaxaMoedaCorrente != 0)
                return parcela.TaxaMoedaCorrente;
            if (parcela.TaxaMoeda != 0)
                return parcela.TaxaMoeda;

            return 1;
        }

        /// <summary>
        /// True for every mode other than the two current-currency ones; in that case parcel
        /// amounts are already in the document currency and need only rounding.
        /// </summary>
        private bool ValoresDasParcelasEstaoNaMoedaDoDocumento
        {
            get
            {
                var moedaDeConsideracao = (ConsiderarValorMoedaDocumentoEnum)_parametrosDePagamento.ConsiderarValorMoedaDocumento;
                return moedaDeConsideracao != ConsiderarValorMoedaDocumentoEnum.MoedaCorrente && moedaDeConsideracao != ConsiderarValorMoedaDocumentoEnum.MoedaCorrenteComTaxaDoDocumento;
            }
        }

        /// <summary>
        /// Example in a current-currency mode: 550 at rate 5.5 becomes 100.00 with 2 decimal
        /// places.
        /// </summary>
        private decimal ConverterParaMoedaEstrangeira(decimal valorDaParcela, decimal taxa)
        {
            if (ValoresDasParcelasEstaoNaMoedaDoDocumento)
                return decimal.Round(valorDaParcela, CasasDecimaisDeValores);

            return decimal.Round(valorDaParcela / taxa, CasasDecimaisDeValores);
        }

        /// <summary>
        /// Inverse of ConverterParaMoedaEstrangeira: multiplies by the rate, e.g. 100 at 5.5
        /// becomes 550.00.
        /// </summary>
        private decimal ConverterParaMoedaDaParcela(decimal valorEmMoedaEstrangeira, decimal taxa)
        {
            if (ValoresDasParcelasEstaoNaMoedaDoDocumento)
                return decimal.Round(valorEmMoedaEstrangeira, CasasDecimaisDeValores);

            return decimal.Round(valorEmMoedaEstrangeira * taxa, CasasDecimaisDeValores);
        }

        /// <summary>
        /// The mirror balance prefers the stored foreign balance when non-zero. Discount, fine,
        /// interest and total are always re-derived from the local fields at the same rate.
        /// </summary>
        private void AtualizarValoresEmMoedaEstrangeira(Parcela parcela)
        {
            var taxa = ObterTaxaParaMoedaEstrangeira(parcela);
            parcela.SaldoParcelaMe = parcela.SaldoParcelaMoedaEstrangeira != 0 ? parcela.SaldoParcelaMoedaEstrangeira : ConverterParaMoedaEstrangeira(parcela.SaldoParcela, taxa);
            parcela.ValorDoDescontoMe = ConverterParaMoedaEstrangeira(parcela.ValorDoDesconto, taxa);
            parcela.ValorMultaMe = ConverterParaMoedaEstrangeira(parcela.ValorMulta, taxa);
            parcela.ValorDoJurosMe = ConverterParaMoedaEstrangeira(parcela.ValorDoJurosMora, taxa);
            parcela.TotalDoPagamentoMe = ConverterParaMoedaEstrangeira(parcela.TotalDoPagamento, taxa);
        }

        /// <summary>
        /// Writes a foreign-currency entry back into the matching local field; other field names
        /// change nothing.
        /// </summary>
        private void AplicarValorInformadoEmMoedaEstrangeira(Parcela parcela, string fieldName)
        {
            var taxa = ObterTaxaParaMoedaEstrangeira(parcela);
            switch (fieldName)
            {
                case "ValorDoDescontoMe":
					parcela.ValorDoDesconto = ConverterParaMoedaDaParcela(parcela.ValorDoDescontoMe, taxa);
					break;
                case "ValorMultaMe":
					parcela.ValorMulta = ConverterParaMoedaDaParcela(parcela.ValorMultaMe, taxa);
					break;
                case "ValorDoJurosMe":
                    parcela.ValorDoJurosMora = ConverterParaMoedaDaParcela(parcela.ValorDoJurosMe, taxa);
                    break;
            }
        }

        /// <summary>
        /// Snapshots each parcel's current tax into ImpostoRetidoTempParaCalculo so the
        /// proportional rescale in ObtemNovaParcelaPeloCampo starts from it. Returns the same list
        /// instance.
        /// </summary>
        public List<Parcela> UpdateParcelaImpostoRetido(List<Parcela> parcelas, List<TaxaDeCambio> taxasDeCambio)
        {
             _taxasDeCambio = taxasDeCambio;
            parcelas.ForEach(c => c.ImpostoRetidoTempParaCalculo = c.ValorDoImpostoRetido);
            parcelas.ForEach(p => ObtemNovaParcelaPeloCampo(p, "ValorDoImpostoRetido", taxasDeCambio));
            return parcelas;
        }

        /// <summary>
        /// Runs only when the payment flag is on and the parcel's TipoDeJurosId equals 0, and only
        /// with positive totals. Fine is handled first. The interest value step derives a
        /// percentage that the following percentage step then uses to re-derive the value.
        /// </summary>
        public List<Parcela> UpdateParcelaJurosMulta(List<Parcela> parcelas, List<TaxaDeCambio> taxasDeCambio)
        {
            _taxasDeCambio = taxasDeCambio;
            parcelas.ForEach(p =>
            {
                if (!_parametrosDePagamento.ConsiderarJurosMultaCampoUsuarioParcelaPagamentoImposto || p.TipoDeJurosId != ValorZero) return;
                if (p.TotalAPagar <= 0 || p.TotalDoPagamento <= 0) return;
                ObtemNovaParcelaPeloCampo(p, "ValorMulta", taxasDeCambio);
                ObtemNovaParcelaPeloCampo(p, "ValorDoJurosMora", taxasDeCambio);
                ObtemNovaParcelaPeloCampo(p, "PorcentagemJurosMora", taxasDeCambio);
            });
            return parcelas;

        }
        /// <summary>
        /// Parcels with non-positive totals are skipped. The value step derives a percentage, and
        /// the percentage step then re-derives the value rounded to 2 places from it.
        /// </summary>
        public List<Parcela> UpdateParcelaDesconto(List<Parcela> parcelas, List<TaxaDeCambio> taxasDeCambio)
        {
            _taxasDeCambio = taxasDeCambio;
            parcelas.ForEach(p =>
            {
                if (p.TotalAPagar <= 0 || p.TotalDoPagamento <= 0) return;
                ObtemNovaParcelaPeloCampo(p, "ValorDoDesconto", taxasDeCambio);
                ObtemNovaParcelaPeloCampo(p, "PorcentagemDesconto", taxasDeCambio);
            });
            return parcelas;

        }

        /// <summary>
        /// With the flag off, only the sum of existing discounts is returned. Otherwise discounts
        /// are loaded once for the distinct codes, and rates are fetched with DateTime.Now rather
        /// than the server date. The sum covers every parcel, including those without a code.
        /// </summary>
        public decimal ObterTotalDeDescontoCondicaoDePagamento(List<Parcela> parcelas, DateTime dataPagamento)
        {
            var parametro = _todosOsParametros.Obter();

            if (!(parametro?.ConsiderarDescontoCondicaoPagamento ?? false))
                return parcelas.Sum(c => c.ValorDoDesconto);

            var todosOsDescontos = _todosOsSboDesconto.ObterPor(parcelas.Where(c => !string.IsNullOrEmpty(c.DescontoCodigo)).GroupBy(c => c.DescontoCodigo).Select(c => c.Key).ToList());
            var taxasDeCambio = _todasAsTaxaDeCambio.ObterPor(parcelas.GroupBy(c => c.Moeda).Select(c => c.Key).ToList(), DateTime.Now);

            foreach (var parcela in parcelas.Where(c => !string.IsNullOrEmpty(c.DescontoCodigo)))
            {
                var descontos = todosOsDescontos.Where(c => c.Codigo == parcela.DescontoCodigo);
                var dataDeLancamento = parcela.DataLancamento;
                // Paying before the posting date earns no discount.
                if (dataPagamento < dataDeLancamento)
                {
                    parcela.PorcentagemDesconto = 0;
                    ObtemNovaParcelaPeloCampo(parcela, "PorcentagemDesconto", taxasDeCambio);
                    continue;
                }
                // Lancamento minus payment, so the value is zero or negative: paying 10 days after
                // posting gives −10.
                var totalDiasLancamento = (dataDeLancamento - dataPagamento).TotalDays;

                // A tier qualifies when the days since posting do not exceed its NumeroDias. With
                // −10 and tiers of 5, 15 and 30 days, the 15 and 30 day tiers qualify.
                var descontosElegiveis = descontos.Where(c => (totalDiasLancamento + c.NumeroDias) >= 0).ToList();

                if (descontosElegiveis.Any())
                {
                    // The shortest qualifying tier is taken, e.g. 15 days, giving that tier's
                    // percentage.
                    var descontoSelecionado = descontosElegiveis.OrderBy(c => c.NumeroDias).FirstOrDefault();
                    parcela.PorcentagemDesconto = descontoSelecionado?.Percentual ?? 0;
                    ObtemNovaParcelaPeloCampo(parcela, "PorcentagemDesconto", taxasDeCambio);
                }
                else
                {
                    parcela.PorcentagemDesconto = 0;
                    ObtemNovaParcelaPeloCampo(parcela, "PorcentagemDesconto", taxasDeCambio);
                }
            }

            return parcelas.Sum(c => c.ValorDoDesconto);
        }

        /// <summary>
        /// Returns the given date, or DateTime.MinValue when none is given, whenever there is no
        /// parcel, the flag is off, there is no code or there are no tiers.
        /// </summary>
        public DateTime ObterDataSugestaoPagamentoDescontoCondicaoPagamento(Parcela parcela, DateTime? dataSugestaoPadrao = null)
        {
            var dataSugestao = dataSugestaoPadrao.HasValue ? dataSugestaoPadrao.Value : DateTime.MinValue;
            if (parcela == null) return dataSugestao;

            var parametro = _todosOsParametros.Obter();
            
            if (!(parametro?.ConsiderarDescontoCondicaoPagamento ?? false))
                return dataSugestao;
            
            if (string.IsNullOrEmpty(parcela.DescontoCodigo)) return dataSugestao;
            
            var descontos = _todosOsSboDesconto.ObterPor(parcela.DescontoCodigo);
            
            if (!descontos.Any())
                return dataSugestao;

            var dataDeLancamento = parcela.DataLancamento;
            var dataDePagamento = dataSugestao;
            var totalDiasLancamento = (dataDePagamento - dataDeLancamento).TotalDays;

            // A suggestion on or after posting is returned unchanged.
            if (totalDiasLancamento >= 0) return dataSugestao;
            
            // Suggestion 5th with posting 10th gives −5. Tiers of 5 and 15 days both qualify, the
            // 5-day tier is chosen, and the 15th is returned as the later of the 15th and the 5th.
            var descontosElegiveis = descontos.Where(c => (c.NumeroDias - totalDiasLancamento) >= 0);
            var descontoSelecionado = descontosElegiveis.OrderBy(c => c.NumeroDias).FirstOrDefault();
            if (descontoSelecionado == null) return dataSugestao;
            var novaDataDePagamento = dataDeLancamento.AddDays(descontoSelecionado.NumeroDias);
            return novaDataDePagamento < dataDePagamento ? dataDePagamento : novaDataDePagamento;

        }

        /// <summary>
        /// A non-positive number returns an empty list without querying.
        /// </summary>
        public List<Parcela> ObtemParcelaVinculadaAoBoletoPor(int numeroBoleto, bool preencherCombo = false)
        {
            var listaDeParcelas = new List<Parcela>();
            if (numeroBoleto <= 0)
                return listaDeParcelas;

            listaDeParcelas = _todasAsParcelas.ObtemParcelaVinculadaAoBoletoPor(numeroBoleto);

            PreencherComboParcela(listaDeParcelas, preencherCombo);
            
            return listaDeParcelas;
        }
        
        /// <summary>
        /// Does nothing unless the flag is set and the list is non-empty. Branches are loaded once.
        /// An unmatched branch gets an empty description, and a payment date left at
        /// DateTime.MinValue takes the due date.
        /// </summary>
        public void PreencherComboParcela(List<Parcela> listaDeParcelas, bool preencherCombo)
        {
            if (!preencherCombo)
                return;

            if (listaDeParcelas == null || !listaDeParcelas.Any())
                return;

            var filiais = _todasAsFiliais.ObterTodas();

            listaDeParcelas.ForEach(p =>
            {
                var filial = filiais.FirstOrDefault(x => x.Codigo == p.Filial);
                
                p.FilialDescricao = filial?.NomeDaEmpresa ?? string.Empty;
                p.TipoDeJurosDescricao = p.ParcelaTipoDeJurosEnum.GetDescription() ?? "";
                if (p.DataPagamento == DateTime.MinValue) 
                    p.DataPagamento = p.DataVencimento;
            });
        }

        /// <summary>
        /// Returns the list unchanged when it is empty, the DDA is null or loading is disabled. The
        /// discount is applied first so that interest and fine are computed on the discounted
        /// TotalAPagar.
        /// </summary>
        public List<Parcela> CarregarJurosMultaDescontoDoDda(List<Parcela> parcelas, Pagamentos.DDAs.Dda ddaSelecionado, List<TaxaDeCambio> taxasDeCambi, bool carregarJurosMultaEDesconto)
        {
            if (!parcelas.Any() || ddaSelecionado == null || !carregarJurosMultaEDesconto) return parcelas;

            parcelas.ForEach(parcelaDoDda =>
            {
                if (ddaSelecionado.Valor1Desconto > 0)
                {
                    parcelaDoDda.ValorDoDesconto = ddaSelecionado.Valor1Desconto.To<decimal>();
                    ObtemNovaParcelaPeloCampo(parcelaDoDda, "ValorDoDesconto", taxasDeCambi);
                }

                // Overdue days are measured from the DDA due date, or the parcel's when absent, to
                // the payment date, and clamped at 0. For example, payment 20th and due 15th give
                // 5.
                var vencimento = ddaSelecionado.VencimentoTitulo ?? parcelaDoDda.DataVencimento;
                var totalDiasAtraso = (parcelaDoDda.DataPagamento - vencimento).Days;
                var diasAtraso = totalDiasAtraso <= 0 ? 0 : totalDiasAtraso;
                PreencherJurosCasoNecessario(ddaSelecionado, taxasDeCambi, parcelaDoDda, diasAtraso);
                PreencherMultaCasoNecessario(ddaSelecionado, taxasDeCambi, parcelaDoDda, diasAtraso);
            });

            return parcelas;
        }

        /// <summary>
        /// When the parcel is not overdue, existing interest is zeroed and recomputed with the
        /// DDA's type. When it is overdue and the DDA carries interest, the DDA's interest is
        /// applied with the DDA day count. For example, 2 on 1000 daily over 5 days gives 0.2% and
        /// a total of 10.
        /// </summary>
        private void PreencherJurosCasoNecessario(Pagamentos.DDAs.Dda ddaSelecionado, List<TaxaDeCambio> taxasDeCambi, Parcela parcelaDoDda, int diasAtraso)
        {
            if (parcelaDoDda.ValorDoJurosMora > 0 && diasAtraso <= 0)
            {
                parcelaDoDda.ValorDoJurosMora = 0;
                parcelaDoDda.ParcelaTipoDeJurosEnum = ObterTipoDeJuros(ddaSelecionado.CodigoJurosMora);
                ObtemNovaParcelaPeloCampo(parcelaDoDda, "ValorDoJurosMora", taxasDeCambi);
                return;
            }
            if (ddaSelecionado.JurosMora <= 0 || diasAtraso <= 0) return;

            parcelaDoDda.ValorDoJurosMora = ddaSelecionado.JurosMora.To<decimal>();
            parcelaDoDda.ParcelaTipoDeJurosEnum = ObterTipoDeJuros(ddaSelecionado.CodigoJurosMora);
            ObtemNovaParcelaPeloCampo(parcelaDoDda, "ValorDoJurosMora", taxasDeCambi, diasAtraso, true);
        }

        /// <summary>
        /// Same pattern as interest, but the fine does not depend on the number of days beyond
        /// being overdue.
        /// </summary>
        private void PreencherMultaCasoNecessario(Pagamentos.DDAs.Dda ddaSelecionado, List<TaxaDeCambio> taxasDeCambi, Parcela parcelaDoDda, int diasAtraso)
        {
            if (parcelaDoDda.ValorMulta > 0 && diasAtraso <= 0)
            {
                parcelaDoDda.ValorMulta = 0;
                ObtemNovaParcelaPeloCampo(parcelaDoDda, "ValorMulta", taxasDeCambi);
                return;
            }
            if (ddaSelecionado.ValorDaMulta <= 0 || diasAtraso <= 0)
                return;

            parcelaDoDda.ValorMulta = ddaSelecionado.ValorDaMulta.To<decimal>();
            ObtemNovaParcelaPeloCampo(parcelaDoDda, "ValorMulta", taxasDeCambi);
        }

        /// <summary>
        /// Codes that are per-day map to daily interest. Isento and PercentualMes map to monthly
        /// interest, and every other code becomes manual interest.
        /// </summary>
        private ParcelaTipoDeJurosEnum ObterTipoDeJuros(short codigoJurosMora)
        {
            var valor = (EnumDdaCodigoJuroMoraGenerico)codigoJurosMora;
            switch (valor)
            {
                case EnumDdaCodigoJuroMoraGenerico.PercentualAoDia:
                case EnumDdaCodigoJuroMoraGenerico.ValorAoDia:
                    return ParcelaTipoDeJurosEnum.JurosAoDia;
                case EnumDdaCodigoJuroMoraGenerico.Isento:
                case EnumDdaCodigoJuroMoraGenerico.PercentualMes:
                    return ParcelaTipoDeJurosEnum.JurosAoMes;
                default:
                    return ParcelaTipoDeJurosEnum.JurosManual;
            }
        }        
        
        /// <summary>
        /// Delegates directly to the repository; no amounts are recalculated.
        /// </summary>
        public void AtualizarStatusProcessamento(Parcela parcela)
        {
            _todasAsParcelas.AtualizarStatusProcessamento(parcela);
        }
        #endregion
    }
}
