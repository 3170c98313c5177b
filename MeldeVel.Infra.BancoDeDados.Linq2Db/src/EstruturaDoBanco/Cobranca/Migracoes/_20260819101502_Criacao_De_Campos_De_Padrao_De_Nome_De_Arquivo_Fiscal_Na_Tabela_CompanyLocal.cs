/*
 * Adds five nullable columns to CompanyLocal in one Alter chain: the boolean UsarPadraoDeNome and
 * the 254-character strings PadraoDeNomeXmlNfe, PadraoDeNomeDanfeNfe, PadraoDeNomeXmlNfse and
 * PadraoDeNomeDanfeNfse. Down deletes each column with its own expression. Both Up and Down name
 * the columns through nameof on EmpresaLocal, so they stay in step as long as the property names
 * do. A database where this already ran keeps the old column names after a rename.
 */
using FluentMigrator;

using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using CompanyLocal = MeldeVel.Dominio.CobrancaBancaria.Empresa.EmpresaLocal;

using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20260819101502, "Criação dos campos de padrão de nome de arquivo fiscal [UsarPadraoDeNome,PadraoDeNomeXmlNfe,PadraoDeNomeDanfeNfe,PadraoDeNomeXmlNfse,PadraoDeNomeDanfeNfse] na Tabela [CompanyLocal]")]
public class _20260819101502_Criacao_De_Campos_De_Padrao_De_Nome_De_Arquivo_Fiscal_Na_Tabela_CompanyLocal : Migration
{
    public override void Up()
    {
        this.Alter
            .Table(_nomeDaTabela)
            .AddColumn(nameof(CompanyLocal.UsarPadraoDeNome))
            .AsBoolean()
            .Nullable()
            .AddColumn(nameof(CompanyLocal.PadraoDeNomeXmlNfe))
            .AsString(254)
            .Nullable()
            .AddColumn(nameof(CompanyLocal.PadraoDeNomeDanfeNfe))
            .AsString(254)
            .Nullable()
            .AddColumn(nameof(CompanyLocal.PadraoDeNomeXmlNfse))
            .AsString(254)
            .Nullable()
            .AddColumn(nameof(CompanyLocal.PadraoDeNomeDanfeNfse))
            .AsString(254)
            .Nullable();
    }

    public override void Down()
    {
        // Each Delete is a separate expression, so the five columns are dropped one after another
        // in this order.
        this.Delete
            .Column(nameof(CompanyLocal.UsarPadraoDeNome))
            .FromTable(_nomeDaTabela);

        this.Delete
            .Column(nameof(CompanyLocal.PadraoDeNomeXmlNfe))
            .FromTable(_nomeDaTabela);

        this.Delete
            .Column(nameof(CompanyLocal.PadraoDeNomeDanfeNfe))
            .FromTable(_nomeDaTabela);

        this.Delete
            .Column(nameof(CompanyLocal.PadraoDeNomeXmlNfse))
            .FromTable(_nomeDaTabela);

        this.Delete
            .Column(nameof(CompanyLocal.PadraoDeNomeDanfeNfse))
            .FromTable(_nomeDaTabela);
    }

    /// <summary>
    /// Uses PrefixoDeTabela, like the token migration on the same table, so both resolve to the
    /// same table name.
    /// </summary>
    private readonly string _nomeDaTabela = PrefixoDeTabela("CompanyLocal");
}
