/*
 * Updates the existing user field SituacaoDoBoleto on SAP table OBOE through UpdateUserField,
 * giving it a list of eight boleto states that includes -1 for awaiting approval.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;
using SAPbobsCOM;
using System.Collections.Generic;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
	[Migration(20190222121908, "Atualização do Campo[SituacaoDoBoleto] da Tabela [OBOE] do SAP")]
	public class _20190222121908_Sbo_Atualizacao_Campo_Usuario_Boleto : MigrationSbo
	{
		public override void Up()
		{
			UpdateUserField(ObterCampoSituacaoDoBoleto());
		}

		public override void Down()
		{
		}

		private static UserField ObterCampoSituacaoDoBoleto()
		{
			// Codes are strings because the field is db_Alpha; -1 matches the BoletoSituacao code
			// added by migration 20190226152202.
			var validValuesAttributes = new Dictionary<string, string>
			{
				{ "-1", "Aguard. Aprovação" },
				{ "1", "Gerado" },
				{ "2", "Remessa" },
				{ "3", "Agendado" },
				{ "4", "Rejeitado" },
				{ "5", "Liquidado" },
				{ "6", "Cancelado" },
				{ "7", "Vinculado" }
			};

			// The field is mandatory with default 1, the Gerado state, so new rows get that state
			// when none is given.
			return new UserField
			{
				FieldName = "SituacaoDoBoleto",
				SboTableName = "OBOE",
				Type = BoFieldTypes.db_Alpha,
				EditSize = 25,
				FieldDescription = "Situação boleto",
				ValidValues = validValuesAttributes,
				Mandatory = BoYesNoEnum.tYES,
				DefaultValue = "1"
			};
		}
	}
}
