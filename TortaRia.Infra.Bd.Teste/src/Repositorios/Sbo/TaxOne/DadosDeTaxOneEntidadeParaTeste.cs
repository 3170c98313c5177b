/*
 * Produces TaxOne entity test data: ObterEntidade derives every field from a code, and
 * ObterColunasDaEntidade turns that entity into a row for the table named by TabelaDeEntidade. Two
 * Moq builders replace the environment type and the entity lookup when repositories are built.
 */
using MeldeVel.Dominio.CobrancaBancaria.TipoDeAmbiente;
using MeldeVel.Dominio.Sbo.TaxOne;
using Moq;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.TaxOne
{
    public static class DadosDeTaxOneEntidadeParaTeste
    {
        internal const string TabelaDeEntidade = "Entidade";
        internal const int CodigoDaEntidadeMatriz = 1;
        internal const int CodigoDaEntidadeFilial = 2;
        internal const int CodigoDaEntidadeDeOutraEmpresa = 3;
        internal const string BancoDeDadosDeOutraEmpresa = "SBO_OUTRA_EMPRESA";

        /// <summary>
        /// Field values are padded from the code, so code 1 gives Cnpj "11222333000001", IE
        /// "10000001", IM "20000001" and Projeto "PRJ1". Matriz is 1 for every code.
        /// </summary>
        public static TaxOneEntidade ObterEntidade(int codigo, string empresaDb)
        {
            return new TaxOneEntidade
            {
                Codigo = codigo,
                RazaoSocial = $"Entidade {codigo} Ltda",
                NomeFantasia = $"Entidade {codigo}",
                Cnpj = $"1122233300{codigo:D4}",
                InscricaoEstadual = $"10{codigo:D6}",
                InscricaoMunicipal = $"20{codigo:D6}",
                EmpresaDb = empresaDb,
                Matriz = 1,
                Projeto = $"PRJ{codigo}"
            };
        }

        public static Dictionary<string, object?> ObterColunasDaEntidade(TaxOneEntidade entidade)
        {
            // Keys are the table's column names. They differ from the property names except for
            // the two nameof entries.
            return new Dictionary<string, object?>()
            {
                ["ID"] = entidade.Codigo,
                [nameof(entidade.RazaoSocial)] = entidade.RazaoSocial,
                [nameof(entidade.NomeFantasia)] = entidade.NomeFantasia,
                ["CNPJ"] = entidade.Cnpj,
                ["IE"] = entidade.InscricaoEstadual,
                ["IM"] = entidade.InscricaoMunicipal,
                ["CompanyDb"] = entidade.EmpresaDb,
                ["MatrizConsolidadora"] = entidade.Matriz,
                ["PrjCode"] = entidade.Projeto
            };
        }

        public static ITipoDeAmbiente ObterTipoDeAmbienteCloud()
        {
            var mockTipoDeAmbiente = new Mock<ITipoDeAmbiente>();
            mockTipoDeAmbiente.Setup(x => x.AmbienteCloud).Returns(true);
            return mockTipoDeAmbiente.Object;
        }

        public static ITodasAsTaxOneEntidade ObterTodasAsTaxOneEntidade(string bancoDeDados, params int[] codigosDasEntidades)
        {
            var mockTodasAsTaxOneEntidadeDePorBancoDeDados = new Mock<ITodasAsTaxOneEntidade>();
            // The setup answers only when ObterPor gets exactly bancoDeDados. The list is built
            // here once, so each matching call returns that same list of entities for the given
            // codes.
            mockTodasAsTaxOneEntidadeDePorBancoDeDados.Setup(x => x.ObterPor(bancoDeDados))
                .Returns(codigosDasEntidades.Select(codigo => DadosDeTaxOneEntidadeParaTeste.ObterEntidade(codigo, bancoDeDados)).ToList());
            return mockTodasAsTaxOneEntidadeDePorBancoDeDados.Object;
        }
    }
}
