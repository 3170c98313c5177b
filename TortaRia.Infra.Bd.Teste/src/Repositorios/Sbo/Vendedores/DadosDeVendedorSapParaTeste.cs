/*
 * Builds seller fixtures in two matching shapes: raw rows keyed by SAP column names for seeding a
 * test table, and the VendedorSap objects the repository should return for them. Three sellers are
 * defined, with codes 1, 2 and 3, and -1 is kept for lookups that must match nothing. The active
 * flag is "Y" or "N" text in the rows and a bool in the expected objects, so tests check that the
 * repository turns one into the other.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Sbo.Vendedores;
using System.Collections.Generic;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Vendedores {
	public static class DadosDeVendedorSapParaTeste
	{
		#region Constantes

		/// <summary>
		/// Codes 1 to 3 are the only ones seeded; -1 is used by no row, so queries for it must come
		/// back empty or null.
		/// </summary>
		public const int CodigoDoVendedorAtivo = 1;
		public const int CodigoDoVendedorInativo = 2;
		public const int CodigoDoVendedorRegional = 3;
		public const int CodigoDeVendedorInexistente = -1;

		/// <summary>
		/// The mapping test in TesteTodosOsVendedoresSap checks the entity's column names against
		/// these constants.
		/// </summary>
		public const string ColunaCodigo = "SlpCode";
		public const string ColunaNome = "SlpName";
		public const string ColunaCodigoAtivo = "Active";

		private const string NomeDoVendedorAtivo = "Carlos Vendedor";
		private const string NomeDoVendedorInativo = "Joana Desligada";
		private const string NomeDoVendedorRegional = "Pedro Regional";

		/// <summary>
		/// The row side stores "Y" or "N" while the object side uses the bool constants; the
		/// regional seller pairs "Y" with true, like the active one.
		/// </summary>
		private const string CodigoAtivoSim = "Y";
		private const string CodigoAtivoNao = "N";
		private const bool VendedorAtivo = true;
		private const bool VendedorInativo = false;

		#endregion Constantes

		#region Métodos públicos

		/// <summary>
		/// SemearVendedores inserts these rows by index 0, 1 and 2, so the list must keep exactly
		/// three entries in this order.
		/// </summary>
		public static List<Dictionary<string, object>> ObterVendedoresParaTeste() {
			return new List<Dictionary<string, object>>(3) {
				ObterVendedorParaTeste(CodigoDoVendedorAtivo, NomeDoVendedorAtivo, CodigoAtivoSim),
				ObterVendedorParaTeste(CodigoDoVendedorInativo, NomeDoVendedorInativo, CodigoAtivoNao),
				ObterVendedorParaTeste(CodigoDoVendedorRegional, NomeDoVendedorRegional, CodigoAtivoSim)
			};
		}

		/// <summary>
		/// Each call builds a new object, so a test that changes it does not affect other tests.
		/// </summary>
		public static VendedorSap ObterVendedorAtivo() {
			return ObterVendedor(CodigoDoVendedorAtivo, NomeDoVendedorAtivo, VendedorAtivo);
		}

		public static VendedorSap ObterVendedorInativo() {
			return ObterVendedor(CodigoDoVendedorInativo, NomeDoVendedorInativo, VendedorInativo);
		}

		public static VendedorSap ObterVendedorRegional() {
			return ObterVendedor(CodigoDoVendedorRegional, NomeDoVendedorRegional, VendedorAtivo);
		}

		/// <summary>
		/// Same order and codes as the raw rows, so every seeded row has one expected object.
		/// </summary>
		public static List<VendedorSap> ObterTodosOsVendedoresEsperados() {
			return new List<VendedorSap>(3) {
				ObterVendedorAtivo(),
				ObterVendedorInativo(),
				ObterVendedorRegional()
			};
		}

		/// <summary>
		/// Tests pass the company database, the addon database or null to choose which database the
		/// repository reads.
		/// </summary>
		public static EmpresaLocal ObterEmpresaLocal(string bancoDeDados = null) {
			return new EmpresaLocal { BancoDeDados = bancoDeDados };
		}

		#endregion Métodos públicos

		#region Métodos privados

		private static Dictionary<string, object> ObterVendedorParaTeste(int codigo, string nome, string codigoAtivo) {
			return new Dictionary<string, object> {
				[ColunaCodigo] = codigo,
				[ColunaNome] = nome,
				[ColunaCodigoAtivo] = codigoAtivo
			};
		}

		/// <summary>
		/// Only Codigo, Nome and Ativo are set; CodigoAtivo on the expected object is whatever
		/// VendedorSap gives for it, and ValidarVendedorSap compares it with the loaded value.
		/// </summary>
		private static VendedorSap ObterVendedor(int codigo, string nome, bool ativo) {
			return new VendedorSap {
				Codigo = codigo,
				Nome = nome,
				Ativo = ativo
			};
		}

		#endregion Métodos privados
	}
}
