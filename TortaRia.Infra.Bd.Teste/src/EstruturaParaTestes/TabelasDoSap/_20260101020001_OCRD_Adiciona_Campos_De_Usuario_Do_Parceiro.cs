using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

/// <summary>
/// User fields of the business partner that the Parceiro mapping reads and the OCRD migration does not create.
/// </summary>
[Migration(20260101020001)]
public class _20260101020001_OCRD_Adiciona_Campos_De_Usuario_Do_Parceiro : Migration
{
    private const string NomeDaTabela = "OCRD";

    public override void Up()
    {
        if (!Schema.Table(NomeDaTabela).Column("U_IdentificadorExtrato").Exists())
            Alter.Table(NomeDaTabela).AddColumn("U_IdentificadorExtrato").AsString(100).Nullable();
        if (!Schema.Table(NomeDaTabela).Column("U_AutorizacaoCobranca").Exists())
            Alter.Table(NomeDaTabela).AddColumn("U_AutorizacaoCobranca").AsInt32().Nullable();
    }

    public override void Down()
    {
        Delete.Column("U_IdentificadorExtrato").Column("U_AutorizacaoCobranca").FromTable(NomeDaTabela);
    }
}
