using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.Impostos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Impostos;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Impostos
{
    /// <summary>
    /// Tests in the same xUnit collection run one after another, not in parallel. That matters
    /// because every test here clears and refills the same shared tables.
    /// </summary>
    [Xunit.Collection("TestesMigracoesERepositorios")]
    public class TesteTodosOsSboImpostoRetidoNaFonte
    {
        /// <summary>
        /// Como o projeto usa migrations, estes são os nomes das tabelas que as migrations criam para
        /// guardar os dados de impostos, vínculos de retenção e tipos de retenção consultados aqui.
        /// </summary>
        private const string TabelaDeImpostoDaNotaFiscalDeEntrada = "PCH5";
        private const string TabelaDeVinculoDeRetencao = "OWHT";
        private const string TabelaDeTipoDeRetencao = "OWTT";

        private const string CodigoDoImpostoDeInss = "IN1";
        private const string TipoDeRetencaoDoInss = "INSS01";
        private const string CodigoDoImpostoSemTipoDeRetencao = "XX1";

        private const int DocumentoSemImpostoRetido = 9999;
        /// <summary>
        /// One group for IR1 and one for IN1 in the grouping test.
        /// </summary>
        private const int QuantidadeDeImpostosRetidosAgrupados = 2;
        private const int LinhaDoPrimeiroImposto = 0;
        private const int LinhaDoSegundoImposto = 1;

        private const decimal ValorMinimoDeRetencao = 300;
        private const decimal PrimeiraParcelaRetidaAcimaDoMinimo = 100;
        private const decimal SegundaParcelaRetidaAcimaDoMinimo = 250.50M;
        /// <summary>
        /// 100 + 250.50 = 350.50, which is at least the 300 minimum, so the whole sum is expected
        /// as the withheld amount.
        /// </summary>
        private const decimal TotalRetidoAcimaDoMinimo = 350.50M;

        /// <summary>
        /// 50 + 25 = 75, which is below 300, so the test expects the withheld amount to be zero.
        /// </summary>
        private const decimal PrimeiraParcelaRetidaAbaixoDoMinimo = 50;
        private const decimal SegundaParcelaRetidaAbaixoDoMinimo = 25;

        private const decimal TotalRetidoNoLimiteDoMinimo = ValorMinimoDeRetencao;
        /// <summary>
        /// 150 + 150 = 300, exactly the minimum.
        /// </summary>
        private const decimal MetadeDoValorMinimoDeRetencao = ValorMinimoDeRetencao / 2;

        private const decimal AliquotaDoInss = 11;
        /// <summary>
        /// 500 is above the 300 minimum that the grouping test seeds for INSS, so it is expected
        /// unchanged. The test that inserts XX1 also uses 500, so XX1 would push the sum past the
        /// minimum if it were counted.
        /// </summary>
        private const decimal ValorRetidoDeInssAcimaDoMinimo = 500;

        private readonly TodosOsSboImpostoRetidoNaFonte todosOsSboImpostoRetidoNaFonte;
        private readonly IBancoDeDadosParaTeste banco;
        private readonly string bancoDeDadosDaEmpresa;

        public TesteTodosOsSboImpostoRetidoNaFonte(TesteFixture fixture)
        {
            // The tables are created by the migrations, so these must run before any test clears
            // or inserts rows.
            fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();

            todosOsSboImpostoRetidoNaFonte = fixture.Provider.GetRequiredService<TodosOsSboImpostoRetidoNaFonte>();
            banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
            // Passed to ObterEmpresaLocal as the BancoDeDados of the company whose taxes are read.
            bancoDeDadosDaEmpresa = fixture.Provider.GetRequiredService<IDbConnectionString>().CompanyDb;
        }

        [Xunit.Fact]
        public void Deve_somar_o_imposto_retido_quando_o_total_atinge_o_valor_minimo()
        {
            // Clearing first means each test sees only the rows it seeds, whatever an earlier test
            // left behind.
            LimparTabelasDeImpostoRetido();
            SemearTipoDeRetencaoDoIrrf();

            // A parcela existe mas nunca é retida por si só, porque cada linha do imposto é só uma parte do total.
            // A retenção precisa ser calculada sobre o total acumulado da nota fiscal.
            SemearLinhaDeImpostoDoIrrf(valorRetido: PrimeiraParcelaRetidaAcimaDoMinimo, linhaDoImposto: LinhaDoPrimeiroImposto);
            SemearLinhaDeImpostoDoIrrf(valorRetido: SegundaParcelaRetidaAcimaDoMinimo, linhaDoImposto: LinhaDoSegundoImposto);

            // The other fields keep their defaults: document 5001, code IR1, rate 1.5 and category
            // Pagamento, which matches the "P" given to the seeded lines.
            var objetoEsperado = DadosDeImpostoRetidoNaFonteParaTeste.ObterImpostoRetidoNaFonte(
                valorRetido: TotalRetidoAcimaDoMinimo);

            var objetosDoBanco = todosOsSboImpostoRetidoNaFonte.ObterPor(DadosDeImpostoRetidoNaFonteParaTeste.ObterEmpresaLocal(bancoDeDadosDaEmpresa),
                DadosDeImpostoRetidoNaFonteParaTeste.ObterIdDoDocumento());

            // Single shows that the two IR1 lines come back as one summed row, not as one row per
            // line.
            Xunit.Assert.Single(objetosDoBanco);
            ValidarImpostoRetidoNaFonte(objetoEsperado, objetosDoBanco.First());
        }

        [Xunit.Fact]
        public void Deve_zerar_o_imposto_retido_quando_o_total_fica_abaixo_do_valor_minimo()
        {
            LimparTabelasDeImpostoRetido();
            SemearTipoDeRetencaoDoIrrf();

            SemearLinhaDeImpostoDoIrrf(valorRetido: PrimeiraParcelaRetidaAbaixoDoMinimo, linhaDoImposto: LinhaDoPrimeiroImposto);
            SemearLinhaDeImpostoDoIrrf(valorRetido: SegundaParcelaRetidaAbaixoDoMinimo, linhaDoImposto: LinhaDoSegundoImposto);

            // The sum of 75 is under the minimum. The row is still expected, with ValorIrf set to
            // zero, instead of being left out.
            var objetoEsperado = DadosDeImpostoRetidoNaFonteParaTeste.ObterImpostoRetidoNaFonte(
                valorRetido: 0);

            var objetosDoBanco = todosOsSboImpostoRetidoNaFonte.ObterPor(DadosDeImpostoRetidoNaFonteParaTeste.ObterEmpresaLocal(bancoDeDadosDaEmpresa),
                DadosDeImpostoRetidoNaFonteParaTeste.ObterIdDoDocumento());

            Xunit.Assert.Single(objetosDoBanco);
            ValidarImpostoRetidoNaFonte(objetoEsperado, objetosDoBanco.First());
        }

        [Xunit.Fact]
        public void Deve_somar_o_imposto_retido_quando_o_total_e_exatamente_o_valor_minimo()
        {
            // Este teste garante que o limite inferior do intervalo fica incluído: o total igual ao valor
            // mínimo também é retido.
            LimparTabelasDeImpostoRetido();
            SemearTipoDeRetencaoDoIrrf();

            // Two lines of 150 each add up to 300. Since a total equal to the minimum must also be
            // withheld, the check has to be "at least the minimum", not "greater than".
            SemearLinhaDeImpostoDoIrrf(valorRetido: MetadeDoValorMinimoDeRetencao, linhaDoImposto: LinhaDoPrimeiroImposto);
            SemearLinhaDeImpostoDoIrrf(valorRetido: MetadeDoValorMinimoDeRetencao, linhaDoImposto: LinhaDoSegundoImposto);

            var objetoEsperado = DadosDeImpostoRetidoNaFonteParaTeste.ObterImpostoRetidoNaFonte(
                valorRetido: TotalRetidoNoLimiteDoMinimo);

            var objetosDoBanco = todosOsSboImpostoRetidoNaFonte.ObterPor(DadosDeImpostoRetidoNaFonteParaTeste.ObterEmpresaLocal(bancoDeDadosDaEmpresa),
                DadosDeImpostoRetidoNaFonteParaTeste.ObterIdDoDocumento());

            Xunit.Assert.Single(objetosDoBanco);
            ValidarImpostoRetidoNaFonte(objetoEsperado, objetosDoBanco.First());
        }

        [Xunit.Fact]
        public void Deve_agrupar_o_imposto_retido_por_codigo_de_imposto()
        {
            // Com mais de um imposto retido cada código passa pela regra do valor mínimo separadamente.
            // Para o INSS o tipo de retenção é inserido na hora do teste para não misturar configurações
            // deste cenário com os outros testes.
            LimparTabelasDeImpostoRetido();
            SemearTipoDeRetencaoDoIrrf();

            SemearLinhaDeImpostoDoIrrf(valorRetido: PrimeiraParcelaRetidaAcimaDoMinimo, linhaDoImposto: LinhaDoPrimeiroImposto);
            SemearLinhaDeImpostoDoIrrf(valorRetido: SegundaParcelaRetidaAcimaDoMinimo, linhaDoImposto: LinhaDoSegundoImposto);

            // INSS gets its own withholding type and link with the same 300 minimum. This keeps
            // its rule separate from IRRF01.
            banco.Inserir(TabelaDeTipoDeRetencao, DadosDeImpostoRetidoNaFonteParaTeste.ObterColunasDoTipoDeRetencao(
                tipoDeRetencao: TipoDeRetencaoDoInss,
                valorMinimo: ValorMinimoDeRetencao));
            banco.Inserir(TabelaDeVinculoDeRetencao, DadosDeImpostoRetidoNaFonteParaTeste.ObterColunasDoVinculoDeRetencao(
                codigoImposto: CodigoDoImpostoDeInss,
                tipoDeRetencao: TipoDeRetencaoDoInss));

            // This line goes to the default document 5001 alongside the IR1 lines. Its code is
            // IN1, so it forms a separate group, and 500 alone is over the minimum.
            banco.Inserir(TabelaDeImpostoDaNotaFiscalDeEntrada, DadosDeImpostoRetidoNaFonteParaTeste.ObterColunasDaLinhaDeImposto(
                codigoImposto: CodigoDoImpostoDeInss,
                aliquota: AliquotaDoInss,
                valorRetido: ValorRetidoDeInssAcimaDoMinimo,
                linhaDoImposto: LinhaDoSegundoImposto));

            var objetoEsperadoDoIrrf = DadosDeImpostoRetidoNaFonteParaTeste.ObterImpostoRetidoNaFonte(
                valorRetido: TotalRetidoAcimaDoMinimo);

            var objetoEsperadoDoInss = DadosDeImpostoRetidoNaFonteParaTeste.ObterImpostoRetidoNaFonte(
                codigoImposto: CodigoDoImpostoDeInss,
                aliquota: AliquotaDoInss,
                valorRetido: ValorRetidoDeInssAcimaDoMinimo);

            var objetosDoBanco = todosOsSboImpostoRetidoNaFonte.ObterPor(DadosDeImpostoRetidoNaFonteParaTeste.ObterEmpresaLocal(bancoDeDadosDaEmpresa),
                DadosDeImpostoRetidoNaFonteParaTeste.ObterIdDoDocumento());
            // Exactly two groups: IR1 summed to 350.50 and IN1 at 500.
            Xunit.Assert.Equal(QuantidadeDeImpostosRetidosAgrupados, objetosDoBanco.Count);

            // Each group is picked by its code, so the test does not depend on the order in which
            // ObterPor returns rows.
            ValidarImpostoRetidoNaFonte(objetoEsperadoDoIrrf,
                objetosDoBanco.First(x => x.CodigoImposto == DadosDeImpostoRetidoNaFonteParaTeste.CodigoDoImpostoDeIrrf));
            ValidarImpostoRetidoNaFonte(objetoEsperadoDoInss,
                objetosDoBanco.First(x => x.CodigoImposto == CodigoDoImpostoDeInss));
        }

        [Xunit.Fact]
        public void Deve_devolver_lista_vazia_para_documento_sem_imposto_retido()
        {
            LimparTabelasDeImpostoRetido();
            SemearTipoDeRetencaoDoIrrf();

            SemearLinhaDeImpostoDoIrrf(valorRetido: PrimeiraParcelaRetidaAcimaDoMinimo, linhaDoImposto: LinhaDoPrimeiroImposto);

            var objetosDoBanco = todosOsSboImpostoRetidoNaFonte.ObterPor(DadosDeImpostoRetidoNaFonteParaTeste.ObterEmpresaLocal(bancoDeDadosDaEmpresa),
                DadosDeImpostoRetidoNaFonteParaTeste.ObterIdDoDocumento(documentoId: DocumentoSemImpostoRetido));

            Xunit.Assert.Empty(objetosDoBanco);
        }

        [Xunit.Fact]
        public void Deve_desconsiderar_o_imposto_sem_tipo_de_retencao_cadastrado()
        {
            // O imposto sem retenção cadastrada é descartado e não altera o valor retido do documento.
            LimparTabelasDeImpostoRetido();
            SemearTipoDeRetencaoDoIrrf();

            SemearLinhaDeImpostoDoIrrf(valorRetido: PrimeiraParcelaRetidaAcimaDoMinimo, linhaDoImposto: LinhaDoPrimeiroImposto);
            SemearLinhaDeImpostoDoIrrf(valorRetido: SegundaParcelaRetidaAcimaDoMinimo, linhaDoImposto: LinhaDoSegundoImposto);

            // XX1 has no row in OWHT. Had its 500 been counted, the result would hold an extra
            // entry or a different total. The expected result is still the single IR1 row of
            // 350.50.
            banco.Inserir(TabelaDeImpostoDaNotaFiscalDeEntrada, DadosDeImpostoRetidoNaFonteParaTeste.ObterColunasDaLinhaDeImposto(
                codigoImposto: CodigoDoImpostoSemTipoDeRetencao,
                valorRetido: ValorRetidoDeInssAcimaDoMinimo,
                linhaDoImposto: LinhaDoSegundoImposto));

            var objetoEsperadoDoIrrf = DadosDeImpostoRetidoNaFonteParaTeste.ObterImpostoRetidoNaFonte(
                valorRetido: TotalRetidoAcimaDoMinimo);

            var objetosDoBanco = todosOsSboImpostoRetidoNaFonte.ObterPor(DadosDeImpostoRetidoNaFonteParaTeste.ObterEmpresaLocal(bancoDeDadosDaEmpresa),
                DadosDeImpostoRetidoNaFonteParaTeste.ObterIdDoDocumento());

            Xunit.Assert.Single(objetosDoBanco);
            ValidarImpostoRetidoNaFonte(objetoEsperadoDoIrrf, objetosDoBanco.First());
        }

        [Xunit.Fact]
        public void Deve_devolver_lista_vazia_para_a_categoria_de_nota_fiscal()
        {
            LimparTabelasDeImpostoRetido();
            SemearTipoDeRetencaoDoIrrf();

            // The only line has category "I", and it is read by asking for
            // CategoriaDocumentoEnum.NotaFiscal. The test expects no rows back.
            banco.Inserir(TabelaDeImpostoDaNotaFiscalDeEntrada, DadosDeImpostoRetidoNaFonteParaTeste.ObterColunasDaLinhaDeImposto(
                categoria: "I",
                linhaDoImposto: LinhaDoPrimeiroImposto));

            var objetosDoBanco = todosOsSboImpostoRetidoNaFonte.ObterPor(DadosDeImpostoRetidoNaFonteParaTeste.ObterEmpresaLocal(bancoDeDadosDaEmpresa),
                DadosDeImpostoRetidoNaFonteParaTeste.ObterIdDoDocumento(),
                CategoriaDocumentoEnum.NotaFiscal);

            Xunit.Assert.Empty(objetosDoBanco);
        }

        /// <summary>
        /// Clears the three tables that ObterPor reads: the tax lines, the code-to-type links and
        /// the withholding types.
        /// </summary>
        private void LimparTabelasDeImpostoRetido()
        {
            banco.LimparTabela(TabelaDeImpostoDaNotaFiscalDeEntrada);
            banco.LimparTabela(TabelaDeVinculoDeRetencao);
            banco.LimparTabela(TabelaDeTipoDeRetencao);
        }

        /// <summary>
        /// Inserts withholding type IRRF01 with a 300 minimum and links code IR1 to it. Without
        /// both rows, the IR1 lines would be treated like XX1 and dropped.
        /// </summary>
        private void SemearTipoDeRetencaoDoIrrf()
        {
            banco.Inserir(TabelaDeTipoDeRetencao, DadosDeImpostoRetidoNaFonteParaTeste.ObterColunasDoTipoDeRetencao());
            banco.Inserir(TabelaDeVinculoDeRetencao, DadosDeImpostoRetidoNaFonteParaTeste.ObterColunasDoVinculoDeRetencao());
        }

        /// <summary>
        /// Inserts an IR1 line for document 5001 with rate 1.5, taxable amount 10000 and category
        /// "P". Tests pass a different linhaDoImposto to add more than one line for the same
        /// document.
        /// </summary>
        private void SemearLinhaDeImpostoDoIrrf(decimal valorRetido, int linhaDoImposto = LinhaDoPrimeiroImposto)
        {
            banco.Inserir(TabelaDeImpostoDaNotaFiscalDeEntrada, DadosDeImpostoRetidoNaFonteParaTeste.ObterColunasDaLinhaDeImposto(
                valorRetido: valorRetido,
                linhaDoImposto: linhaDoImposto));
        }

        /// <summary>
        /// Compares field by field, because the domain objects are separate instances built by
        /// different code.
        /// </summary>
        private void ValidarImpostoRetidoNaFonte(SboImpostoRetidoNaFonte objetoEsperado, SboImpostoRetidoNaFonte objetoDoBanco)
        {
            Xunit.Assert.NotNull(objetoDoBanco);
            Xunit.Assert.Equal(objetoEsperado.DocumentoId, objetoDoBanco.DocumentoId);
            Xunit.Assert.Equal(objetoEsperado.CodigoImposto, objetoDoBanco.CodigoImposto);
            Xunit.Assert.Equal(objetoEsperado.Aliquota, objetoDoBanco.Aliquota);
            Xunit.Assert.Equal(objetoEsperado.ValorIrf, objetoDoBanco.ValorIrf);
            Xunit.Assert.Equal(objetoEsperado.Categoria, objetoDoBanco.Categoria);
            Xunit.Assert.Equal(objetoEsperado.CategoriaEnum, objetoDoBanco.CategoriaEnum);
        }
    }
}
