/*
 * Turns a VisaoFluxo configuration into cash-flow reports. It converts the view's settings into
 * repository filters, loads the matching AnaliseVisaoFluxo records for the date range and labels
 * each record with a period name. It then shapes them into a detailed running-balance list, a
 * grouped report with one value per period, or a comparison report with Previsto, Realizado and
 * their difference per period. Grouped and comparison rows are built by recursing through the
 * grouping levels and are written into numbered properties by reflection, with at most 31 periods.
 * Per-run state lives in _periodosParaAnalise and _agrupadorOperacional, and the injected filter
 * objects are reconfigured on every query.
 */
using MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;
using MeldeVel.Dominio.AnalisesFinanceiras.Enums;
using MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo;
using MeldeVel.Dominio.Sbo.SaldosContaContabil;
using MeldeVel.Dominio.Sbo.SaldosContaContabil.Filtros;
using MeldeVel.Infra.Tipos;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo
{
    /// <summary>
    /// The public entry points are ExecutarAnaliseDeFluxo, ObterPor and
    /// ObterDetalhamentoAgrupadorFluxo; every other member is a private helper reached from them.
    /// </summary>
    public class ServicoDeAnaliseVisaoFluxo : IServicoDeAnaliseVisaoFluxo
    {
        /// <summary>
        /// Data source queried by ObterPor and ObterDetalhamentoAgrupadorFluxo with the filter
        /// objects that ObterFiltros configures.
        /// </summary>
        private readonly ITodasAsAnaliseVisaoFluxo _todasAsAnaliseVisaoFluxo;
        /// <summary>
        /// The filter fields from here down are injected instances whose properties ObterFiltros
        /// overwrites on each query. Each one joins the filter list only when its criterion
        /// applies, so the values it holds are always those of the latest call that used it.
        /// </summary>
        private readonly IFiltroAnaliseVisaoFluxoPorFiliais _filtroAnaliseVisaoFluxoPorFiliais;
        private readonly IFiltroAnaliseVisaoFluxoCategorias _filtroAnaliseVisaoFluxoCategorias;
        private readonly IFiltroAnaliseVisaoFluxoPorContaCaixa _filtroAnaliseVisaoFluxoPorContaCaixa;
        private readonly IFiltroAnaliseVisaoFluxoPorTipoMovimento _filtroAnaliseVisaoFluxoPorTipoMovimento;
        private readonly IFiltroAnaliseVisaoFluxoPorTipoFluxo _filtroAnaliseVisaoFluxoPorTipoFluxo;
        private readonly IFiltroAnaliseVisaoFluxoPorItemsFluxo _filtroAnaliseVisaoFluxoPorItemsFluxo;
        private readonly IFiltroAnaliseVisaoFluxoPorStatusBoleto _filtroAnaliseVisaoFluxoPorStatusBoleto;
        private readonly IFiltroAnaliseVisaoFluxoPorSituacaoBoleto _filtroAnaliseVisaoFluxoPorSituacaoBoleto;
        private readonly IFiltroAnaliseVisaoFluxoPorProjetos _filtroAnaliseVisaoFluxoPorProjetos;
        private readonly IFiltroAnaliseVisaoFluxoPorPeriodo _filtroAnaliseVisaoFluxoPorPeriodo;
        private readonly IFiltroAnaliseVisaoFluxoPorUmaFilial _filtroAnaliseVisaoFluxoPorUmaFilial;
        private readonly IFiltroAnaliseVisaoFluxoPorUmaCategoria _filtroAnaliseVisaoFluxoPorUmaCategoria;
        private readonly IFiltroAnaliseVisaoFluxoPorUmaContaTransacao _filtroAnaliseVisaoFluxoPorUmaContaTransacao;
        private readonly IFiltroAnaliseVisaoFluxoPorUmProjeto _filtroAnaliseVisaoFluxoPorUmProjeto;
        private readonly IFiltroAnaliseVisaoFluxoPorUmItemFluxo _filtroAnaliseVisaoFluxoPorUmItemFluxo;
        private readonly IFiltroAnaliseVisaoFluxoPorUmParceiro _filtroAnaliseVisaoFluxoPorUmParceiro;
        private readonly IFiltroAnaliseVisaoFluxoPorContasParaDesconsiderar _filtroAnaliseVisaoFluxoPorContasParaDesconsiderar;
        private readonly IFiltroAnaliseVisaoFluxoTiposDocumento _filtroAnaliseVisaoFluxoTiposDocumento;
        /// <summary>
        /// Supplies opening balances of cash accounts when the view's ConsideraContaCaixaEnum is
        /// Sim; see ObterSaldoContaCaixa.
        /// </summary>
        private readonly IServicoSaldoContaContabil _servicoSaldoContaContabil;
        /// <summary>
        /// Cap on period columns per report: both period fillers take at most this many period
        /// groups, and they stop registering new labels once _periodosParaAnalise holds this many.
        /// </summary>
        private const int MaximoDePeridosPermitidosPorAnalise = 31;
        /// <summary>
        /// Interval lengths in days for the day-based interval types; used both to step placeholder
        /// dates and to number periods in ObterIntervalo.
        /// </summary>
        private const int IntervaloDiario = 1;
        private const int IntervaloSemanal = 7;
        private const int IntervaloDecendial = 10;
        private const int IntervaloQuinzenal = 15;
        /// <summary>
        /// Maps each period label (the DiaNome, MesNome and similar text) to its column name
        /// "PeriodoN". Every row of one report shares it, so a label always lands in the same
        /// numbered column, and the balance chaining later walks it in N order. InicializarContexto
        /// recreates it for each grouped or comparison run.
        /// </summary>
        private Dictionary<string, string> _periodosParaAnalise;
        /// <summary>
        /// Set once a TipoMovimento grouping level is processed. From then until
        /// InicializarContexto resets it, every row other than Saldo Operacional sums each record
        /// signed by its own movement type instead of netting entries against exits.
        /// </summary>
        private bool _agrupadorOperacional;

        public ServicoDeAnaliseVisaoFluxo(
            ITodasAsAnaliseVisaoFluxo todasAsAnaliseVisaoFluxo,
            IFiltroAnaliseVisaoFluxoPorFiliais filtroAnaliseVisaoFluxoPorFiliais,
            IFiltroAnaliseVisaoFluxoCategorias filtroAnaliseVisaoFluxoCategorias,
            IFiltroAnaliseVisaoFluxoPorContaCaixa filtroAnaliseVisaoFluxoPorContaCaixa,
            IFiltroAnaliseVisaoFluxoPorTipoMovimento filtroAnaliseVisaoFluxoPorTipoMovimento,
            IFiltroAnaliseVisaoFluxoPorTipoFluxo filtroAnaliseVisaoFluxoPorTipoFluxo,
            IFiltroAnaliseVisaoFluxoPorItemsFluxo filtroAnaliseVisaoFluxoPorItemsFluxo,
            IFiltroAnaliseVisaoFluxoPorStatusBoleto filtroAnaliseVisaoFluxoPorStatusBoleto,
            IFiltroAnaliseVisaoFluxoPorSituacaoBoleto filtroAnaliseVisaoFluxoPorSituacaoBoleto,
            IFiltroAnaliseVisaoFluxoPorProjetos filtroAnaliseVisaoFluxoPorProjetos,
            IFiltroAnaliseVisaoFluxoPorPeriodo filtroAnaliseVisaoFluxoPorPeriodo,
            IFiltroAnaliseVisaoFluxoPorUmaFilial filtroAnaliseVisaoFluxoPorUmaFilial,
            IFiltroAnaliseVisaoFluxoPorUmaCategoria filtroAnaliseVisaoFluxoPorUmaCategoria,
            IFiltroAnaliseVisaoFluxoPorUmaContaTransacao filtroAnaliseVisaoFluxoPorUmaContaTransacao,
            IFiltroAnaliseVisaoFluxoPorUmProjeto filtroAnaliseVisaoFluxoPorUmProjeto,
            IFiltroAnaliseVisaoFluxoPorUmItemFluxo filtroAnaliseVisaoFluxoPorUmItemFluxo,
            IFiltroAnaliseVisaoFluxoPorUmParceiro filtroAnaliseVisaoFluxoPorUmParceiro,
            IFiltroAnaliseVisaoFluxoPorContasParaDesconsiderar filtroAnaliseVisaoFluxoPorContasParaDesconsiderar,
            IFiltroAnaliseVisaoFluxoTiposDocumento filtroAnaliseVisaoFluxoTiposDocumento,
            IServicoSaldoContaContabil servicoSaldoContaContabil)
        {
            _todasAsAnaliseVisaoFluxo = todasAsAnaliseVisaoFluxo;
            _filtroAnaliseVisaoFluxoPorFiliais = filtroAnaliseVisaoFluxoPorFiliais;
            _filtroAnaliseVisaoFluxoCategorias = filtroAnaliseVisaoFluxoCategorias;
            _filtroAnaliseVisaoFluxoPorContaCaixa = filtroAnaliseVisaoFluxoPorContaCaixa;
            _filtroAnaliseVisaoFluxoPorTipoMovimento = filtroAnaliseVisaoFluxoPorTipoMovimento;
            _filtroAnaliseVisaoFluxoPorTipoFluxo = filtroAnaliseVisaoFluxoPorTipoFluxo;
            _filtroAnaliseVisaoFluxoPorItemsFluxo = filtroAnaliseVisaoFluxoPorItemsFluxo;
            _filtroAnaliseVisaoFluxoPorStatusBoleto = filtroAnaliseVisaoFluxoPorStatusBoleto;
            _filtroAnaliseVisaoFluxoPorSituacaoBoleto = filtroAnaliseVisaoFluxoPorSituacaoBoleto;
            _filtroAnaliseVisaoFluxoPorProjetos = filtroAnaliseVisaoFluxoPorProjetos;
            _filtroAnaliseVisaoFluxoPorPeriodo = filtroAnaliseVisaoFluxoPorPeriodo;
            _filtroAnaliseVisaoFluxoPorUmaFilial = filtroAnaliseVisaoFluxoPorUmaFilial;
            _filtroAnaliseVisaoFluxoPorUmaCategoria = filtroAnaliseVisaoFluxoPorUmaCategoria;
            _filtroAnaliseVisaoFluxoPorUmaContaTransacao = filtroAnaliseVisaoFluxoPorUmaContaTransacao;
            _filtroAnaliseVisaoFluxoPorUmProjeto = filtroAnaliseVisaoFluxoPorUmProjeto;
            _filtroAnaliseVisaoFluxoPorUmItemFluxo = filtroAnaliseVisaoFluxoPorUmItemFluxo;
            _filtroAnaliseVisaoFluxoPorUmParceiro = filtroAnaliseVisaoFluxoPorUmParceiro;
            _filtroAnaliseVisaoFluxoPorContasParaDesconsiderar = filtroAnaliseVisaoFluxoPorContasParaDesconsiderar;
            _filtroAnaliseVisaoFluxoTiposDocumento = filtroAnaliseVisaoFluxoTiposDocumento;
            _servicoSaldoContaContabil = servicoSaldoContaContabil;
            // Initialised here as well as in InicializarContexto, so the field is not null even
            // before the first grouped or comparison run.
            _periodosParaAnalise = new Dictionary<string, string>();
        }

        /// <summary>
        /// Loads and shapes the records for one view. The steps run in this order because
        /// placeholders must exist before period labels are assigned, and labels must exist before
        /// grouping. Only the Preparar method matching TipoAnaliseEnum does any work; any other
        /// value returns an empty RetornoAnaliseDoFluxo.
        /// </summary>
        public RetornoAnaliseDoFluxo ExecutarAnaliseDeFluxo(VisaoFluxo visaoFluxo, Action<int, int, string> barraDeProgresso = null)
        {
            var filtroAnaliseVisaoFluxo = ObterFiltroPelaVisaoDeFluxo(visaoFluxo);
            var analisesDeFluxo = ObterPor(filtroAnaliseVisaoFluxo);
            // Sorting by Data makes the first record the earliest one, and
            // PreencherIntervaloPorDataPeriodo copies that record's fields into its placeholders.
            analisesDeFluxo = analisesDeFluxo.OrderBy(x => x.Data).ToList();
            PreencherIntervaloPorDataPeriodo(analisesDeFluxo, visaoFluxo);

            // The detailed report reads Data directly and never a label property, so labelling is
            // skipped for it.
            if (visaoFluxo.TipoAnaliseEnum != TipoAnaliseFluxoFinanceiroEnum.AnaliseDetalhada)
                PreencherInformacaoesDeIntervalo(analisesDeFluxo, visaoFluxo);

            var retornoAnaliseDoFluxo = new RetornoAnaliseDoFluxo();
            // At most one of these three calls does work, since each first checks TipoAnaliseEnum
            // against a different value.
            PrepararAnalisesComparacao(ref retornoAnaliseDoFluxo, visaoFluxo, analisesDeFluxo);
            PrepararAnalisesAgrupada(ref retornoAnaliseDoFluxo, visaoFluxo, analisesDeFluxo);
            PrepararAnalisesDetalhada(ref retornoAnaliseDoFluxo, visaoFluxo, analisesDeFluxo);
            return retornoAnaliseDoFluxo;
        }

        /// <summary>
        /// Adds empty placeholder records so that day-based reports have a record at every interval
        /// start between PeriodoInicio and PeriodoFinal. Monthly, Trimestral, Semestral, Anual and
        /// unknown interval types return at the switch without changes. Example: weekly with
        /// PeriodoFinal 20 days after PeriodoInicio checks offsets 0, 7 and 14; offset 21 is past
        /// the end.
        /// </summary>
        private void PreencherIntervaloPorDataPeriodo(List<AnaliseVisaoFluxo> analisesDeFluxo, VisaoFluxo visaoFluxo)
        {
            int diasDeIntervalo;

            switch (visaoFluxo.TipoIntervaloEnum)
            {
                case TipoIntervaloFluxoFinanceiroEnum.Diario:
                    diasDeIntervalo = ServicoDeAnaliseVisaoFluxo.IntervaloDiario;
                    break;
                case TipoIntervaloFluxoFinanceiroEnum.Semanal:
                    diasDeIntervalo = ServicoDeAnaliseVisaoFluxo.IntervaloSemanal;
                    break;
                case TipoIntervaloFluxoFinanceiroEnum.Decendial:
                    diasDeIntervalo = ServicoDeAnaliseVisaoFluxo.IntervaloDecendial;
                    break;
                case TipoIntervaloFluxoFinanceiroEnum.Quinzenal:
                    diasDeIntervalo = ServicoDeAnaliseVisaoFluxo.IntervaloQuinzenal;
                    break;

                default:
                    return;
            }

            // Only exact DateTime matches count as existing, so a record elsewhere inside an
            // interval does not prevent a placeholder at that interval's start date.
            var datasExistente = analisesDeFluxo.Select(x => x.Data).Distinct().ToList();

            // Placeholders copy branch, account, movement type and flow type from the earliest
            // record, so they fall into that record's groups. With no records at all nothing is
            // added.
            var dados = analisesDeFluxo.FirstOrDefault();
            if (dados == null)
                return;

            var dataFim = visaoFluxo.PeriodoInicio;

            while (dataFim <= visaoFluxo.PeriodoFinal)
            {
                if (datasExistente.Contains(dataFim))
                {
                    dataFim = dataFim.AddDays(diasDeIntervalo);
                    continue;
                }

                // Amounts are left at their defaults, so a placeholder adds no value but still
                // creates its period group. It is appended after the sort, so the list is no
                // longer ordered by Data; later steps reorder by label or re-sort.
                analisesDeFluxo.Add(new AnaliseVisaoFluxo
                {
                    Data = dataFim,
                    FilialId = dados.FilialId,
                    FilialNome = dados.FilialNome,
                    IdContaTransacaoNoSap = dados.IdContaTransacaoNoSap,
                    ContaTransacao = dados.ContaTransacao,
                    ContaTransacaoNome = dados.ContaTransacaoNome,
                    TipoMovimento = dados.TipoMovimento,
                    TipoFluxo = dados.TipoFluxo
                });

                dataFim = dataFim.AddDays(diasDeIntervalo);
            }
        }

        /// <summary>
        /// Builds the detailed list in three passes: one row per opening cash balance dated
        /// PeriodoInicio, then one row per record in Data, DocOrigemSerial, ParceiroCodigo order,
        /// then a running balance over both in list order.
        /// </summary>
        private void PrepararAnalisesDetalhada(ref RetornoAnaliseDoFluxo retornoAnaliseDoFluxo, VisaoFluxo visaoFluxo, List<AnaliseVisaoFluxo> analisesDeFluxo)
        {
            if (visaoFluxo.TipoAnaliseEnum != TipoAnaliseFluxoFinanceiroEnum.AnaliseDetalhada) return;

            var saldoContasCaixa = ObterSaldoContaCaixa(visaoFluxo);

            var listaDeAnaliseDetalhada = new List<AnaliseVisaoFluxoDetalhada>();

            saldoContasCaixa.ForEach(s =>
            {
                // A positive balance goes to Entrada and a zero or negative one to Saida, both as
                // absolute values. A balance of -150 gives Entrada 0 and Saida 150, so the running
                // balance still starts at -150.
                var analiseSaldoConta = new AnaliseVisaoFluxoDetalhada
                {
                    Data = visaoFluxo.PeriodoInicio,
                    ContaContabil = s.Conta,
                    ContaContabilNome = s.ContaNome,
                    Entrada = Math.Abs(s.Saldo > 0 ? s.Saldo : decimal.Zero),
                    Saida = Math.Abs(s.Saldo <= 0 ? s.Saldo : decimal.Zero)
                };

                listaDeAnaliseDetalhada.Add(analiseSaldoConta);
            });

            // The reassigned list is local to this method; the caller's list keeps its own order.
            analisesDeFluxo = analisesDeFluxo.OrderBy(x => x.Data).ThenBy(s => s.DocOrigemSerial).ThenBy(s => s.ParceiroCodigo).ToList();

            analisesDeFluxo.ForEach(s =>
            {
                // Credito maps to Entrada and Debito to Saida. Documento shows DocOrigemSerial, or
                // DocumentoId when DocOrigemSerial is 0.
                var analiseVisaoFluxoDetalhada = new AnaliseVisaoFluxoDetalhada
                {
                    Data = s.Data,
                    IdContaContabilNoSap = s.IdContaTransacaoNoSap,
                    ContaContabil = s.ContaTransacao,
                    ContaContabilNome = s.ContaTransacaoNome,
                    Entrada = s.Credito,
                    Saida = s.Debito,
                    ItemDeFluxo = s.ItemFluxoCaixa,
                    ItemDeFluxoNome = s.ItemFluxoCaixaNome,
                    Projeto = s.Projeto,
                    ProjetoNome = s.Projeto,
                    FilialCodigo = s.FilialId,
                    FilialNome = s.FilialNome,
                    TipoFluxo = s.TipoFluxoDescricao,
                    TipoDocumento = s.TipoDocumento,
                    DocumentoId = s.DocumentoId,
                    NumeroDocumento = s.NumeroDocumento.To<int>(),
                    Documento = s.DocOrigemSerial == 0 ? s.DocumentoId.ToString() : s.DocOrigemSerial.ToString(),
                    CategoriaFinanceira = s.CategoriaFinanceira,
                    CategoriaFinanceiraNome = s.CategoriaFinanceiraNome,
                    ParceiroCodigo = s.ParceiroCodigo,
                    ParceiroNome = s.ParceiroNome,
                    Contrato = s.Contrato,
                    ParceiroCnpjCpf = s.ParceiroCnpjCpf,
                    ContaContraPartida = s.ContaContraPartida,
                    ContaContraPartidaNome = s.ContaContraPartidaNome,
                    CentroDeCusto = s.CentroDeCusto,
                    DataDocumento = s.DataDocumento
                };

                listaDeAnaliseDetalhada.Add(analiseVisaoFluxoDetalhada);
            });

            // Running balance with the opening rows first, then the movements. Example: an opening
            // 200, then a record with Credito 50, then one with Debito 80 give Acumulado 200, 250
            // and 170.
            var acumulado = 0.00M;

            listaDeAnaliseDetalhada.ForEach(f =>
            {
                acumulado += f.Entrada - f.Saida;
                f.Acumulado = acumulado;
            });

            // Agrupamentos is 0 here, while InicializarContexto sets 1 for grouped and comparison
            // results.
            retornoAnaliseDoFluxo.Agrupamentos = 0;
            retornoAnaliseDoFluxo.TipoPeriodo = visaoFluxo.TipoIntervaloEnum;
            retornoAnaliseDoFluxo.AnalisesVisaoFluxoDetalhada = listaDeAnaliseDetalhada;
        }

        /// <summary>
        /// Grouped report order: reset shared state and get the opening total and first period
        /// label, register that label as Periodo1, then add rows for every grouping level. When
        /// cash accounts count, it also adds Contas Caixas, a Saldo Operacional row over all
        /// records and a Saldo Caixa row. Saldo Caixa comes last because it reads the columns the
        /// earlier rows registered.
        /// </summary>
        private void PrepararAnalisesAgrupada(ref RetornoAnaliseDoFluxo retorno, VisaoFluxo visaoFluxo, List<AnaliseVisaoFluxo> analisesDeFluxo)
        {
            if (!EhAnaliseAgrupada(visaoFluxo)) 
                return;

            var (propriedadeDoPeriodo, saldoInicial, periodoInicial) = InicializarContexto(visaoFluxo, retorno);

            CriarAnaliseContasCaixaAgrupada(saldoInicial, periodoInicial, retorno, visaoFluxo);

            // enumsDoAgrupamento[0] needs at least one level; with no configured groupings and
            // SuprimirNivelConta set, the list is empty and the indexer throws.
            var enumsDoAgrupamento = ObterAgrupamentos(visaoFluxo);
            PreencherAnalisesAgrupadaDoGrupo(retorno, 
                enumsDoAgrupamento[0], 
                enumsDoAgrupamento, 
                analisesDeFluxo, 
                ref propriedadeDoPeriodo);

            // With ConsideraContaCaixaEnum Não no balance rows are built, and only grouping rows
            // are returned.
            if (visaoFluxo.ConsideraContaCaixaEnum == ConsiderarContaCaixaFluxoFinanceiroEnum.Não) 
                return;

            var analiseSaldoOperacional = CriarEPreencherSaldoOperacionalAgrupado(
                retorno, analisesDeFluxo, ref propriedadeDoPeriodo);
            
            CalcularSaldosCaixasAgrupado(retorno, analiseSaldoOperacional);
        }

        private bool EhAnaliseAgrupada(VisaoFluxo visaoFluxo)
            => visaoFluxo.TipoAnaliseEnum == TipoAnaliseFluxoFinanceiroEnum.AnaliseAgrupado;

        /// <summary>
        /// Registers the first period's label as Periodo1 before the early return, even when cash
        /// accounts are ignored. PreencherAnaliseAgrupadaPeriodos then reuses column 1 for that
        /// label instead of assigning a new number. A null label is stored under the empty string.
        /// </summary>
        private void CriarAnaliseContasCaixaAgrupada(decimal saldoInicial, string periodoInicial, 
            RetornoAnaliseDoFluxo retorno, VisaoFluxo visaoFluxo)
        {
            _periodosParaAnalise.Add(periodoInicial ?? "", "Periodo1");

            if (visaoFluxo.ConsideraContaCaixaEnum == ConsiderarContaCaixaFluxoFinanceiroEnum.Não)
                return;

            // The opening total goes only into column 1; CalcularSaldosCaixasAgrupado later fills
            // this row's other columns with each period's opening balance.
            var analiseContasCaixasPeriodoInicial = new AnaliseVisaoFluxoAgrupado
            {
                Agrupamento = "Contas Caixas",
                Periodo1 = periodoInicial,
                Valor1 = saldoInicial,
                TipoAgrupamento = TipoAgrupamentoFluxoFinanceiroEnum.SaldoInicial
            };
            retorno.AnalisesVisaoFluxoAgrupado.Add(analiseContasCaixasPeriodoInicial);
        }

        /// <summary>
        /// Adds the Saldo Operacional row and fills it from all records at once, giving the net
        /// cash effect per period. Its TipoAgrupamento keeps it on the entries-minus-exits formula
        /// even when _agrupadorOperacional is set.
        /// </summary>
        private AnaliseVisaoFluxoAgrupado CriarEPreencherSaldoOperacionalAgrupado(
            RetornoAnaliseDoFluxo retorno, List<AnaliseVisaoFluxo> analisesDeFluxo, ref string propriedadePeriodo)
        {
            var saldoOperacional = new AnaliseVisaoFluxoAgrupado
            {
                Agrupamento = "Saldo Operacional",
                TipoAgrupamento = TipoAgrupamentoFluxoFinanceiroEnum.SaldoOperacional
            };
            retorno.AnalisesVisaoFluxoAgrupado.Add(saldoOperacional);

            PreencherAnaliseAgrupadaPeriodos(retorno, saldoOperacional, analisesDeFluxo, ref propriedadePeriodo);

            return saldoOperacional;
        }

        /// <summary>
        /// Chains balances across periods in column order. Each period's Saldo Caixa is the
        /// previous closing balance plus that period's Saldo Operacional, and Contas Caixas
        /// receives each later period's opening balance. Example: an opening 1000 with operational
        /// Valor1 200 and Valor2 -50 gives Saldo Caixa 1200 and 1150 and Contas Caixas Valor2 1200;
        /// both Acumulado values end at 1150.
        /// </summary>
        private void CalcularSaldosCaixasAgrupado(RetornoAnaliseDoFluxo retorno, AnaliseVisaoFluxoAgrupado analiseSaldoOperacional)
        {
            var saldoInicial = retorno.AnalisesVisaoFluxoAgrupado
                .FirstOrDefault(x => x.TipoAgrupamento == TipoAgrupamentoFluxoFinanceiroEnum.SaldoInicial);

            var saldoCaixa = new AnaliseVisaoFluxoAgrupado
            {
                Agrupamento = "Saldo Caixa",
                TipoAgrupamento = TipoAgrupamentoFluxoFinanceiroEnum.SaldoCaixa
            };
            retorno.AnalisesVisaoFluxoAgrupado.Add(saldoCaixa);

            // Sorts the registered periods by the number in their "PeriodoN" column name, because
            // balances must be chained from the first column onward.
            var periodosOrdenados = _periodosParaAnalise
                .OrderBy(p => p.Value.SomenteNumeros().To<int>())
                .ToDictionary(p => p.Key, p => p.Value);

            var valorAcumulado = 0.00m;

            foreach (var periodo in periodosOrdenados)
            {
                var numeroPeriodo = periodo.Value.RetornaSomenteNumeros().To<int>();

                // Column 1 starts from the opening total that CriarAnaliseContasCaixaAgrupada
                // stored in Valor1, or from 0 when there is no Contas Caixas row.
                if (numeroPeriodo == 1)
                {
                    valorAcumulado = saldoInicial?.Valor1 ?? 0;
                    var valorPeriodo = analiseSaldoOperacional?.Valor1 ?? 0;
                    var novoValorCaixa = valorAcumulado + valorPeriodo;

                    saldoCaixa.Valor1 = novoValorCaixa;
                    valorAcumulado = novoValorCaixa;
                }
                else
                {
                    var nomePropriedade = $"Valor{numeroPeriodo}";
                    // Later columns are read by name through reflection; a missing property or a
                    // null value counts as 0.
                    var valorPeriodo = (analiseSaldoOperacional?
                        .GetType().GetProperty(nomePropriedade)?
                        .GetValue(analiseSaldoOperacional) ?? "0")
                        .To<decimal>();
                    
                    var novoValorCaixa = valorAcumulado + valorPeriodo;

                    // Contas Caixas shows the balance carried into this period, and Saldo Caixa
                    // shows the balance after it.
                    SetValurProperty(saldoInicial, nomePropriedade, valorAcumulado);
                    SetValurProperty(saldoCaixa, nomePropriedade, novoValorCaixa);

                    valorAcumulado = novoValorCaixa;
                }
            }

            // Both summary rows end with the final closing balance; without a Contas Caixas row,
            // Saldo Caixa takes the operational total instead.
            if (saldoInicial != null)
            {
                saldoInicial.Acumulado = valorAcumulado;
                saldoCaixa.Acumulado = valorAcumulado;
            }
            else
                saldoCaixa.Acumulado = analiseSaldoOperacional?.Acumulado ?? 0;
        }

        /// <summary>
        /// Returns the opening cash balances for the view. Sim queries the balance service at
        /// PeriodoInicio, and SaldoInicialManual uses balances typed on the view's accounts. Não
        /// and any other value give an empty list, so the opening total is 0.
        /// </summary>
        private List<SaldoContaContabil> ObterSaldoContaCaixa(VisaoFluxo visaoFluxo)
        {
            var saldoContasCaixa = new List<SaldoContaContabil>();

            switch (visaoFluxo.ConsideraContaCaixaEnum)
            {
                case ConsiderarContaCaixaFluxoFinanceiroEnum.Sim:
                    var listaDeContasParaDesconsiderar = visaoFluxo.ContasParaDesconsiderar.Select(x => x.ContaContabil).ToList();
                    // Excluded accounts are removed only when FiltrarPorContasParaDesconsiderar is
                    // on, which is the same condition under which ObterFiltroPelaVisaoDeFluxo
                    // excludes them from the record query.
                    var contasCaixa = visaoFluxo.FiltrarPorContasParaDesconsiderar
                                              ? visaoFluxo.ContasCaixa.Select(x => x.ContaContabil).Where(contaContabil => !listaDeContasParaDesconsiderar.Contains(contaContabil)).ToList()
                                              : visaoFluxo.ContasCaixa.Select(x => x.ContaContabil).ToList();
                    // An empty FilialIds list is passed when the view does not filter by branch.
                    var filiais = visaoFluxo.FiltraFilial
                                ? visaoFluxo.Filiais.Select(c => c.FilialId).ToList()
                                : new List<int>();

                    var filtroSaldoContaContabil = new FiltroSaldoContaContabil
                    {
                        Contas = contasCaixa,
                        ContasCaixa = true,
                        DataBase = visaoFluxo.PeriodoInicio,
                        FilialIds = filiais
                    };

                    saldoContasCaixa = _servicoSaldoContaContabil.ObterPor(filtroSaldoContaContabil);
                    break;
                case ConsiderarContaCaixaFluxoFinanceiroEnum.SaldoInicialManual:
                    // Manual balances are dated PeriodoInicio like the queried ones. Zero balances
                    // are dropped, so they add no rows to the detailed report.
                    visaoFluxo.ContasCaixa.Where(x => x.SaldoConta != 0).ToList().ForEach(x =>
                    {
                        saldoContasCaixa.Add(new SaldoContaContabil
                        {
                            Conta = x.ContaContabil,
                            ContaNome = x.ContaContabilNome,
                            Saldo = x.SaldoConta,
                            DataSaldo = visaoFluxo.PeriodoInicio
                        });
                    });
                    break;
            }

            return saldoContasCaixa;
        }

        /// <summary>
        /// Comparison report with the same sequence as the grouped one, but each period carries
        /// Previsto, Realizado and Saldo. Unlike the grouped path, the first label is registered
        /// only when cash accounts count, because CriarAnaliseContasCaixa returns before
        /// registering otherwise.
        /// </summary>
        private void PrepararAnalisesComparacao(ref RetornoAnaliseDoFluxo retorno, VisaoFluxo visaoFluxo, List<AnaliseVisaoFluxo> analisesDeFluxo)
        {
            if (!EhAnaliseComparacao(visaoFluxo)) 
                return;

            var (propriedadeDoPeriodo, saldoInicial, periodoInicial) = InicializarContexto(visaoFluxo, retorno);

            CriarAnaliseContasCaixa(visaoFluxo, saldoInicial, retorno, periodoInicial);

            var enumsDoAgrupamento = ObterAgrupamentos(visaoFluxo);
            PreencherAnalisesComparacaoDoGrupo(retorno, 
                enumsDoAgrupamento[0], 
                enumsDoAgrupamento, 
                analisesDeFluxo, 
                ref propriedadeDoPeriodo);

            if (visaoFluxo.ConsideraContaCaixaEnum == ConsiderarContaCaixaFluxoFinanceiroEnum.Não) 
                return;

            var analiseSaldoOperacional = CriarEPreencherSaldoOperacional(
                retorno, analisesDeFluxo, ref propriedadeDoPeriodo);

            // The chain starts from the rounded total from InicializarContexto rather than reading
            // it back from the Contas Caixas row.
            CalcularSaldosCaixas(retorno, saldoInicial, analiseSaldoOperacional);
        }

        private bool EhAnaliseComparacao(VisaoFluxo visaoFluxo)
        {
            return visaoFluxo.TipoAnaliseEnum == TipoAnaliseFluxoFinanceiroEnum.Comparacao;
        }

        /// <summary>
        /// Shared setup for grouped and comparison reports. It resets the per-run fields and sums
        /// the opening balances, rounded to 2 decimals. It labels PeriodoInicio by running
        /// PreencherInformacaoesDeIntervalo on a throw-away record, so the first label matches
        /// those the real records get. TipoPeriodo is set here because CriarAnaliseContasCaixa and
        /// the period fillers read it afterwards.
        /// </summary>
        private (string propriedadeDoPeriodo, decimal saldoInicial, string periodoInicial) InicializarContexto(
            VisaoFluxo visaoFluxo, RetornoAnaliseDoFluxo retorno)
        {
            _agrupadorOperacional = false;
            _periodosParaAnalise = new Dictionary<string, string>();

            var saldoContasCaixa = ObterSaldoContaCaixa(visaoFluxo);
            var saldoInicial = decimal.Round(saldoContasCaixa.Sum(x => x.Saldo), 2);

            var primeiroDia = new AnaliseVisaoFluxo { Data = visaoFluxo.PeriodoInicio };
            PreencherInformacaoesDeIntervalo(new List<AnaliseVisaoFluxo> { primeiroDia }, visaoFluxo);

            var propriedadeDoPeriodo = ObterPropriedadePeriodo(visaoFluxo);
            // Reads the label back through the property name chosen for the interval type; a
            // missing property or a null value yields a null label, which callers store as an
            // empty key.
            var periodoInicial = primeiroDia.GetType().GetProperty(propriedadeDoPeriodo)?.GetValue(primeiroDia)?.ToString();

            retorno.TipoPeriodo = visaoFluxo.TipoIntervaloEnum;
            retorno.Agrupamentos = 1;

            return (propriedadeDoPeriodo, saldoInicial, periodoInicial);
        }

        /// <summary>
        /// Adds the comparison Contas Caixas row, with the opening total as both Previsto and
        /// Realizado and a Saldo of 0, in the first period's column. The column comes from the
        /// label: for a monthly view it is the month number, so a view starting in month 07 writes
        /// Previsto7. An Anual label parses to 0 and takes the next free number.
        /// </summary>
        private void CriarAnaliseContasCaixa(
            VisaoFluxo visaoFluxo, decimal saldoInicial, RetornoAnaliseDoFluxo retorno, string periodoInicial)
        {
            if (visaoFluxo.ConsideraContaCaixaEnum == ConsiderarContaCaixaFluxoFinanceiroEnum.Não)
                return;

            var analiseContasCaixasPeriodoInicial = new AnaliseVisaoFluxoComparacao
            {
                Agrupamento = "Contas Caixas",
                TipoAgrupamento = TipoAgrupamentoFluxoFinanceiroEnum.SaldoInicial
            };

            int numeroPeriodo = ObterNumeroDoPeriodo(periodoInicial, retorno.TipoPeriodo);
            if (numeroPeriodo == 0) numeroPeriodo = _periodosParaAnalise.Count + 1;
            SetValurProperty(analiseContasCaixasPeriodoInicial, $"Periodo{numeroPeriodo}", periodoInicial);
            SetValurProperty(analiseContasCaixasPeriodoInicial, $"Previsto{numeroPeriodo}", saldoInicial);
            SetValurProperty(analiseContasCaixasPeriodoInicial, $"Realizado{numeroPeriodo}", saldoInicial);
            SetValurProperty(analiseContasCaixasPeriodoInicial, $"Saldo{numeroPeriodo}", 0.00m);

            _periodosParaAnalise.Add(periodoInicial ?? "", $"Periodo{numeroPeriodo}");
            retorno.AnalisesVisaoFluxoComparacao.Add(analiseContasCaixasPeriodoInicial);
        }

        /// <summary>
        /// Returns the grouping levels in configured order, outermost first. Unless
        /// SuprimirNivelConta is set, NaoInformado is appended as the innermost level, and
        /// ObterNomeDaPropriedadeDoGrupador maps it to the ContaTransacao level.
        /// </summary>
        private List<TipoAgrupamentoFluxoFinanceiroEnum> ObterAgrupamentos(VisaoFluxo visaoFluxo)
        {
            var enumDoAgrupamento = visaoFluxo.Agrupamentos
                                            .Select(x => (TipoAgrupamentoFluxoFinanceiroEnum)x.TipoAgrupamento)
                                            .ToList();
            if (!visaoFluxo.SuprimirNivelConta)
                enumDoAgrupamento.Add(TipoAgrupamentoFluxoFinanceiroEnum.NaoInformado);
            return enumDoAgrupamento;
        }

        /// <summary>
        /// Adds the comparison Saldo Operacional row filled from all records. As in the grouped
        /// path, its TipoAgrupamento keeps it on the entries-minus-exits formula.
        /// </summary>
        private AnaliseVisaoFluxoComparacao CriarEPreencherSaldoOperacional(
            RetornoAnaliseDoFluxo retorno, List<AnaliseVisaoFluxo> analisesDeFluxo, ref string propriedadePeriodo)
        {
            var saldoOperacional = new AnaliseVisaoFluxoComparacao
            {
                Agrupamento = "Saldo Operacional",
                TipoAgrupamento = TipoAgrupamentoFluxoFinanceiroEnum.SaldoOperacional
            };
            retorno.AnalisesVisaoFluxoComparacao.Add(saldoOperacional);

            PreencherAnaliseComparacaoPeriodos(retorno, saldoOperacional, analisesDeFluxo, ref propriedadePeriodo);
            return saldoOperacional;
        }

        /// <summary>
        /// Chains comparison balances. Each period opens at the previous realized closing balance,
        /// and Saldo Caixa shows that opening plus the planned net flow and plus the realized net
        /// flow, with their difference as Saldo. Example: an opening 1000 with period 1 Previsto
        /// 300 and Realizado 250 gives 1300, 1250 and 50, and period 2 opens at 1250. Planned
        /// figures are not carried forward.
        /// </summary>
        private void CalcularSaldosCaixas(RetornoAnaliseDoFluxo retorno, decimal saldoInicial, AnaliseVisaoFluxoComparacao analiseSaldoOperacional)
        {
            var analiseContasCaixasPeriodoInicial = retorno.AnalisesVisaoFluxoComparacao
                .FirstOrDefault(x => x.TipoAgrupamento == TipoAgrupamentoFluxoFinanceiroEnum.SaldoInicial);

            var analiseSaldoCaixa = new AnaliseVisaoFluxoComparacao
            {
                Agrupamento = "Saldo Caixa",
                TipoAgrupamento = TipoAgrupamentoFluxoFinanceiroEnum.SaldoCaixa
            };
            retorno.AnalisesVisaoFluxoComparacao.Add(analiseSaldoCaixa);

            var periodosOrdenados = _periodosParaAnalise
                .OrderBy(p => p.Value.SomenteNumeros().To<int>())
                .ToDictionary(p => p.Key, p => p.Value);

            var saldoCaixaRealizado = saldoInicial;

            foreach (var periodo in periodosOrdenados)
            {
                var numeroPeriodo = periodo.Value.RetornaSomenteNumeros().To<int>();

                var valorPrevisto = ObterValorPeriodo(analiseSaldoOperacional, $"Previsto{numeroPeriodo}");
                var valorRealizado = ObterValorPeriodo(analiseSaldoOperacional, $"Realizado{numeroPeriodo}");

                var novoSaldoPrevisto = saldoCaixaRealizado + valorPrevisto;
                var novoSaldoRealizado = saldoCaixaRealizado + valorRealizado;

                // Contas Caixas shows the opening balance in both columns with Saldo 0. For period
                // 1 this rewrites the values CriarAnaliseContasCaixa set, with equal numbers.
                AtualizarPeriodo(analiseContasCaixasPeriodoInicial, numeroPeriodo, saldoCaixaRealizado, saldoCaixaRealizado, 0.00m);
                AtualizarPeriodo(analiseSaldoCaixa, numeroPeriodo, novoSaldoPrevisto, novoSaldoRealizado, novoSaldoPrevisto - novoSaldoRealizado);

                saldoCaixaRealizado = novoSaldoRealizado;
            }

            // The accumulated columns of both rows hold the final realized closing balance, and
            // Saldo is zeroed because planned amounts are not chained.
            if (analiseContasCaixasPeriodoInicial != null)
            {
                analiseContasCaixasPeriodoInicial.PrevistoAcumulado = saldoCaixaRealizado;
                analiseContasCaixasPeriodoInicial.RealizadoAcumulado = saldoCaixaRealizado;
                analiseContasCaixasPeriodoInicial.SaldoAcumulado = 0;
            }

            analiseSaldoCaixa.PrevistoAcumulado = saldoCaixaRealizado;
            analiseSaldoCaixa.RealizadoAcumulado = saldoCaixaRealizado;
            analiseSaldoCaixa.SaldoAcumulado = 0;
        }

        /// <summary>
        /// Reads a numbered column by name. A null object, a missing property or a null value gives
        /// the string "0", which To&lt;decimal&gt; then converts.
        /// </summary>
        private decimal ObterValorPeriodo(object obj, string propriedade)
        {
            return (obj?.GetType()
                     .GetProperty(propriedade)?
                     .GetValue(obj) ?? "0")
                     .To<decimal>();
        }

        /// <summary>
        /// Writes the three comparison columns for period N; SetValurProperty skips any name
        /// without a matching property.
        /// </summary>
        private void AtualizarPeriodo(
            object obj,
            int periodo,
            decimal previsto,
            decimal realizado,
            decimal saldo)
        {
            SetValurProperty(obj, $"Previsto{periodo}", previsto);
            SetValurProperty(obj, $"Realizado{periodo}", realizado);
            SetValurProperty(obj, $"Saldo{periodo}", saldo);
        }

        /// <summary>
        /// Depth-first builder of grouped rows. It splits the records by the current level's key
        /// property and adds a row per group with its period values. It then recurses into that
        /// group's records with the remaining levels, so each parent row is followed by its
        /// children. A group whose first record has a null name is skipped together with its
        /// sublevels.
        /// </summary>
        private void PreencherAnalisesAgrupadaDoGrupo(RetornoAnaliseDoFluxo retornoAnaliseDoFluxo, TipoAgrupamentoFluxoFinanceiroEnum agrupamento, List<TipoAgrupamentoFluxoFinanceiroEnum> enumDoAgrupamento, List<AnaliseVisaoFluxo> analisesDeFluxo, ref string propriedadeDoPeriodo)
        {
            var agrupador = ObterNomeDaPropriedadeDoGrupador(agrupamento, out var agrupaDorNome, out var agrupadorId);

            // Once a TipoMovimento level is reached, the flag stays set for every row filled
            // afterwards in this run, including rows of later sibling groups at outer levels.
            if (agrupamento == TipoAgrupamentoFluxoFinanceiroEnum.TipoMovimento && !_agrupadorOperacional)
            {
                _agrupadorOperacional = true;
            }

            // Key values are read by reflection. Groups are sorted by key, and a null key forms
            // its own group, which sorts first.
            var analisesAgrupadasPorAgrupador = analisesDeFluxo
                .OrderBy(x => x.GetType().GetProperty(agrupador)?.GetValue(x, null))
                .GroupBy(x => x.GetType().GetProperty(agrupador)?.GetValue(x, null)).ToList();

            foreach (var analiseAgrupadaPorAgrupador in analisesAgrupadasPorAgrupador)
            {
                var agrupadosPorAgrupador = analiseAgrupadaPorAgrupador.ToList();

                var primeiroAgrupadoPorAgrupador = agrupadosPorAgrupador.FirstOrDefault();

                var agrupadorNome = primeiroAgrupadoPorAgrupador?.GetType().GetProperty(agrupaDorNome)?.GetValue(primeiroAgrupadoPorAgrupador);
                // Only the ContaTransacao level has an id property, giving labels such as
                // "IdContaTransacaoNoSap - ContaTransacao - ContaTransacaoNome"; the other levels
                // show "key - name".
                var agrupadorIdantificacao = !string.IsNullOrEmpty(agrupadorId) ? primeiroAgrupadoPorAgrupador?.GetType().GetProperty(agrupadorId)?.GetValue(primeiroAgrupadoPorAgrupador) : null;

                if (agrupadorNome == null)
                    continue;

                var analiseVisaoFluxoAgrupado = new AnaliseVisaoFluxoAgrupado
                {
                    Agrupamento = agrupadorIdantificacao == null ? $"{analiseAgrupadaPorAgrupador.Key} - {agrupadorNome}" : $"{agrupadorIdantificacao} - {analiseAgrupadaPorAgrupador.Key} - {agrupadorNome}",
                    TipoAgrupamento = agrupamento
                };

                PreencherAnaliseAgrupadaPeriodos(retornoAnaliseDoFluxo, analiseVisaoFluxoAgrupado, agrupadosPorAgrupador, ref propriedadeDoPeriodo);

                retornoAnaliseDoFluxo.AnalisesVisaoFluxoAgrupado.Add(analiseVisaoFluxoAgrupado);

                // enumDoAgrupamento begins with the current level, so Skip(1) leaves the levels
                // below it; the recursion stops after the last level.
                var enumDoAgrupamentoVirtual = enumDoAgrupamento.Skip(1).ToList();
                if (!enumDoAgrupamentoVirtual.Any()) continue;

                PreencherAnalisesAgrupadaDoGrupo(retornoAnaliseDoFluxo, enumDoAgrupamentoVirtual[0], enumDoAgrupamentoVirtual, agrupadosPorAgrupador, ref propriedadeDoPeriodo);
            }
        }

        /// <summary>
        /// Comparison counterpart of PreencherAnalisesAgrupadaDoGrupo, with the same depth-first
        /// order and TipoMovimento flag. It does not skip groups without a name; their label just
        /// has an empty name part.
        /// </summary>
        private void PreencherAnalisesComparacaoDoGrupo(RetornoAnaliseDoFluxo retornoAnaliseDoFluxo, TipoAgrupamentoFluxoFinanceiroEnum agrupamento, List<TipoAgrupamentoFluxoFinanceiroEnum> enumDoAgrupamento, List<AnaliseVisaoFluxo>analisesDeFluxo, ref string propriedadeDoPeriodo)
        {
            var agrupador = ObterNomeDaPropriedadeDoGrupador(agrupamento, out var agrupaDorNome, out var agrupadorId);

            if (agrupamento == TipoAgrupamentoFluxoFinanceiroEnum.TipoMovimento && !_agrupadorOperacional)
            {
                _agrupadorOperacional = true;
            }

            var analisesAgrupadasPorAgrupador = analisesDeFluxo
                .OrderBy(x => x.GetType().GetProperty(agrupador)?.GetValue(x, null))
                .GroupBy(x => x.GetType().GetProperty(agrupador)?.GetValue(x, null)).ToList();

            foreach (var analiseAgrupadaPorAgrupador in analisesAgrupadasPorAgrupador)
            {
                var agrupadosPorAgrupador = analiseAgrupadaPorAgrupador.ToList();

                var primeiroAgrupadoPorAgrupador = agrupadosPorAgrupador.FirstOrDefault();

                var agrupadorNome = primeiroAgrupadoPorAgrupador?.GetType().GetProperty(agrupaDorNome)?.GetValue(primeiroAgrupadoPorAgrupador);
                var agrupadorIdantificacao = !string.IsNullOrEmpty(agrupadorId) ? primeiroAgrupadoPorAgrupador?.GetType().GetProperty(agrupadorId)?.GetValue(primeiroAgrupadoPorAgrupador) : null;

                var analiseVisaoFluxoComparacao = new AnaliseVisaoFluxoComparacao
                {
                    Agrupamento = agrupadorIdantificacao == null ? $"{analiseAgrupadaPorAgrupador.Key} - {agrupadorNome}" : $"{agrupadorIdantificacao} - {analiseAgrupadaPorAgrupador.Key} - {agrupadorNome}",
                    TipoAgrupamento = agrupamento
                };

                PreencherAnaliseComparacaoPeriodos(retornoAnaliseDoFluxo, analiseVisaoFluxoComparacao, agrupadosPorAgrupador, ref propriedadeDoPeriodo);

                retornoAnaliseDoFluxo.AnalisesVisaoFluxoComparacao.Add(analiseVisaoFluxoComparacao);

                var enumDoAgrupamentoVirtual = enumDoAgrupamento.Skip(1).ToList();
                if (!enumDoAgrupamentoVirtual.Any()) continue;

                PreencherAnalisesComparacaoDoGrupo(retornoAnaliseDoFluxo, enumDoAgrupamentoVirtual[0], enumDoAgrupamentoVirtual, agrupadosPorAgrupador, ref propriedadeDoPeriodo);
            }
        }

        /// <summary>
        /// Fills one grouped row. It groups the row's records by period label, maps each label to a
        /// column number and writes PeriodoN and ValorN. A new label takes the next free number for
        /// monthly views; otherwise it takes the number parsed from the label, or the next free
        /// number when that gives 0. A known label reuses its number, so all rows line up.
        /// Acumulado is the sum of the values computed.
        /// </summary>
        private void PreencherAnaliseAgrupadaPeriodos(RetornoAnaliseDoFluxo retornoAnaliseDoFluxo, AnaliseVisaoFluxoAgrupado analiseVisaoFluxoComparacao, List<AnaliseVisaoFluxo> analiseVisaoFluxos, ref string propriedadeDoPeriodo)
        {
            // Copied to a local because a ref parameter cannot be captured by the lambdas below.
            var propridadeLocal = propriedadeDoPeriodo;
            // Groups are ordered by SomenteNumeros().To<int>() of the label, and only the first 31
            // groups are considered.
            var agrupadosPorPeriodo = analiseVisaoFluxos
                .OrderBy(x =>
                {
                    var propriedade = x.GetType().GetProperty(propridadeLocal);
                    return propriedade == null
                        ? (int?)null
                        : propriedade.GetValue(x, null).ToString().SomenteNumeros().To<int>();
                })
                .GroupBy(x => new { Periodo = x.GetType().GetProperty(propridadeLocal)?.GetValue(x, null) })
                .Take(ServicoDeAnaliseVisaoFluxo.MaximoDePeridosPermitidosPorAnalise)
                .ToList();

            decimal acumulado = 0.00M;

            foreach (var grupoPeriodo in agrupadosPorPeriodo)
            {
                var analisesAgrupadas = grupoPeriodo.ToList();

                int numeroDoPeriodo;

                if (!_periodosParaAnalise.ContainsKey(grupoPeriodo.Key.Periodo.ToString()))
                {
                    // Once 31 columns are registered, a new label is dropped, and its records add
                    // nothing to this row or to Acumulado.
                    if (_periodosParaAnalise.Count >= ServicoDeAnaliseVisaoFluxo.MaximoDePeridosPermitidosPorAnalise) continue;

                    // Monthly columns follow registration order here, unlike the comparison path,
                    // which uses the month number.
                    var numeroPeriodo = retornoAnaliseDoFluxo.TipoPeriodo == TipoIntervaloFluxoFinanceiroEnum.Mensal ?
                                      _periodosParaAnalise.Count + 1 :
                                      ObterNumeroDoPeriodo(grupoPeriodo.Key.Periodo.ToString(), retornoAnaliseDoFluxo.TipoPeriodo);

                    if (numeroPeriodo == 0) numeroPeriodo = _periodosParaAnalise.Count + 1;

                    _periodosParaAnalise.Add(grupoPeriodo.Key.Periodo.ToString(), $"Periodo{numeroPeriodo}");
                    numeroDoPeriodo = numeroPeriodo;
                }
                else
                {
                    var periodoExistente = _periodosParaAnalise.FirstOrDefault(x => x.Key == grupoPeriodo.Key.Periodo.ToString());
                    var numeroPeriodo = periodoExistente.Value;
                    numeroDoPeriodo = numeroPeriodo.RetornaSomenteNumeros().To<int>();
                }

                if (!string.IsNullOrEmpty(grupoPeriodo.Key.Periodo?.ToString()))
                {
                    // NomesPeriodo collects each distinct non-empty label once across all rows and
                    // is re-sorted after each insertion.
                    if (retornoAnaliseDoFluxo.NomesPeriodo.All(x => x != grupoPeriodo.Key.Periodo?.ToString()))
                    {
                        retornoAnaliseDoFluxo.NomesPeriodo.Add(grupoPeriodo.Key.Periodo?.ToString());
                        ReordenarNomes(retornoAnaliseDoFluxo);
                    }
                }

                // Two sign rules apply. With _agrupadorOperacional set, and for any row but Saldo
                // Operacional, each record counts as Credito-Debito if Entrada and Debito-Credito
                // otherwise, rounded to 2 places. Otherwise the value is the entry net minus the
                // exit net, and records of other movement types are ignored. Example: an entry
                // with Credito 100 plus an exit with Debito 40 give 140 under the first rule and
                // 60 under the second.
                var valorDoAgrupadorAgrupado = _agrupadorOperacional && analiseVisaoFluxoComparacao.TipoAgrupamento != TipoAgrupamentoFluxoFinanceiroEnum.SaldoOperacional
                                                ? decimal.Round(analisesAgrupadas.Sum(x => x.TipoMovimento == (int)TipoMovimentoFluxoFinanceiroEnum.Entrada ? x.Credito - x.Debito : x.Debito - x.Credito), 2)
                                                : analisesAgrupadas.Where(x => x.TipoMovimento == (int)TipoMovimentoFluxoFinanceiroEnum.Entrada).Sum(x => x.Credito - x.Debito)
                                                - analisesAgrupadas.Where(x => x.TipoMovimento == (int)TipoMovimentoFluxoFinanceiroEnum.Saida).Sum(x => x.Debito - x.Credito);

                acumulado += valorDoAgrupadorAgrupado;

                // Columns are set by name. A number without a matching property on the row is
                // silently ignored, though its value still counts in Acumulado.
                SetValurProperty(analiseVisaoFluxoComparacao, $"Periodo{numeroDoPeriodo}", grupoPeriodo.Key.Periodo);
                SetValurProperty(analiseVisaoFluxoComparacao, $"Valor{numeroDoPeriodo}", valorDoAgrupadorAgrupado);
            }

            analiseVisaoFluxoComparacao.Acumulado = acumulado;
        }

        /// <summary>
        /// Fills one comparison row with per-period Previsto, Realizado and Saldo = Previsto -
        /// Realizado, plus their totals. Records are split by TipoFluxo, and a record with neither
        /// the Previsto nor the Realizado value counts in neither column.
        /// </summary>
        private void PreencherAnaliseComparacaoPeriodos(RetornoAnaliseDoFluxo retornoAnaliseDoFluxo,
            AnaliseVisaoFluxoComparacao analiseVisaoFluxoComparacao, List<AnaliseVisaoFluxo> analiseVisaoFluxos, ref string propriedadeDoPeriodo)
        {
            var propridadeLocal = propriedadeDoPeriodo;
            // Groups are ordered by the raw label value rather than by a parsed number, then
            // limited to the first 31.
            var agrupadosPorPeriodo = analiseVisaoFluxos
                                    .OrderBy(x => x.GetType().GetProperty(propridadeLocal)?.GetValue(x, null))
                                    .GroupBy(x => new { Periodo = x.GetType().GetProperty(propridadeLocal)?.GetValue(x, null) })
                                    .Take(ServicoDeAnaliseVisaoFluxo.MaximoDePeridosPermitidosPorAnalise)
                                    .ToList();

            decimal valorPrevistoAcumulado = 0.00M;
            decimal valorRealizadoAcumulado = 0.00M;
            decimal valorSaldoAcumulado = 0.00M;


            foreach (var grupoPeriodo in agrupadosPorPeriodo)
            {
                var analisesAgrupadas = grupoPeriodo.ToList();

                // The column number comes from the label itself; see ObterNumeroDoPeriodo. A label
                // that parses to 0 reuses its registered number or takes the next free one, and
                // numbers above 31 are dropped.
                var numeroDoPeriodo = ObterNumeroDoPeriodo(grupoPeriodo.Key.Periodo.ToString(), retornoAnaliseDoFluxo.TipoPeriodo);

                if (numeroDoPeriodo == 0)
                    numeroDoPeriodo = _periodosParaAnalise.TryGetValue(grupoPeriodo.Key.Periodo.ToString(), out var periodoRegistrado)
                        ? periodoRegistrado.RetornaSomenteNumeros().To<int>()
                        : _periodosParaAnalise.Count + 1;

                if (numeroDoPeriodo > ServicoDeAnaliseVisaoFluxo.MaximoDePeridosPermitidosPorAnalise)
                    continue;

                // A label is registered the first time it is seen, unless 31 labels are already
                // registered, in which case the period is dropped.
                if (!_periodosParaAnalise.ContainsKey(grupoPeriodo.Key.Periodo.ToString()))
                {
                    if (_periodosParaAnalise.Count >= ServicoDeAnaliseVisaoFluxo.MaximoDePeridosPermitidosPorAnalise) continue;

                    _periodosParaAnalise.Add(grupoPeriodo.Key.Periodo.ToString(), $"Periodo{numeroDoPeriodo}");
                }

                if (!string.IsNullOrEmpty(grupoPeriodo.Key.Periodo?.ToString()))
                {
                    if (retornoAnaliseDoFluxo.NomesPeriodo.All(x => x != grupoPeriodo.Key.Periodo?.ToString()))
                    {
                        retornoAnaliseDoFluxo.NomesPeriodo.Add(grupoPeriodo.Key.Periodo?.ToString());
                        ReordenarNomes(retornoAnaliseDoFluxo);
                    }
                }

                var valorDoAgrupadorAgrupadoPrevisto = 0.00M;
                var valorDoAgrupadorAgrupadoRealizado = 0.00M;

                // The same two sign rules as the grouped path, applied separately to planned and
                // to realized records. Example with the net rule: planned entries 500 and exits
                // 200 give Previsto 300, realized entries 450 and exits 220 give Realizado 230,
                // and Saldo is 70.
                if (_agrupadorOperacional && analiseVisaoFluxoComparacao.TipoAgrupamento != TipoAgrupamentoFluxoFinanceiroEnum.SaldoOperacional)
                {
                    valorDoAgrupadorAgrupadoPrevisto = analisesAgrupadas.Where(x => x.TipoFluxo == TipoFluxoFinanceiroEnum.Previsto.To<int>())
                                                    .Sum(x => x.TipoMovimento == (int)TipoMovimentoFluxoFinanceiroEnum.Entrada ? x.Credito - x.Debito : x.Debito - x.Credito);

                    valorDoAgrupadorAgrupadoRealizado = analisesAgrupadas.Where(x => x.TipoFluxo == TipoFluxoFinanceiroEnum.Realizado.To<int>())
                                                    .Sum(x => x.TipoMovimento == (int)TipoMovimentoFluxoFinanceiroEnum.Entrada ? x.Credito - x.Debito : x.Debito - x.Credito);

                }
                else
                {
                    var valorDoAgrupadorAgrupadoPrevistoEntrada = analisesAgrupadas.Where(x => x.TipoFluxo == TipoFluxoFinanceiroEnum.Previsto.To<int>() && x.TipoMovimento == (int)TipoMovimentoFluxoFinanceiroEnum.Entrada)
                                                    .Sum(x => x.Credito - x.Debito);

                    var valorDoAgrupadorAgrupadoPrevistoSaida = analisesAgrupadas.Where(x => x.TipoFluxo == TipoFluxoFinanceiroEnum.Previsto.To<int>() && x.TipoMovimento == (int)TipoMovimentoFluxoFinanceiroEnum.Saida)
                                                    .Sum(x => x.Debito - x.Credito);

                    valorDoAgrupadorAgrupadoPrevisto = valorDoAgrupadorAgrupadoPrevistoEntrada - valorDoAgrupadorAgrupadoPrevistoSaida;


                    var valorDoAgrupadorAgrupadoRealizadoEntrada = analisesAgrupadas.Where(x => x.TipoFluxo == TipoFluxoFinanceiroEnum.Realizado.To<int>() && x.TipoMovimento == (int)TipoMovimentoFluxoFinanceiroEnum.Entrada)
                                                    .Sum(x => x.Credito - x.Debito);

                    var valorDoAgrupadorAgrupadoRealizadoSaida = analisesAgrupadas.Where(x => x.TipoFluxo == TipoFluxoFinanceiroEnum.Realizado.To<int>() && x.TipoMovimento == (int)TipoMovimentoFluxoFinanceiroEnum.Saida)
                                                    .Sum(x => x.Debito - x.Credito);

                    valorDoAgrupadorAgrupadoRealizado = valorDoAgrupadorAgrupadoRealizadoEntrada - valorDoAgrupadorAgrupadoRealizadoSaida;
                }

                var valorDoAgrupadorAgrupadoSaldo = valorDoAgrupadorAgrupadoPrevisto - valorDoAgrupadorAgrupadoRealizado;

                valorPrevistoAcumulado += valorDoAgrupadorAgrupadoPrevisto;
                valorRealizadoAcumulado += valorDoAgrupadorAgrupadoRealizado;
                valorSaldoAcumulado += valorDoAgrupadorAgrupadoSaldo;

                SetValurProperty(analiseVisaoFluxoComparacao, $"Periodo{numeroDoPeriodo}", grupoPeriodo.Key.Periodo);
                SetValurProperty(analiseVisaoFluxoComparacao, $"Previsto{numeroDoPeriodo}", valorDoAgrupadorAgrupadoPrevisto);
                SetValurProperty(analiseVisaoFluxoComparacao, $"Realizado{numeroDoPeriodo}", valorDoAgrupadorAgrupadoRealizado);
                SetValurProperty(analiseVisaoFluxoComparacao, $"Saldo{numeroDoPeriodo}", valorDoAgrupadorAgrupadoSaldo);
            }
            analiseVisaoFluxoComparacao.PrevistoAcumulado = valorPrevistoAcumulado;
            analiseVisaoFluxoComparacao.RealizadoAcumulado = valorRealizadoAcumulado;
            analiseVisaoFluxoComparacao.SaldoAcumulado = valorSaldoAcumulado;
        }

        /// <summary>
        /// Parses a column number from a period label. Day-based labels use the text before the
        /// first '-', which is the count ObterIntervalo puts first, so "02 -&gt; ..." gives 2.
        /// Monthly labels use the MM after '/' in "yyyy/MM", and Trimestral and Semestral labels
        /// use the first two characters, so "02TRI/..." gives 2. Anual and other types return 0,
        /// which callers treat as "take the next free number".
        /// </summary>
        private int ObterNumeroDoPeriodo(string periodo, TipoIntervaloFluxoFinanceiroEnum tipoPeriodo)
        {
            int numeroPeriodo = 0;
            switch (tipoPeriodo)
            {
                case TipoIntervaloFluxoFinanceiroEnum.Diario:
                case TipoIntervaloFluxoFinanceiroEnum.Semanal:
                case TipoIntervaloFluxoFinanceiroEnum.Decendial:
                case TipoIntervaloFluxoFinanceiroEnum.Quinzenal:
                    numeroPeriodo = periodo.Split('-')[0].To<int>();
                    return numeroPeriodo;

                case TipoIntervaloFluxoFinanceiroEnum.Mensal:
                    numeroPeriodo = periodo.Split('/')[1].To<int>();
                    return numeroPeriodo;
                    
                case TipoIntervaloFluxoFinanceiroEnum.Trimestral:
                case TipoIntervaloFluxoFinanceiroEnum.Semestral:
                    numeroPeriodo = periodo.Split('/')[0].Substring(0,2).To<int>();
                    return numeroPeriodo;

                default:
                    return numeroPeriodo;
            }
        }

        /// <summary>
        /// Keeps NomesPeriodo in period order: day-based labels by their leading count and monthly
        /// ones by month number; other interval types keep insertion order. The NomesPeriodo
        /// reference is replaced by a new list built from what Copy2 returned.
        /// </summary>
        private void ReordenarNomes(RetornoAnaliseDoFluxo retornoAnaliseDoFluxo)
        {
            switch (retornoAnaliseDoFluxo.TipoPeriodo)
            {
                case TipoIntervaloFluxoFinanceiroEnum.Diario:
                case TipoIntervaloFluxoFinanceiroEnum.Semanal:
                case TipoIntervaloFluxoFinanceiroEnum.Decendial:
                case TipoIntervaloFluxoFinanceiroEnum.Quinzenal:
                    var clone = retornoAnaliseDoFluxo.NomesPeriodo.Copy2();
                    retornoAnaliseDoFluxo.NomesPeriodo.Clear();
                    retornoAnaliseDoFluxo.NomesPeriodo = clone.OrderBy(x => x.Split('-')[0].To<int>()).ToList();
                    break;
                case TipoIntervaloFluxoFinanceiroEnum.Mensal:
                    var clone1 = retornoAnaliseDoFluxo.NomesPeriodo.Copy2();
                    retornoAnaliseDoFluxo.NomesPeriodo.Clear();
                    retornoAnaliseDoFluxo.NomesPeriodo = clone1.OrderBy(x => x.Split('/')[1].To<int>()).ToList();
                    break;
            }
        }

        /// <summary>
        /// Writes a property by name through reflection and does nothing when the property does not
        /// exist. The value must suit the property's type, otherwise PropertyInfo.SetValue throws.
        /// </summary>
        private void SetValurProperty(object analiseVisaoFluxoComparacao,
            string nomeProriedade, object valor)
        {
            var propriedade = analiseVisaoFluxoComparacao.GetType().GetProperty(nomeProriedade);
            if (propriedade != null)
            {
                propriedade.SetValue(analiseVisaoFluxoComparacao, valor);
            }
        }

        /// <summary>
        /// Maps a grouping level to the record property holding its key. It also returns, through
        /// out parameters, the property with the display name and, for the ContaTransacao level
        /// only, an id property. NaoInformado and any value not listed fall to the ContaTransacao
        /// level.
        /// </summary>
        private string ObterNomeDaPropriedadeDoGrupador(TipoAgrupamentoFluxoFinanceiroEnum agrupamento, out string agrupaDorNome, out string agrupadorId)
        {
            switch (agrupamento)
            {
                case TipoAgrupamentoFluxoFinanceiroEnum.Filial:
                    agrupaDorNome = "FilialNome";
                    agrupadorId = string.Empty;
                    return "FilialId";
                case TipoAgrupamentoFluxoFinanceiroEnum.TipoMovimento:
                    agrupaDorNome = "TipoMovimentoNome";
                    agrupadorId = string.Empty;
                    return "TipoMovimento";
                case TipoAgrupamentoFluxoFinanceiroEnum.CategoriaFinanceira:
                    agrupaDorNome = "CategoriaFinanceiraNome";
                    agrupadorId = string.Empty;
                    return "CategoriaFinanceira";
                case TipoAgrupamentoFluxoFinanceiroEnum.ItemFluxoDeCaixa:
                    agrupaDorNome = "ItemFluxoCaixaNome";
                    agrupadorId = string.Empty;
                    return "ItemFluxoCaixa";
                case TipoAgrupamentoFluxoFinanceiroEnum.Projeto:
                    agrupaDorNome = "ProjetoNome";
                    agrupadorId = string.Empty;
                    return "Projeto";
                case TipoAgrupamentoFluxoFinanceiroEnum.Parceiro:
                    agrupaDorNome = "ParceiroNome";
                    agrupadorId = string.Empty;
                    return "ParceiroCodigo";
                default:
                    agrupaDorNome = "ContaTransacaoNome";
                    agrupadorId = "IdContaTransacaoNoSap";
                    return "ContaTransacao";
            }
        }

        /// <summary>
        /// Returns the name of the label property that PreencherInformacaoesDeIntervalo fills for
        /// the interval type; it is used by reflection to group records and to label PeriodoInicio.
        /// Unknown types use the daily label, matching the daily default there.
        /// </summary>
        private string ObterPropriedadePeriodo(VisaoFluxo visaoFluxo)
        {
            switch (visaoFluxo.TipoIntervaloEnum)
            {
                case TipoIntervaloFluxoFinanceiroEnum.Diario:
                    return "DiaNome";
                case TipoIntervaloFluxoFinanceiroEnum.Semanal:
                    return "SemanaNome";
                case TipoIntervaloFluxoFinanceiroEnum.Decendial:
                    return "DecendioNome";
                case TipoIntervaloFluxoFinanceiroEnum.Quinzenal:
                    return "QuizenaNome";
                case TipoIntervaloFluxoFinanceiroEnum.Mensal:
                    return "MesNome";
                case TipoIntervaloFluxoFinanceiroEnum.Trimestral:
                    return "TrimestreNome";
                case TipoIntervaloFluxoFinanceiroEnum.Semestral:
                    return "SemestreNome";
                case TipoIntervaloFluxoFinanceiroEnum.Anual:
                    return "AnoNome";

                default:
                    return "DiaNome";
            }
        }

        /// <summary>
        /// Writes the period label for each record, and for some types a numeric companion (Mes,
        /// Trimestre, Semestre or Ano). Only the properties for the view's interval type are set.
        /// Day-based labels are relative to PeriodoInicio, while the others depend only on the
        /// record's own date.
        /// </summary>
        private void PreencherInformacaoesDeIntervalo(List<AnaliseVisaoFluxo> analisesDeFluxo, VisaoFluxo visaoFluxo)
        {
            analisesDeFluxo.ForEach(f =>
            {
                var ano = f.Data.Year;

                switch (visaoFluxo.TipoIntervaloEnum)
                {
                    case TipoIntervaloFluxoFinanceiroEnum.Diario:
                        f.DiaNome = ObterIntervalo(f.Data, visaoFluxo.PeriodoInicio, ServicoDeAnaliseVisaoFluxo.IntervaloDiario);
                        break;
                    case TipoIntervaloFluxoFinanceiroEnum.Semanal:
                        f.SemanaNome = ObterIntervalo(f.Data, visaoFluxo.PeriodoInicio, ServicoDeAnaliseVisaoFluxo.IntervaloSemanal);
                        break;
                    case TipoIntervaloFluxoFinanceiroEnum.Decendial:
                        f.DecendioNome = ObterIntervalo(f.Data, visaoFluxo.PeriodoInicio, ServicoDeAnaliseVisaoFluxo.IntervaloDecendial);
                        break;
                    case TipoIntervaloFluxoFinanceiroEnum.Quinzenal:
                        f.QuizenaNome = ObterIntervalo(f.Data, visaoFluxo.PeriodoInicio, ServicoDeAnaliseVisaoFluxo.IntervaloQuinzenal);
                        break;
                    case TipoIntervaloFluxoFinanceiroEnum.Mensal:
                        // Mes is the integer yyyyMM and MesNome the text "yyyy/MM", whose part
                        // after '/' ObterNumeroDoPeriodo and ReordenarNomes read.
                        f.Mes = f.Data.ToString("yyyyMM").To<int>();
                        f.MesNome = f.Data.ToString("yyyy/MM");
                        break;
                    case TipoIntervaloFluxoFinanceiroEnum.Trimestral:
                        var trimestre = f.Data.ObterTrimestre();
                        // Trimestre joins the year with ObterTrimestre's value padded to two
                        // digits. TrimestreNome puts those two digits first, which
                        // ObterNumeroDoPeriodo relies on; Semestre follows the same layout.
                        f.Trimestre = $"{ano}{trimestre:00}".To<int>();
                        f.TrimestreNome = $"{trimestre:00}TRI/{ano}";
                        break;
                    case TipoIntervaloFluxoFinanceiroEnum.Semestral:
                        var semestre = f.Data.ObterSemestre();
                        f.Semestre = $"{ano}{semestre:00}".To<int>();
                        f.SemestreNome = $"{semestre:00}SM/{ano}";
                        break;
                    case TipoIntervaloFluxoFinanceiroEnum.Anual:
                        f.Ano = ano.ToString("0000");
                        f.AnoNome = ano.ToString("0000");
                        break;

                    default:
                        f.DiaNome =  ObterIntervalo(f.Data, visaoFluxo.PeriodoInicio, ServicoDeAnaliseVisaoFluxo.IntervaloDiario);
                        break;
                }
            });
        }

        /// <summary>
        /// Builds a day-based label "NN -&gt; dd.MM.yyyy", where NN is the 1-based interval index
        /// counted from PeriodoInicio and the date is that interval's first day. diasCorridos is 1
        /// on PeriodoInicio, and the index is diasCorridos divided by the interval length, rounded
        /// up, with a minimum of 1.
        /// </summary>
        private string ObterIntervalo(DateTime dataCalculo, DateTime dataInicioPeriodo, int diasIntervalo)
        {
            var diasCorridos = (dataCalculo - dataInicioPeriodo).Days + 1;

            var quantidadePeriodo = diasCorridos / diasIntervalo;
            var restoPeriodo = diasCorridos - (quantidadePeriodo * diasIntervalo);

            // Example, weekly: a record 9 days after PeriodoInicio has diasCorridos 10, and 10/7
            // is 1 remainder 3. The index becomes 2, and the start is 2 days earlier, 7 days after
            // PeriodoInicio. A record 6 days after has diasCorridos 7 and remainder 0, so the
            // index is 1 and the start is 6 days back.
            if (restoPeriodo > 0 || quantidadePeriodo == 0)
            {
                quantidadePeriodo++;
            }

            var inicioIntervalo = restoPeriodo > 0 ? dataCalculo.AddDays(-(restoPeriodo - 1)) : dataCalculo.AddDays(-(diasIntervalo - 1));

            var intervalo = $"{quantidadePeriodo:00} -> {inicioIntervalo:dd.MM.yyyy}";

            return intervalo;
        }

        /// <summary>
        /// Copies the view's active criteria into a FiltroAnaliseVisaoFluxo. Each list is filled
        /// only when its Filtrar or Filtra flag is on, and the movement type only when it is
        /// neither Ambos nor NaoInformado. The date range is always set. ObterFiltros later turns
        /// each filled criterion into a filter object.
        /// </summary>
        private static FiltroAnaliseVisaoFluxo ObterFiltroPelaVisaoDeFluxo(VisaoFluxo visaoFluxo)
        {
            var filtroAnaliseVisaoFluxo = new FiltroAnaliseVisaoFluxo
            {
                TipoFluxo = visaoFluxo.TipoFluxo
            };

            var tiposDeMovimento = new List<TipoMovimentoFluxoFinanceiroEnum>
            {
                TipoMovimentoFluxoFinanceiroEnum.Ambos,
                TipoMovimentoFluxoFinanceiroEnum.NaoInformado
            };

            if (!tiposDeMovimento.Contains(visaoFluxo.TipoMovimentoFluxoEnum))
            {
                filtroAnaliseVisaoFluxo.TipoEntradaSaida = visaoFluxo.TipoMovimentoFluxo;
            }

            if (visaoFluxo.FiltraFilial)
            {
                filtroAnaliseVisaoFluxo.FilialIds = visaoFluxo.Filiais.Select(x => x.FilialId).ToList();
            }

            if (visaoFluxo.FiltrarPorCategoriaFinanceira)
            {
                filtroAnaliseVisaoFluxo.CategoriasId = visaoFluxo.CategoriasFinanceira.Select(x => x.CategoriaId).ToList();
            }

            if (visaoFluxo.FiltrarPorContaCaixa)
            {
                filtroAnaliseVisaoFluxo.ContasContabil = visaoFluxo.ContasCaixa.Select(x => x.ContaContabil).ToList();
            }

            if (visaoFluxo.FiltrarPorItensFluxoDeCaixa)
            {
                filtroAnaliseVisaoFluxo.ItemsFluxoIds = visaoFluxo.ItemsFluxo.Select(x => x.ItemFluxoId).ToList();
            }

            if (visaoFluxo.FiltrarPorStatusDoBoleto)
            {
                filtroAnaliseVisaoFluxo.StatusBoletoIds = visaoFluxo.StatusBoleto.Select(x => x.StatusId).ToList();
            }

            if (visaoFluxo.FiltrarPorSituacaoBoleto)
            {
                filtroAnaliseVisaoFluxo.SituacaoBoletoIds = visaoFluxo.SituacoesBoleto.Select(x => x.SituacaoId).ToList();
            }

            if (visaoFluxo.FiltrarPorProjeto)
            {
                filtroAnaliseVisaoFluxo.ProjetoCodigos = visaoFluxo.Projetos.Select(x => x.Projeto).ToList();
            }

            if (visaoFluxo.FiltrarPorContasParaDesconsiderar)
            {
                filtroAnaliseVisaoFluxo.ContasParaDesconsiderar = visaoFluxo.ContasParaDesconsiderar.Select(c => c.ContaContabil).ToList();
            }

            if (visaoFluxo.FiltrarPorTipoDeDocumento)
            {
                filtroAnaliseVisaoFluxo.TiposDeDocumentos = visaoFluxo.TipoDeDocumentos.Select(c => c.TipoDocumento).ToList();
            }

            filtroAnaliseVisaoFluxo.DataInicio = visaoFluxo.PeriodoInicio;
            filtroAnaliseVisaoFluxo.DataTermino = visaoFluxo.PeriodoFinal;

            return filtroAnaliseVisaoFluxo;
        }

        /// <summary>
        /// Converts the criteria into filter objects and runs the query with all of them; the
        /// period filter is included on every call.
        /// </summary>
        public List<AnaliseVisaoFluxo> ObterPor(FiltroAnaliseVisaoFluxo filtro)
        {
            List<IFiltroAnaliseVisaoFluxo> filtros = ObterFiltros(filtro);
            return _todasAsAnaliseVisaoFluxo.ObterPor(filtros.ToArray());
        }

        /// <summary>
        /// Lists the records behind one report row. For any row type except SaldoInicial, it
        /// repeats the view's criteria plus a single-value filter for the chosen grouping, sorted
        /// by Data, FilialId and TipoMovimento. Types with no case in ObterFiltros, such as
        /// SaldoOperacional or SaldoCaixa, add no extra filter. For SaldoInicial it returns the
        /// cash balances, each as a record dated PeriodoInicio.
        /// </summary>
        public List<AnaliseVisaoFluxo> ObterDetalhamentoAgrupadorFluxo(FiltroAnaliseVisaoFluxo filtro, VisaoFluxo visaoFluxo)
        {
            if (filtro.TipoAgrupador != TipoAgrupamentoFluxoFinanceiroEnum.SaldoInicial)
            {
                var filtroAnaliseVisaoFluxo = ObterFiltroPelaVisaoDeFluxo(visaoFluxo);
                filtroAnaliseVisaoFluxo.Agrupador = filtro.Agrupador;
                filtroAnaliseVisaoFluxo.TipoAgrupador = filtro.TipoAgrupador;

                var filtros = ObterFiltros(filtroAnaliseVisaoFluxo);
                var analisesDeFluxo = _todasAsAnaliseVisaoFluxo.ObterPor(filtros.ToArray());

                analisesDeFluxo = analisesDeFluxo.OrderBy(x => x.Data).ThenBy(x => x.FilialId).ThenBy(x => x.TipoMovimento).ToList();
                return analisesDeFluxo;
            }

            var saldosContaCaixa = ObterSaldoContaCaixa(visaoFluxo);
            return ConverterSaldoCaixaEmAnalizeFluxo(saldosContaCaixa, visaoFluxo);
        }

        /// <summary>
        /// Only Saldo, the date and the account fields are filled; every other field stays at its
        /// default.
        /// </summary>
        private List<AnaliseVisaoFluxo> ConverterSaldoCaixaEmAnalizeFluxo(List<SaldoContaContabil> saldosContaCaixa, VisaoFluxo visaoFluxo)
        {
            var analisesDeFluxo = new List<AnaliseVisaoFluxo>();

            saldosContaCaixa.ForEach(f =>
            {
                analisesDeFluxo.Add(new AnaliseVisaoFluxo
                {
                    Saldo = f.Saldo,
                    Data = visaoFluxo.PeriodoInicio,
                    ContaTransacao = f.Conta,
                    IdContaTransacaoNoSap = f.IdContaTransacaoNoSap,
                    ContaTransacaoNome = f.ContaNome
                });
            });

            return analisesDeFluxo;
        }

        /// <summary>
        /// Builds the filter list. Each applicable criterion reconfigures its injected filter
        /// instance in place and adds it, so an instance keeps an earlier call's parameters until
        /// it is overwritten, and the returned objects reflect this call only until the next one.
        /// </summary>
        private List<IFiltroAnaliseVisaoFluxo> ObterFiltros(FiltroAnaliseVisaoFluxo filtro)
        {
            var filtros = new List<IFiltroAnaliseVisaoFluxo>();

            // Ambos means no flow-type restriction, so no filter is added.
            if (filtro.TipoFluxo != (int)TipoFluxoFinanceiroEnum.Ambos)
            {
                _filtroAnaliseVisaoFluxoPorTipoFluxo.TipoFluxo = filtro.TipoFluxo;
                filtros.Add(_filtroAnaliseVisaoFluxoPorTipoFluxo);
            }

            var tiposDeMovimento = new List<TipoMovimentoFluxoFinanceiroEnum>
            {
                TipoMovimentoFluxoFinanceiroEnum.Ambos,
                TipoMovimentoFluxoFinanceiroEnum.NaoInformado
            };

            // TipoEntradaSaida is cast to the enum, and Ambos or NaoInformado add no movement
            // filter.
            if (!tiposDeMovimento.Contains(((TipoMovimentoFluxoFinanceiroEnum)filtro.TipoEntradaSaida)))
            {
                _filtroAnaliseVisaoFluxoPorTipoMovimento.TipoMovimento = filtro.TipoEntradaSaida;
                filtros.Add(_filtroAnaliseVisaoFluxoPorTipoMovimento);
            }

            // Each list must be non-null for Any(); an empty list means no restriction on that
            // criterion.
            if (filtro.FilialIds.Any())
            {
                _filtroAnaliseVisaoFluxoPorFiliais.FilialIds = filtro.FilialIds;
                filtros.Add(_filtroAnaliseVisaoFluxoPorFiliais);
            }

            if (filtro.ContasContabil.Any())
            {
                _filtroAnaliseVisaoFluxoPorContaCaixa.ContasContabil = filtro.ContasContabil;
                filtros.Add(_filtroAnaliseVisaoFluxoPorContaCaixa);
            }

            if (filtro.CategoriasId.Any())
            {
                _filtroAnaliseVisaoFluxoCategorias.CategoriasId = filtro.CategoriasId;
                filtros.Add(_filtroAnaliseVisaoFluxoCategorias);
            }

            if (filtro.ItemsFluxoIds.Any())
            {
                _filtroAnaliseVisaoFluxoPorItemsFluxo.ItemsFluxoIds = filtro.ItemsFluxoIds;
                filtros.Add(_filtroAnaliseVisaoFluxoPorItemsFluxo);
            }

            if (filtro.StatusBoletoIds.Any())
            {
                _filtroAnaliseVisaoFluxoPorStatusBoleto.StatusIds = filtro.StatusBoletoIds;
                filtros.Add(_filtroAnaliseVisaoFluxoPorStatusBoleto);
            }

            if (filtro.SituacaoBoletoIds.Any())
            {
                _filtroAnaliseVisaoFluxoPorSituacaoBoleto.SituacaoBoletoIds = filtro.SituacaoBoletoIds;
                filtros.Add(_filtroAnaliseVisaoFluxoPorSituacaoBoleto);
            }

            if (filtro.ProjetoCodigos.Any())
            {
                _filtroAnaliseVisaoFluxoPorProjetos.ProjetoCodigos = filtro.ProjetoCodigos;
                filtros.Add(_filtroAnaliseVisaoFluxoPorProjetos);
            }

            if (filtro.ContasParaDesconsiderar.Any())
            {
                _filtroAnaliseVisaoFluxoPorContasParaDesconsiderar.ContasParaDesconsiderar = filtro.ContasParaDesconsiderar;
                filtros.Add(_filtroAnaliseVisaoFluxoPorContasParaDesconsiderar);
            }

            if (filtro.TiposDeDocumentos.Any())
            {
                _filtroAnaliseVisaoFluxoTiposDocumento.TiposDocumento = filtro.TiposDeDocumentos;
                filtros.Add(_filtroAnaliseVisaoFluxoTiposDocumento);
            }

            // Drill-down filter for one group: Agrupador holds the chosen key, parsed as int for
            // Filial, TipoMovimento and ItemFluxoDeCaixa and used as text otherwise. TipoMovimento
            // reuses the movement-filter instance from above, so if both apply the list holds it
            // twice, carrying the drill-down value. Grouping types without a case add nothing.
            if (!string.IsNullOrEmpty(filtro.Agrupador?.Trim()))
            {
                switch (filtro.TipoAgrupador)
                {
                    case TipoAgrupamentoFluxoFinanceiroEnum.Filial:
                        _filtroAnaliseVisaoFluxoPorUmaFilial.FilialId = (filtro.Agrupador?.Trim() ?? "0").To<int>();
                        filtros.Add(_filtroAnaliseVisaoFluxoPorUmaFilial);
                        break;
                    case TipoAgrupamentoFluxoFinanceiroEnum.TipoMovimento:
                        _filtroAnaliseVisaoFluxoPorTipoMovimento.TipoMovimento = (filtro.Agrupador?.Trim() ?? "0").To<int>();
                        filtros.Add(_filtroAnaliseVisaoFluxoPorTipoMovimento);
                        break;
                    case TipoAgrupamentoFluxoFinanceiroEnum.CategoriaFinanceira:
                        _filtroAnaliseVisaoFluxoPorUmaCategoria.CategoriaFinanceira = filtro.Agrupador?.Trim();
                        filtros.Add(_filtroAnaliseVisaoFluxoPorUmaCategoria);
                        break;
                    case TipoAgrupamentoFluxoFinanceiroEnum.Projeto:
                        _filtroAnaliseVisaoFluxoPorUmProjeto.Projeto = filtro.Agrupador?.Trim();
                        filtros.Add(_filtroAnaliseVisaoFluxoPorUmProjeto);
                        break;
                    case TipoAgrupamentoFluxoFinanceiroEnum.ItemFluxoDeCaixa:
                        _filtroAnaliseVisaoFluxoPorUmItemFluxo.ItemFluxo = (filtro.Agrupador?.Trim() ?? "0").To<int>();
                        filtros.Add(_filtroAnaliseVisaoFluxoPorUmItemFluxo);
                        break;
                    case TipoAgrupamentoFluxoFinanceiroEnum.Parceiro:
                        _filtroAnaliseVisaoFluxoPorUmParceiro.ParceiroCodigo = filtro.Agrupador?.Trim();
                        filtros.Add(_filtroAnaliseVisaoFluxoPorUmParceiro);
                        break;
                    case TipoAgrupamentoFluxoFinanceiroEnum.NaoInformado:
                        _filtroAnaliseVisaoFluxoPorUmaContaTransacao.ContaTransacao = filtro.Agrupador?.Trim();
                        filtros.Add(_filtroAnaliseVisaoFluxoPorUmaContaTransacao);
                        break;
                }
            }

            // The period filter is added last and unconditionally, so every query is limited to
            // the range from DataInicio to DataTermino.
            _filtroAnaliseVisaoFluxoPorPeriodo.DataDeInicio = filtro.DataInicio;
            _filtroAnaliseVisaoFluxoPorPeriodo.DataDeTermino = filtro.DataTermino;
            filtros.Add(_filtroAnaliseVisaoFluxoPorPeriodo);

            return filtros;
        }
    }
}
