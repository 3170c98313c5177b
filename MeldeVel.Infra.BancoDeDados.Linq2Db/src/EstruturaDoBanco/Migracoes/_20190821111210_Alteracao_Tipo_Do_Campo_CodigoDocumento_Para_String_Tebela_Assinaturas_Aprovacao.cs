/*
 * Changes the CodigoDocumento column of the AssinaturasAprovacao table to an ANSI string type when
 * that column exists.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20190821111210, "Alterar tipo do Campo [CodigoDocumento] para String tabela [AssinaturasAprovacao]")]
    public class _20190821111210_Alteracao_Tipo_Do_Campo_CodigoDocumento_Para_String_Tebela_Assinaturas_Aprovacao : Migration
    {
        public override void Up()
        {
            // Without the column nothing is altered and the migration still counts as applied;
            // with it, the existing values must convert to text.
            if (Schema.Table(_nomeTabelaAssinaturasAprovacao).Column("CodigoDocumento").Exists())
                Alter.Table(_nomeTabelaAssinaturasAprovacao).AlterColumn("CodigoDocumento").AsAnsiString();
        }

        public override void Down()
        {
        }

        private readonly string _nomeTabelaAssinaturasAprovacao = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("AssinaturasAprovacao");
    }
}
