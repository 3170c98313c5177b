/*
 * Integration tests for the repository of TED/DOC purposes, whose rows are identified by a bank
 * code plus a purpose code. Each test clears the table, then seeds or writes rows through either
 * the test database helper or the repository. It then reads the rows back through the other one
 * and compares them field by field. The assertions show the repository's overload shapes: ObterPor
 * with one bank code returns a collection, with a bank code and a purpose code returns one item,
 * and with a list of bank codes returns a collection. Incluir and Remover take either one item or
 * a list, and RemoverPor removes rows by bank code. Both services come from the fixture's
 * provider.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Pagamentos.Bancos;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.ConfiguracoesDeBancos
{
    [Collection("TestesMigracoesERepositorios")]
    public class TesteTodasAsFinalidadesDeTedOuDoc
    {
        private readonly ITodasAsFinalidadesDeTedOuDoc _todasAsFinalidadesDeTedOuDoc;
        private readonly IBancoDeDadosParaTeste _banco;
        /// <summary>
        /// Table cleared and seeded by its raw name; it must be the table the repository uses, or
        /// the repository would not see the seeded rows.
        /// </summary>
        private const string TabelaFinalidadeTedOuDoc = "IV_IB_FinalidadeTedOuDoc";

        public TesteTodasAsFinalidadesDeTedOuDoc(TesteFixture fixture)
        {
            // xUnit creates a new instance for each test, so these services are resolved again per
            // test from the same fixture provider.
            _todasAsFinalidadesDeTedOuDoc = fixture.Provider.GetRequiredService<ITodasAsFinalidadesDeTedOuDoc>() ?? throw new Exception("Serviço ITodasAsFinalidadesDeTedOuDoc não encontrados");
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        }

        [Fact]
        public void Deve_ser_possivel_obter_todas_as_finalidades()
        {
            _banco.LimparTabela(TabelaFinalidadeTedOuDoc);

            // The seeded row is identified by bank "001" and finalidade "01"; its other fields
            // come from the helper.
            _banco.Inserir(TabelaFinalidadeTedOuDoc, DadosDeFinalidadeDocOuTedParaTeste.ObterFinalidadeDocOuTedParaTeste("001", "01"));

            var resultado = _todasAsFinalidadesDeTedOuDoc.ObterTodos();

            Assert.NotEmpty(resultado);
        }

        [Fact]
        public void Deve_ser_possivel_obter_finalidades_pelo_codigo_do_banco()
        {
            _banco.LimparTabela(TabelaFinalidadeTedOuDoc);

            // The comparison object and the inserted row come from two different helpers, so the
            // assertions pass only while both give the same Descricao and TipoDePagamentoEnum for
            // the same pair of codes.
            var finalidadeDocOuTed = DadosDeFinalidadeDocOuTedParaTeste.ObterFinalidadeDocOuTed("001", "01");

            _banco.Inserir(TabelaFinalidadeTedOuDoc, DadosDeFinalidadeDocOuTedParaTeste.ObterFinalidadeDocOuTedParaTeste("001", "01"));

            var consulta = _todasAsFinalidadesDeTedOuDoc.ObterPor("001");

            // Single fails on zero results or more than one, so with one seeded row under "001" it
            // checks that the bank filter returns exactly that row.
            Assert.Single(consulta);
            ValidarFinalidadeDocOuTed(finalidadeDocOuTed, consulta.First());
        }

        [Fact]
        public void Deve_ser_possivel_obter_finalidade_pelo_codigo_do_banco_e_da_finalidade()
        {
            _banco.LimparTabela(TabelaFinalidadeTedOuDoc);

            var finalidade = DadosDeFinalidadeDocOuTedParaTeste.ObterFinalidadeDocOuTed("001", "01");

            _banco.Inserir(TabelaFinalidadeTedOuDoc, DadosDeFinalidadeDocOuTedParaTeste.ObterFinalidadeDocOuTedParaTeste("001", "01"));

            // This two-argument overload returns a single item rather than a collection, so
            // NotNull is the existence check.
            var consulta = _todasAsFinalidadesDeTedOuDoc.ObterPor("001", "01");

            Assert.NotNull(consulta);
            ValidarFinalidadeDocOuTed(finalidade, consulta);
        }

        [Fact]
        public void Deve_ser_possivel_obter_finalidades_por_uma_lista_de_codigos_de_banco()
        {
            _banco.LimparTabela(TabelaFinalidadeTedOuDoc);

            var finalidadeDocOuTed = DadosDeFinalidadeDocOuTedParaTeste.ObterFinalidadeDocOuTed("001", "01");

            _banco.Inserir(TabelaFinalidadeTedOuDoc, DadosDeFinalidadeDocOuTedParaTeste.ObterFinalidadeDocOuTedParaTeste("001", "01"));

            // ["001"] is a collection expression converted to the list type this overload takes,
            // which is what selects it over the single-string ObterPor used above.
            var consulta = _todasAsFinalidadesDeTedOuDoc.ObterPor(["001"]);

            Assert.Single(consulta);
            ValidarFinalidadeDocOuTed(finalidadeDocOuTed, consulta.First());
        }

        [Fact]
        public void Deve_ser_possivel_incluir_uma_finalidade()
        {
            _banco.LimparTabela(TabelaFinalidadeTedOuDoc);

            var finalidade = DadosDeFinalidadeDocOuTedParaTeste.ObterFinalidadeDocOuTed("001", "01");

            // Here the repository writes and the helper reads, matching the row on both codes, so
            // a failure points at Incluir.
            _todasAsFinalidadesDeTedOuDoc.Incluir(finalidade);

            var finalidadeResultado = _banco.ObterPor<FinalidadeDocOuTed>(x => x.CodigoDoBanco == finalidade.CodigoDoBanco && x.Codigo == finalidade.Codigo);

            Assert.NotNull(finalidadeResultado);
            ValidarFinalidadeDocOuTed(finalidade, finalidadeResultado);
        }

        [Fact]
        public void Deve_ser_possivel_incluir_uma_lista_de_finalidades()
        {
            _banco.LimparTabela(TabelaFinalidadeTedOuDoc);

            // Both finalidades belong to bank "001" and differ only in Codigo, so both must be
            // stored as separate rows.
            var finalidades = new List<FinalidadeDocOuTed>
            {
                DadosDeFinalidadeDocOuTedParaTeste.ObterFinalidadeDocOuTed("001", "01"),
                DadosDeFinalidadeDocOuTedParaTeste.ObterFinalidadeDocOuTed("001", "02")
            };

            _todasAsFinalidadesDeTedOuDoc.Incluir(finalidades);

            var finalidadesDoBanco = _banco.ObterTodos<FinalidadeDocOuTed>();

            // The count of 2 holds only because the table was cleared first; Single by Codigo then
            // pairs each stored row with its source whatever order ObterTodos returns them in.
            Assert.Equal(2, finalidadesDoBanco.Count);
            ValidarFinalidadeDocOuTed(finalidades[0], finalidadesDoBanco.Single(f => f.Codigo == "01"));
            ValidarFinalidadeDocOuTed(finalidades[1], finalidadesDoBanco.Single(f => f.Codigo == "02"));

        }

        [Fact]
        public void Deve_ser_possivel_remover_uma_finalidade()
        {
            _banco.LimparTabela(TabelaFinalidadeTedOuDoc);

            var finalidade = DadosDeFinalidadeDocOuTedParaTeste.ObterFinalidadeDocOuTed("001", "01");

            _banco.Inserir(TabelaFinalidadeTedOuDoc, DadosDeFinalidadeDocOuTedParaTeste.ObterFinalidadeDocOuTedParaTeste("001", "01"));

            // Remover gets a freshly built object, not one read back, so it must find the row from
            // the codes that object carries; an empty table afterwards confirms the single seeded
            // row was removed.
            _todasAsFinalidadesDeTedOuDoc.Remover(finalidade);

            Assert.Empty(_banco.ObterTodos<FinalidadeDocOuTed>());
        }

        [Fact]
        public void Deve_ser_possivel_remover_uma_lista_de_finalidades()
        {
            _banco.LimparTabela(TabelaFinalidadeTedOuDoc);

            var finalidade = DadosDeFinalidadeDocOuTedParaTeste.ObterFinalidadeDocOuTed("001", "01");

            _banco.Inserir(TabelaFinalidadeTedOuDoc, DadosDeFinalidadeDocOuTedParaTeste.ObterFinalidadeDocOuTedParaTeste("001", "01"));

            // This is the list overload called with one element; Empty checks the same outcome as
            // the single-item Remover test.
            _todasAsFinalidadesDeTedOuDoc.Remover([finalidade]);

            Assert.Empty(_banco.ObterTodos<FinalidadeDocOuTed>());
        }

        [Fact]
        public void Deve_ser_possivel_remover_finalidades_por_codigo_do_banco()
        {
            _banco.LimparTabela(TabelaFinalidadeTedOuDoc);

            _banco.Inserir(TabelaFinalidadeTedOuDoc, DadosDeFinalidadeDocOuTedParaTeste.ObterFinalidadeDocOuTedParaTeste("001", "01"));

            // Removal by bank code alone; the seeded row is under "001", so it must be deleted
            // whatever its finalidade code.
            _todasAsFinalidadesDeTedOuDoc.RemoverPor("001");

            Assert.Empty(_banco.ObterTodos<FinalidadeDocOuTed>());
        }

        [Fact]
        public void Deve_ser_possivel_obter_finalidade_do_banco()
        {
            _banco.LimparTabela(TabelaFinalidadeTedOuDoc);

            _banco.Inserir(TabelaFinalidadeTedOuDoc, DadosDeFinalidadeDocOuTedParaTeste.ObterFinalidadeDocOuTedParaTeste("001", "01"));

            // This test and the next call only the helper, checking its typed reads on this table,
            // which the write and removal tests rely on for their checks.
            var finalidades = _banco.ObterTodos<FinalidadeDocOuTed>();

            Assert.NotNull(finalidades);
            Assert.NotEmpty(finalidades);
        }

        [Fact]
        public void Deve_ser_possivel_obter_finalidade_do_banco_por_id()
        {
            _banco.LimparTabela(TabelaFinalidadeTedOuDoc);
            var finalidade = DadosDeFinalidadeDocOuTedParaTeste.ObterFinalidadeDocOuTed("001", "01");

            _banco.Inserir(TabelaFinalidadeTedOuDoc, DadosDeFinalidadeDocOuTedParaTeste.ObterFinalidadeDocOuTedParaTeste("001", "01"));

            var finalidadeObtida = _banco.ObterPor<FinalidadeDocOuTed>(x => x.CodigoDoBanco == "001" && x.Codigo == "01");

            Assert.NotNull(finalidadeObtida);
            ValidarFinalidadeDocOuTed(finalidade, finalidadeObtida);
        }

        /// <summary>
        /// Four fields are compared; any other property of FinalidadeDocOuTed can differ without
        /// failing a test.
        /// </summary>
        private static void ValidarFinalidadeDocOuTed(FinalidadeDocOuTed objetoEsperado, FinalidadeDocOuTed objetoDoBanco)
        {
            Assert.Equal(objetoEsperado.CodigoDoBanco, objetoDoBanco.CodigoDoBanco);
            Assert.Equal(objetoEsperado.Codigo, objetoDoBanco.Codigo);
            Assert.Equal(objetoEsperado.Descricao, objetoDoBanco.Descricao);
            Assert.Equal(objetoEsperado.TipoDePagamentoEnum, objetoDoBanco.TipoDePagamentoEnum);
        }
    }
}
