using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

/// <summary>
/// Adds to AdministracaoDeCreditoRetornoOcorrenciaMotivo the slip status that the return stores
/// with each reason and reads back for the occurrence, where it is missing.
/// </summary>
[Migration(20261213220049, "Criação do campo StatusTitulo na tabela [AdministracaoDeCreditoRetornoOcorrenciaMotivo]")]
public class _20261213220049_Criacao_Do_Campo_StatusTitulo_Na_Tabela_AdministracaoDeCreditoRetornoOcorrenciaMotivo : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("AdministracaoDeCreditoRetornoOcorrenciaMotivo");

    public override void Up()
    {
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "StatusTitulo")?.AsInt32().Nullable();
    }

    /// <summary>
    /// Forward only: the column stays, as an existing database may have had it before.
    /// </summary>
    public override void Down()
    {
    }
}
