/*
 * Adds a nullable boolean VinculadoRemConcilacao column with default false to the prefixed
 * AdministracaoDeCreditoRetorno table, and Down drops it again.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20240220130601, "Criação do campo [VinculadoRemConcilacao] na tabela AdministracaoDeCreditoRetorno")]
public class _20240220130601_Criacao_De_Campo_Na_Tabela_De_AdministracaoDeCreditoRetorno : Migration
{
    /// <summary>
    /// Nullable still lets later inserts store NULL explicitly, despite the false default.
    /// </summary>
    public override void Up()
        => Create.Column("VinculadoRemConcilacao")
            .OnTable(_nomeDaTabela)
            .AsBool(false).Nullable();

    public override void Down()
        => Delete.Column("VinculadoRemConcilacao").FromTable(_nomeDaTabela);

    /// <summary>
    /// Up and Down both use this prefixed name, so they act on the same table.
    /// </summary>
    private readonly string _nomeDaTabela = PrefixoDaCobranca("AdministracaoDeCreditoRetorno");
}
