/*
 * Adds nullable 50-character ReservadoSerasa1, ReservadoSerasa2 and ReservadoSerasa3 columns to
 * the prefixed ArquivosAdministracaoDeCredito table. Down removes them. No SerialDaNf column is
 * touched here.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20240318130803, "Criação campo [ReservadoSerasa1, ReservadoSerasa2, ReservadoSerasa3] na tabela de [ArquivosAdministracaoDeCredito]")]
public class _20240318130803_Criacao_Coluna_SerialDaNf_Na_Tabela_ArquivosAdministracaoDeCredito : Migration
{
    /// <summary>
    /// This has the highest version of the three ReservadoSerasa migrations, so this table changes
    /// last.
    /// </summary>
    public override void Up()
        => Alter.Table(_nomeDaTabela)
            .AddColumn("ReservadoSerasa1").AsString(50).Nullable()
            .AddColumn("ReservadoSerasa2").AsString(50).Nullable()
            .AddColumn("ReservadoSerasa3").AsString(50).Nullable();

    /// <summary>
    /// The rollback removes only these three columns and leaves the table's other columns alone.
    /// </summary>
    public override void Down()
    {
        Delete.Column("ReservadoSerasa1").FromTable(_nomeDaTabela);
        Delete.Column("ReservadoSerasa2").FromTable(_nomeDaTabela);
        Delete.Column("ReservadoSerasa3").FromTable(_nomeDaTabela);
    }

    /// <summary>
    /// The prefixed name is shared with the RetornoId and SerialDaNf migrations for this table.
    /// </summary>
    private readonly string _nomeDaTabela = PrefixoDaCobranca("ArquivosAdministracaoDeCredito");
}
