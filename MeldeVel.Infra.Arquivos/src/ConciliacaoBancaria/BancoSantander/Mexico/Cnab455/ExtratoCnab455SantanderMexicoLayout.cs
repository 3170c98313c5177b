/*
 * Describes the Santander Mexico Cnab 455 statement layout for bank code "0003" and country "MX",
 * and supplies two tables with the same category keys. One table gives each key's label and the
 * other gives its debit or credit enum value. The reader in this folder writes TipoOcorrencia
 * "001" for debits and "002" for credits, so these keys must stay aligned with it.
 */
namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.BancoSantander.Mexico.Cnab455
{
	using MeldeVel.Infra.Arquivos.Layouts;
	using MeldeVel.Infra.Tipos.Extensoes;
	using System.Collections.Generic;

	public class ExtratoCnab455SantanderMexicoLayout : ILayoutDeExtrato
	{
		public string CodigoDoLayout => "0003_EXT_México_455";

		public string DescricaoDoLayout => "Extrato Cnab 455 Santander México";

		/// <summary>
		/// Expression-bodied, so each read builds a new list, and a caller's changes to it are not
		/// kept.
		/// </summary>
		public List<string> CodigosDeBanco => new List<string>()
		{
			"0003"
		};
		public List<string> Paises => new List<string>()
		{
			"MX"
		};

		public int TipoLayout => EnumTipoLayoutGenerico.LayoutExtrato.To<int>(); 

		public Dictionary<string, string> ObterCategorias()
		{
			var tabela = new Dictionary<string, string>()
			{
				{
					"000","Não informado"
				},
				{
					"001","Débito"
				},
				{
					"002","Crédito"
				}
			};

			return tabela;
		}
		public Dictionary<string, int> ObterSituacaoDasCategorias()
		{
			var tabela = new Dictionary<string, int>()
			{
				{
					"000",ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>()
				},
				{
					"001",ExtratoTipoDebitoCreditoEnum.Debito.To<int>()
				},
				{
					"002", ExtratoTipoDebitoCreditoEnum.Credito.To<int>()
				}
			};

			return tabela;
		}

	
	}
}
