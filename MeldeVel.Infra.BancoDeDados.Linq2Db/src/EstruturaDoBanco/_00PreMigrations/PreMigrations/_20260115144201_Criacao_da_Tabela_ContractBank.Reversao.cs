/*
 * Reverses the creation of the prefixed ContractBank table: Down drops it only when the schema
 * shows it exists, so rolling back where it is absent issues no drop.
 */
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations
{
    /// <summary>
    /// Criação da tabela IV_IB_ContractBank
    /// </summary>
    public partial class _20260115144201_Criacao_da_Tabela_ContractBank : Migration
    {
        /// <summary>
        /// Table name is built once per migration instance by PrefixoDeTabela.
        /// </summary>
        readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ContractBank");

        /// <inheritdoc/>
        public override void Down()
        {
            if (Schema.Table(_nomeDaTabela).Exists())
            {
                Delete.Table(_nomeDaTabela);
            }
        }
    }
}
