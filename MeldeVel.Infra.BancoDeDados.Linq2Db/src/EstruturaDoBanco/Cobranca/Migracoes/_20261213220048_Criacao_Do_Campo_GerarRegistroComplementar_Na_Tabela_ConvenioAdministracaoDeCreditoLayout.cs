using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

/// <summary>
/// Adds to ConvenioAdministracaoDeCreditoLayout the flag that makes the bureau remittance write its
/// complementary record, where it is missing.
/// </summary>
[Migration(20261213220048, "Criação do campo GerarRegistroComplementar na tabela [ConvenioAdministracaoDeCreditoLayout]")]
public class _20261213220048_Criacao_Do_Campo_GerarRegistroComplementar_Na_Tabela_ConvenioAdministracaoDeCreditoLayout : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("ConvenioAdministracaoDeCreditoLayout");

    public override void Up()
    {
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "GerarRegistroComplementar")?.AsBoolean().Nullable();
    }

    /// <summary>
    /// Forward only: the column stays, as an existing database may have had it before.
    /// </summary>
    public override void Down()
    {
    }
}
