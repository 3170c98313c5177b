using System.Collections.Generic;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Empresas
{
    /// <summary>
    /// Esta classe centraliza os dados padrao para testes do banco auxiliar SboEmpresa.
    /// Ela ajuda a criar objetos de dominio e colunas usadas no banco em memoria.
    /// </summary>
    public static class DadosDeSboEmpresaParaTeste
    {
        /// <summary>
        /// Guarda o nome do banco de dados da empresa principal.
        /// Esse valor representa um cadastro SBO para empresa principal.
        /// </summary>
        public const string BancoDeDadosDaEmpresaPrincipal = "SBO_EMPRESA_PRINCIPAL";

        /// <summary>
        /// Guarda o nome do banco de dados da empresa secundaria.
        /// Esse valor representa uma segunda empresa usada em pesquisas de varios itens.
        /// </summary>
        public const string BancoDeDadosDaEmpresaSecundaria = "SBO_EMPRESA_SECUNDARIA";

        /// <summary>
        /// Guarda o nome esperado da empresa principal.
        /// Esse valor deve ficar igual ao nome salvo no banco em memoria.
        /// </summary>
        public const string NomeDaEmpresaPrincipal = "Empresa Principal LTDA";

        /// <summary>
        /// Guarda o nome esperado da empresa secundaria.
        /// Esse valor deve ficar igual ao nome salvo no banco em memoria.
        /// </summary>
        public const string NomeDaEmpresaSecundaria = "Comercio Secundario SA";

        /// <summary>
        /// Guarda a versao do SAP da empresa principal.
        /// Esse valor deve corresponder a versao usada no cadastro de teste.
        /// </summary>
        public const string VersaoDoSapDaEmpresaPrincipal = "1000200";

        /// <summary>
        /// Guarda a versao do SAP da empresa secundaria.
        /// Esse valor deve corresponder a versao usada no cadastro de teste.
        /// </summary>
        public const string VersaoDoSapDaEmpresaSecundaria = "1000201";

        /// <summary>
        /// Cria colunas do banco auxiliar para uma SboEmpresa.
        /// Essas colunas sao usadas quando o teste precisa gravar dados no HANA em memoria.
        /// </summary>
        /// <param name="bancoDeDados">
        /// Nome do banco de dados da empresa.
        /// Esse valor representa qual empresa sera gravada no banco auxiliar.
        /// </param>
        /// <param name="nomeDaEmpresa">
        /// Nome amigavel da empresa.
        /// Esse valor ajuda a identificar cada linha de teste.
        /// </param>
        /// <param name="versao">
        /// Versao do SAP da empresa.
        /// Esse valor representa a versao dos dados daquela base.
        /// </param>
        public static Dictionary<string, object> ObterColunasDaEmpresa(
            string bancoDeDados = BancoDeDadosDaEmpresaPrincipal,
            string nomeDaEmpresa = NomeDaEmpresaPrincipal,
            string versao = VersaoDoSapDaEmpresaPrincipal)
        {
            // The keys dbName, cmpName and versStr are the physical column names written to the
            // in-memory table, so renaming a key here breaks the insert unless the mapping changes
            // too. The defaults match ObterEmpresa, so calling both without arguments gives a row
            // and an expected object that agree.
            return new Dictionary<string, object>
            {
                ["dbName"] = bancoDeDados,
                ["cmpName"] = nomeDaEmpresa,
                ["versStr"] = versao
            };
        }

        /// <summary>
        /// Cria um objeto de dominio SboEmpresa.
        /// Esse objeto representa os dados que o repositorio deve montar a partir de uma linha.
        /// </summary>
        /// <param name="bancoDeDados">
        /// Nome do banco de dados da empresa esperada.
        /// Esse valor deve existir no banco em memoria antes da comparacao.
        /// </param>
        /// <param name="nomeDaEmpresa">
        /// Nome da empresa esperada.
        /// Esse valor deve existir na coluna cmpName gravada nesse marcador.
        /// </param>
        /// <param name="versao">
        /// Versao da empresa esperada.
        /// Esse valor deve existir na coluna versStr gravada nesse marcador.
        /// </param>
        public static MeldeVel.Dominio.Sbo.Empresas.SboEmpresa ObterEmpresa(
            string bancoDeDados = BancoDeDadosDaEmpresaPrincipal,
            string nomeDaEmpresa = NomeDaEmpresaPrincipal,
            string versao = VersaoDoSapDaEmpresaPrincipal)
        {
            // The defaults are the same constants used by ObterColunasDaEmpresa, so a test that
            // overrides one argument here must pass the same value there, or the comparison will
            // fail on that field.
            return new MeldeVel.Dominio.Sbo.Empresas.SboEmpresa
            {
                BancoDeDados = bancoDeDados,
                NomeDaEmpresa = nomeDaEmpresa,
                Versao = versao
            };
        }
    }
}
