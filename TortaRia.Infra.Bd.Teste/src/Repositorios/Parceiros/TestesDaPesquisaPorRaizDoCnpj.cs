/*
 * Checks that a supplier is found by CNPJ root when its stored tax id lost the leading zero.
 * Partner and fiscal rows come from shared test data; the first fiscal row's TaxId0 is overwritten
 * before insertion, and then the root "01234567" is searched.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using Microsoft.Extensions.DependencyInjection;
using MeldeVel.Dominio.Parceiros;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Parceiros
{
    /// <summary>
    /// The root search on a company document stored without its leading zero.
    /// </summary>
    [Collection("TestesMigracoesERepositorios")]
    public class TestesDaPesquisaPorRaizDoCnpj
    {
        private readonly ITodosOsParceiros _todosOsParceiros;
        private readonly IBancoDeDadosParaTeste _banco;

        public TestesDaPesquisaPorRaizDoCnpj(TesteFixture fixture)
        {
            _todosOsParceiros = fixture.Provider.GetRequiredService<ITodosOsParceiros>();
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        }

        [Fact]
        public void Deve_obter_pela_raiz_o_parceiro_cujo_cnpj_gravado_perdeu_o_zero_a_esquerda()
        {
            // Both tables are emptied so only the shared test data is present when the search
            // runs.
            _banco.LimparTabela("CRD7");
            _banco.LimparTabela("OCRD");
            DadosDeParceiroParaTeste.ObterParceirosParaTeste().ForEach(parceiro => _banco.Inserir("OCRD", parceiro));
            var dadosFiscais = DadosDeParceiroParaTeste.ObterDadosFiscaisParaTeste();
            // 01.234.567/0001-90 kept as 13 digits: its root is still 01234567.
            dadosFiscais[0]["TaxId0"] = "1.234.567/0001-90";
            dadosFiscais.ForEach(linha => _banco.Inserir("CRD7", linha));

            // The second argument is null, usarCnpjRaizNoDda true asks for the search by root, and
            // only suppliers are searched.
            var parceirosObtidos = _todosOsParceiros
                .ObterListaPorCnpj(["01234567"], null, usarCnpjRaizNoDda: true, TipoDeParceiro.Fornecedor);

            var parceiroObtido = Assert.Single(parceirosObtidos);
            // Exactly one partner, coded F000001, must come back.
            Assert.Equal("F000001", parceiroObtido.Codigo);
        }
    }
}
