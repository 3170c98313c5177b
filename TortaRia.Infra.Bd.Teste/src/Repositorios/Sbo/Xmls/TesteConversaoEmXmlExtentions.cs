/*
 * Checks the extension methods that build the XML payload for business objects. Each test gets a
 * fresh builder from ObterXmlVazio or ObterXmlComConteudo, calls one extension, and compares
 * ToString against text built with ObterElementoXml and the opening and closing helpers. Most
 * Append calls compare a value held in memory with the value read from the database. The tests
 * expect an element only when the two differ, when inclusion is forced, or when the overload takes
 * no database value. Only constants and read-only selectors are shared across tests, so the tests
 * do not depend on the order they run in.
 */
using System;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Xmls;
using Xunit;
using static TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Xmls.DadosDeObjetoParaConversaoEmXmlParaTeste;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Xmls
{
    /// <summary>
    /// Every expected string is built with the same element helpers the tests use elsewhere, so a
    /// change in element layout has to be made in those helpers as well as in the extensions.
    /// </summary>
    public class TesteConversaoEmXmlExtentions
    {
        /// <summary>
        /// Element name used by every single-value test. Its only job is to label the element.
        /// </summary>
        private const string NomeDaPropriedade = "U_ValorDaParcela";
        /// <summary>
        /// Group name given to AppendGroup. The test passes it explicitly, so AppendGroup is
        /// expected to wrap content in whatever name it receives.
        /// </summary>
        private const string NomeDoGrupo = "Document_Lines";
        /// <summary>
        /// These three names are the nesting order of the envelope: BOM outermost, then BO, then
        /// AdmInfo inside BO.
        /// </summary>
        private const string NomeDoGrupoDoBom = "BOM";
        private const string NomeDoGrupoDoBo = "BO";
        private const string NomeDoGrupoDeInformacaoAdministrativa = "AdmInfo";
        private const string NomeDaPropriedadeDoObjeto = "Object";
        private const string NomeDaPropriedadeDaVersao = "Version";
        private const string NomeDaLinha = "row";
        /// <summary>
        /// A culture whose decimal separator is a comma. Any number written with the current
        /// culture would fail the "150.75" style expectations.
        /// </summary>
        private const string CulturaComVirgulaDecimal = "pt-BR";
        /// <summary>
        /// Tokens expected in place of true and false. The tests never expect the literal text
        /// "True" or "False".
        /// </summary>
        private const string IndicadorVerdadeiroDoSap = "tYES";
        private const string IndicadorFalsoDoSap = "tNO";
        /// <summary>
        /// Raw markup appended through the callback. The expectation contains it unescaped, so text
        /// passed to the builder's own Append is not encoded.
        /// </summary>
        private const string ConteudoInterno = "<Conteudo>valor</Conteudo>";
        /// <summary>
        /// Starting content for the group test, used to prove that appending keeps what was already
        /// there.
        /// </summary>
        private const string ConteudoExistente = "<Anterior>1</Anterior>";
        /// <summary>
        /// Expected ToString when nothing is written. It is also the expected inner text of an
        /// element written for a null memory value.
        /// </summary>
        private const string SemConteudo = "";
        private const bool ForcarInclusao = true;
        private const bool NaoForcarInclusao = false;
        /// <summary>
        /// Passed as the object code and expected back, unchanged, as the text of the Object
        /// element.
        /// </summary>
        private static readonly int CodigoDoObjetoDeLancamentoContabil = 30;

        /// <summary>
        /// Property selectors passed to the comparing Append overloads. The same selector reads
        /// both the memory object and the database object, so the comparison is always field to
        /// field.
        /// </summary>
        private static readonly Func<ObjetoParaConversaoEmXml, int> ObterNumero = objeto => objeto.Numero;
        private static readonly Func<ObjetoParaConversaoEmXml, string> ObterTexto = objeto => objeto.Texto;
        private static readonly Func<ObjetoParaConversaoEmXml, bool> ObterIndicador = objeto => objeto.Indicador;
        private static readonly Func<ObjetoParaConversaoEmXml, DateTime> ObterData = objeto => objeto.Data;
        /// <summary>
        /// Nullable selector. It lets the tests cover the cases where only one side of the
        /// comparison has a date.
        /// </summary>
        private static readonly Func<ObjetoParaConversaoEmXml, DateTime?> ObterDataOpcional = objeto => objeto.DataOpcional;
        private static readonly Func<ObjetoParaConversaoEmXml, double> ObterValorDouble = objeto => objeto.ValorDouble;
        private static readonly Func<ObjetoParaConversaoEmXml, decimal> ObterValorDecimal = objeto => objeto.ValorDecimal;

        [Fact]
        public void Deve_montar_o_envelope_bom_com_o_objeto_a_versao_e_o_conteudo_informado()
        {
            // Starts empty, yet the expectation begins with an XML declaration, so AppendXmlBomFor
            // writes the declaration itself.
            var xml = ObterXmlVazio();

            // Expected layout: the UTF-16 declaration, then BOM, BO and AdmInfo holding Object=30
            // and Version=2. The callback content follows after AdmInfo closes and inside BO.
            // Version is fixed at "2" because the call takes no version argument.
            var xmlEsperado =
                @"<?xml version=""1.0"" encoding=""UTF-16""?>" +
                ObterAberturaDoElementoXml(NomeDoGrupoDoBom) +
                ObterAberturaDoElementoXml(NomeDoGrupoDoBo) +
                ObterAberturaDoElementoXml(NomeDoGrupoDeInformacaoAdministrativa) +
                ObterElementoXml(NomeDaPropriedadeDoObjeto, CodigoDoObjetoDeLancamentoContabil) +
                ObterElementoXml(NomeDaPropriedadeDaVersao, "2") +
                ObterFechamentoDoElementoXml(NomeDoGrupoDeInformacaoAdministrativa) +
                ConteudoInterno +
                ObterFechamentoDoElementoXml(NomeDoGrupoDoBo) +
                ObterFechamentoDoElementoXml(NomeDoGrupoDoBom);

            // 30 é o código do objeto de lançamento contábil no SAP.
            var xmlAtualizado = xml.AppendXmlBomFor(CodigoDoObjetoDeLancamentoContabil, bo => bo.Append(ConteudoInterno));

            // Same instance: the extensions write into the builder they receive and return it, so
            // calls can be chained without copying.
            Assert.Same(xml, xmlAtualizado);
            Assert.Equal(xmlEsperado, xmlAtualizado.ToString());
        }

        [Fact]
        public void Deve_envolver_o_conteudo_no_grupo_informado_mantendo_o_conteudo_existente()
        {
            // Preloaded builder. The group must be appended after the existing text, not replace
            // it.
            var xml = ObterXmlComConteudo(ConteudoExistente);

            // Expected result: the existing content first, then the opened group, the callback
            // output and the group's closing tag.
            var xmlEsperado = ConteudoExistente + ObterAberturaDoElementoXml(NomeDoGrupo) + ConteudoInterno + ObterFechamentoDoElementoXml(NomeDoGrupo);

            var xmlAtualizado = xml.AppendGroup(NomeDoGrupo, grupo => grupo.Append(ConteudoInterno));

            Assert.Same(xml, xmlAtualizado);
            Assert.Equal(xmlEsperado, xmlAtualizado.ToString());
        }

        [Fact]
        public void Deve_envolver_o_conteudo_em_uma_linha()
        {
            var xml = ObterXmlVazio();

            // AppendRow takes no name; the element name is always "row".
            var xmlEsperado = ObterAberturaDoElementoXml(NomeDaLinha) + ConteudoInterno + ObterFechamentoDoElementoXml(NomeDaLinha);

            var xmlAtualizado = xml.AppendRow(linha => linha.Append(ConteudoInterno));

            Assert.Same(xml, xmlAtualizado);
            Assert.Equal(xmlEsperado, xmlAtualizado.ToString());
        }

        /// <summary>
        /// Integer with forcarInclusao false: memory 15 against database 10 differ, so the memory
        /// value 15 is written.
        /// </summary>
        [Fact]
        public void Deve_adicionar_o_inteiro_quando_a_memoria_difere_do_banco_sem_forcar()
        {
            var xml = ObterXmlVazio();
            var objetoDaMemoria = ObterObjeto(numero: 15);
            var objetoDoBanco = ObterObjeto(numero: 10);

            var xmlAtualizado = xml.Append(
                NomeDaPropriedade,
                objetoDaMemoria,
                objetoDoBanco,
                ObterNumero,
                forcarInclusao: NaoForcarInclusao);

            Assert.Equal(ObterElementoXml(NomeDaPropriedade, 15), xmlAtualizado.ToString());
        }

        /// <summary>
        /// Equal integers without forcing produce no output at all, not even an empty element.
        /// </summary>
        [Fact]
        public void Nao_deve_adicionar_o_inteiro_quando_a_memoria_e_o_banco_sao_iguais_sem_forcar()
        {
            var xml = ObterXmlVazio();
            var objetoDaMemoria = ObterObjeto(numero: 15);
            var objetoDoBanco = ObterObjeto(numero: 15);

            var xmlAtualizado = xml.Append(
                NomeDaPropriedade,
                objetoDaMemoria,
                objetoDoBanco,
                ObterNumero,
                forcarInclusao: NaoForcarInclusao);

            Assert.Equal(SemConteudo, xmlAtualizado.ToString());
        }

        /// <summary>
        /// Forcing overrides the equality check. With 15 on both sides the element is still written
        /// with 15.
        /// </summary>
        [Fact]
        public void Deve_adicionar_o_inteiro_quando_a_memoria_e_o_banco_sao_iguais_e_a_inclusao_e_forcada()
        {
            var xml = ObterXmlVazio();
            var objetoDaMemoria = ObterObjeto(numero: 15);
            var objetoDoBanco = ObterObjeto(numero: 15);

            var xmlAtualizado = xml.Append(
                NomeDaPropriedade,
                objetoDaMemoria,
                objetoDoBanco,
                ObterNumero,
                forcarInclusao: ForcarInclusao);

            Assert.Equal(ObterElementoXml(NomeDaPropriedade, 15), xmlAtualizado.ToString());
        }

        /// <summary>
        /// Overload called without forcarInclusao. These two tests show it writes when the values
        /// differ (20 against 30 gives 20) and skips when they match, like the unforced call.
        /// </summary>
        [Fact]
        public void Deve_adicionar_o_inteiro_comparado_quando_a_memoria_difere_do_banco()
        {
            var xml = ObterXmlVazio();
            var objetoDaMemoria = ObterObjeto(numero: 20);
            var objetoDoBanco = ObterObjeto(numero: 30);

            var xmlAtualizado = xml.Append(NomeDaPropriedade, objetoDaMemoria, objetoDoBanco, ObterNumero);

            Assert.Equal(ObterElementoXml(NomeDaPropriedade, 20), xmlAtualizado.ToString());
        }

        [Fact]
        public void Nao_deve_adicionar_o_inteiro_comparado_quando_a_memoria_e_o_banco_sao_iguais()
        {
            var xml = ObterXmlVazio();
            var objetoDaMemoria = ObterObjeto(numero: 20);
            var objetoDoBanco = ObterObjeto(numero: 20);

            var xmlAtualizado = xml.Append(NomeDaPropriedade, objetoDaMemoria, objetoDoBanco, ObterNumero);

            Assert.Equal(SemConteudo, xmlAtualizado.ToString());
        }

        /// <summary>
        /// String overload. The memory text differs from the database text, and its angle brackets
        /// must come out as &amp;lt; and &amp;gt;.
        /// </summary>
        [Fact]
        public void Deve_adicionar_o_texto_escapando_os_sinais_de_menor_e_maior_quando_difere_do_banco()
        {
            var xml = ObterXmlVazio();

            var xmlAtualizado = xml.Append(NomeDaPropriedade, "Parcela <1>", "Parcela 2");

            Assert.Equal(ObterElementoXml(NomeDaPropriedade, "Parcela &lt;1&gt;"), xmlAtualizado.ToString());
        }

        /// <summary>
        /// A null database string counts as different from any memory text, so the element is
        /// written.
        /// </summary>
        [Fact]
        public void Deve_adicionar_o_texto_quando_o_valor_do_banco_nao_for_informado()
        {
            var xml = ObterXmlVazio();

            var xmlAtualizado = xml.Append(NomeDaPropriedade, "Parcela 1", (string?)null);

            Assert.Equal(ObterElementoXml(NomeDaPropriedade, "Parcela 1"), xmlAtualizado.ToString());
        }

        /// <summary>
        /// Identical strings are skipped.
        /// </summary>
        [Fact]
        public void Nao_deve_adicionar_o_texto_quando_a_memoria_e_o_banco_sao_iguais()
        {
            var xml = ObterXmlVazio();

            var xmlAtualizado = xml.Append(NomeDaPropriedade, "Parcela 1", "Parcela 1");

            Assert.Equal(SemConteudo, xmlAtualizado.ToString());
        }

        /// <summary>
        /// Encoding must run once. The &amp; becomes &amp;amp;, and the &amp;lt; produced for &lt;
        /// must not be encoded again into &amp;amp;lt;.
        /// </summary>
        [Fact]
        public void Deve_adicionar_o_texto_escapando_o_e_comercial_sem_codificar_duas_vezes_os_sinais_de_menor_e_maior()
        {
            var xml = ObterXmlVazio();

            var xmlAtualizado = xml.Append(NomeDaPropriedade, "Juros & Multa <10%>", (string?)null);

            Assert.Equal(ObterElementoXml(NomeDaPropriedade, "Juros &amp; Multa &lt;10%&gt;"), xmlAtualizado.ToString());
        }

        /// <summary>
        /// Null memory against a database value writes an empty element instead of skipping it.
        /// This is how a value is cleared.
        /// </summary>
        [Fact]
        public void Deve_adicionar_o_texto_vazio_quando_a_memoria_e_nula_e_o_banco_possui_valor()
        {
            var xml = ObterXmlVazio();

            var xmlAtualizado = xml.Append(NomeDaPropriedade, (string?)null, "Parcela 1");

            Assert.Equal(ObterElementoXml(NomeDaPropriedade, SemConteudo), xmlAtualizado.ToString());
        }

        /// <summary>
        /// Object overload. The boxed int 7 against 3 differs, and the expectation formats
        /// valueMemory the same way the element helper does.
        /// </summary>
        [Fact]
        public void Deve_adicionar_o_objeto_quando_a_memoria_difere_do_banco()
        {
            object valueMemory = 7;
            object? valueDb = 3;

            var xml = ObterXmlVazio();

            var xmlAtualizado = xml.Append(NomeDaPropriedade, valueMemory, valueDb);

            Assert.Equal(ObterElementoXml(NomeDaPropriedade, valueMemory), xmlAtualizado.ToString());
        }

        /// <summary>
        /// Scoped with using, so it is disposed when the test ends. Formatting 150.75 with the
        /// comma culture would give "150,75", but "150.75" is required.
        /// </summary>
        [Fact]
        public void Deve_adicionar_o_objeto_double_com_ponto_decimal_independente_da_cultura_atual()
        {
            using var cultura = new CulturaTemporariaParaTeste(CulturaComVirgulaDecimal);
            object valueMemory = 150.75d;

            var xml = ObterXmlVazio();

            // A null database object counts as different, so the double is written.
            var xmlAtualizado = xml.Append(NomeDaPropriedade, valueMemory, (object?)null);

            Assert.Equal(ObterElementoXml(NomeDaPropriedade, "150.75"), xmlAtualizado.ToString());
        }

        /// <summary>
        /// Two separately boxed 7s must compare as equal, so the overload compares values rather
        /// than references.
        /// </summary>
        [Fact]
        public void Nao_deve_adicionar_o_objeto_quando_a_memoria_e_o_banco_sao_iguais()
        {
            object valueMemory = 7;
            object? valueDb = 7;

            var xml = ObterXmlVazio();

            var xmlAtualizado = xml.Append(NomeDaPropriedade, valueMemory, valueDb);

            Assert.Equal(SemConteudo, xmlAtualizado.ToString());
        }

        /// <summary>
        /// Null memory object with a database value writes an empty element, as the string overload
        /// does.
        /// </summary>
        [Fact]
        public void Deve_adicionar_o_objeto_vazio_quando_a_memoria_e_nula_e_o_banco_possui_valor()
        {
            object? valueMemory = null;
            object valueDb = 7;

            var xml = ObterXmlVazio();

            var xmlAtualizado = xml.Append(NomeDaPropriedade, valueMemory, valueDb);

            Assert.Equal(ObterElementoXml(NomeDaPropriedade, SemConteudo), xmlAtualizado.ToString());
        }

        /// <summary>
        /// Booleans do not follow the skip-on-equal rule when the value is true. The element is
        /// written with the true token even though both sides hold true.
        /// </summary>
        [Fact]
        public void Deve_adicionar_o_indicador_verdadeiro_do_sap_mesmo_quando_a_memoria_e_o_banco_sao_iguais()
        {
            var xml = ObterXmlVazio();
            var objetoDaMemoria = ObterObjeto(indicador: true);
            var objetoDoBanco = ObterObjeto(indicador: true);

            var xmlAtualizado = xml.Append(NomeDaPropriedade, objetoDaMemoria, objetoDoBanco, ObterIndicador);

            Assert.Equal(ObterElementoXml(NomeDaPropriedade, IndicadorVerdadeiroDoSap), xmlAtualizado.ToString());
        }

        /// <summary>
        /// Memory false against database true differ, and the false token is written.
        /// </summary>
        [Fact]
        public void Deve_adicionar_o_indicador_falso_do_sap_quando_a_memoria_for_falsa()
        {
            var xml = ObterXmlVazio();
            var objetoDaMemoria = ObterObjeto(indicador: false);
            var objetoDoBanco = ObterObjeto(indicador: true);

            var xmlAtualizado = xml.Append(NomeDaPropriedade, objetoDaMemoria, objetoDoBanco, ObterIndicador);

            Assert.Equal(ObterElementoXml(NomeDaPropriedade, IndicadorFalsoDoSap), xmlAtualizado.ToString());
        }

        /// <summary>
        /// The comparing selector overload also encodes text: "Boleto &amp; Pix" against "Boleto"
        /// is written with &amp;amp;.
        /// </summary>
        [Fact]
        public void Deve_adicionar_o_texto_comparado_codificado_quando_difere_do_banco()
        {
            var xml = ObterXmlVazio();
            var objetoDaMemoria = ObterObjeto(texto: "Boleto & Pix");
            var objetoDoBanco = ObterObjeto(texto: "Boleto");

            var xmlAtualizado = xml.Append(NomeDaPropriedade, objetoDaMemoria, objetoDoBanco, ObterTexto);

            Assert.Equal(ObterElementoXml(NomeDaPropriedade, "Boleto &amp; Pix"), xmlAtualizado.ToString());
        }

        /// <summary>
        /// Same single-pass encoding rule as the string overload, applied through the selector
        /// path.
        /// </summary>
        [Fact]
        public void Deve_adicionar_o_texto_comparado_codificando_uma_unica_vez_os_caracteres_especiais_do_xml()
        {
            var xml = ObterXmlVazio();
            var objetoDaMemoria = ObterObjeto(texto: "Juros & Multa <10%>");
            var objetoDoBanco = ObterObjeto(texto: "Juros");

            var xmlAtualizado = xml.Append(NomeDaPropriedade, objetoDaMemoria, objetoDoBanco, ObterTexto);

            Assert.Equal(ObterElementoXml(NomeDaPropriedade, "Juros &amp; Multa &lt;10%&gt;"), xmlAtualizado.ToString());
        }

        /// <summary>
        /// Text comparison ignores case. "BOLETO" and "boleto" count as equal, so nothing is
        /// written.
        /// </summary>
        [Fact]
        public void Nao_deve_adicionar_o_texto_comparado_quando_difere_do_banco_somente_por_maiusculas_e_minusculas()
        {
            var xml = ObterXmlVazio();
            var objetoDaMemoria = ObterObjeto(texto: "BOLETO");
            var objetoDoBanco = ObterObjeto(texto: "boleto");

            var xmlAtualizado = xml.Append(NomeDaPropriedade, objetoDaMemoria, objetoDoBanco, ObterTexto);

            Assert.Equal(SemConteudo, xmlAtualizado.ToString());
        }

        /// <summary>
        /// Blank and null text count as equal: three spaces in memory against null in the database
        /// produce no element.
        /// </summary>
        [Fact]
        public void Nao_deve_adicionar_o_texto_comparado_quando_a_memoria_e_o_banco_estao_em_branco()
        {
            var xml = ObterXmlVazio();
            var objetoDaMemoria = ObterObjeto(texto: "   ");
            var objetoDoBanco = ObterObjeto(texto: null);

            var xmlAtualizado = xml.Append(NomeDaPropriedade, objetoDaMemoria, objetoDoBanco, ObterTexto);

            Assert.Equal(SemConteudo, xmlAtualizado.ToString());
        }

        /// <summary>
        /// Null memory text with database text writes an empty element so the field is cleared.
        /// </summary>
        [Fact]
        public void Deve_adicionar_o_texto_comparado_vazio_quando_a_memoria_e_nula_e_o_banco_possui_valor()
        {
            var xml = ObterXmlVazio();
            var objetoDaMemoria = ObterObjeto(texto: null);
            var objetoDoBanco = ObterObjeto(texto: "Boleto");

            var xmlAtualizado = xml.Append(NomeDaPropriedade, objetoDaMemoria, objetoDoBanco, ObterTexto);

            Assert.Equal(ObterElementoXml(NomeDaPropriedade, SemConteudo), xmlAtualizado.ToString());
        }

        /// <summary>
        /// Overload without a database object: nothing to compare, so the memory value is always
        /// written, encoded.
        /// </summary>
        [Fact]
        public void Deve_adicionar_sempre_o_texto_codificado_da_memoria()
        {
            var xml = ObterXmlVazio();
            var objetoDaMemoria = ObterObjeto(texto: "Juros & Multa");

            var xmlAtualizado = xml.Append(NomeDaPropriedade, objetoDaMemoria, ObterTexto);

            Assert.Equal(ObterElementoXml(NomeDaPropriedade, "Juros &amp; Multa"), xmlAtualizado.ToString());
        }

        [Fact]
        public void Deve_adicionar_sempre_o_texto_da_memoria_codificando_uma_unica_vez_os_caracteres_especiais_do_xml()
        {
            var xml = ObterXmlVazio();
            var objetoDaMemoria = ObterObjeto(texto: "Juros & Multa <10%>");

            var xmlAtualizado = xml.Append(NomeDaPropriedade, objetoDaMemoria, ObterTexto);

            Assert.Equal(ObterElementoXml(NomeDaPropriedade, "Juros &amp; Multa &lt;10%&gt;"), xmlAtualizado.ToString());
        }

        /// <summary>
        /// With no database side, null memory text still yields an empty element rather than
        /// nothing.
        /// </summary>
        [Fact]
        public void Deve_adicionar_sempre_o_texto_vazio_quando_a_memoria_e_nula()
        {
            var xml = ObterXmlVazio();
            var objetoDaMemoria = ObterObjeto(texto: null);

            var xmlAtualizado = xml.Append(NomeDaPropriedade, objetoDaMemoria, ObterTexto);

            Assert.Equal(ObterElementoXml(NomeDaPropriedade, SemConteudo), xmlAtualizado.ToString());
        }

        /// <summary>
        /// The always-write overload also covers integers; 42 is written as is.
        /// </summary>
        [Fact]
        public void Deve_adicionar_sempre_o_inteiro_da_memoria()
        {
            var xml = ObterXmlVazio();
            var objetoDaMemoria = ObterObjeto(numero: 42);

            var xmlAtualizado = xml.Append(NomeDaPropriedade, objetoDaMemoria, ObterNumero);

            Assert.Equal(ObterElementoXml(NomeDaPropriedade, 42), xmlAtualizado.ToString());
        }

        /// <summary>
        /// The always-write path must use a point separator too: 99.5 becomes "99.5" under the
        /// comma culture.
        /// </summary>
        [Fact]
        public void Deve_adicionar_sempre_o_double_da_memoria_com_ponto_decimal_independente_da_cultura_atual()
        {
            using var cultura = new CulturaTemporariaParaTeste(CulturaComVirgulaDecimal);
            var xml = ObterXmlVazio();
            var objetoDaMemoria = ObterObjeto(valorDouble: 99.5d);

            var xmlAtualizado = xml.Append(NomeDaPropriedade, objetoDaMemoria, ObterValorDouble);

            Assert.Equal(ObterElementoXml(NomeDaPropriedade, "99.5"), xmlAtualizado.ToString());
        }

        /// <summary>
        /// Non-nullable dates compare by value and are written compact, with no separators or time
        /// part.
        /// </summary>
        [Fact]
        public void Deve_adicionar_a_data_no_formato_do_sap_quando_difere_do_banco()
        {
            var dataDaMemoria = new DateTime(2026, 9, 11);
            var dataDoBanco = new DateTime(2026, 9, 10);

            var xml = ObterXmlVazio();
            var objetoDaMemoria = ObterObjeto(data: dataDaMemoria);
            var objetoDoBanco = ObterObjeto(data: dataDoBanco);

            var xmlAtualizado = xml.Append(NomeDaPropriedade, objetoDaMemoria, objetoDoBanco, ObterData);

            // Assert
            // O formato da data (yyyyMMdd) é próprio do SAP e não deve mudar conforme a cultura.
            Assert.Equal(ObterElementoXml(NomeDaPropriedade, "20260911"), xmlAtualizado.ToString());
        }

        /// <summary>
        /// Equal dates on both sides produce no output.
        /// </summary>
        [Fact]
        public void Nao_deve_adicionar_a_data_quando_a_memoria_e_o_banco_sao_iguais()
        {
            var dataDaMemoria = new DateTime(2026, 9, 11);

            var xml = ObterXmlVazio();
            var objetoDaMemoria = ObterObjeto(data: dataDaMemoria);
            var objetoDoBanco = ObterObjeto(data: dataDaMemoria);

            var xmlAtualizado = xml.Append(NomeDaPropriedade, objetoDaMemoria, objetoDoBanco, ObterData);

            // Assert
            Assert.Equal(SemConteudo, xmlAtualizado.ToString());
        }

        /// <summary>
        /// A memory date with a null database date counts as different, and the date is written in
        /// the compact format.
        /// </summary>
        [Fact]
        public void Deve_adicionar_a_data_opcional_no_formato_do_sap_quando_difere_do_banco()
        {
            var dataDaMemoria = new DateTime(2026, 12, 31);

            var xml = ObterXmlVazio();
            var objetoDaMemoria = ObterObjeto(dataOpcional: dataDaMemoria);
            var objetoDoBanco = ObterObjeto(dataOpcional: null);

            var xmlAtualizado = xml.Append(NomeDaPropriedade, objetoDaMemoria, objetoDoBanco, ObterDataOpcional);

            Assert.Equal(ObterElementoXml(NomeDaPropriedade, "20261231"), xmlAtualizado.ToString());
        }

        /// <summary>
        /// Null memory date against a database date writes an empty element. This mirrors the null
        /// text and object cases.
        /// </summary>
        [Fact]
        public void Deve_adicionar_a_data_opcional_vazia_quando_a_memoria_e_nula_e_o_banco_possui_data()
        {
            var dataDoBanco = new DateTime(2026, 12, 31);

            var xml = ObterXmlVazio();
            var objetoDaMemoria = ObterObjeto(dataOpcional: null);
            var objetoDoBanco = ObterObjeto(dataOpcional: dataDoBanco);

            var xmlAtualizado = xml.Append(NomeDaPropriedade, objetoDaMemoria, objetoDoBanco, ObterDataOpcional);

            Assert.Equal(ObterElementoXml(NomeDaPropriedade, SemConteudo), xmlAtualizado.ToString());
        }

        /// <summary>
        /// Equal nullable dates are skipped like non-nullable ones.
        /// </summary>
        [Fact]
        public void Nao_deve_adicionar_a_data_opcional_quando_a_memoria_e_o_banco_sao_iguais()
        {
            var dataDaMemoria = new DateTime(2026, 12, 31);

            var xml = ObterXmlVazio();
            var objetoDaMemoria = ObterObjeto(dataOpcional: dataDaMemoria);
            var objetoDoBanco = ObterObjeto(dataOpcional: dataDaMemoria);

            var xmlAtualizado = xml.Append(NomeDaPropriedade, objetoDaMemoria, objetoDoBanco, ObterDataOpcional);

            Assert.Equal(SemConteudo, xmlAtualizado.ToString());
        }

        /// <summary>
        /// Double selector, unforced: 150.75 against 100.0 differ, and the value is written with a
        /// point under the comma culture.
        /// </summary>
        [Fact]
        public void Deve_adicionar_o_double_com_ponto_decimal_quando_difere_do_banco_independente_da_cultura_atual()
        {
            using var cultura = new CulturaTemporariaParaTeste(CulturaComVirgulaDecimal);
            var xml = ObterXmlVazio();
            var objetoDaMemoria = ObterObjeto(valorDouble: 150.75d);
            var objetoDoBanco = ObterObjeto(valorDouble: 100.0d);

            var xmlAtualizado = xml.Append(
                NomeDaPropriedade,
                objetoDaMemoria,
                objetoDoBanco,
                ObterValorDouble,
                forcarInclusao: NaoForcarInclusao);

            Assert.Equal(ObterElementoXml(NomeDaPropriedade, "150.75"), xmlAtualizado.ToString());
        }

        /// <summary>
        /// Equal doubles without forcing are skipped.
        /// </summary>
        [Fact]
        public void Nao_deve_adicionar_o_double_quando_a_memoria_e_o_banco_sao_iguais_sem_forcar()
        {
            var xml = ObterXmlVazio();
            var objetoDaMemoria = ObterObjeto(valorDouble: 150.75d);
            var objetoDoBanco = ObterObjeto(valorDouble: 150.75d);

            var xmlAtualizado = xml.Append(
                NomeDaPropriedade,
                objetoDaMemoria,
                objetoDoBanco,
                ObterValorDouble,
                forcarInclusao: NaoForcarInclusao);

            Assert.Equal(SemConteudo, xmlAtualizado.ToString());
        }

        /// <summary>
        /// Forcing writes the double even when both sides hold 150.75.
        /// </summary>
        [Fact]
        public void Deve_adicionar_o_double_quando_a_memoria_e_o_banco_sao_iguais_e_a_inclusao_e_forcada()
        {
            var xml = ObterXmlVazio();
            var objetoDaMemoria = ObterObjeto(valorDouble: 150.75d);
            var objetoDoBanco = ObterObjeto(valorDouble: 150.75d);

            var xmlAtualizado = xml.Append(
                NomeDaPropriedade,
                objetoDaMemoria,
                objetoDoBanco,
                ObterValorDouble,
                forcarInclusao: ForcarInclusao);

            Assert.Equal(ObterElementoXml(NomeDaPropriedade, "150.75"), xmlAtualizado.ToString());
        }

        /// <summary>
        /// Decimal keeps its scale, so 1250.40m is written as "1250.40" with the trailing zero, not
        /// "1250.4".
        /// </summary>
        [Fact]
        public void Deve_adicionar_o_decimal_com_ponto_decimal_quando_difere_do_banco_independente_da_cultura_atual()
        {
            using var cultura = new CulturaTemporariaParaTeste(CulturaComVirgulaDecimal);
            var xml = ObterXmlVazio();
            var objetoDaMemoria = ObterObjeto(valorDecimal: 1250.40m);
            var objetoDoBanco = ObterObjeto(valorDecimal: 1000.00m);

            var xmlAtualizado = xml.Append(
                NomeDaPropriedade,
                objetoDaMemoria,
                objetoDoBanco,
                ObterValorDecimal,
                forcarInclusao: NaoForcarInclusao);

            Assert.Equal(ObterElementoXml(NomeDaPropriedade, "1250.40"), xmlAtualizado.ToString());
        }

        /// <summary>
        /// Equal decimals without forcing are skipped.
        /// </summary>
        [Fact]
        public void Nao_deve_adicionar_o_decimal_quando_a_memoria_e_o_banco_sao_iguais_sem_forcar()
        {
            var xml = ObterXmlVazio();
            var objetoDaMemoria = ObterObjeto(valorDecimal: 1250.40m);
            var objetoDoBanco = ObterObjeto(valorDecimal: 1250.40m);

            var xmlAtualizado = xml.Append(
                NomeDaPropriedade,
                objetoDaMemoria,
                objetoDoBanco,
                ObterValorDecimal,
                forcarInclusao: NaoForcarInclusao);

            Assert.Equal(SemConteudo, xmlAtualizado.ToString());
        }

        /// <summary>
        /// Forcing writes the decimal even when both sides hold 1250.40m.
        /// </summary>
        [Fact]
        public void Deve_adicionar_o_decimal_quando_a_memoria_e_o_banco_sao_iguais_e_a_inclusao_e_forcada()
        {
            var xml = ObterXmlVazio();
            var objetoDaMemoria = ObterObjeto(valorDecimal: 1250.40m);
            var objetoDoBanco = ObterObjeto(valorDecimal: 1250.40m);

            var xmlAtualizado = xml.Append(
                NomeDaPropriedade,
                objetoDaMemoria,
                objetoDoBanco,
                ObterValorDecimal,
                forcarInclusao: ForcarInclusao);

            Assert.Equal(ObterElementoXml(NomeDaPropriedade, "1250.40"), xmlAtualizado.ToString());
        }

        /// <summary>
        /// Field-by-field rule for user field collections. U_CodigoBarras differs and is written.
        /// U_LinhaDigitavel is equal and skipped. U_QrCodePix is missing from the database and
        /// written. Output follows the order of the memory collection.
        /// </summary>
        [Fact]
        public void Deve_adicionar_somente_os_campos_de_usuario_que_diferem_do_banco_ou_nao_existem_nele()
        {
            var xml = ObterXmlVazio();

            var fieldsDaMemoria = ObterCamposDeUsuario(
                ("U_CodigoBarras", "34191790010104351004791020150008"),
                ("U_LinhaDigitavel", "34191.79001"),
                ("U_QrCodePix", "00020126580014br.gov.bcb.pix"));

            var fieldsDoBanco = ObterCamposDeUsuario(
                ("U_CodigoBarras", "00000000000000000000000000000000"),
                ("U_LinhaDigitavel", "34191.79001"));

            var xmlEsperado = ObterElementoXml("U_CodigoBarras", "34191790010104351004791020150008") +
                              ObterElementoXml("U_QrCodePix", "00020126580014br.gov.bcb.pix");

            var xmlAtualizado = xml.AppendUserFields(fieldsDaMemoria, fieldsDoBanco, forcarInclusao: NaoForcarInclusao);

            // AppendUserFields also returns the builder it was given.
            Assert.Same(xml, xmlAtualizado);
            Assert.Equal(xmlEsperado, xmlAtualizado.ToString());
        }

        /// <summary>
        /// Forcing writes every memory field, including U_LinhaDigitavel, which matches the
        /// database.
        /// </summary>
        [Fact]
        public void Deve_adicionar_todos_os_campos_de_usuario_da_memoria_quando_a_inclusao_e_forcada()
        {
            var xml = ObterXmlVazio();

            var fieldsDaMemoria = ObterCamposDeUsuario(
                ("U_CodigoBarras", "34191790010104351004791020150008"),
                ("U_LinhaDigitavel", "34191.79001"));

            var fieldsDoBanco = ObterCamposDeUsuario(
                ("U_CodigoBarras", "00000000000000000000000000000000"),
                ("U_LinhaDigitavel", "34191.79001"));

            var xmlEsperado = ObterElementoXml("U_CodigoBarras", "34191790010104351004791020150008") +
                              ObterElementoXml("U_LinhaDigitavel", "34191.79001");

            var xmlAtualizado = xml.AppendUserFields(fieldsDaMemoria, fieldsDoBanco, forcarInclusao: ForcarInclusao);

            Assert.Equal(xmlEsperado, xmlAtualizado.ToString());
        }

        /// <summary>
        /// Only memory fields drive output. A field present only in the database writes nothing, so
        /// the result is empty.
        /// </summary>
        [Fact]
        public void Nao_deve_adicionar_campos_de_usuario_quando_a_memoria_nao_possui_campos()
        {
            var xml = ObterXmlVazio();

            var fieldsDaMemoria = ObterCamposDeUsuario();
            var fieldsDoBanco = ObterCamposDeUsuario(("U_CodigoBarras", "34191790010104351004791020150008"));

            var xmlAtualizado = xml.AppendUserFields(fieldsDaMemoria, fieldsDoBanco, forcarInclusao: NaoForcarInclusao);

            Assert.Equal(SemConteudo, xmlAtualizado.ToString());
        }

        /// <summary>
        /// Single user field as objects: memory 2 against database 1 differ, and 2 is written.
        /// </summary>
        [Fact]
        public void Deve_adicionar_o_campo_de_usuario_quando_a_memoria_difere_do_banco()
        {
            object valueMemory = 2;
            object valueDb = 1;

            var xml = ObterXmlVazio();

            var xmlAtualizado = xml.AppendUserField(
                NomeDaPropriedade,
                valueMemory,
                valueDb,
                forcarInclusao: NaoForcarInclusao);

            Assert.Equal(ObterElementoXml(NomeDaPropriedade, valueMemory), xmlAtualizado.ToString());
        }

        /// <summary>
        /// Equal boxed values without forcing produce no output.
        /// </summary>
        [Fact]
        public void Nao_deve_adicionar_o_campo_de_usuario_quando_a_memoria_e_o_banco_sao_iguais_sem_forcar()
        {
            object valueMemory = 2;
            object valueDb = 2;

            var xml = ObterXmlVazio();

            var xmlAtualizado = xml.AppendUserField(
                NomeDaPropriedade,
                valueMemory,
                valueDb,
                forcarInclusao: NaoForcarInclusao);

            Assert.Equal(SemConteudo, xmlAtualizado.ToString());
        }

        /// <summary>
        /// Forcing writes the user field even when both sides hold 2.
        /// </summary>
        [Fact]
        public void Deve_adicionar_o_campo_de_usuario_quando_a_memoria_e_o_banco_sao_iguais_e_a_inclusao_e_forcada()
        {
            object valueMemory = 2;
            object valueDb = 2;

            var xml = ObterXmlVazio();

            var xmlAtualizado = xml.AppendUserField(
                NomeDaPropriedade,
                valueMemory,
                valueDb,
                forcarInclusao: ForcarInclusao);

            Assert.Equal(ObterElementoXml(NomeDaPropriedade, valueMemory), xmlAtualizado.ToString());
        }
    }
}
