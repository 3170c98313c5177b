/*
 * Builds a fixed company record for tests. TestesDoServicoVencimentoDiaUtil returns it from the
 * mocked IDetalhesDaEmpresa for any argument. Its holiday table code "FERIADOS_BR" is the table
 * whose holidays those tests expect to be honoured.
 */
using MeldeVel.Dominio.DetalhesDaEmpresas;

namespace MeldeVel.Dominio.Teste.Comum.VencimentosEmDiaUtils;

public static class DadosDeDetalheDaEmpresaParaTeste
{
    /// <summary>
    /// Expression-bodied, so each call creates a new instance and a test that changes it does not
    /// affect other tests.
    /// </summary>
    public static DetalheDaEmpresa ObterDetalheDaEmpresaParaTeste()
        => new()
        {
            Codigo = 1,
            NomeDaFilial = "Empresa Matriz",
            RazaoSocial = "Empresa Matriz LTDA",
            MultiplasFiliaisAtivada = true,
            CodigoDaTabelaDeFeriado = "FERIADOS_BR",
            MoedaCorrente = "R$",
            Cnpj = "12.345.678/0001-90",
            Cpf = "123.456.789-00",
            TipoDoEndereco = "Rua",
            Endereco = "Rua das Flores",
            Numero = "100",
            Complemento = "Sala 1",
            Bairro = "Centro",
            Cidade = "Florianópolis",
            Uf = "SC",
            Cep = "88000-000",
            Pais = "BR",
            CasasDecimaisDeValores = 2,
            CasasDecimaisDeTaxas = 4,
            PlanoDeContaSegmentado = true
        };
}
