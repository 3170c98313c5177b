/*
 * Rewrites the layout code '033_CNAB240_DSTK' to '033_CNAB240_GEN' in both layout columns of the
 * contract table with one SQL UPDATE.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20250710080010, "Alteração dos contratos com layout CNAB 240 GENIAL")]
public class _20250710080010_Atualizar_Contratos_Com_Cnab240_Banco_Genial : Migration
{
    private readonly string _nomeTabela = PrefixoDeTabela("ContractBank");
    private readonly string _CodigoAntigo = "033_CNAB240_DSTK";
    private readonly string _CodigoAtualizado = "033_CNAB240_GEN";

    public override void Down() { }

    public override void Up()
    {
        // A match on either column selects the row and both columns are overwritten, so a row
        // whose LayoutReturn differed loses that value. Rows that were already updated no longer
        // match.
        var comando = $@"UPDATE ""{_nomeTabela}"" SET ""LayoutRemittance"" = '{_CodigoAtualizado}', ""LayoutReturn"" = '{_CodigoAtualizado}' WHERE ""LayoutRemittance"" = '{_CodigoAntigo}' OR ""LayoutReturn"" = '{_CodigoAntigo}'";
        Execute.Sql(comando);
    }
}
