/*
 * Registers a user-defined field BoletoGeradoServ on the SAP Business One document tables OINV and
 * ODPI through UserFieldRepository, as a yes/no flag for a boleto produced by the service. Up
 * builds one UserField per table with the two private builders and passes each to the repository.
 * The two builders differ only in SboTableName.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;
using SAPbobsCOM;
using System.Collections.Generic;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
	[Migration(20190111120430, "Criaçao do Campo [BoletoGeradoServ] nas Tabelas OINV e ODPI Indica que o boleto foi gerado pelo serviço")]
	public class _20190111120430_Sbo_Criacao_De_Campos_Tabelas_OINV_ODPI_Para_Indicar_Boleto_Gerado_pelo_servico : MigrationSbo
	{
		public override void Down()
		{

		}

		public override void Up()
		{
			// OINV is added before ODPI, and each call gets its own UserField instance, so the two
			// definitions share no ValidValues dictionary.
			UserFieldRepository.Add(GetUserFieldGenerateBoeByServToOINV());
			UserFieldRepository.Add(GetUserFielddGenerateBoeByServToODPI());

		}

		private UserField GetUserFieldGenerateBoeByServToOINV()
		{
			// Keys are the BoYesNoEnum integer values written as strings, so the stored code
			// matches DefaultValue, which is built the same way.
			var validValuesAttributes = new Dictionary<string, string>
			{
				{$"{(int)BoYesNoEnum.tNO}", "Não" },
				{$"{(int)BoYesNoEnum.tYES}", "Sim" },

			};

			// EditSize 2 holds the short numeric code; the field is optional and defaults to the
			// tNO code, shown as Não.
			var userField = new UserField
			{
				SboTableName = "OINV",
				FieldName = "BoletoGeradoServ",
				FieldDescription = "Boleto Gerado pelo Serviço",
				EditSize = 2,
				Type = BoFieldTypes.db_Alpha,
				SubType = BoFldSubTypes.st_None,
				Mandatory = BoYesNoEnum.tNO,
				DefaultValue = $"{(int)BoYesNoEnum.tNO}",
				ValidValues = new Dictionary<string, string>(),
			};

			foreach (var validValuesAttr in validValuesAttributes)
				userField.ValidValues.Add(validValuesAttr.Key, validValuesAttr.Value);

			return userField;

		}

		private UserField GetUserFielddGenerateBoeByServToODPI()
		{
			var validValuesAttributes = new Dictionary<string, string>
			{
				{$"{(int)BoYesNoEnum.tNO}", "Não" },
				{$"{(int)BoYesNoEnum.tYES}", "Sim" },

			};

			var userField = new UserField
			{
				SboTableName = "ODPI",
				FieldName = "BoletoGeradoServ",
				FieldDescription = "Boleto Gerado pelo Serviço",
				EditSize = 2,
				Type = BoFieldTypes.db_Alpha,
				SubType = BoFldSubTypes.st_None,
				Mandatory = BoYesNoEnum.tNO,
				DefaultValue = $"{(int)BoYesNoEnum.tNO}",
				ValidValues = new Dictionary<string, string>(),
			};

			foreach (var validValuesAttr in validValuesAttributes)
				userField.ValidValues.Add(validValuesAttr.Key, validValuesAttr.Value);

			return userField;

		}
	}
}
