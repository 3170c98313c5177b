/*
 * Adds an integer column TipoDeJurosPadrao to the Parametro table, as named by PrefixoDeTabela,
 * and drops it on rollback.
 */
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
    [Migration(20220428154422, "Criação de campo [TipoDeJurosPadrao] na Tabela [Parametro] Modulo De Pagamentos")]
    public class _20220428154422_Criacao_de_Campo_Na_Tabela_Paramentos_Pagamentos : Migration
    {
        private readonly string _nomeDaTabelaParametro = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("Parametro");

        /// <summary>
        /// This column has default 0 and no Nullable call, unlike the other integer columns in this
        /// set, which are nullable and have no default.
        /// </summary>
        public override void Up()
            => Create.Column("TipoDeJurosPadrao")
                .OnTable(_nomeDaTabelaParametro)
                .AsInt32()
                    .WithDefaultValue(0);

        public override void Down() => Delete.Column("TipoDeJurosPadrao").FromTable(_nomeDaTabelaParametro);
    }
}
