using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Adds to ExtratoProcessamento the columns that its entity (bank-statement processing) maps and
/// that no earlier migration adds, each only where it is missing, so that a fresh database gets
/// them and an existing one keeps its own.
/// </summary>
[Migration(20261213220003, "Criação dos campos mapeados na tabela [ExtratoProcessamento]")]
public class _20261213220003_Criacao_Dos_Campos_Mapeados_Na_Tabela_ExtratoProcessamento : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ExtratoProcessamento");

    public override void Up()
    {
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "DataArquivo")?.AsDateTime().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "SaldoInicial")?.AsDecimal(19, 6).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "ErroDeProcessamento")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "NrTentativaProcessamento")?.AsInt32().Nullable();
    }

    /// <summary>
    /// Forward only: the columns stay, as an existing database may have had them before.
    /// </summary>
    public override void Down()
    {
    }
}
