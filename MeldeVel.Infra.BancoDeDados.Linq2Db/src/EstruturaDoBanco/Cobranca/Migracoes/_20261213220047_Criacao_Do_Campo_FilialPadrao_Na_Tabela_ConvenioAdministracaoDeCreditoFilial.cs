using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

/// <summary>
/// Adds to ConvenioAdministracaoDeCreditoFilial the default-branch flag that the remittance, return
/// and score services look the agreement's branch up by, where it is missing.
/// </summary>
[Migration(20261213220047, "Criação do campo FilialPadrao na tabela [ConvenioAdministracaoDeCreditoFilial]")]
public class _20261213220047_Criacao_Do_Campo_FilialPadrao_Na_Tabela_ConvenioAdministracaoDeCreditoFilial : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("ConvenioAdministracaoDeCreditoFilial");

    public override void Up()
    {
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "FilialPadrao")?.AsBoolean().Nullable();
    }

    /// <summary>
    /// Forward only: the column stays, as an existing database may have had it before.
    /// </summary>
    public override void Down()
    {
    }
}
