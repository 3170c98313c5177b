/*
 * Adds three nullable columns to the prefixed AdministracaoDeCreditoRetornoOcorrencia table:
 * SerialDaNf (40 characters), InscricaoSacado (20 characters) and integer ParcelaId. Down drops
 * all three.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20240314133101,
    "Criação campo [SerialDaNf, InscricaoSacado] na tabela de [AdministracaoDeCreditoRetornoOcorrencia]")]
public class _20240314133101_Criacao_Coluna_SerialDaNf_Na_Tabela_AdministracaoDeCreditoRetornoOcorrencia : Migration
{
    /// <summary>
    /// Lengths 40 and 20 match the same-named columns added to AdministracaoDeCreditoRemessaLinha
    /// and ArquivosAdministracaoDeCredito. Keep them in step if one changes.
    /// </summary>
    public override void Up()
        => Alter.Table(_nomeDaTabela)
            .AddColumn("SerialDaNf").AsString(40).Nullable()
            .AddColumn("InscricaoSacado").AsString(20).Nullable()
            .AddColumn("ParcelaId").AsInt32().Nullable();

    /// <summary>
    /// Rollback removes the three columns together and discards their data.
    /// </summary>
    public override void Down()
    {
        Delete.Column("SerialDaNf").FromTable(_nomeDaTabela);
        Delete.Column("InscricaoSacado").FromTable(_nomeDaTabela);
        Delete.Column("ParcelaId").FromTable(_nomeDaTabela);
    }

    private readonly string _nomeDaTabela = PrefixoDaCobranca("AdministracaoDeCreditoRetornoOcorrencia");
}
