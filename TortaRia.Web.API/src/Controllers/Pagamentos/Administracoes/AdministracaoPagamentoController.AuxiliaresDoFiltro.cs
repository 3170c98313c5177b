/*
 * Builds the lookup data for a payment-administration filter screen: combo lists for branches,
 * payment forms, partner groups, projects, five cost-center dimensions, installment interest
 * types, means of payment and boleto situation and status, plus a default due-date range. Every
 * service is resolved on demand from _service. ObterDadosAuxiliaresFiltro calls ObterFilialUsuario
 * first, and that call also sets the controller fields _exibirSomenteTituloFilialUsuario and
 * _detalhesDaEmpresa as a side effect. Most lists get a placeholder entry at index 0, so the first
 * option of each combo means "not informed".
 */
using TortaRia.Web.API.Controllers.Apps;
using TortaRia.Web.API.ViewModels.AdministracoesPagamento;
using TortaRia.Web.API.ViewModels.Auxiliares;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using MeldeVel.Dominio.Sbo.Projetos;
using MeldeVel.Dominio.Sbo.Usuarios;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Authorization;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Comum;
using Microsoft.Extensions.DependencyInjection;
using TortaRia.InjecaoDependencia;

namespace TortaRia.Web.API.Controllers.Pagamentos.Administracoes
{
    public partial class AdministracaoPagamentoController : AppController
    {
        /// <summary>
        /// Gathers every source list, adds placeholders, and projects each one into DadosParaCombo
        /// (Codigo and Descricao as strings) inside a single DTO.
        /// </summary>
        private AdministracaoPagamentoAuxiliaresFiltroDto ObterDadosAuxiliaresFiltro()
        {
            // Runs first because it decides, from the general parameters and the company details,
            // whether the branch list is limited to the connected user's branches.
            var filiaisUsuario = ObterFilialUsuario();

            //Regra de negocio junto as forma de pagamento
            var formasDePagamento = _service.GetRequiredService<ITodasAsFormasDePagamento>().ObterPorTipo(TiposDaFormaDePagamento.Pagamento).Where(c => !string.IsNullOrEmpty(c.Descricao)).ToList();
            // The enumerator service is reused later for the boleto situation and status lists.
            var servicoDePagamento = _service.GetRequiredService<IServicoDePagamento>();
            var servicoEnumeradores = _service.GetRequiredService<ITodosOsEnumeradores>();
            var tiposDeJurosParcela = servicoEnumeradores.ObterTodos<ParcelaTipoDeJurosEnum>();

            // The placeholder has an empty Codigo, so choosing "Não Informado" sends an empty
            // payment-form code, and it sits ahead of the real forms, which had blank descriptions
            // filtered out.
            formasDePagamento.Insert(0, new FormaDePagamento
            {
                Codigo = string.Empty,
                Descricao = "Não Informado"
            });

            var gpsTodos = _service.GetRequiredService<ITodosOsGrupoParceiro>().ObterTodos();
            // The placeholder uses Codigo -1 and is created before the real groups, which are
            // appended at the AddRange below, so it stays first in the combo.
            var gruposParceiro = new List<GrupoParceiro> { new GrupoParceiro { Codigo = -1, Nome = "Não Informado" } };

            var servProjeto = _service.GetRequiredService<ITodosOsSboProjeto>();
            var projetos = servProjeto.ObterTodosPor();
            // Same placeholder pattern as payment forms: empty PrjCode at index 0.
            projetos.Insert(0, new SboProjeto { PrjCode = string.Empty, PrjName = "Não Informado" });

            DateTime primeiroDiaDoMes;
            DateTime ultimoDiaDoMes;

            var servicoCentroCusto = _service.GetRequiredService<IServicoDeSboCentroDeCusto>();
            // Holds the dimension descriptors; each CentroCustoN property below picks the one
            // whose Codigo matches DimensaoIdN, or null when none matches.
            var centrosDeCustoDimensao = servicoCentroCusto.ObterTodasDimensaoPor();

            var dataAgora = _service.GetRequiredService<IDataDoServidor>().DataAgora();
            // Despite the name, the range starts at today's date, not the first of the month.
            primeiroDiaDoMes = dataAgora.Date;
            // The first of the current month plus one month minus one day gives the month's last
            // day; on the 15th of a 31-day month the range runs from the 15th to the 31st.
            ultimoDiaDoMes = new DateTime(primeiroDiaDoMes.Year, primeiroDiaDoMes.Month, 1).AddMonths(1).AddDays(-1);

            // Each dimension dictionary is seeded with an empty key meaning "Não Definido".
            // Dictionary.Add throws ArgumentException if the service returns that same empty key
            // or a duplicate key.
            var centrosDeCusto1 = new Dictionary<string, string>
                { { "", "Não Definido" } };
            // centrosDeCustoData is reassigned for each of the five dimensions, and each result is
            // copied into its own dictionary right away.
            var centrosDeCustoData = servicoCentroCusto.ObterTodosCentroDeCustoPor(servicoCentroCusto.DimensaoId1);
            centrosDeCustoData.ToList().ForEach(d => centrosDeCusto1.Add(d.Key, d.Value));

            // Same seeding and copy as dimension 1, for DimensaoId2.
            var centrosDeCusto2 = new Dictionary<string, string>
                { { "", "Não Definido" } };
            centrosDeCustoData = servicoCentroCusto.ObterTodosCentroDeCustoPor(servicoCentroCusto.DimensaoId2);
            centrosDeCustoData.ToList().ForEach(d => centrosDeCusto2.Add(d.Key, d.Value));

            // Same pattern for DimensaoId3.
            var centrosDeCusto3 = new Dictionary<string, string>
                { { "", "Não Definido" } };
            centrosDeCustoData = servicoCentroCusto.ObterTodosCentroDeCustoPor(servicoCentroCusto.DimensaoId3);
            centrosDeCustoData.ToList().ForEach(d => centrosDeCusto3.Add(d.Key, d.Value));

            // Same pattern for DimensaoId4.
            var centrosDeCusto4 = new Dictionary<string, string>
                { { "", "Não Definido" } };
            centrosDeCustoData = servicoCentroCusto.ObterTodosCentroDeCustoPor(servicoCentroCusto.DimensaoId4);
            centrosDeCustoData.ToList().ForEach(d => centrosDeCusto4.Add(d.Key, d.Value));

            // Same pattern for DimensaoId5.
            var centrosDeCusto5 = new Dictionary<string, string>
                { { "", "Não Definido" } };
            centrosDeCustoData = servicoCentroCusto.ObterTodosCentroDeCustoPor(servicoCentroCusto.DimensaoId5);
            centrosDeCustoData.ToList().ForEach(d => centrosDeCusto5.Add(d.Key, d.Value));

            // Appending after the -1 placeholder keeps "Não Informado" as the first group.
            gruposParceiro.AddRange(gpsTodos);
            var parametroPagamento = _service.GetRequiredService<ITodosOsParametros>().Obter();
            // Excludes the NaoConfigurado means of payment, so it is never offered as a filter
            // option.
            var todosTiposDeMeioDePgto = _service.GetRequiredService<ITodosOsTiposDeMeioDePgto>().Todos().Where(c => c.Codigo != (int)TiposDeMeioPagamento.NaoConfigurado).ToList();
            // Produces a single range string such as "15/05/yyyy - 31/05/yyyy", in the
            // day/month/year order of the format string.
            var dataVencimentos = primeiroDiaDoMes.ToString("dd/MM/yyyy") + " - " + ultimoDiaDoMes.ToString("dd/MM/yyyy");
            var situacoesDeBoleto = servicoEnumeradores.ObterTodos<BoletoSituacao>();
            var statusDeBoleto = servicoEnumeradores.ObterTodos<BoletoStatus>();

            // Enum-based lists use the numeric enum value as Codigo and its Description as the
            // label. TipoTransferenciaEntreContas is passed separately so the screen can recognise
            // that means of payment.
            var dadosAuxiliaresFiltro = new AdministracaoPagamentoAuxiliaresFiltroDto
            {
                TipoTransferenciaEntreContas = TiposDeMeioPagamento.TransferenciaEntreContas,
                EhParaExibirPagamentoOnline = servicoDePagamento.EhParaExibirPagamentoOnline(),
                Filiais = filiaisUsuario.Select(f => new DadosParaCombo { Codigo = f.Codigo.ToString(), Descricao = f.NomeDaEmpresa }).ToList(),
                FormasPagamento = formasDePagamento.Select(p => new DadosParaCombo { Codigo = p.Codigo, Descricao = p.Descricao }).ToList(),
                GruposParceiro = gruposParceiro.Select(g => new DadosParaCombo { Codigo = g.Codigo.ToString(), Descricao = g.Nome }).ToList(),
                Projetos = projetos.Select(pj => new DadosParaCombo { Codigo = pj.PrjCode, Descricao = pj.PrjName }).ToList(),

                CentrosDeCusto1 = centrosDeCusto1.Select(c => new DadosParaCombo
                { Codigo = c.Key, Descricao = c.Value }).ToList(),

                CentroCusto1 = centrosDeCustoDimensao.FirstOrDefault(c => c.Codigo == servicoCentroCusto.DimensaoId1),

                CentrosDeCusto2 = centrosDeCusto2.Select(c => new DadosParaCombo
                { Codigo = c.Key, Descricao = c.Value }).ToList(),

                CentroCusto2 = centrosDeCustoDimensao.FirstOrDefault(c => c.Codigo == servicoCentroCusto.DimensaoId2),

                CentrosDeCusto3 = centrosDeCusto3.Select(c => new DadosParaCombo
                { Codigo = c.Key, Descricao = c.Value }).ToList(),

                CentroCusto3 = centrosDeCustoDimensao.FirstOrDefault(c => c.Codigo == servicoCentroCusto.DimensaoId3),

                CentrosDeCusto4 = centrosDeCusto4.Select(c => new DadosParaCombo
                { Codigo = c.Key, Descricao = c.Value }).ToList(),

                CentroCusto4 = centrosDeCustoDimensao.FirstOrDefault(c => c.Codigo == servicoCentroCusto.DimensaoId4),

                CentrosDeCusto5 = centrosDeCusto5.Select(c => new DadosParaCombo
                { Codigo = c.Key, Descricao = c.Value }).ToList(),

                CentroCusto5 = centrosDeCustoDimensao.FirstOrDefault(c => c.Codigo == servicoCentroCusto.DimensaoId5),

                DataVencimentos = dataVencimentos,
                TiposJurosParcela = tiposDeJurosParcela.Select(t =>
                    new DadosParaCombo { Codigo = ((int)t.ID).ToString(), Descricao = t.Description })
                    .ToList(),
                ParametroPagamento = parametroPagamento,
                TiposDePagamento = todosTiposDeMeioDePgto.Select(m => new DadosParaCombo { Codigo = m.Codigo.ToString(), Descricao = m.Descricao }).ToList(),
                Situacao = situacoesDeBoleto.Select(s => new DadosParaCombo
                {
                    Codigo = ((int)s.ID).ToString(),
                    Descricao = s.Description
                }).ToList(),
                Status = statusDeBoleto.Select(st => new DadosParaCombo
                {
                    Codigo = ((int)st.ID).ToString(),
                    Descricao = st.Description
                }).ToList()
            };

            return dadosAuxiliaresFiltro;
        }

        /// <summary>
        /// Returns the branches offered in the filter, with an "all branches" entry first.
        /// </summary>
        private List<Filial> ObterFilialUsuario()
        {
            var parametroGeral = _service.GetRequiredService<ITodosOsParametrosGerais>().Obter();
            // Limiting is on only when the general parameters exist and enable it.
            _exibirSomenteTituloFilialUsuario = parametroGeral is not null && parametroGeral.ExibirSomenteTituloFilialUsuario;
            _detalhesDaEmpresa = _service.GetRequiredService<IDetalhesDaEmpresa>().Obter();
            // The company must also exist and have multiple branches enabled. Otherwise the flag
            // is false and every branch is listed.
            _exibirSomenteTituloFilialUsuario = _exibirSomenteTituloFilialUsuario && _detalhesDaEmpresa != null && _detalhesDaEmpresa.MultiplasFiliaisAtivada;

            var servicoFilial = _service.GetRequiredService<ITodasAsFiliais>();
            var usuarioConectado = _service.GetRequiredService<IUsuarioConectado>();

            var todasAsFiliais = servicoFilial.ObterTodas();
            var filiaisUsuario = new List<FilialUsuario>();
            var filiaisUsuarioMap = new List<Filial>();

            // When limited, only branches whose Codigo appears among the connected user's
            // FilialCodigo values are kept.
            if (_exibirSomenteTituloFilialUsuario)
            {
                filiaisUsuario = _service.GetRequiredService<ITodasFilialUsuario>().ObterPor(usuarioConectado.UserName);
                filiaisUsuarioMap = todasAsFiliais.Where(x => filiaisUsuario.Select(f => f.FilialCodigo).Contains(x.Codigo)).ToList();
            }
            else
            {
                // When not limited, the full branch list is returned as is.
                filiaisUsuarioMap = todasAsFiliais;
            }

            // The "Todas as filiais" entry leaves Codigo at its default value, and the Filiais
            // combo turns that value into its code string.
            filiaisUsuarioMap.Insert(0, new Filial { NomeDaEmpresa = "Todas as filiais" });
            return filiaisUsuarioMap;
        }
    }
}
