using MeldeVel.Dominio.Sbo.Documentos;
using System.Collections.Generic;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Documentos
{
    /// <summary>
    /// Esta classe centraliza os dados padrao para testes do endereco de destinatario.
    /// Ela ajuda a criar objetos de dominio e colunas usadas no banco em memoria.
    /// </summary>
    public static class DadosDeDocumentoDoSapEnderecoDestinatarioParaTeste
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
        /// Guarda o cnpj de destinatario de entrega padrao.
        /// Esse valor representa o CNPJ usado no primeiro cadastro de teste.
        /// </summary>
        private const string CnpjDoDestinatario = "12345678000199";

        /// <summary>
        /// Guarda o cpf de destinatario de entrega padrao.
        /// Esse valor representa o CPF usado no primeiro cadastro de teste.
        /// </summary>
        private const string CpfDoDestinatario = "12345678909";

        /// <summary>
        /// Guarda o tipo de endereco de entrega padrao.
        /// Esse valor representa a identificacao do endereco de entrega.
        /// </summary>
        private const string TipoDoEnderecoDeEntrega = "Entrega";

        /// <summary>
        /// Guarda o logradouro de entrega padrao.
        /// Esse valor representa a rua usada no cadastro de teste.
        /// </summary>
        private const string LogradouroDeEntrega = "Avenida das Nacoes";

        /// <summary>
        /// Guarda o numero do logradouro de entrega.
        /// Esse valor faz parte do endereco esperado no objeto de dominio.
        /// </summary>
        private const string NumeroDeEntrega = "1500";

        /// <summary>
        /// Guarda o bairro de entrega padrao.
        /// Esse valor representa o bairro usado no primeiro cadastro de teste.
        /// </summary>
        private const string BairroDeEntrega = "Setor Central";

        /// <summary>
        /// Guarda o complemento de entrega padrao.
        /// Esse valor representa o complemento usado no primeiro cadastro de teste.
        /// </summary>
        private const string ComplementoDeEntrega = "Bloco A Sala 12";

        /// <summary>
        /// Guarda o codigo do municipio de entrega padrao.
        /// Esse valor representa o codigo municipal usado no primeiro cadastro.
        /// </summary>
        private const string CodigoDoMunicipioDeEntrega = "5208707";

        /// <summary>
        /// Guarda o municipio de entrega padrao.
        /// Esse valor representa a cidade usada no primeiro cadastro de teste.
        /// </summary>
        private const string MunicipioDeEntrega = "Goiania";

        /// <summary>
        /// Guarda o CEP de entrega padrao.
        /// Esse valor representa o CEP usado no primeiro cadastro de teste.
        /// </summary>
        private const string CepDeEntrega = "74000000";

        /// <summary>
        /// Guarda o estado de entrega padrao.
        /// Esse valor representa a UF usada no primeiro cadastro de teste.
        /// </summary>
        private const string EstadoDeEntrega = "GO";

        /// <summary>
        /// Guarda o pais de entrega padrao.
        /// Esse valor representa o pais usado no primeiro cadastro de teste.
        /// </summary>
        private const string PaisDeEntrega = "BR";

        /// <summary>
        /// Guarda o codigo do estado de cobranca esperado no dominio.
        /// Esse valor aparece no endereco quando o documento de entrada existe.
        /// </summary>
        private const string CodigoDoEstadoDeCobranca = "SP";

        /// <summary>
        /// Guarda o codigo do municipio de cobranca esperado no dominio.
        /// Esse valor aparece no endereco quando o documento de entrada existe.
        /// </summary>
        private const string CodigoDoMunicipioDeCobranca = "3550308";

        /// <summary>
        /// Guarda o cnpj de destinatario usado na pesquisa complementar.
        /// Esse valor representa outro endereco para outro documento.
        /// </summary>
        private const string CnpjDoOutroDestinatario = "98765432000155";

        /// <summary>
        /// Guarda o cpf de destinatario usado na pesquisa complementar.
        /// Esse valor representa outro endereco para outro documento.
        /// </summary>
        private const string CpfDoOutroDestinatario = "98765432100";

        /// <summary>
        /// Guarda o tipo de endereco usado na pesquisa complementar.
        /// Esse valor representa uma identificacao diferente da entrega principal.
        /// </summary>
        private const string TipoDoOutroEnderecoDeEntrega = "Filial";

        /// <summary>
        /// Guarda o logradouro usado na pesquisa complementar.
        /// Esse valor representa outro endereco de entrega.
        /// </summary>
        private const string LogradouroDoOutroEndereco = "Rua das Palmeiras";

        /// <summary>
        /// Guarda o numero usado na pesquisa complementar.
        /// Esse valor representa o numero da outra rua.
        /// </summary>
        private const string NumeroDoOutroEndereco = "42";

        /// <summary>
        /// Guarda o bairro usado na pesquisa complementar.
        /// Esse valor representa outro destino de entrega.
        /// </summary>
        private const string BairroDoOutroEndereco = "Jardim America";

        /// <summary>
        /// Guarda o complemento usado na pesquisa complementar.
        /// Esse valor representa outro complemento de entrega.
        /// </summary>
        private const string ComplementoDoOutroEndereco = "Galpao 3";

        /// <summary>
        /// Guarda o codigo do municipio usado na pesquisa complementar.
        /// Esse valor representa outro codigo municipal de entrega.
        /// </summary>
        private const string CodigoDoMunicipioDoOutroEndereco = "3106200";

        /// <summary>
        /// Guarda o municipio usado na pesquisa complementar.
        /// Esse valor representa outra cidade de entrega.
        /// </summary>
        private const string MunicipioDoOutroEndereco = "Belo Horizonte";

        /// <summary>
        /// Guarda o CEP usado na pesquisa complementar.
        /// Esse valor representa outro CEP de entrega.
        /// </summary>
        private const string CepDoOutroEndereco = "30140071";

        /// <summary>
        /// Guarda o estado usado na pesquisa complementar.
        /// Esse valor representa outra UF de entrega.
        /// </summary>
        private const string EstadoDoOutroEndereco = "MG";

        /// <summary>
        /// Guarda o pais usado na pesquisa complementar.
        /// Esse valor representa outro pais de entrega.
        /// </summary>
        private const string PaisDoOutroEndereco = "BR";

        /// <summary>
        /// Guarda o codigo do estado de cobranca na pesquisa complementar.
        /// Esse valor representa outro estado no documento encontrado.
        /// </summary>
        private const string CodigoDoEstadoDeCobrancaDoOutroEndereco = "MG";

        /// <summary>
        /// Guarda o codigo do municipio de cobranca na pesquisa complementar.
        /// Esse valor representa outro municipio no documento encontrado.
        /// </summary>
        private const string CodigoDoMunicipioDeCobrancaDoOutroEndereco = "3106200";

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
        /// Esse valor representa a identificacao do endereco de entrega desse documento.
        /// </summary>
        private const string TipoDoEnderecoDaNotaDeCredito = "Devolucao";

        /// <summary>
        /// Guarda o logradouro da nota de credito de compra.
        /// Esse valor representa o endereco de entrega desse documento.
        /// </summary>
        private const string LogradouroDaNotaDeCredito = "Rodovia BR-060";

        /// <summary>
        /// Guarda o numero de logradouro da nota de credito.
        /// Esse valor representa o numero informado no cadastro do endereco.
        /// </summary>
        private const string NumeroDaNotaDeCredito = "s/n";

        /// <summary>
        /// Guarda o bairro da nota de credito de compra.
        /// Esse valor representa o bairro do endereco de entrega desse documento.
        /// </summary>
        private const string BairroDaNotaDeCredito = "Distrito Industrial";

        /// <summary>
        /// Guarda o complemento da nota de credito de compra.
        /// Esse valor representa o complemento do endereco de entrega desse documento.
        /// </summary>
        private const string ComplementoDaNotaDeCredito = "Km 12";

        /// <summary>
        /// Guarda o codigo do municipio da nota de credito de compra.
        /// Esse valor representa o codigo municipal do endereco de entrega desse documento.
        /// </summary>
        private const string CodigoDoMunicipioDaNotaDeCredito = "5201405";

        /// <summary>
        /// Guarda o municipio da nota de credito de compra.
        /// Esse valor representa a cidade do endereco de entrega desse documento.
        /// </summary>
        private const string MunicipioDaNotaDeCredito = "Anapolis";

        /// <summary>
        /// Guarda o CEP da nota de credito de compra.
        /// Esse valor representa o CEP do endereco de entrega desse documento.
        /// </summary>
        private const string CepDaNotaDeCredito = "75000000";

        /// <summary>
        /// Guarda o estado da nota de credito de compra.
        /// Esse valor representa a UF do endereco de entrega desse documento.
        /// </summary>
        private const string EstadoDaNotaDeCredito = "GO";

        /// <summary>
        /// Guarda o pais da nota de credito de compra.
        /// Esse valor representa o pais do endereco de entrega desse documento.
        /// </summary>
        private const string PaisDaNotaDeCredito = "BR";

        /// <summary>
        /// Guarda o estado de cobranca da nota de credito de compra.
        /// Esse valor representa o estado de cobranca desse documento.
        /// </summary>
        private const string CodigoDoEstadoDeCobrancaDaNotaDeCredito = "GO";

        /// <summary>
        /// Guarda o municipio de cobranca da nota de credito de compra.
        /// Esse valor representa o municipio de cobranca desse documento.
        /// </summary>
        private const string CodigoDoMunicipioDeCobrancaDaNotaDeCredito = "5201405";

        /// <summary>
        /// Cria colunas do banco auxiliar para a nota fiscal de entrada principal.
        /// Essas colunas sao usadas quando o teste precisa gravar dados no HANA em memoria.
        /// </summary>
        public static Dictionary<string, object> ObterColunasDoEnderecoDaNotaFiscalDeEntrada()
        {
            // Type 18 marks this row as an incoming invoice; the credit note uses 19, and that
            // difference is what lets a test check filtering by document type.
            return ObterColunas(
                documentoId: DocumentoIdDaNotaFiscalDeEntrada,
                tipoDocumento: 18,
                cnpj: CnpjDoDestinatario,
                cpf: CpfDoDestinatario,
                tipoEndereco: TipoDoEnderecoDeEntrega,
                logradouro: LogradouroDeEntrega,
                numero: NumeroDeEntrega,
                bairro: BairroDeEntrega,
                complemento: ComplementoDeEntrega,
                codMunicipio: CodigoDoMunicipioDeEntrega,
                municipio: MunicipioDeEntrega,
                cep: CepDeEntrega,
                estado: EstadoDeEntrega,
                pais: PaisDeEntrega,
                codEstadoEnderecoCobranca: CodigoDoEstadoDeCobranca,
                codMunicipioEnderecoCobranca: CodigoDoMunicipioDeCobranca);
        }

        /// <summary>
        /// Cria colunas do banco auxiliar para uma segunda nota fiscal de entrada.
        /// Essas colunas testam se a pesquisa respeita o DocEntry informado.
        /// </summary>
        public static Dictionary<string, object> ObterColunasDoEnderecoDeOutroDocumento()
        {
            // It shares type 18 with the main invoice but has DocEntry 200 and different address
            // values, so a lookup for 100 that returns these values shows the DocEntry filter is
            // being ignored.
            return ObterColunas(
                documentoId: DocumentoIdDaOutraNotaFiscalDeEntrada,
                tipoDocumento: 18,
                cnpj: CnpjDoOutroDestinatario,
                cpf: CpfDoOutroDestinatario,
                tipoEndereco: TipoDoOutroEnderecoDeEntrega,
                logradouro: LogradouroDoOutroEndereco,
                numero: NumeroDoOutroEndereco,
                bairro: BairroDoOutroEndereco,
                complemento: ComplementoDoOutroEndereco,
                codMunicipio: CodigoDoMunicipioDoOutroEndereco,
                municipio: MunicipioDoOutroEndereco,
                cep: CepDoOutroEndereco,
                estado: EstadoDoOutroEndereco,
                pais: PaisDoOutroEndereco,
                codEstadoEnderecoCobranca: CodigoDoEstadoDeCobrancaDoOutroEndereco,
                codMunicipioEnderecoCobranca: CodigoDoMunicipioDeCobrancaDoOutroEndereco);
        }

        /// <summary>
        /// Cria colunas do banco auxiliar para uma nota de credito de compra.
        /// Essas colunas testam se a pesquisa filtra o tipo de documento.
        /// </summary>
        public static Dictionary<string, object> ObterColunasDoEnderecoDaNotaDeCreditoDeCompra()
        {
            // Type 19 with DocEntry 300 gives a row of a second document type, so a query limited
            // to one type can be checked against it.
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
                pais: PaisDaNotaDeCredito,
                codEstadoEnderecoCobranca: CodigoDoEstadoDeCobrancaDaNotaDeCredito,
                codMunicipioEnderecoCobranca: CodigoDoMunicipioDeCobrancaDaNotaDeCredito);
        }

        /// <summary>
        /// Cria o endereco esperado para a nota fiscal de entrada principal.
        /// Esse objeto representa os dados que o repositorio deve montar.
        /// </summary>
        public static DocumentoDoSapEnderecoDestinatario ObterEnderecoDaNotaFiscalDeEntradaEsperado()
        {
            // Every argument must match ObterColunasDoEnderecoDaNotaFiscalDeEntrada, since this
            // object is what the repository should build from that row; changing a constant in
            // only one place cannot happen, but changing a literal such as the type 18 here alone
            // would break the test.
            return ObterEndereco(
                documentoId: DocumentoIdDaNotaFiscalDeEntrada,
                tipoDocumento: 18,
                cnpj: CnpjDoDestinatario,
                cpf: CpfDoDestinatario,
                tipoEndereco: TipoDoEnderecoDeEntrega,
                logradouro: LogradouroDeEntrega,
                numero: NumeroDeEntrega,
                bairro: BairroDeEntrega,
                complemento: ComplementoDeEntrega,
                codMunicipio: CodigoDoMunicipioDeEntrega,
                municipio: MunicipioDeEntrega,
                cep: CepDeEntrega,
                estado: EstadoDeEntrega,
                pais: PaisDeEntrega,
                codEstadoEnderecoCobranca: CodigoDoEstadoDeCobranca,
                codMunicipioEnderecoCobranca: CodigoDoMunicipioDeCobranca);
        }

        /// <summary>
        /// Cria o endereco esperado para a nota de credito de compra.
        /// Esse objeto representa os dados que o repositorio deve montar.
        /// </summary>
        public static DocumentoDoSapEnderecoDestinatario ObterEnderecoDaNotaDeCreditoDeCompraEsperado()
        {
            // This must stay aligned with ObterColunasDoEnderecoDaNotaDeCreditoDeCompra, including
            // the type 19, because the repository result for that row is compared with this
            // object.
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
                pais: PaisDaNotaDeCredito,
                codEstadoEnderecoCobranca: CodigoDoEstadoDeCobrancaDaNotaDeCredito,
                codMunicipioEnderecoCobranca: CodigoDoMunicipioDeCobrancaDaNotaDeCredito);
        }

        /// <summary>
        /// Cria as colunas fisicas do endereco de destinatario.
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
            string pais,
            string codEstadoEnderecoCobranca,
            string codMunicipioEnderecoCobranca)
        {
            // Delivery fields use the S suffix, while the billing state and county use StateB and
            // CountyB, so this one row holds both delivery and billing data. TaxId0 receives the
            // CNPJ and TaxId4 the CPF.
            return new Dictionary<string, object>
            {
                ["DocEntry"] = documentoId,
                ["ObjectType"] = tipoDocumento,
                ["TaxId0"] = cnpj,
                ["TaxId4"] = cpf,
                ["AddrTypeS"] = tipoEndereco,
                ["StreetS"] = logradouro,
                ["StreetNoS"] = numero,
                ["BlockS"] = bairro,
                ["BuildingS"] = complemento,
                ["County"] = codMunicipio,
                ["CityS"] = municipio,
                ["ZipCodeS"] = cep,
                ["StateS"] = estado,
                ["CountryS"] = pais,
                ["StateB"] = codEstadoEnderecoCobranca,
                ["CountyB"] = codMunicipioEnderecoCobranca
            };
        }

        /// <summary>
        /// Cria o objeto de dominio que representa o endereco esperado.
        /// Esse metodo monta o endereco usado na comparacao do repositorio.
        /// </summary>
        private static DocumentoDoSapEnderecoDestinatario ObterEndereco(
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
            string pais,
            string codEstadoEnderecoCobranca,
            string codMunicipioEnderecoCobranca)
        {
            // Field order follows ObterColunas so each domain property can be checked against the
            // column that feeds it; CodEstadoEnderecoCobranca comes from StateB and
            // CodMunicipioEnderecoCobranca from CountyB.
            return new DocumentoDoSapEnderecoDestinatario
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
                Pais = pais,
                CodEstadoEnderecoCobranca = codEstadoEnderecoCobranca,
                CodMunicipioEnderecoCobranca = codMunicipioEnderecoCobranca
            };
        }
    }
}
