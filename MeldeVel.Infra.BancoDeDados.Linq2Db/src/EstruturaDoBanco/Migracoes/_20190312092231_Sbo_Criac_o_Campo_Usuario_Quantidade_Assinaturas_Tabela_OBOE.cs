/*
 * Adds a numeric SAP Business One user field named "Assinaturas" to table OBOE in Up and deletes
 * it in Down. Both directions build the field from the same private factory, so the definition
 * removed is the one that was added.
 */
using SAPbobsCOM;
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20190312092231, "Criação campo de usuário [QuantidadeAssinatiras] tabela [OBOE]")]
    public class _20190312092231_Sbo_Criacão_Campo_Usuario_Quantidade_Assinaturas_Tabela_OBOE : MigrationSbo
    {
        public override void Up()
        {
            UserFieldRepository.Add(ObterCampoQuantidadeAssinatiras());
        }

        /// <summary>
        /// The field is optional, has an edit size of 11 and defaults to "0". Its registered name
        /// is "Assinaturas", whatever the migration description says.
        /// </summary>
        private UserField ObterCampoQuantidadeAssinatiras()
        {
            return new UserField
            {
                FieldName = "Assinaturas",
                SboTableName = "OBOE",
                FieldDescription = "Qtd. Assinaturas",
                Type = BoFieldTypes.db_Numeric,
                Mandatory = BoYesNoEnum.tNO,
                EditSize = 11,
                SubType = BoFldSubTypes.st_None,
                DefaultValue = "0",
            };
        }

        public override void Down()
        {
            UserFieldRepository.Delete(ObterCampoQuantidadeAssinatiras());
        }
    }
}
