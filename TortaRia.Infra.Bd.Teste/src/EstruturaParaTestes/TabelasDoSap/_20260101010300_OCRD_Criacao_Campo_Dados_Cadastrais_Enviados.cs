/*
 * Adds the one-character nullable column U_DadosCadastraisEnviados to table OCRD on Up and removes
 * it on Down, checking first in each direction.
 */
using FluentMigrator;
using System;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap
{
    [Migration(20260101010300, TransactionBehavior.Default)]
    public class _20260101010300_OCRD_Criacao_Campo_Dados_Cadastrais_Enviados : Migration
    {
        private const string NomeDaTabela = "OCRD";
        private const string NomeDaColuna = "U_DadosCadastraisEnviados";

        public override void Up()
        {
            if (!Schema.Table(NomeDaTabela).Column(NomeDaColuna).Exists())
                Alter.Table(NomeDaTabela).AddColumn(NomeDaColuna).AsString(1).Nullable();
        }

        public override void Down()
        {
            // Down drops the column only if it is present, so a rollback on a schema that never
            // had it does nothing.
            if (Schema.Table(NomeDaTabela).Column(NomeDaColuna).Exists())
                Delete.Column(NomeDaColuna).FromTable(NomeDaTabela);
        }
    }
}
