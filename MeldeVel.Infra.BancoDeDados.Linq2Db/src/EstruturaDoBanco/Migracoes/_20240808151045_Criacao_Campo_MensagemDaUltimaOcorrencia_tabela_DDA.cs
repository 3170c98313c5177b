/*
 * Widens the DDA table's MensagemDaUltimaOcorrencia column to a nullable 500-character string, up
 * from the 50 set by the earlier migration on that column.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20240808151045, "Criação do campo de [MensagemDaUltimaOcorrencia] na tabela de DDA")]
public class _20240808151045_Criacao_Campo_MensagemDaUltimaOcorrencia_tabela_DDA : Migration
{
    private static readonly string _nomeTabelaDDA = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("DDA");

    public override void Up()
    {
        Alter.Table(_nomeTabelaDDA)
            .AlterColumn("MensagemDaUltimaOcorrencia")
            .AsString(500).Nullable();
    }

    /// <summary>
    /// Down makes no change, so the column stays at 500 after a rollback.
    /// </summary>
    public override void Down()
    {
    }
}
