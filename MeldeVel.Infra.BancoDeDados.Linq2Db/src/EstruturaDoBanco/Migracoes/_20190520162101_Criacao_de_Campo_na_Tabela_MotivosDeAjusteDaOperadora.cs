using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20190520162101, "Criação dos Campos [ContaContabil, ContaContabilNome] na Tabela MotivosDeAjusteDaOperadora")]
    public class _20190520162101_Criacao_de_Campo_na_Tabela_MotivosDeAjusteDaOperadora : Migration
    {
        private readonly string _nomeDaTabela = "MotivosDeAjusteDaOperadora".PrefixoDeTabela();

        public override void Up()
        {
            // Both columns are nullable, so existing adjustment reasons need no backfill.
            Create.Column("ContaContabil").OnTable(_nomeDaTabela).AsString(50).Nullable();
            Create.Column("ContaContabilNome").OnTable(_nomeDaTabela).AsString(100).Nullable();
        }

        public override void Down()
        {
            Delete.Column("ContaContabil").FromTable(_nomeDaTabela);
            Delete.Column("ContaContabilNome").FromTable(_nomeDaTabela);
        }
    }
}
