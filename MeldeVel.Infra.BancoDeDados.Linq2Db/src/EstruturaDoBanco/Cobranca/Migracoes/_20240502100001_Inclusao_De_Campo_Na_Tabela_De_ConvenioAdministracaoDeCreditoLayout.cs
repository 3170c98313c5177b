/*
 * Adds a nullable integer SequenciaArquivo column to the prefixed
 * ConvenioAdministracaoDeCreditoLayout table. Down does nothing.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20240502100001, "Inclusão dos Campos [SequenciaArquivo] na Tabela ConvenioAdministracaoDeCreditoLayout")]
public class _20240502100001_Inclusao_De_Campo_Na_Tabela_De_ConvenioAdministracaoDeCreditoLayout : Migration
{
    /// <summary>
    /// Existing layout rows receive NULL for SequenciaArquivo, since no default is set.
    /// </summary>
    public override void Up()
        => Alter.Table(_nomeDaTabela)
            .AddColumn("SequenciaArquivo")
            .AsInt32()
            .Nullable();

    /// <summary>
    /// Rollback leaves SequenciaArquivo and its data in place.
    /// </summary>
    public override void Down()
    {
    }

    private readonly string _nomeDaTabela = PrefixoDaCobranca("ConvenioAdministracaoDeCreditoLayout");
}
