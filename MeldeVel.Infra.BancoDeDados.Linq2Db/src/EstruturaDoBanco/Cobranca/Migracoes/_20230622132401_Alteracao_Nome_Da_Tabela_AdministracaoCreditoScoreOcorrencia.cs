/*
 * Renames the occurrence table from its first name to a new base name, both built by the same
 * prefix helper, and Down reverses the rename.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20230622132401, "Renomeando Tabela de AdministracaoCreditoScoreOcorrencia")]
public class _20230622132401_Alteracao_Nome_Da_Tabela_AdministracaoCreditoScoreOcorrencia : Migration
{
    private readonly string _antigoNomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("IV_IB_AdministracaoCreditoScoreOcorrencia");
    private readonly string _novoNomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("AdministracaoCreditoScoreOcorrencia");
    
    public override void Up()
    {
        Rename.Table(_antigoNomeDaTabela).To(_novoNomeDaTabela);
    }

    public override void Down()
    {
        // The rename back runs only if the new-named table exists, so rollback is skipped without
        // error once that table is gone.
        if (Schema.Table(_novoNomeDaTabela).Exists())
        {
            Rename.Table(_novoNomeDaTabela).To(_antigoNomeDaTabela);
        }
    }
}
