/*
 * Widens NumeroDaNota in the table PrefixoDeTabela builds from Pagamento to a nullable string of
 * 4000 characters.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes

{
    [Migration(20240912100230, "Alteração para aumentar o tamanho da coluna [NumeroDaNota] no [IV_IB_Pagamento]")]

    public class _20240912100230_Alteracao_aumentar_coluna_NumeroDaNota_Pagamento : Migration
    {
        private readonly string _nomeDaTabelaDePagamento = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("Pagamento");
        public override void Up()
        {
            // Nullable is repeated because AlterColumn replaces the full column definition rather
            // than only its length.
            Alter.Table(_nomeDaTabelaDePagamento)
                 .AlterColumn("NumeroDaNota").AsString(4000).Nullable();
        }

        public override void Down()
        {
            
        }
    }
}
