/*
 * Tests the AddNew extension on the JSON object used as a Service Layer payload. They check when a
 * key is written and in what form its value is stored. Each test gets a fresh empty json from
 * DadosDePayloadDoServiceLayerParaTeste.ObterJsonVazio(), builds payloads with ObterPayload
 * (varying only the field under test), calls AddNew once, and then expects either exactly one
 * entry with a given value or no entry at all. The tests fall into three groups: selector
 * overloads that compare memory against database, selector overloads that read memory only, and
 * overloads that take the values directly. Apart from the constants, nothing is shared between
 * tests.
 */
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Extencoes;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Extencoes
{
    /// <summary>
    /// Testes unitários da extensão que monta o payload em JSON do Service Layer do SAP.
    ///
    /// O foco aqui é garantir a regra de OMISSÃO: um campo só é colocado no json quando o valor
    /// que veio da aplicação (memória) é DIFERENTE do valor que está gravado no banco
    /// (valor atual). Se forem iguais, o campo é pulado — isso evita alterar no SAP algo que não mudou.
    /// </summary>
    public class TesteExtensaoJson
    {
        /// <summary>
        /// A single key is used by every test, and it never collides because each test starts from
        /// its own empty json. Assertions read the value back through this same key, so a renamed
        /// key would fail them.
        /// </summary>
        private const string NomeDaPropriedade = "U_ValorDaParcela";
        /// <summary>
        /// The text the boolean conversion is expected to produce for true. The false counterpart
        /// sits below, and the tests compare against these exact strings, case included.
        /// </summary>
        private const string IndicadorVerdadeiroDoSap = "tYES";
        private const string IndicadorFalsoDoSap = "tNO";
        /// <summary>
        /// Despite the name, this holds an expected result and not a pattern: it is the text
        /// dataNova must become in year-month-day form. Changing dataNova requires changing this
        /// value too.
        /// </summary>
        private const string FormatoDeDataDoServiceLayer = "2026-09-11";

        // ---------------------------------------------------------------
        // Parte 1: montagem a partir das sobrecargas tipadas com seletor
        // (AddNew com seletor de propriedade)
        // ---------------------------------------------------------------

        [Fact]
        public void Deve_adicionar_valor_decimal_convertido_para_double_quando_memoria_difere_do_banco()
        {
            // memória: 150.75 (o que a aplicação quer gravar)
            // banco: 100    (o que está gravado hoje)
            // como são diferentes, o campo deve ser adicionado
            var json = DadosDePayloadDoServiceLayerParaTeste.ObterJsonVazio();
            // Both payloads come from the same helper and differ only in valorDecimal, so any
            // inclusion can come only from that field. Here 100.00m against 150.75m is the
            // difference under test.
            var dadosDePayloadGravadosAtualmenteParaTeste = DadosDePayloadDoServiceLayerParaTeste.ObterPayload(valorDecimal: 100.00m);
            var dadosDePayloadQueguardamosEmMemoriaParaTeste = DadosDePayloadDoServiceLayerParaTeste.ObterPayload(valorDecimal: 150.75m);

            // Argument order is memory first, database second. If they were swapped, AddNew would
            // write 100.0 and the assertion below would fail, which is why the two values are
            // distinct.
            json.AddNew(
                NomeDaPropriedade,
                dadosDePayloadQueguardamosEmMemoriaParaTeste,
                dadosDePayloadGravadosAtualmenteParaTeste,
                t => t.ValorDecimal);

            // Assert.Single proves that AddNew wrote only the named key and nothing derived from
            // the other payload fields.
            Assert.Single(json);
            // The 150.75 literal has no suffix, so it is a double. This separates the selector
            // path for decimal from the direct decimal overload further down, which is expected to
            // keep 99.90m as a decimal.
            Assert.Equal(150.75, json[NomeDaPropriedade]); // convertido para double
        }

        [Fact]
        public void Nao_deve_adicionar_valor_decimal_quando_memoria_e_banco_sao_iguais()
        {
            // regra de omissão: aqui os dois valores são iguais (150.75 == 150.75)
            // por isso o campo NÃO deve ser colocado no JSON
            var json = DadosDePayloadDoServiceLayerParaTeste.ObterJsonVazio();
            // Both payloads receive the same 150.75m, so the comparison finds no difference.
            var dadosDePayloadGravadosAtualmenteParaTeste = DadosDePayloadDoServiceLayerParaTeste.ObterPayload(valorDecimal: 150.75m);
            var dadosDePayloadQueguardamosEmMemoriaParaTeste = DadosDePayloadDoServiceLayerParaTeste.ObterPayload(valorDecimal: 150.75m);

            json.AddNew(
                NomeDaPropriedade,
                dadosDePayloadQueguardamosEmMemoriaParaTeste,
                dadosDePayloadGravadosAtualmenteParaTeste,
                t => t.ValorDecimal);

            // An empty json means the key is absent, not present with a null or zero value.
            Assert.Empty(json);
        }

        [Fact]
        public void Deve_adicionar_valor_double_quando_memoria_difere_do_banco()
        {
            // a sobrecarga double serve para campos que o SAP guarda como double direto,
            // sem conversão (aqui memória 42.5 é diferente do banco 10)
            var json = DadosDePayloadDoServiceLayerParaTeste.ObterJsonVazio();
            // The values 10d and 42.5d are both exact in binary floating point, so the equality
            // check is not affected by rounding.
            var dadosDePayloadGravadosAtualmenteParaTeste = DadosDePayloadDoServiceLayerParaTeste.ObterPayload(valorDouble: 10d);
            var dadosDePayloadQueguardamosEmMemoriaParaTeste = DadosDePayloadDoServiceLayerParaTeste.ObterPayload(valorDouble: 42.5d);

            json.AddNew(
                NomeDaPropriedade,
                dadosDePayloadQueguardamosEmMemoriaParaTeste,
                dadosDePayloadGravadosAtualmenteParaTeste,
                t => t.ValorDouble);

            Assert.Single(json);
            // No conversion is expected here: the double read by the selector is the double
            // stored.
            Assert.Equal(42.5d, json[NomeDaPropriedade]);
        }

        [Fact]
        public void Nao_deve_adicionar_valor_double_quando_memoria_e_banco_sao_iguais()
        {
            // memória igual ao banco (42.5 == 42.5) → omite
            var json = DadosDePayloadDoServiceLayerParaTeste.ObterJsonVazio();
            // With 42.5d on both sides the comparison is exactly equal, and the field is left out.
            var dadosDePayloadGravadosAtualmenteParaTeste = DadosDePayloadDoServiceLayerParaTeste.ObterPayload(valorDouble: 42.5d);
            var dadosDePayloadQueguardamosEmMemoriaParaTeste = DadosDePayloadDoServiceLayerParaTeste.ObterPayload(valorDouble: 42.5d);

            json.AddNew(
                NomeDaPropriedade,
                dadosDePayloadQueguardamosEmMemoriaParaTeste,
                dadosDePayloadGravadosAtualmenteParaTeste,
                t => t.ValorDouble);

            Assert.Empty(json);
        }

        [Fact]
        public void Deve_adicionar_texto_quando_memoria_difere_do_banco()
        {
            // texto diferente do banco → campo entra (ex.: renegociação trocou o boleto anterior)
            var json = DadosDePayloadDoServiceLayerParaTeste.ObterJsonVazio();
            // Only the payload text differs. "Boleto original" against "Boleto renegociado"
            // triggers inclusion, and only the memory text is written.
            var dadosDePayloadGravadosAtualmenteParaTeste = DadosDePayloadDoServiceLayerParaTeste.ObterPayload(texto: "Boleto original");
            var dadosDePayloadQueguardamosEmMemoriaParaTeste = DadosDePayloadDoServiceLayerParaTeste.ObterPayload(texto: "Boleto renegociado");

            json.AddNew(
                NomeDaPropriedade,
                dadosDePayloadQueguardamosEmMemoriaParaTeste,
                dadosDePayloadGravadosAtualmenteParaTeste,
                t => t.Texto);

            Assert.Single(json);
            // The written value is the memory payload's text, never the database one.
            Assert.Equal("Boleto renegociado", json[NomeDaPropriedade]);
        }

        [Fact]
        public void Nao_deve_adicionar_texto_quando_memoria_e_banco_sao_iguais()
        {
            // textos iguais → omite o campo
            var json = DadosDePayloadDoServiceLayerParaTeste.ObterJsonVazio();
            // Two identical literals, so the text comparison reports equality and nothing is
            // written.
            var dadosDePayloadGravadosAtualmenteParaTeste = DadosDePayloadDoServiceLayerParaTeste.ObterPayload(texto: "Boleto original");
            var dadosDePayloadQueguardamosEmMemoriaParaTeste = DadosDePayloadDoServiceLayerParaTeste.ObterPayload(texto: "Boleto original");

            json.AddNew(
                NomeDaPropriedade,
                dadosDePayloadQueguardamosEmMemoriaParaTeste,
                dadosDePayloadGravadosAtualmenteParaTeste,
                t => t.Texto);

            Assert.Empty(json);
        }

        [Fact]
        public void Deve_adicionar_numero_inteiro_quando_memoria_difere_do_banco()
        {
            // inteiro diferente do banco → campo entra
            var json = DadosDePayloadDoServiceLayerParaTeste.ObterJsonVazio();
            // An int selector: 3 in the database against 7 in memory.
            var dadosDePayloadGravadosAtualmenteParaTeste = DadosDePayloadDoServiceLayerParaTeste.ObterPayload(numero: 3);
            var dadosDePayloadQueguardamosEmMemoriaParaTeste = DadosDePayloadDoServiceLayerParaTeste.ObterPayload(numero: 7);

            json.AddNew(
                NomeDaPropriedade,
                dadosDePayloadQueguardamosEmMemoriaParaTeste,
                dadosDePayloadGravadosAtualmenteParaTeste,
                t => t.Numero);

            Assert.Single(json);
            // The expected value is an int, and 7 is kept without any conversion.
            Assert.Equal(7, json[NomeDaPropriedade]);
        }

        [Fact]
        public void Nao_deve_adicionar_numero_inteiro_quando_memoria_e_banco_sao_iguais()
        {
            // inteiros iguais → omite o campo
            var json = DadosDePayloadDoServiceLayerParaTeste.ObterJsonVazio();
            // The value 7 on both sides is a non-zero value that still gets omitted, which shows
            // the omission comes from the comparison and not from a default check.
            var dadosDePayloadGravadosAtualmenteParaTeste = DadosDePayloadDoServiceLayerParaTeste.ObterPayload(numero: 7);
            var dadosDePayloadQueguardamosEmMemoriaParaTeste = DadosDePayloadDoServiceLayerParaTeste.ObterPayload(numero: 7);

            json.AddNew(
                NomeDaPropriedade,
                dadosDePayloadQueguardamosEmMemoriaParaTeste,
                dadosDePayloadGravadosAtualmenteParaTeste,
                t => t.Numero);

            Assert.Empty(json);
        }

        [Fact]
        public void Deve_adicionar_data_formatada_para_o_service_layer_quando_memoria_difere_do_banco()
        {
            // a propriedade de data é convertida de DateTime para string no formato
            // "yyyy-MM-dd" que o Service Layer aceita
            var dataNova = new System.DateTime(2026, 9, 11);
            // One day apart is enough to count as different. The time component is zero on both,
            // so only the date part takes part.
            var dataAntiga = new System.DateTime(2026, 9, 10);

            var json = DadosDePayloadDoServiceLayerParaTeste.ObterJsonVazio();
            var dadosDePayloadGravadosAtualmenteParaTeste = DadosDePayloadDoServiceLayerParaTeste.ObterPayload(data: dataAntiga);
            var dadosDePayloadQueguardamosEmMemoriaParaTeste = DadosDePayloadDoServiceLayerParaTeste.ObterPayload(data: dataNova);

            json.AddNew(
                NomeDaPropriedade,
                dadosDePayloadQueguardamosEmMemoriaParaTeste,
                dadosDePayloadGravadosAtualmenteParaTeste,
                t => t.Data);

            Assert.Single(json);
            // The stored value is text and not DateTime: dataNova becomes the expected string held
            // in the constant.
            Assert.Equal(FormatoDeDataDoServiceLayer, json[NomeDaPropriedade]);
        }

        [Fact]
        public void Nao_deve_adicionar_data_quando_memoria_e_banco_sao_iguais()
        {
            // datas iguais → omite o campo
            var dataIgual = new System.DateTime(2026, 9, 11);

            var json = DadosDePayloadDoServiceLayerParaTeste.ObterJsonVazio();
            // The same DateTime instance feeds both payloads, so they compare equal.
            var dadosDePayloadGravadosAtualmenteParaTeste = DadosDePayloadDoServiceLayerParaTeste.ObterPayload(data: dataIgual);
            var dadosDePayloadQueguardamosEmMemoriaParaTeste = DadosDePayloadDoServiceLayerParaTeste.ObterPayload(data: dataIgual);

            json.AddNew(
                NomeDaPropriedade,
                dadosDePayloadQueguardamosEmMemoriaParaTeste,
                dadosDePayloadGravadosAtualmenteParaTeste,
                t => t.Data);

            Assert.Empty(json);
        }

        [Fact]
        public void Deve_adicionar_indicador_do_sap_quando_memoria_difere_do_banco()
        {
            // booleano é convertido para o texto que o SAP espera: tYES / tNO
            var json = DadosDePayloadDoServiceLayerParaTeste.ObterJsonVazio();
            // Database false against memory true. Together with the next test, this covers both
            // directions, so a conversion that always produced tYES would be caught.
            var dadosDePayloadGravadosAtualmenteParaTeste = DadosDePayloadDoServiceLayerParaTeste.ObterPayload(indicador: false);
            var dadosDePayloadQueguardamosEmMemoriaParaTeste = DadosDePayloadDoServiceLayerParaTeste.ObterPayload(indicador: true);

            json.AddNew(
                NomeDaPropriedade,
                dadosDePayloadQueguardamosEmMemoriaParaTeste,
                dadosDePayloadGravadosAtualmenteParaTeste,
                t => t.Indicador);

            Assert.Single(json);
            // The stored value is the string tYES, not the boolean true.
            Assert.Equal(IndicadorVerdadeiroDoSap, json[NomeDaPropriedade]);
        }

        [Fact]
        public void Deve_adicionar_indicador_falso_do_sap_quando_memoria_difere_do_banco()
        {
            // booleano falso → vai como tNO
            var json = DadosDePayloadDoServiceLayerParaTeste.ObterJsonVazio();
            // The reverse case: database true against memory false. It proves false is converted
            // to its own text.
            var dadosDePayloadGravadosAtualmenteParaTeste = DadosDePayloadDoServiceLayerParaTeste.ObterPayload(indicador: true);
            var dadosDePayloadQueguardamosEmMemoriaParaTeste = DadosDePayloadDoServiceLayerParaTeste.ObterPayload(indicador: false);

            json.AddNew(
                NomeDaPropriedade,
                dadosDePayloadQueguardamosEmMemoriaParaTeste,
                dadosDePayloadGravadosAtualmenteParaTeste,
                t => t.Indicador);

            Assert.Single(json);
            // Expects tNO, confirming that false is written and not skipped when it differs from
            // the database.
            Assert.Equal(IndicadorFalsoDoSap, json[NomeDaPropriedade]);
        }

        [Fact]
        public void Nao_deve_adicionar_indicador_do_sap_quando_memoria_e_banco_sao_iguais()
        {
            // booleanos iguais → omite o campo
            var json = DadosDePayloadDoServiceLayerParaTeste.ObterJsonVazio();
            // Both are true, so the field is omitted just like the other types. The conversion to
            // text does not affect the comparison.
            var dadosDePayloadGravadosAtualmenteParaTeste = DadosDePayloadDoServiceLayerParaTeste.ObterPayload(indicador: true);
            var dadosDePayloadQueguardamosEmMemoriaParaTeste = DadosDePayloadDoServiceLayerParaTeste.ObterPayload(indicador: true);

            json.AddNew(
                NomeDaPropriedade,
                dadosDePayloadQueguardamosEmMemoriaParaTeste,
                dadosDePayloadGravadosAtualmenteParaTeste,
                t => t.Indicador);

            Assert.Empty(json);
        }

        // ---------------------------------------------------------------
        // Parte 2: sobrecarga AddNew() de 3 parâmetros, só com o valor da memória
        // (não há valor do banco para comparar)
        // ---------------------------------------------------------------
        [Fact]
        public void Deve_adicionar_texto_apenas_da_memoria_quando_preenchido()
        {
            // qualquer texto preenchido é adicionado
            var json = DadosDePayloadDoServiceLayerParaTeste.ObterJsonVazio();
            // Without a database payload, the text is only checked for being filled. "Pagamento
            // via PIX" is non-empty and goes in.
            var dadosDePayloadQueguardamosEmMemoriaParaTeste = DadosDePayloadDoServiceLayerParaTeste.ObterPayload(texto: "Pagamento via PIX");

            json.AddNew(
                NomeDaPropriedade,
                dadosDePayloadQueguardamosEmMemoriaParaTeste,
                t => t.Texto);

            Assert.Single(json);
            Assert.Equal("Pagamento via PIX", json[NomeDaPropriedade]);
        }

        [Fact]
        public void Nao_deve_adicionar_texto_apenas_da_memoria_quando_vazio()
        {
            // texto vazio não é preenchido → fica fora do JSON
            var json = DadosDePayloadDoServiceLayerParaTeste.ObterJsonVazio();
            // ObterPayload with no arguments is expected to leave Texto without content. The test
            // depends on that helper default to hit the omission branch.
            var dadosDePayloadQueguardamosEmMemoriaParaTeste = DadosDePayloadDoServiceLayerParaTeste.ObterPayload();

            json.AddNew(
                NomeDaPropriedade,
                dadosDePayloadQueguardamosEmMemoriaParaTeste,
                t => t.Texto);

            Assert.Empty(json);
        }

        [Fact]
        public void Deve_adicionar_numero_apenas_da_memoria_quando_diferente_do_padrao()
        {
            // inteiro diferente de 0 → entra
            var json = DadosDePayloadDoServiceLayerParaTeste.ObterJsonVazio();
            // The value 9 is different from the int default, so it goes in. Here the comparison is
            // against the default, not against a database value.
            var dadosDePayloadQueguardamosEmMemoriaParaTeste = DadosDePayloadDoServiceLayerParaTeste.ObterPayload(numero: 9);

            json.AddNew(
                NomeDaPropriedade,
                dadosDePayloadQueguardamosEmMemoriaParaTeste,
                t => t.Numero);

            Assert.Single(json);
            Assert.Equal(9, json[NomeDaPropriedade]);
        }

        [Fact]
        public void Nao_deve_adicionar_numero_apenas_da_memoria_quando_igual_ao_padrao()
        {
            // inteiro igual a default (0) → fica fora
            var json = DadosDePayloadDoServiceLayerParaTeste.ObterJsonVazio();
            // Without arguments, Numero is expected to be 0. For the memory-only overload, a real
            // zero cannot be written, because it is indistinguishable from "not filled".
            var dadosDePayloadQueguardamosEmMemoriaParaTeste = DadosDePayloadDoServiceLayerParaTeste.ObterPayload();

            json.AddNew(
                NomeDaPropriedade,
                dadosDePayloadQueguardamosEmMemoriaParaTeste,
                t => t.Numero);

            Assert.Empty(json);
        }

        [Fact]
        public void Deve_adicionar_indicador_verdadeiro_apenas_da_memoria_sem_comparar_com_o_banco()
        {
            // booleano da memória sempre entra; verdadeiro → vai como tYES
            var json = DadosDePayloadDoServiceLayerParaTeste.ObterJsonVazio();
            // Unlike text and int, the memory-only boolean has no omission rule. Both true and
            // false are written.
            var dadosDePayloadQueguardamosEmMemoriaParaTeste = DadosDePayloadDoServiceLayerParaTeste.ObterPayload(indicador: true);

            json.AddNew(
                NomeDaPropriedade,
                dadosDePayloadQueguardamosEmMemoriaParaTeste,
                t => t.Indicador);

            Assert.Single(json);
            Assert.Equal(IndicadorVerdadeiroDoSap, json[NomeDaPropriedade]);
        }

        [Fact]
        public void Deve_adicionar_indicador_falso_apenas_da_memoria_sem_comparar_com_o_banco()
        {
            // booleano falso → vai como tNO
            var json = DadosDePayloadDoServiceLayerParaTeste.ObterJsonVazio();
            // false is the bool default, yet it is still added as tNO. This contrasts with the int
            // 0, which was omitted above.
            var dadosDePayloadQueguardamosEmMemoriaParaTeste = DadosDePayloadDoServiceLayerParaTeste.ObterPayload(indicador: false);

            json.AddNew(
                NomeDaPropriedade,
                dadosDePayloadQueguardamosEmMemoriaParaTeste,
                t => t.Indicador);

            Assert.Single(json);
            Assert.Equal(IndicadorFalsoDoSap, json[NomeDaPropriedade]);
        }

        // ---------------------------------------------------------------
        // Parte 3: sobrecargas que recebem os valores direto, sem seletor
        // ---------------------------------------------------------------

        [Fact]
        public void Deve_adicionar_texto_direto_quando_difere_do_valor_do_banco()
        {
            // comparação direta texto × texto: diferentes → entra
            var json = DadosDePayloadDoServiceLayerParaTeste.ObterJsonVazio();

            // Named arguments make the order clear. The direct overload takes plain strings
            // without any payload, and the comparison is the same as with the selector.
            json.AddNew(
                NomeDaPropriedade,
                valorDaMemoria: "Titulo em aberto",
                valorDoBanco: "Titulo liquidado");

            Assert.Single(json);
            Assert.Equal("Titulo em aberto", json[NomeDaPropriedade]);
        }

        [Fact]
        public void Nao_deve_adicionar_texto_direto_quando_igual_ao_valor_do_banco()
        {
            // textos iguais → omite
            var json = DadosDePayloadDoServiceLayerParaTeste.ObterJsonVazio();

            // Identical strings produce omission, the same as in the selector path.
            json.AddNew(
                NomeDaPropriedade,
                valorDaMemoria: "Titulo liquidado",
                valorDoBanco: "Titulo liquidado");

            Assert.Empty(json);
        }

        [Fact]
        public void Deve_adicionar_numero_direto_quando_o_valor_do_banco_e_omitido()
        {
            // a sobrecarga de inteiro deixa o valor do banco como opcional:
            // sem banco para comparar, a simples presença do valor da memória já conta
            var json = DadosDePayloadDoServiceLayerParaTeste.ObterJsonVazio();

            // Only the memory value is passed. With the database value omitted, 4 is written,
            // since the difference check has nothing to block it.
            json.AddNew(NomeDaPropriedade, 4);

            Assert.Single(json);
            // The int stays an int, with no text or double conversion.
            Assert.Equal(4, json[NomeDaPropriedade]);
        }

        [Fact]
        public void Nao_deve_adicionar_numero_direto_quando_igual_ao_valor_do_banco()
        {
            // inteiros iguais → omite
            var json = DadosDePayloadDoServiceLayerParaTeste.ObterJsonVazio();

            // 4 against 4: passing the database value explicitly turns the comparison back on, and
            // the key stays out.
            json.AddNew(NomeDaPropriedade, valorDaMemoria: 4, valorDoBanco: 4);

            Assert.Empty(json);
        }

        [Fact]
        public void Deve_adicionar_decimal_direto_quando_difere_do_valor_do_banco()
        {
            // decimal compara direto, sem conversão para double
            var json = DadosDePayloadDoServiceLayerParaTeste.ObterJsonVazio();

            // In the direct decimal overload, 99.90m against 80.00m. Unlike the selector path, the
            // value is expected to remain decimal.
            json.AddNew(
                NomeDaPropriedade,
                valorDaMemoria: 99.90m,
                valorDoBanco: 80.00m);

            Assert.Single(json);
            // The 99.90m literal is decimal, so a conversion to double would make this assertion
            // fail.
            Assert.Equal(99.90m, json[NomeDaPropriedade]);
        }

        [Fact]
        public void Nao_deve_adicionar_decimal_direto_quando_igual_ao_valor_do_banco()
        {
            // decimais iguais → omite
            var json = DadosDePayloadDoServiceLayerParaTeste.ObterJsonVazio();

            // Equal decimals produce omission.
            json.AddNew(NomeDaPropriedade, valorDaMemoria: 99.90m, valorDoBanco: 99.90m);

            Assert.Empty(json);
        }

        [Fact]
        public void Deve_adicionar_double_direto_quando_difere_do_valor_do_banco()
        {
            // double compara direto, sem conversão para decimal
            var json = DadosDePayloadDoServiceLayerParaTeste.ObterJsonVazio();

            // 12.25d is exact in binary, so the stored value matches the literal without any
            // tolerance.
            json.AddNew(NomeDaPropriedade, valorDaMemoria: 12.25d, valorDoBanco: 10d);

            Assert.Single(json);
            Assert.Equal(12.25d, json[NomeDaPropriedade]);
        }

        [Fact]
        public void Nao_deve_adicionar_double_direto_quando_igual_ao_valor_do_banco()
        {
            // doubles iguais → omite
            var json = DadosDePayloadDoServiceLayerParaTeste.ObterJsonVazio();

            // Identical doubles: no difference, so nothing is written.
            json.AddNew(NomeDaPropriedade, valorDaMemoria: 12.25d, valorDoBanco: 12.25d);

            Assert.Empty(json);
        }

        [Fact]
        public void Deve_adicionar_objeto_double_convertido_para_texto_invariante()
        {
            // quando o campo chega como object e vale double, é escrito como texto usando
            // conversão invariante de cultura (CultureInfo.InvariantCulture):
            // ponto como separador decimal, independente da máquina
            object memoria = 1234.5d;
            // The database 0d differs from memory 1234.5d, so the field goes in. The interesting
            // part is the format in which it is stored.
            object banco = 0d;

            var json = DadosDePayloadDoServiceLayerParaTeste.ObterJsonVazio();

            json.AddNew(NomeDaPropriedade, memoria, banco);

            Assert.Single(json);
            // The expected value is the string "1234.5", with a dot as separator. In a culture
            // whose separator is a comma, a current-culture conversion would produce something
            // else and fail this check.
            Assert.Equal("1234.5", json[NomeDaPropriedade]);
        }

        [Fact]
        public void Deve_adicionar_objeto_nao_double_sem_conversao()
        {
            // quando o campo chega como object e vale string, vai cru, sem conversão
            object memoria = "Remessa gerada";
            // Object-typed strings: the double-specific branch does not apply, so the value is
            // expected to be stored as received.
            object banco = "Remessa pendente";

            var json = DadosDePayloadDoServiceLayerParaTeste.ObterJsonVazio();

            json.AddNew(NomeDaPropriedade, memoria, banco);

            Assert.Single(json);
            // The expected value is the string exactly as it was, without formatting or quotes
            // added.
            Assert.Equal("Remessa gerada", json[NomeDaPropriedade]);
        }

        [Fact]
        public void Nao_deve_adicionar_objeto_quando_igual_ao_valor_do_banco()
        {
            // objects iguais → omite
            object memoria = "Remessa gerada";
            // The same text on both sides, boxed as object, leads to omission, just like the typed
            // overloads.
            object banco = "Remessa gerada";

            var json = DadosDePayloadDoServiceLayerParaTeste.ObterJsonVazio();

            json.AddNew(NomeDaPropriedade, memoria, banco);

            // This closes the object group. Equality between memory and database suppresses the
            // key whatever the runtime type of the value.
            Assert.Empty(json);
        }
    }
}
