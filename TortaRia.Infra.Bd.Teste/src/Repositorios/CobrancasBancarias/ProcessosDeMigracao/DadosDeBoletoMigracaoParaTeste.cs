/*
 * Supplies migrated-boleto data in two shapes: a BoletoMigracao entity to pass into the
 * repository, and field-name dictionaries to seed the table directly. Both factories use the same
 * fixed default migration date and default user, so an entity and a dictionary built with the same
 * id and origin describe the same record.
 */
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ProcessosDeMigracao
{
    public static class DadosDeBoletoMigracaoParaTeste
    {
        public static BoletoMigracao ObterBoletoMigracaoEntidade(
            int boletoId,
            int origem,
            DateTime? dataMigracao = null,
            string usuario = "manager"
        )
        {
            return new BoletoMigracao
            {
                BoletoId = boletoId,
                Origem = origem,
                DataMigracao = dataMigracao ?? new DateTime(2026, 8, 14),
                Usuario = usuario
            };
        }

        /// <summary>
        /// Seeds ids 101, 102 and 103. The tests query 101 and 103, and rely on 102 being present
        /// but not requested and on id 999 being absent. Only row 103 has a different user.
        /// </summary>
        public static List<Dictionary<string, object>> ObterBoletosMigradosParaTeste()
        {
            return new List<Dictionary<string, object>>
            {
                ObterBoletoMigrado(
                    boletoId: 101,
                    origem: 1,
                    dataMigracao: new DateTime(2026, 8, 10),
                    usuario: "manager"
                ),
                ObterBoletoMigrado(
                    boletoId: 102,
                    origem: 2,
                    dataMigracao: new DateTime(2026, 8, 11),
                    usuario: "manager"
                ),
                ObterBoletoMigrado(
                    boletoId: 103,
                    origem: 2,
                    dataMigracao: new DateTime(2026, 8, 12),
                    usuario: "outro.usuario"
                )
            };
        }

        /// <summary>
        /// Keys match the BoletoMigracao property names.
        /// </summary>
        public static Dictionary<string, object> ObterBoletoMigrado(
            int boletoId = 101,
            int origem = 1,
            DateTime? dataMigracao = null,
            string usuario = "manager"
        )
        {
            return new Dictionary<string, object>
            {
                ["BoletoId"] = boletoId,
                ["Origem"] = origem,
                ["DataMigracao"] = dataMigracao ?? new DateTime(2026, 8, 14),
                ["Usuario"] = usuario
            };
        }
    }
}
