using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Adds to RetornoDeOrdemDePagamento the columns that the payment-return service writes (the file's
/// year and month, the processing attempts and the user who processed it) and that no earlier
/// migration adds, each only where it is missing.
/// </summary>
[Migration(20261213220017, "Criação dos campos mapeados na tabela [RetornoDeOrdemDePagamento]")]
public class _20261213220017_Criacao_Dos_Campos_Mapeados_Na_Tabela_RetornoDeOrdemDePagamento : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("RetornoDeOrdemDePagamento");

    public override void Up()
    {
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "AnoMesArquivo")?.AsInt32().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "NrTentativaProcessamento")?.AsInt32().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "UsuarioProcesso")?.AsString(100).Nullable();
    }

    /// <summary>
    /// Forward only: the columns stay, as an existing database may have had them before.
    /// </summary>
    public override void Down()
    {
    }
}
