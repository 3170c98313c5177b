/*
 * Builds fixture data for SAP usage tests in two matching shapes: raw rows keyed by column name,
 * for insertion into a test table, and the UtilizacaoNotaFiscalSap objects a repository should
 * return for those rows. Both lists are built from the same code and description constants in the
 * same order, so entry i of one list describes the same usage as entry i of the other.
 * ObterEmpresaLocal wraps an optional database name in an EmpresaLocal.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Sbo.Utilizacoes;
using System.Collections.Generic;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Utilizacoes {
	public static class DadosDeUtilizacaoNotaFiscalSapParaTeste
	{
		#region Constantes

		/// <summary>
		/// Public so tests can look up or insert row values by the same column names used as
		/// dictionary keys here.
		/// </summary>
		public const string ColunaCodigo = "ID";
		public const string ColunaDescricao = "Usage";

		/// <summary>
		/// Each code is paired with one description below and used by both list builders, so
		/// changing a value here changes the seeded row and the expected object together.
		/// </summary>
		private const int CodigoDaUtilizacaoDeVenda = 9;
		private const int CodigoDaUtilizacaoDeRevenda = 12;
		private const int CodigoDaUtilizacaoDeServico = 16;

		private const string DescricaoDaUtilizacaoDeVenda = "Venda";
		private const string DescricaoDaUtilizacaoDeRevenda = "Revenda";
		private const string DescricaoDaUtilizacaoDeServico = "Prestacao Servico";

		#endregion Constantes

		#region Métodos públicos

		public static List<Dictionary<string, object>> ObterUtilizacoesParaTeste() {
			return new List<Dictionary<string, object>>(3) {
				ObterUtilizacaoParaTeste(CodigoDaUtilizacaoDeVenda, DescricaoDaUtilizacaoDeVenda),
				ObterUtilizacaoParaTeste(CodigoDaUtilizacaoDeRevenda, DescricaoDaUtilizacaoDeRevenda),
				ObterUtilizacaoParaTeste(CodigoDaUtilizacaoDeServico, DescricaoDaUtilizacaoDeServico)
			};
		}

		public static List<UtilizacaoNotaFiscalSap> ObterUtilizacoesEsperadas() {
			return new List<UtilizacaoNotaFiscalSap>(3) {
				ObterUtilizacao(CodigoDaUtilizacaoDeVenda, DescricaoDaUtilizacaoDeVenda),
				ObterUtilizacao(CodigoDaUtilizacaoDeRevenda, DescricaoDaUtilizacaoDeRevenda),
				ObterUtilizacao(CodigoDaUtilizacaoDeServico, DescricaoDaUtilizacaoDeServico),
			};
		}

		/// <summary>
		/// With the default null, BancoDeDados stays null, giving an EmpresaLocal that names no
		/// database.
		/// </summary>
		public static EmpresaLocal ObterEmpresaLocal(string bancoDeDados = null) {
			return new EmpresaLocal { BancoDeDados = bancoDeDados };
		}

		#endregion Métodos públicos

		#region Métodos privados

		/// <summary>
		/// The row holds the code as an int, matching how it is inserted into the table.
		/// </summary>
		private static Dictionary<string, object> ObterUtilizacaoParaTeste(int codigo, string descricao) {
			return new Dictionary<string, object> {
				[ColunaCodigo] = codigo,
				[ColunaDescricao] = descricao,
			};
		}

		/// <summary>
		/// Unlike the row, the expected object holds the code as text, so 9 in the row is expected
		/// back as "9".
		/// </summary>
		private static UtilizacaoNotaFiscalSap ObterUtilizacao(int codigo, string descricao) {
			return new UtilizacaoNotaFiscalSap {
				Codigo = codigo.ToString(),
				Descricao = descricao,
			};
		}

		#endregion Métodos privados
	}
}
