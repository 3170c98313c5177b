/*
 * Adds four nullable columns, two 100-character strings and two date-times, to the prefixed
 * AdministracaoCreditoScoreEmpresa table in one Alter.Table chain; Down removes them with one
 * Delete.Column call each.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20241001155001, "Criação dos campos [Nacionalidade, EstadoCivil, DataInicioMandato, DataFimMandato] na tabela IV_IB_AdministracaoCreditoScoreEmpresa")]
public class _20241001155001_Criacao_De_Campos_Na_Tabela_AdministracaoCreditoScoreEmpresa : Migration
{
    private readonly string _nomeDaTabela = "AdministracaoCreditoScoreEmpresa".PrefixoDaCobranca();

    /// <summary>
    /// Each column is nullable, so existing rows hold null in all four new columns.
    /// </summary>
    public override void Up()
        => Alter.Table(_nomeDaTabela)
            .AddColumn("Nacionalidade").AsString(100).Nullable()
            .AddColumn("EstadoCivil").AsString(100).Nullable()
            .AddColumn("DataInicioMandato").AsDateTime().Nullable()
            .AddColumn("DataFimMandato").AsDateTime().Nullable()
            ;

    public override void Down()
    {
        // None of these columns refers to another, so the order of the deletes does not matter.
        Delete.Column("Nacionalidade").FromTable(_nomeDaTabela);
        Delete.Column("EstadoCivil").FromTable(_nomeDaTabela);
        Delete.Column("DataInicioMandato").FromTable(_nomeDaTabela);
        Delete.Column("DataFimMandato").FromTable(_nomeDaTabela);
    }
}
