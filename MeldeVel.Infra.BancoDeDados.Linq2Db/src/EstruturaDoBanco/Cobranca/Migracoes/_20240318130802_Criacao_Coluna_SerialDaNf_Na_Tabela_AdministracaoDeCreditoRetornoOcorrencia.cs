/*
 * Adds nullable 50-character ReservadoSerasa1, ReservadoSerasa2 and ReservadoSerasa3 columns to
 * the prefixed AdministracaoDeCreditoRetornoOcorrencia table. Down removes them. No SerialDaNf
 * column is touched here.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20240318130802, "Criação campo [ReservadoSerasa1, ReservadoSerasa2, ReservadoSerasa3] na tabela de [AdministracaoDeCreditoRetornoOcorrencia]")]
public class _20240318130802_Criacao_Coluna_SerialDaNf_Na_Tabela_AdministracaoDeCreditoRetornoOcorrencia : Migration
{
    /// <summary>
    /// Nullable means existing rows need no value when the columns appear.
    /// </summary>
    public override void Up()
        => Alter.Table(_nomeDaTabela)
            .AddColumn("ReservadoSerasa1").AsString(50).Nullable()
            .AddColumn("ReservadoSerasa2").AsString(50).Nullable()
            .AddColumn("ReservadoSerasa3").AsString(50).Nullable();

    /// <summary>
    /// The names here must match Up exactly, or the delete targets a column that does not exist.
    /// </summary>
    public override void Down()
    {
        Delete.Column("ReservadoSerasa1").FromTable(_nomeDaTabela);
        Delete.Column("ReservadoSerasa2").FromTable(_nomeDaTabela);
        Delete.Column("ReservadoSerasa3").FromTable(_nomeDaTabela);
    }

    /// <summary>
    /// This is the same prefixed table that received SerialDaNf, InscricaoSacado and ParcelaId in
    /// an earlier version.
    /// </summary>
    private readonly string _nomeDaTabela = PrefixoDaCobranca("AdministracaoDeCreditoRetornoOcorrencia");
}
