/*
 * Loads print documents from a company's database by turning a set of filter objects into one
 * combined predicate and running it through a query builder that the filters choose. ObterPor
 * requires a type filter, picks out the show-installment, row-limit and renegotiation-origin
 * filters by exact runtime type, and returns a list that can be capped by a row count. ObterPorLcm
 * passes the same filters to a scope object instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao
{
	public partial class TodosOsDocumentoImpressao : Repositorio<DocumentoImpressao>, ITodosOsDocumentoImpressao
	{
		public List<DocumentoImpressao> ObterPor(IEmpresaLocal empresaLocal, params IFiltraDocumentoImpressao[] filtros)
		{
			return Executar(empresaLocal.BancoDeDados, db =>
			{
				// The mapping is built on the connection's MappingSchema on every call, before any
				// query runs.
				var map = new FluentMappingBuilder(db.MappingSchema);
				DefinirExtrutura(map);

				// Matching uses the exact runtime type, so subclasses are not found, and if two
				// filters share a type only the first is used.
				var filtroDePorTipo = filtros.FirstOrDefault(x => x.GetType() == typeof(FiltraDocumentoImpressaoPorTipo));
				var filtroDePorExibirParcela = (IFiltraDocumentoImpressaoPorExibirParcela) filtros.FirstOrDefault(x => x.GetType() == typeof(FiltraDocumentoImpressaoPorExibirParcela));
				var filtroDePorLimitarLinha = (IFiltraDocumentoImpressaoPorLimitarLinha) filtros.FirstOrDefault(x => x.GetType() == typeof(FiltraDocumentoImpressaoPorLimitarLinha));
				// A missing row-limit filter gives 0, which the return step treats as no limit.
				var numeroDeLimitarLinha = filtroDePorLimitarLinha?.NumeroDeLinha ?? 0;
				var filtroPorOrigemRenegociacao = (IFiltraDocumentoImpressaoPorOrigemRenegociacao) filtros.FirstOrDefault(x => x.GetType() == typeof(FiltraDocumentoImpressaoPorOrigemRenegociacao));
				var origemRenegociacao = filtroPorOrigemRenegociacao?.OrigemRenegociacao ?? false;
				
				// Without a type filter the method throws before building any query.
				if (filtroDePorTipo == null)
					throw new Exception("Tipos de Documentos não informados! Favor usar o filtro Por Tipo de documento");

				var tiposDeDocumentos = ((IFiltraDocumentoImpressaoPorTipo) filtroDePorTipo).Tipos;
				
				var filtroParaQuery = MontaExpressaoDeFiltro(filtros);
				
				// The installment query is used only when ExibirParcela is true; only the other
				// path is ordered here, by DocumentoId.
				var query = filtroDePorExibirParcela is {ExibirParcela: true} 
					? ObterQueryDocumentosComParcela(empresaLocal, db, tiposDeDocumentos, filtroParaQuery, origemRenegociacao)
					: ObterQueryDocumentos(empresaLocal, db, tiposDeDocumentos, filtroParaQuery).OrderBy(x => x.DocumentoId);

				// For example, NumeroDeLinha 50 gives Take(50), while 0 or a negative value
				// returns every row.
				return numeroDeLimitarLinha > 0 ? query.Take(numeroDeLimitarLinha).ToList() : query.ToList();
			});
		}

		/// <summary>
		/// Joins with AND every non-null expression the filters return; if none returns one, the
		/// result is null.
		/// </summary>
		private Expression<Func<DocumentoImpressao, bool>> MontaExpressaoDeFiltro(IFiltraDocumentoImpressao[] filtros)
		{
			Expression<Func<DocumentoImpressao, bool>> expressaoDeFiltro = null;

			foreach (var f in filtros)
			{
				var resultadoFiltroDeDocumento = f.ObterExpressaoParaFiltro();
					
				if (resultadoFiltroDeDocumento == null)
					continue;

				expressaoDeFiltro = expressaoDeFiltro == null 
					? resultadoFiltroDeDocumento 
					: expressaoDeFiltro.CombinarComAClausulaAnd(resultadoFiltroDeDocumento);
			}

			return expressaoDeFiltro;
		}

		public List<DocumentoImpressao> ObterPorLcm(IEmpresaLocal empresaLocal, params IFiltraDocumentoImpressao[] filtros)
		{
			// The scope object carries the filters, this repository and the company, and its
			// method runs inside Executar on that company's database.
			var escopo = new EscopoFiltrosDocumento();
			escopo.filtros = filtros;
			escopo.Repositorio = this;
			escopo.empresaLocal = empresaLocal;

			return Executar(escopo.empresaLocal.BancoDeDados, escopo.ObterDocumentosFiltrados);
		}
	}
}
