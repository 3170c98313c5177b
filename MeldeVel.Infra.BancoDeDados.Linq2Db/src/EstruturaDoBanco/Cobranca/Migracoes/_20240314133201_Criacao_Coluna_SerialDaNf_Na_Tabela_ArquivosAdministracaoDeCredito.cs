/*
 * Adds three nullable columns to the prefixed ArquivosAdministracaoDeCredito table: SerialDaNf
 * (40), InscricaoSacado (20) and boolean NaoIdentificado (default false). This is the same set
 * added to AdministracaoDeCreditoRemessaLinha. Down drops them.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20240314133201, "Criação campo [SerialDaNf,InscricaoSacado,NaoIdentificado] na tabela de [ArquivosAdministracaoDeCredito]")]
public class _20240314133201_Criacao_Coluna_SerialDaNf_Na_Tabela_ArquivosAdministracaoDeCredito : Migration
{
    /// <summary>
    /// FluentMigrator applies versions in ascending order, so this runs after the migration that
    /// adds RetornoId to the same table.
    /// </summary>
    public override void Up()
        => Alter.Table(_nomeDaTabela)
            .AddColumn("SerialDaNf").AsString(40).Nullable()
            .AddColumn("InscricaoSacado").AsString(20).Nullable()
            .AddColumn("NaoIdentificado").AsBool(false).Nullable();

    /// <summary>
    /// Rollback drops only these three columns; RetornoId stays until its own migration is rolled
    /// back.
    /// </summary>
    public override void Down()
    {
        Delete.Column("SerialDaNf").FromTable(_nomeDaTabela);
        Delete.Column("InscricaoSacado").FromTable(_nomeDaTabela);
        Delete.Column("NaoIdentificado").FromTable(_nomeDaTabela);
    }

    private readonly string _nomeDaTabela = PrefixoDaCobranca("ArquivosAdministracaoDeCredito");
}
