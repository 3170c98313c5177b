/*
 * Builds the test data for sales taxes in two matching forms: a SboImpostoVenda that a test
 * expects to get back from a read, and a dictionary of columns to insert into the database. Both
 * default to the ICMS code and name, so a test that keeps the defaults inserts and expects the
 * same tax. The public ISS constants let a test add a second tax. TrechoDoNomeSomenteDoIcms is a
 * substring of the ICMS name but not of the ISS name.
 */
using MeldeVel.Dominio.Sbo.Impostos;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Impostos
{
    public static class DadosDeImpostoVendaParaTeste
    {
        public const string CodigoDoImpostoDeIcms = "IC1";
        public const string CodigoDoImpostoDeIss = "IS1";
        private const string NomeDoImpostoDeIcms = "ICMS Interno Goias";
        public const string NomeDoImpostoDeIss = "ISS Servicos Prestados";
        public const string TrechoDoNomeSomenteDoIcms = "ICMS";

        private const decimal TaxaDoImpostoDeIcms = 17;
        public const decimal TaxaDoImpostoDeIss = 5;

        /// <summary>
        /// Simula o objeto esperado depois da leitura de um imposto de venda.
        /// </summary>
        public static SboImpostoVenda ObterImpostoVenda(string codigo = CodigoDoImpostoDeIcms,
            string nome = NomeDoImpostoDeIcms,
            decimal taxa = 17)
        {
            return new SboImpostoVenda()
            {
                Codigo = codigo,
                Nome = nome,
                Taxa = taxa
            };
        }

        /// <summary>
        /// Dados do imposto de venda que devem ser inseridos para teste.
        /// </summary>
        public static Dictionary<string, object> ObterColunasDoImpostoVenda(string codigo = CodigoDoImpostoDeIcms,
            string nome = NomeDoImpostoDeIcms,
            decimal taxa = 17)
        {
            // The keys are the table's column names. Code, Name and Rate hold the same values that
            // ObterImpostoVenda puts in Codigo, Nome and Taxa.
            return new Dictionary<string, object>()
            {
                ["Code"] = codigo,
                ["Name"] = nome,
                ["Rate"] = taxa
            };
        }
    }
}
