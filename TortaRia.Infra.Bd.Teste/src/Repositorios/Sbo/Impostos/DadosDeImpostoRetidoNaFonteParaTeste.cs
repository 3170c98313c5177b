using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.Impostos;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Impostos
{
    public static class DadosDeImpostoRetidoNaFonteParaTeste
    {
        /// <summary>
        /// The document 5001 is the default for both the inserted rows and the lookup id, so tests
        /// that keep the defaults always look up the rows they seeded.
        /// </summary>
        private const int DocumentoDaNotaFiscalDeEntrada = 5001;
        /// <summary>
        /// Type 18 is only passed in the lookup id; the inserted rows carry no type column.
        /// </summary>
        private const int TipoDeDocumentoNotaFiscalDeEntrada = 18;

        public const string CodigoDoImpostoDeIrrf = "IR1";
        private const string TipoDeRetencaoDoIrrf = "IRRF01";

        private const decimal AliquotaDoIrrf = 1.5M;
        /// <summary>
        /// The default 100 alone is below the 300 minimum, so a single default line would be
        /// zeroed.
        /// </summary>
        private const decimal ValorRetidoPadrao = 100;
        private const decimal ValorSujeitoAoImpostoPadrao = 10000;
        /// <summary>
        /// Minimum used by the repository to zero totals below it; the test class keeps its own
        /// copy of 300, and both must change together.
        /// </summary>
        private const decimal ValorMinimoDeRetencaoPadrao = 300;

        private const int LinhaDoImpostoPadrao = 0;
        private const int LinhaDoDocumentoPadrao = 0;

        /// <summary>
        /// Simula a empresa local que será informada na leitura dos impostos.
        /// </summary>
        public static EmpresaLocal ObterEmpresaLocal(string bancoDeDados)
        {
            return new EmpresaLocal
            {
                BancoDeDados = bancoDeDados
            };
        }

        /// <summary>
        /// Simula o documento de nota fiscal de entrada cujos impostos retidos serão lidos.
        /// </summary>
        public static IdDoDocumento ObterIdDoDocumento(int documentoId = DocumentoDaNotaFiscalDeEntrada,
            int tipoDoDocumento = TipoDeDocumentoNotaFiscalDeEntrada)
        {
            return new IdDoDocumento
            {
                DocumentoId = documentoId,
                TipoDoDocumento = tipoDoDocumento
            };
        }

        /// <summary>
        /// Simula o objeto esperado depois da leitura de um imposto retido.
        /// </summary>
        public static SboImpostoRetidoNaFonte ObterImpostoRetidoNaFonte(
            int documentoId = DocumentoDaNotaFiscalDeEntrada,
            string codigoImposto = CodigoDoImpostoDeIrrf,
            decimal aliquota = AliquotaDoIrrf,
            decimal valorRetido = ValorRetidoPadrao,
            CategoriaDocumentoEnum categoria = CategoriaDocumentoEnum.Pagamento)
        {
            return new SboImpostoRetidoNaFonte()
            {
                DocumentoId = documentoId,
                CodigoImposto = codigoImposto,
                Aliquota = aliquota,
                ValorIrf = valorRetido,
                CategoriaEnum = categoria
            };
        }

        /// <summary>
        /// Dados da linha de imposto da nota fiscal de entrada que devem ser inseridos para teste.
        /// </summary>
        public static Dictionary<string, object> ObterColunasDaLinhaDeImposto(
            int documentoId = DocumentoDaNotaFiscalDeEntrada,
            string codigoImposto = CodigoDoImpostoDeIrrf,
            decimal aliquota = AliquotaDoIrrf,
            decimal valorRetido = ValorRetidoPadrao,
            decimal valorSujeitoAoImposto = ValorSujeitoAoImpostoPadrao,
            string categoria = "P",
            int linhaDoImposto = LinhaDoImpostoPadrao,
            int linhaDoDocumento = LinhaDoDocumentoPadrao)
        {
            return new Dictionary<string, object>()
            {
                ["AbsEntry"] = documentoId,
                ["WTCode"] = codigoImposto,
                ["Rate"] = aliquota,
                ["WTAmnt"] = valorRetido,
                ["TaxbleAmnt"] = valorSujeitoAoImposto,
                ["Category"] = categoria,
                ["LineNum"] = linhaDoImposto,
                ["Doc1LineNo"] = linhaDoDocumento
            };
        }

        /// <summary>
        /// Dados do vínculo entre o imposto e o tipo de retenção (tabela OWHT).
        /// </summary>
        public static Dictionary<string, object> ObterColunasDoVinculoDeRetencao(
            string codigoImposto = CodigoDoImpostoDeIrrf,
            string tipoDeRetencao = TipoDeRetencaoDoIrrf)
        {
            return new Dictionary<string, object>()
            {
                ["WTCode"] = codigoImposto,
                ["WTTypeId"] = tipoDeRetencao
            };
        }

        /// <summary>
        /// Dados do tipo de retenção (tabela OWTT), incluindo o valor mínimo usado nos testes.
        /// </summary>
        public static Dictionary<string, object> ObterColunasDoTipoDeRetencao(
            string tipoDeRetencao = TipoDeRetencaoDoIrrf,
            decimal valorMinimo = ValorMinimoDeRetencaoPadrao)
        {
            return new Dictionary<string, object>()
            {
                ["WTTypeId"] = tipoDeRetencao,
                ["WTThresh"] = valorMinimo
            };
        }
    }
}
