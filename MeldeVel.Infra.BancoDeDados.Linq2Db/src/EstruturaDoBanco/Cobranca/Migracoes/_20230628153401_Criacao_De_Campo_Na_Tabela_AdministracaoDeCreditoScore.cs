/*
 * Adds an optional integer ConvenioId column to the score table created earlier, and drops it on
 * rollback.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20230628153401, "Criação do campo [ConvenioId] tabela IV_IB_AdministracaoCreditoScore")]
public class _20230628153401_Criacao_De_Campo_Na_Tabela_AdministracaoDeCreditoScore : Migration
{
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("AdministracaoCreditoScore");

    public override void Up()
    {
        Alter.Table(_nomeDaTabela).AddColumn("ConvenioId")
             .AsInt32().Nullable();
    }

    public override void Down()
    {
        // Unlike the guarded drop elsewhere, there is no existence check, so Down needs the column
        // to be present.
        Delete.Column("ConvenioId").FromTable(_nomeDaTabela);
    }
}
