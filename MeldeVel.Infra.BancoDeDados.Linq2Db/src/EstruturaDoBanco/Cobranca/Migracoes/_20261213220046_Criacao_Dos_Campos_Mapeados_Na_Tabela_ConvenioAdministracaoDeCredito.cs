using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

/// <summary>
/// Adds to ConvenioAdministracaoDeCredito the columns that the credit agreement maps and its screen
/// and the web API read (the company, the days of overdue slips, registering the consulted partner,
/// the delivery and billing addresses), each only where it is missing.
/// </summary>
[Migration(20261213220046, "Criação dos campos mapeados na tabela [ConvenioAdministracaoDeCredito]")]
public class _20261213220046_Criacao_Dos_Campos_Mapeados_Na_Tabela_ConvenioAdministracaoDeCredito : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("ConvenioAdministracaoDeCredito");

    public override void Up()
    {
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "EmpresaId")?.AsInt32().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "DiasBoletosVencidos")?.AsInt32().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "CadastrarPnDaConsulta")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "EnderecoDeEntrega")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "EnderecoDeCobranca")?.AsString(254).Nullable();
    }

    /// <summary>
    /// Forward only: the columns stay, as an existing database may have had them before.
    /// </summary>
    public override void Down()
    {
    }
}
