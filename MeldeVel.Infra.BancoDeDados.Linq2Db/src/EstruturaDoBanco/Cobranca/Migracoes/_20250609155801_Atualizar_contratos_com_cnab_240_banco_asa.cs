/*
 * Rewrites one layout code to another in both layout columns of the contract table, using a single
 * SQL UPDATE that runs when the migration is applied.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20250609151901, "Alteração dos contratos com layout CNAB 240 ASA")]
public class _20250609155801_Atualizar_contratos_com_cnab_240_banco_asa : Migration
{
    private readonly string _nomeTabela = PrefixoDeTabela("ContractBank");
    private readonly string _CodigoAntiga = "594_Cnab240";
    private readonly string _CodigoAtualizado = "594_Cnab240_341";

    public override void Down() { }

    public override void Up()
    {
        // A row that matches on either column gets both set. For example, LayoutRemittance
        // '594_Cnab240' with a different LayoutReturn ends with both columns holding
        // '594_Cnab240_341', and a second run matches nothing.
        var comando = $@"UPDATE ""{_nomeTabela}"" SET ""LayoutRemittance"" = '{_CodigoAtualizado}', ""LayoutReturn"" = '{_CodigoAtualizado}' WHERE ""LayoutRemittance"" = '{_CodigoAntiga}' OR ""LayoutReturn"" = '{_CodigoAntiga}'";
        Execute.Sql(comando);
    }
}
