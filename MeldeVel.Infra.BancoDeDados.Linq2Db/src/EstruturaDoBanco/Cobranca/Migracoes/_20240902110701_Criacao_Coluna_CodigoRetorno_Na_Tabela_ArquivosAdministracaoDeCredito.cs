/*
 * Adds a nullable integer column CodigoRetorno to the prefixed ArquivosAdministracaoDeCredito
 * table; Down drops it.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20240902110701, "Criação campo [CodigoRetorno] na tabela de [ArquivosAdministracaoDeCredito]")]
public class _20240902110701_Criacao_Coluna_CodigoRetorno_Na_Tabela_ArquivosAdministracaoDeCredito : Migration
{
    private readonly string _nomeDaTabela = "ArquivosAdministracaoDeCredito".PrefixoDaCobranca();

    /// <summary>
    /// This uses the same column name and type that migration 20240902102201 adds to
    /// AdministracaoDeCreditoRemessaLinha.
    /// </summary>
    public override void Up() => Alter.Table(_nomeDaTabela)
        .AddColumn("CodigoRetorno").AsInt32().Nullable();

    public override void Down() => Delete.Column("CodigoRetorno").FromTable(_nomeDaTabela);
}
