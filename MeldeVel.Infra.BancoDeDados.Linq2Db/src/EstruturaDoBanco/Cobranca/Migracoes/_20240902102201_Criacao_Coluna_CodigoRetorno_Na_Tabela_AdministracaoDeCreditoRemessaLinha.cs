/*
 * Adds a nullable integer column CodigoRetorno to the prefixed AdministracaoDeCreditoRemessaLinha
 * table, and Down drops it.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20240902102201, "Criação campo [CodigoRetorno] na tabela de [AdministracaoDeCreditoRemessaLinha]")]
public class _20240902102201_Criacao_Coluna_CodigoRetorno_Na_Tabela_AdministracaoDeCreditoRemessaLinha : Migration
{
    /// <summary>
    /// Up and Down share this field, so a rollback targets the same table that Up altered.
    /// </summary>
    private readonly string _nomeDaTabela = "AdministracaoDeCreditoRemessaLinha".PrefixoDaCobranca();

    public override void Up() => Alter.Table(_nomeDaTabela)
        .AddColumn("CodigoRetorno").AsInt32().Nullable();

    public override void Down() => Delete.Column("CodigoRetorno").FromTable(_nomeDaTabela);
}
