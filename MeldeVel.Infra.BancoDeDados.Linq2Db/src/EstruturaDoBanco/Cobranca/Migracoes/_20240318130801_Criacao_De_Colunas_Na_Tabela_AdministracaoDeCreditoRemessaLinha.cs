/*
 * Adds three nullable 50-character columns, ReservadoSerasa1 to ReservadoSerasa3, to the prefixed
 * AdministracaoDeCreditoRemessaLinha table. Down removes them.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20240318130801, "Criação campo [ReservadoSerasa1, ReservadoSerasa2, ReservadoSerasa3] na tabela de [AdministracaoDeCreditoRemessaLinha]")]
public class _20240318130801_Criacao_De_Colunas_Na_Tabela_AdministracaoDeCreditoRemessaLinha : Migration
{
    /// <summary>
    /// Version 20240318130801 is lower than the two migrations adding the same columns to the other
    /// tables, so this table changes first.
    /// </summary>
    public override void Up()
        => Alter.Table(_nomeDaTabela)
            .AddColumn("ReservadoSerasa1").AsString(50).Nullable()
            .AddColumn("ReservadoSerasa2").AsString(50).Nullable()
            .AddColumn("ReservadoSerasa3").AsString(50).Nullable();

    /// <summary>
    /// Dropping these columns discards any data stored in them.
    /// </summary>
    public override void Down()
    {
        Delete.Column("ReservadoSerasa1").FromTable(_nomeDaTabela);
        Delete.Column("ReservadoSerasa2").FromTable(_nomeDaTabela);
        Delete.Column("ReservadoSerasa3").FromTable(_nomeDaTabela);
    }

    /// <summary>
    /// This is the same prefixed table that gains NaoIdentificado and MovimentoId in other
    /// migrations here.
    /// </summary>
    private readonly string _nomeDaTabela = PrefixoDaCobranca("AdministracaoDeCreditoRemessaLinha");
}
