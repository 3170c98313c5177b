/*
 * Serves an authenticated GET endpoint that builds a billing-slip dashboard for the logged-in
 * user's company. ObterTodos calls ObterDashBoard, which resolves the selected local company, the
 * user's branches and the matching company records. It then queries slips twice through one filter
 * object: once for open statuses, then for paid statuses within the current month.
 * PreencherDashBoardEmAberto splits the open slips by days overdue, and
 * PreencherDashBoardLiquidados splits the paid ones by payment date versus due date; both fill
 * sections of the same DashboardDto. Services are resolved from the injected IServiceProvider on
 * each request, and any exception becomes a 409 response.
 */
using TortaRia.Web.API.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using TortaRia.Web.API.Controllers.Apps;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;

namespace TortaRia.Web.API.Controllers.Dashboards
{
    /// <summary>
    /// The [controller] token makes the base route api/Dashboard, and Authorize rejects
    /// unauthenticated callers before any action runs.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class DashboardController : AppController
    {
        private readonly IServiceProvider _service;
        /// <summary>
        /// Keeps the container rather than individual services, so each dependency is resolved
        /// inside the method that uses it; GetService yields null when a service is not registered,
        /// while GetRequiredService throws.
        /// </summary>
        public DashboardController(IServiceProvider service)
        {
            _service = service;
        }

        [Route("obterTodos")]
        [HttpGet]
        public IActionResult ObterTodos()
        {
            // Every failure while building the dashboard, including an unregistered required
            // service, is caught here and returned as HTTP 409 carrying only the exception
            // message.
            try
            {
                var datarecebimento = ObterDashBoard();
                return Ok(new TodasMensagensRetorno<DashboardDto>(datarecebimento));
            }
            catch (Exception e)
            {
                return Conflict(new MensagemErro<string>(e.Message));
            }
        }

        private DashboardDto ObterDashBoard()
        {
            int DIA_INICIAL = 1;
            // Called with no branch, so the first local company sharing the logged database is
            // used; it may be null, which flows on as a null database name.
            var empresaFilial = ObterEmpresaLocalSelecionada();

            var servicoUsuarioLOgado = _service.GetService<IUsuarioConectado>();
            var servico = _service.GetService<IServicoDeFilial>();

            // If either service is missing, the null-conditional chain yields null, leaving
            // codigoFiliais null in the company filter instead of an empty list.
            var filial = servico?.ObterPorUsuario(servicoUsuarioLOgado?.UserName, empresaFilial?.BancoDeDados);
            var servicoAplicacao = _service.GetService<IServicoDeBoletoDeCobranca>();
            var servicoDeEmpresaLocal = _service.GetRequiredService<IServicoDeEmpresaLocal>();
            List<int>? codigoFiliais = null;
            if (filial != null)
            {
                codigoFiliais = filial.Select(x => x.Codigo).ToList();
            }
            var FiltroDaEmpresa = new FiltroEmpresaLocal()
            {
                CodigosDeFilial = codigoFiliais,
                BancoDeDados = empresaFilial?.BancoDeDados
            };
            var banco = servicoDeEmpresaLocal.ObterPor(FiltroDaEmpresa);

            List<StatusDeBoletoEnum> listaDeStatus = [StatusDeBoletoEnum.Aberto, StatusDeBoletoEnum.AlteracaoDeVencimento, StatusDeBoletoEnum.Aberto, StatusDeBoletoEnum.CobrancaSimples, StatusDeBoletoEnum.Aberto];
            // PreencherCobos and the company ids set here stay on this same object for the second
            // query below.
            var filtroEmAberto = new FiltroBoletoCobranca()
            {
                EmpresaIds = banco.Select(x => x.Codigo).ToList(),
                StatusIds = listaDeStatus.Select(x => (int)x).ToList(),
                PreencherCobos = true
            };
            // A missing slip service gives an empty list, so the dashboard still returns with zero
            // totals instead of failing.
            List<BoletoDeCobranca> boletosEmAberto = servicoAplicacao?.ObterPor(filtroEmAberto) ?? new List<BoletoDeCobranca>();

            DashboardDto dashBoardDto = new DashboardDto();
            // The open section is filled first, and the open list is passed on again as the
            // still-receivable part of the paid-section ratio.
            PreencherDashBoardEmAberto(boletosEmAberto, dashBoardDto);

            List<StatusDeBoletoEnum> listaDeStatusLiquidados = [StatusDeBoletoEnum.Liquidado, StatusDeBoletoEnum.Baixado, StatusDeBoletoEnum.LiquidadoAposBaixado, StatusDeBoletoEnum.LiquidacaoIntraC , StatusDeBoletoEnum.Aberto];
            // The first filter object is mutated rather than copied, so the company ids and
            // PreencherCobos carry over and only the statuses and the payment window change.
            filtroEmAberto.StatusIds = listaDeStatusLiquidados.Select(x => (int)x).ToList();
            // The window runs from day one of the current month through today; on the 17th it
            // covers days 1 to 17.
            filtroEmAberto.DataDoPagamentoInicio = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DIA_INICIAL);
            filtroEmAberto.DataDoPagamentoFinal = DateTime.Today;
            List<BoletoDeCobranca> boletosLiquidados = servicoAplicacao?.ObterPor(filtroEmAberto) ?? new List<BoletoDeCobranca>();
            PreencherDashBoardLiquidados(boletosLiquidados, boletosEmAberto, dashBoardDto);

            return dashBoardDto;
        }
        private void PreencherDashBoardLiquidados(List<BoletoDeCobranca> boletosLiquidados, List<BoletoDeCobranca> boletosEmAberto, DashboardDto dashBoardDto)
        {
            // Paid slips are bucketed by payment date against due date: before is early, equal is
            // on time, after is late.
            var boletosRecebidosComAntecipacao = boletosLiquidados.Where(x => x.DataDoPagamento < x.DataVencimento).ToList();
            var boletosRecebidosNoVencimento = boletosLiquidados.Where(x => x.DataDoPagamento == x.DataVencimento).ToList();
            var boletosRecebidosComAtraso = boletosLiquidados.Where(x => x.DataDoPagamento > x.DataVencimento).ToList();

            Decimal ValorRecebidoAntecipado = boletosRecebidosComAntecipacao.Sum(x => x.ValorDocumento);
            Decimal ValorRecebidoNoVencimento = boletosRecebidosNoVencimento.Sum(x => x.ValorDocumento);
            Decimal ValorRecebidoComAtraso = boletosRecebidosComAtraso.Sum(x => x.ValorDocumento);
            Decimal ValorLiquidado = boletosLiquidados.Sum(x => x.ValorDocumento);
            Decimal ValorTotalRecebidoEAReceber = boletosEmAberto.Sum(x => x.ValorDocumento) + ValorLiquidado;

            // Each share is of the month's total paid value, guarded against a zero total; with
            // 400 early, 100 on time and 500 late out of 1000, the results are 40.00, 10.00 and
            // 50.00. Decimal.Round to two places uses banker's rounding at midpoints.
            Decimal PercentualRecebidoAntecipado = ValorLiquidado > 0 ? Decimal.Round((ValorRecebidoAntecipado / ValorLiquidado) * 100, 2) : 0;
            Decimal PercentualRecebidoNoVencimento = ValorLiquidado > 0 ? Decimal.Round((ValorRecebidoNoVencimento / ValorLiquidado) * 100, 2) : 0;
            Decimal PercentualRecebidoComAtraso = ValorLiquidado > 0 ? Decimal.Round((ValorRecebidoComAtraso / ValorLiquidado) * 100, 2) : 0;

            // This ratio divides the amount received this month by the sum of the open slips plus
            // the amount received: 1500 received against 1000 open gives 60.00.
            Decimal PercentualLiquidado = ValorTotalRecebidoEAReceber > 0 ? Decimal.Round((ValorLiquidado / ValorTotalRecebidoEAReceber) * 100, 2) : 0;

            List<Dashboard> ListaDashboardLiquidados = new List<Dashboard>() { new Dashboard() { Titulo = "Recebidos Antecipados", Valor = ValorRecebidoAntecipado, Percentual = PercentualRecebidoAntecipado }, new Dashboard() { Titulo = "Recebidos no Vencimento", Valor = ValorRecebidoNoVencimento, Percentual = PercentualRecebidoNoVencimento }, new Dashboard() { Titulo = "Recebidos com Atraso", Valor = ValorRecebidoComAtraso, Percentual = PercentualRecebidoComAtraso } };

            // Quantidade counts every paid slip returned, while the three child items carry only
            // value and percentage.
            dashBoardDto.CobrancaLiquidada = new Dashboard { Titulo = "Recebidas no mês atual", Quantidade = boletosLiquidados.Count, Valor = ValorLiquidado, Percentual = PercentualLiquidado, Items = ListaDashboardLiquidados };
        }

        private void PreencherDashBoardEmAberto(List<BoletoDeCobranca> boletosEmAberto, DashboardDto dashBoardDto)
        {
            // Days overdue split the open slips into three disjoint buckets: zero or less, 1 to
            // 90, and over 90. A slip 90 days late is overdue; one 91 days late falls in the last
            // bucket.
            var diasInadimplencia = 90;
            var boletosEmAberto30DiasOuMenos = boletosEmAberto.Where(x => x.DiasDeAtraso <= 0).ToList();
            var boletosEmAtraso = boletosEmAberto.Where(x => x.DiasDeAtraso > 0 && x.DiasDeAtraso <= diasInadimplencia).ToList();
            var boletosInadimplentes = boletosEmAberto.Where(x => x.DiasDeAtraso > diasInadimplencia).ToList();

            Decimal ValorEmAberto = boletosEmAberto30DiasOuMenos.Sum(x => x.ValorDocumento);
            Decimal ValorEmAtraso = boletosEmAtraso.Sum(x => x.ValorDocumento);
            Decimal ValorInadimplente = boletosInadimplentes.Sum(x => x.ValorDocumento);
            // Sum of all open slips, used as the base for the three section percentages below.
            Decimal ValorTotalReceberEPago = boletosEmAberto.Sum(x => x.ValorDocumento);

            Decimal PercentualEmAberto = ValorTotalReceberEPago > 0 ? Decimal.Round((ValorEmAberto / ValorTotalReceberEPago) * 100, 2) : 0;
            Decimal PercentuaEmAtraso = ValorTotalReceberEPago > 0 ? Decimal.Round((ValorEmAtraso / ValorTotalReceberEPago) * 100, 2) : 0;
            Decimal PercentuaInadimplente = ValorTotalReceberEPago > 0 ? Decimal.Round((ValorInadimplente / ValorTotalReceberEPago) * 100, 2) : 0;

            // Groups the not-yet-due slips by contract, sums each group, and keeps only the ten
            // largest by value.
            var emAberto = boletosEmAberto30DiasOuMenos.GroupBy(x => new { x.Contrato }).Select(x => new { Contrato = x.Key.Contrato, Valor = x.ToList().Sum(d => d.ValorDocumento) }).ToList();
            emAberto = emAberto.OrderByDescending(x => x.Valor).Take(10).ToList();

            List<Dashboard> listaDeDashBoardEmAberto = new List<Dashboard>();
            emAberto.ForEach((c) =>
            {
                // Item shares are taken against the bucket total, not the overall open total: a
                // contract with 300 in a bucket of 1200 shows 25.00.
                listaDeDashBoardEmAberto.Add(new Dashboard() { Titulo = c.Contrato, Valor = c.Valor, Percentual = Decimal.Round((c.Valor / ValorEmAberto) * 100, 2) });
            });

            dashBoardDto.CobrancaEmAberto = new Dashboard { Titulo = "Em Aberto", Quantidade = boletosEmAberto30DiasOuMenos.Count, Valor = ValorEmAberto, Percentual = PercentualEmAberto, Items = listaDeDashBoardEmAberto };

            // Overdue slips are grouped by partner code and name together and titled as code,
            // hyphen, name; as with the contract list, only the ten largest groups remain.
            var emAtraso = boletosEmAtraso.GroupBy(x => new { x.ParceiroCodigo, x.ParceiroNome }).Select(x => new { Parceiro = x.Key.ParceiroCodigo + " - " + x.Key.ParceiroNome, Valor = x.ToList().Sum(d => d.ValorDocumento) }).ToList();
            emAtraso = emAtraso.OrderByDescending(x => x.Valor).Take(10).ToList();
            List<Dashboard> listaDeDashBoardEmAtraso = new List<Dashboard>();
            emAtraso.ForEach((c) =>
            {
                listaDeDashBoardEmAtraso.Add(new Dashboard() { Titulo = (c.Parceiro), Valor = c.Valor, Percentual = Decimal.Round((c.Valor / ValorEmAtraso) * 100, 2) });
            });

            dashBoardDto.CobrancaEmAtraso = new Dashboard { Titulo = "Em Atraso até 90 Dias", Quantidade = boletosEmAtraso.Count, Valor = ValorEmAtraso, Percentual = PercentuaEmAtraso, Items = listaDeDashBoardEmAtraso };

            // Same partner grouping and top-ten cut as the overdue bucket, applied to slips more
            // than 90 days late.
            var emInadimplente = boletosInadimplentes.GroupBy(x => new { x.ParceiroCodigo, x.ParceiroNome }).Select(x => new { Parceiro = x.Key.ParceiroCodigo + " - " + x.Key.ParceiroNome, Valor = x.ToList().Sum(d => d.ValorDocumento) }).ToList();
            emInadimplente = emInadimplente.OrderByDescending(x => x.Valor).Take(10).ToList();
            List<Dashboard> listaDeDashBoardInadimplente = new List<Dashboard>();
            emInadimplente.ForEach((c) =>
            {
                listaDeDashBoardInadimplente.Add(new Dashboard() { Titulo = c.Parceiro, Valor = c.Valor, Percentual = Decimal.Round((c.Valor / ValorInadimplente) * 100, 2) });
            });

            dashBoardDto.CobrancaInadimplente = new Dashboard { Titulo = "Em Atraso mais de 90 Dias", Quantidade = boletosInadimplentes.Count, Valor = ValorInadimplente, Percentual = PercentuaInadimplente, Items = listaDeDashBoardInadimplente };
        }
        /// <summary>
        /// Loads the local companies for the logged database, then picks the first whose database
        /// matches and, when filial is positive, whose branch code also matches; returns null when
        /// none does.
        /// </summary>
        private EmpresaLocal? ObterEmpresaLocalSelecionada(int filial=0)
        {
            var EmpresaLogada = _service.GetRequiredService<IEmpresaLocalLogada>();
            var servicoDeEmpresaLocal = _service.GetRequiredService<IServicoDeEmpresaLocal>();
            var empresaDeAcesso = servicoDeEmpresaLocal.ObterPor(EmpresaLogada.BancoDeDados);
            var empresaSelecionada = filial > 0 ? empresaDeAcesso.FirstOrDefault(e => e.BancoDeDados == EmpresaLogada.BancoDeDados && e.CodigoDaFilial == filial) : empresaDeAcesso.FirstOrDefault(e => e.BancoDeDados == EmpresaLogada.BancoDeDados);
            return empresaSelecionada;
        }
    }
}
