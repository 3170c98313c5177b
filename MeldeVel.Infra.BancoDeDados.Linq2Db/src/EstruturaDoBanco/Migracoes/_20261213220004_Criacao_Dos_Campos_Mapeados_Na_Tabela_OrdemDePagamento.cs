using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Adds to OrdemDePagamento the columns that its entity (payment order) maps and that no earlier
/// migration adds, each only where it is missing, so that a fresh database gets them and an
/// existing one keeps its own.
/// </summary>
[Migration(20261213220004, "Criação dos campos mapeados na tabela [OrdemDePagamento]")]
public class _20261213220004_Criacao_Dos_Campos_Mapeados_Na_Tabela_OrdemDePagamento : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("OrdemDePagamento");

    public override void Up()
    {
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "DataArquivo")?.AsDateTime().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "NumeroDaNota")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "SerieStr")?.AsString(254).Nullable();
    }

    /// <summary>
    /// Forward only: the columns stay, as an existing database may have had them before.
    /// </summary>
    public override void Down()
    {
    }
}
