/*
 * Creates the AdministracaoDeCreditoRetorno table, with the PrefixoDaCobranca prefix on its name,
 * an identity key and nullable status, agreement, file and processing columns; Down drops it. Up
 * first resolves the connection-type service so that one column definition can take its EhHana
 * flag.
 */
using FluentMigrator;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20230606160040, "Criação tabela AdministracaoDeCreditoRetorno")]
public class _20230606160040_Criacao_Da_Tabela_De_AdministracaoDeCreditoRetorno : Migration
{
    private readonly string _nomeDaTabela = "AdministracaoDeCreditoRetorno".PrefixoDaCobranca();
    public override void Up()
    {
        // Resolved with this migration as the argument; its EhHana value is read only for the
        // ErroProcessamento column.
        var tipo = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);

        Create.Table(_nomeDaTabela)
              .WithColumn("Codigo").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity().NotNullable()
              .WithColumn("StatusId").AsInt32().Nullable()
              .WithColumn("ConvenioId").AsInt32().Nullable()
              .WithColumn("Descricao").AsString(100).Nullable()
              .WithColumn("DataArquivo").AsDateTime().Nullable()
              .WithColumn("ErroProcessamento").AsBool(tipo.EhHana).Nullable()
              .WithColumn("LogDoProcessamento").AsAnsiString(150).Nullable()
              .WithColumn("UsuarioProcesso").AsString(50).Nullable()
              .WithColumn("NrTentativaProcessamento").AsInt32().Nullable()
              .WithColumn("TipoMovimento").AsInt32().Nullable();
    }

    public override void Down() => Delete.Table(_nomeDaTabela);
}
