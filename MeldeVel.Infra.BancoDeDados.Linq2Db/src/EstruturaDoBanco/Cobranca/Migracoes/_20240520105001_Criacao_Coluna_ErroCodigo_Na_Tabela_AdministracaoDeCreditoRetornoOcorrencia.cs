/*
 * Adds a nullable Unicode string column ErroCodigo, up to 50 characters, to the prefixed
 * AdministracaoDeCreditoRetornoOcorrencia table; Down removes it.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20240520105001, "Criação campo [ErroCodigo] na tabela de [AdministracaoDeCreditoRetornoOcorrencia]")]
public class _20240520105001_Criacao_Coluna_ErroCodigo_Na_Tabela_AdministracaoDeCreditoRetornoOcorrencia : Migration
{
    private readonly string _nomeDaTabela = "AdministracaoDeCreditoRetornoOcorrencia".PrefixoDaCobranca();

    /// <summary>
    /// Because the column is nullable, existing rows can receive it with a null value.
    /// </summary>
    public override void Up() => Alter.Table(_nomeDaTabela)
        .AddColumn("ErroCodigo").AsString(50).Nullable();

    public override void Down() => Delete.Column("ErroCodigo").FromTable(_nomeDaTabela);
}
