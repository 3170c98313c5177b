using MeldeVel.Dominio.Sbo.Documentos;
using System.Collections.Generic;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Documentos
{
    /// <summary>
    /// Esta classe centraliza os dados padrao para testes do endereco de pagamento.
    /// Ela ajuda a criar objetos de dominio e colunas usadas no banco em memoria.
    /// </summary>
    public static class DadosDeDocumentoDoSapEnderecoPagamentoParaTeste
    {
        /// <summary>
        /// Guarda o id do documento usado para nota fiscal de entrada.
        /// Esse valor representa um documento valido de compra.
        /// </summary>
        public const int DocumentoIdDaNotaFiscalDeEntrada = 100;

        /// <summary>
        /// Guarda o id do documento usado na pesquisa complementar.
        /// Esse valor permite testar que os endereco mudam pelo documento.
        /// </summary>
        public const int DocumentoIdDaOutraNotaFiscalDeEntrada = 200;

        /// <summary>
        /// Guarda o id do documento usado para nota de credito de compra.
        /// Esse valor permite testar mais de um tipo de documento.
        /// </summary>
        public const int DocumentoIdDaNotaDeCreditoDeCompra = 300;

        /// <summary>
        /// Guarda um id de documento sem cadastro.
        /// Esse valor representa uma pesquisa que nao deve encontrar nada.
        /// </summary>
        public const int DocumentoIdInexistente = 999;

        /// <summary>
        /// Guarda o cnpj de pagador padrao.
        /// Esse valor representa o CNPJ usado no primeiro cadastro de teste.
        /// </summary>
        private const string CnpjDoPagador = "12345678000199";

        /// <summary>
        /// Guarda o cpf de pagador padrao.
        /// Esse valor representa o CPF usado no primeiro cadastro de teste.
        /// </summary>
        private const string CpfDoPagador = "12345678909";

        /// <summary>
        /// Guarda o tipo de endereco de cobranca padrao.
        /// Esse valor representa a identificacao do endereco usado para pagamento.
        /// </summary>
        private const string TipoDoEnderecoDeCobranca = "Cobranca";

        /// <summary>
        /// Guarda o logradouro de cobranca padrao.
        /// Esse valor representa a rua usada no primeiro cadastro de teste.
        /// </summary>
        private const string LogradouroDeCobranca = "Rua Sete de Setembro";

        /// <summary>
        /// Guarda o numero do logradouro de cobranca.
        /// Esse valor faz parte do endereco esperado no objeto de dominio.
        /// </summary>
        private const string NumeroDeCobranca = "310";

        /// <summary>
        /// Guarda o bairro de cobranca padrao.
        /// Esse valor representa o bairro usado no primeiro cadastro de teste.
        /// </summary>
        private const string BairroDeCobranca = "Centro";

        /// <summary>
        /// Guarda o complemento de cobranca padrao.
        /// Esse valor representa o complemento usado no primeiro cadastro de teste.
        /// </summary>
        private const string ComplementoDeCobranca = "Andar 4 Conjunto 41";

        /// <summary>
        /// Guarda o codigo do municipio de cobranca padrao.
        /// Esse valor representa o codigo municipal usado no primeiro cadastro.
        /// </summary>
        private const string CodigoDoMunicipioDeCobranca = "3550308";

        /// <summary>
        /// Guarda o municipio de cobranca padrao.
        /// Esse valor representa a cidade usada no primeiro cadastro de teste.
        /// </summary>
        private const string MunicipioDeCobranca = "Sao Paulo";

        /// <summary>
        /// Guarda o CEP de cobranca padrao.
        /// Esse valor representa o CEP usado no primeiro cadastro de teste.
        /// </summary>
        private const string CepDeCobranca = "01010010";

        /// <summary>
        /// Guarda o estado de cobranca padrao.
        /// Esse valor representa a UF usada no primeiro cadastro de teste.
        /// </summary>
        private const string EstadoDeCobranca = "SP";

        /// <summary>
        /// Guarda o pais de cobranca padrao.
        /// Esse valor representa o pais usado no primeiro cadastro de teste.
        /// </summary>
        private const string PaisDeCobranca = "BR";

        /// <summary>
        /// Guarda o cnpj de pagador usado na pesquisa complementar.
        /// Esse valor representa outro endereco para outro documento.
        /// </summary>
        private const string CnpjDoOutroPagador = "98765432000155";

        /// <summary>
        /// Guarda o cpf de pagador usado na pesquisa complementar.
        /// Esse valor representa outro endereco para outro documento.
        /// </summary>
        private const string CpfDoOutroPagador = "98765432100";

        /// <summary>
        /// Guarda o tipo de endereco usado na pesquisa complementar.
        /// Esse valor representa uma identificacao diferente da cobranca principal.
        /// </summary>
        private const string TipoDoOutroEnderecoDeCobranca = "Matriz";

        /// <summary>
        /// Guarda o logradouro usado na pesquisa complementar.
        /// Esse valor representa outro endereco de cobranca.
        /// </summary>
        private const string LogradouroDoOutroEndereco = "Avenida Paulista";

        /// <summary>
        /// Guarda o numero usado na pesquisa complementar.
        /// Esse valor representa o numero da outra rua.
        /// </summary>
        private const string NumeroDoOutroEndereco = "1000";

        /// <summary>
        /// Guarda o bairro usado na pesquisa complementar.
        /// Esse valor representa outro destino de cobranca.
        /// </summary>
        private const string BairroDoOutroEndereco = "Bela Vista";

        /// <summary>
        /// Guarda o complemento usado na pesquisa complementar.
        /// Esse valor representa outro complemento de cobranca.
        /// </summary>
        private const string ComplementoDoOutroEndereco = "Torre Sul";

        /// <summary>
        /// Guarda o codigo do municipio usado na pesquisa complementar.
        /// Esse valor representa outro codigo municipal de cobranca.
        /// </summary>
        private const string CodigoDoMunicipioDoOutroEndereco = "3509502";

        /// <summary>
        /// Guarda o municipio usado na pesquisa complementar.
        /// Esse valor representa outra cidade de cobranca.
        /// </summary>
        private const string MunicipioDoOutroEndereco = "Campinas";

        /// <summary>
        /// Guarda o CEP usado na pesquisa complementar.
        /// Esse valor representa outro CEP de cobranca.
        /// </summary>
        private const string CepDoOutroEndereco = "13010001";

        /// <summary>
        /// Guarda o estado usado na pesquisa complementar.
        /// Esse valor representa outra UF de cobranca.
        /// </summary>
        private const string EstadoDoOutroEndereco = "SP";

        /// <summary>
        /// Guarda o pais usado na pesquisa complementar.
        /// Esse valor representa outro pais de cobranca.
        /// </summary>
        private const string PaisDoOutroEndereco = "BR";

        /// <summary>
        /// Guarda o cnpj da nota de credito de compra.
        /// Esse valor representa o CNPJ do documento de credito no cadastro.
        /// </summary>
        private const string CnpjDaNotaDeCredito = "11222333000144";

        /// <summary>
        /// Guarda o cpf da nota de credito de compra.
        /// Esse valor representa o CPF do documento de credito no cadastro.
        /// </summary>
        private const string CpfDaNotaDeCredito = "11122233344";

        /// <summary>
        /// Guarda o tipo de endereco da nota de credito de compra.
        /// Esse valor representa a identificacao do endereco de cobranca desse documento.
        /// </summary>
        private const string TipoDoEnderecoDaNotaDeCredito = "Estorno";

        /// <summary>
        /// Guarda o logradouro da nota de credito de compra.
        /// Esse valor representa o endereco de cobranca desse documento.
        /// </summary>
        private const string LogradouroDaNotaDeCredito = "Praca da Republica";

        /// <summary>
        /// Guarda o numero de logradouro da nota de credito.
        /// Esse valor representa o numero informado no cadastro do endereco.
        /// </summary>
        private const string NumeroDaNotaDeCredito = "77";

        /// <summary>
        /// Guarda o bairro da nota de credito de compra.
        /// Esse valor representa o bairro do endereco de cobranca desse documento.
        /// </summary>
        private const string BairroDaNotaDeCredito = "Republica";

        /// <summary>
        /// Guarda o complemento da nota de credito de compra.
        /// Esse valor representa o complemento do endereco de cobranca desse documento.
        /// </summary>
        private const string ComplementoDaNotaDeCredito = "Loja 2";

        /// <summary>
        /// Guarda o codigo do municipio da nota de credito de compra.
        /// Esse valor representa o codigo municipal do endereco de cobranca desse documento.
        /// </summary>
        private const string CodigoDoMunicipioDaNotaDeCredito = "3304557";

        /// <summary>
        /// Guarda o municipio da nota de credito de compra.
        /// Esse valor representa a cidade do endereco de cobranca desse documento.
        /// </summary>
        private const string MunicipioDaNotaDeCredito = "Rio de Janeiro";

        /// <summary>
        /// Guarda o CEP da nota de credito de compra.
        /// Esse valor representa o CEP do endereco de cobranca desse documento.
        /// </summary>
        private const string CepDaNotaDeCredito = "20080000";

        /// <summary>
        /// Guarda o estado da nota de credito de compra.
        /// Esse valor representa a UF do endereco de cobranca desse documento.
        /// </summary>
        private const string EstadoDaNotaDeCredito = "RJ";

        /// <summary>
        /// Guarda o pais da nota de credito de compra.
        /// Esse valor representa o pais do endereco de cobranca desse documento.
        /// </summary>
        private const string PaisDaNotaDeCredito = "BR";

        /// <summary>
        /// Cria colunas do banco auxiliar para a nota fiscal de entrada principal.
        /// Essas colunas sao usadas quando o teste precisa gravar dados no HANA em memoria.
        /// </summary>
        public static Dictionary<string, object> ObterColunasDoEnderecoDaNotaFiscalDeEntrada()
        {
            // Type 18 marks an incoming invoice and DocEntry 100 matches the id used by the
            // delivery address data, so both helpers describe the same document number.
            return ObterColunas(
                documentoId: DocumentoIdDaNotaFiscalDeEntrada,
                tipoDocumento: 18,
                cnpj: CnpjDoPagador,
                cpf: CpfDoPagador,
                tipoEndereco: TipoDoEnderecoDeCobranca,
                logradouro: LogradouroDeCobranca,
                numero: NumeroDeCobranca,
                bairro: BairroDeCobranca,
                complemento: ComplementoDeCobranca,
                codMunicipio: CodigoDoMunicipioDeCobranca,
                municipio: MunicipioDeCobranca,
                cep: CepDeCobranca,
                estado: EstadoDeCobranca,
                pais: PaisDeCobranca);
        }

        /// <summary>
        /// Cria colunas do banco auxiliar para uma segunda nota fiscal de entrada.
        /// Essas colunas testam se a pesquisa respeita o DocEntry informado.
        /// </summary>
        public static Dictionary<string, object> ObterColunasDoEnderecoDeOutroDocumento()
        {
            // It keeps type 18 but uses DocEntry 200 and other billing values, so a query for
            // document 100 returning these values would show the DocEntry filter is not applied.
            return ObterColunas(
                documentoId: DocumentoIdDaOutraNotaFiscalDeEntrada,
                tipoDocumento: 18,
                cnpj: CnpjDoOutroPagador,
                cpf: CpfDoOutroPagador,
                tipoEndereco: TipoDoOutroEnderecoDeCobranca,
                logradouro: LogradouroDoOutroEndereco,
                numero: NumeroDoOutroEndereco,
                bairro: BairroDoOutroEndereco,
                complemento: ComplementoDoOutroEndereco,
                codMunicipio: CodigoDoMunicipioDoOutroEndereco,
                municipio: MunicipioDoOutroEndereco,
                cep: CepDoOutroEndereco,
                estado: EstadoDoOutroEndereco,
                pais: PaisDoOutroEndereco);
        }

        /// <summary>
        /// Cria colunas do banco auxiliar para uma nota de credito de compra.
        /// Essas colunas testam se a pesquisa filtra o tipo de documento.
        /// </summary>
        public static Dictionary<string, object> ObterColunasDoEnderecoDaNotaDeCreditoDeCompra()
        {
            // Type 19 with DocEntry 300 adds a second document type, so a query limited to one
            // type can be checked against this row.
            return ObterColunas(
                documentoId: DocumentoIdDaNotaDeCreditoDeCompra,
                tipoDocumento: 19,
                cnpj: CnpjDaNotaDeCredito,
                cpf: CpfDaNotaDeCredito,
                tipoEndereco: TipoDoEnderecoDaNotaDeCredito,
                logradouro: LogradouroDaNotaDeCredito,
                numero: NumeroDaNotaDeCredito,
                bairro: BairroDaNotaDeCredito,
                complemento: ComplementoDaNotaDeCredito,
                codMunicipio: CodigoDoMunicipioDaNotaDeCredito,
                municipio: MunicipioDaNotaDeCredito,
                cep: CepDaNotaDeCredito,
                estado: EstadoDaNotaDeCredito,
                pais: PaisDaNotaDeCredito);
        }

        /// <summary>
        /// Cria o endereco esperado para a nota fiscal de entrada principal.
        /// Esse objeto representa os dados que o repositorio deve montar.
        /// </summary>
        public static DocumentoDoSapEnderecoPagamento ObterEnderecoDaNotaFiscalDeEntradaEsperado()
        {
            // The arguments must match ObterColunasDoEnderecoDaNotaFiscalDeEntrada, because the
            // repository result for that row is compared with this object.
            return ObterEndereco(
                documentoId: DocumentoIdDaNotaFiscalDeEntrada,
                tipoDocumento: 18,
                cnpj: CnpjDoPagador,
                cpf: CpfDoPagador,
                tipoEndereco: TipoDoEnderecoDeCobranca,
                logradouro: LogradouroDeCobranca,
                numero: NumeroDeCobranca,
                bairro: BairroDeCobranca,
                complemento: ComplementoDeCobranca,
                codMunicipio: CodigoDoMunicipioDeCobranca,
                municipio: MunicipioDeCobranca,
                cep: CepDeCobranca,
                estado: EstadoDeCobranca,
                pais: PaisDeCobranca);
        }

        /// <summary>
        /// Cria o endereco esperado para a nota de credito de compra.
        /// Esse objeto representa os dados que o repositorio deve montar.
        /// </summary>
        public static DocumentoDoSapEnderecoPagamento ObterEnderecoDaNotaDeCreditoDeCompraEsperado()
        {
            // This must stay aligned with ObterColunasDoEnderecoDaNotaDeCreditoDeCompra, including
            // the type 19, or the comparison fails.
            return ObterEndereco(
                documentoId: DocumentoIdDaNotaDeCreditoDeCompra,
                tipoDocumento: 19,
                cnpj: CnpjDaNotaDeCredito,
                cpf: CpfDaNotaDeCredito,
                tipoEndereco: TipoDoEnderecoDaNotaDeCredito,
                logradouro: LogradouroDaNotaDeCredito,
                numero: NumeroDaNotaDeCredito,
                bairro: BairroDaNotaDeCredito,
                complemento: ComplementoDaNotaDeCredito,
                codMunicipio: CodigoDoMunicipioDaNotaDeCredito,
                municipio: MunicipioDaNotaDeCredito,
                cep: CepDaNotaDeCredito,
                estado: EstadoDaNotaDeCredito,
                pais: PaisDaNotaDeCredito);
        }

        /// <summary>
        /// Cria as colunas fisicas do endereco de pagamento.
        /// Esse metodo deixa o teste sem digitar cada nome de coluna novamente.
        /// </summary>
        private static Dictionary<string, object> ObterColunas(
            int documentoId,
            int tipoDocumento,
            string cnpj,
            string cpf,
            string tipoEndereco,
            string logradouro,
            string numero,
            string bairro,
            string complemento,
            string codMunicipio,
            string municipio,
            string cep,
            string estado,
            string pais)
        {
            // All address columns here use the B suffix, unlike the delivery helper that writes S
            // columns, so both helpers can fill the same row without overwriting each other except
            // for StateB and CountyB, which both write.
            return new Dictionary<string, object>
            {
                ["DocEntry"] = documentoId,
                ["ObjectType"] = tipoDocumento,
                ["TaxId0"] = cnpj,
                ["TaxId4"] = cpf,
                ["AddrTypeB"] = tipoEndereco,
                ["StreetB"] = logradouro,
                ["StreetNoB"] = numero,
                ["BlockB"] = bairro,
                ["BuildingB"] = complemento,
                ["CountyB"] = codMunicipio,
                ["CityB"] = municipio,
                ["ZipCodeB"] = cep,
                ["StateB"] = estado,
                ["CountryB"] = pais
            };
        }

        /// <summary>
        /// Cria o objeto de dominio que representa o endereco esperado.
        /// Esse metodo monta o endereco usado na comparacao do repositorio.
        /// </summary>
        private static DocumentoDoSapEnderecoPagamento ObterEndereco(
            int documentoId,
            int tipoDocumento,
            string cnpj,
            string cpf,
            string tipoEndereco,
            string logradouro,
            string numero,
            string bairro,
            string complemento,
            string codMunicipio,
            string municipio,
            string cep,
            string estado,
            string pais)
        {
            // Each property receives the value written to the matching B column in ObterColunas,
            // so the two methods must change together when a column is added or renamed.
            return new DocumentoDoSapEnderecoPagamento
            {
                DocumentoId = documentoId,
                TipoDocumento = tipoDocumento,
                Cnpj = cnpj,
                Cpf = cpf,
                TipoEndereco = tipoEndereco,
                Logradouro = logradouro,
                Numero = numero,
                Bairro = bairro,
                Complemento = complemento,
                CodMunicipio = codMunicipio,
                Municipio = municipio,
                Cep = cep,
                Estado = estado,
                Pais = pais
            };
        }
    }
}
