/*
 * Adds two nullable text columns to the prefixed MotivosDeAjusteDaOperadora table,
 * ContaContabilContraPartida of up to 50 characters and ContaContabilContraPartidaNome of up to
 * 100, and Down drops both again.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20211221105801, "Criação dos Campos [ContaContabil, ContaContabilNome] na Tabela MotivosDeAjusteDaOperadora")]
public class _20211221105801_Criacao_de_Campo_na_Tabela_MotivosDeAjusteDaOperadora : Migration
{
    private readonly string _nomeDaTabela = "MotivosDeAjusteDaOperadora".PrefixoDeTabela();

    public override void Up()
    {
        Create.Column("ContaContabilContraPartida").OnTable(_nomeDaTabela).AsString(50).Nullable();
        Create.Column("ContaContabilContraPartidaNome").OnTable(_nomeDaTabela).AsString(100).Nullable();
    }

    public override void Down()
    {
        // Dropping the columns also discards whatever was stored in them after Up ran.
        Delete.Column("ContaContabilContraPartida").FromTable(_nomeDaTabela);
        Delete.Column("ContaContabilContraPartidaNome").FromTable(_nomeDaTabela);
    }
}
