/*
 * Adds three nullable columns to the prefixed AdministracaoDeCreditoRemessaLinha table in one
 * Alter chain: a boolean NaoIdentificado defaulting to false, a 40-character SerialDaNf and a
 * 20-character InscricaoSacado. Down deletes the same three.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20240314133001, "Criação campo [NaoIdentificado, SerialDaNf, InscricaoSacado] na tabela de [AdministracaoDeCreditoRemessaLinha]")]
public class _20240314133001_Criacao_De_Colunas_Na_Tabela_AdministracaoDeCreditoRemessaLinha : Migration
{
    /// <summary>
    /// Each AddColumn continues the same Alter.Table expression, so all three columns land on one
    /// table.
    /// </summary>
    public override void Up()
        => Alter.Table(_nomeDaTabela)
            .AddColumn("NaoIdentificado").AsBool(false).Nullable()
            .AddColumn("SerialDaNf").AsString(40).Nullable()
            .AddColumn("InscricaoSacado").AsString(20).Nullable();

    /// <summary>
    /// Down must name every column Up added, so a rollback leaves the table as it was.
    /// </summary>
    public override void Down()
    {
        Delete.Column("SerialDaNf").FromTable(_nomeDaTabela);
        Delete.Column("NaoIdentificado").FromTable(_nomeDaTabela);
        Delete.Column("InscricaoSacado").FromTable(_nomeDaTabela);
    }

    private readonly string _nomeDaTabela = PrefixoDaCobranca("AdministracaoDeCreditoRemessaLinha");
}
