/*
 * Tests how ConversaoDeNotaFiscalSapEmXml turns a NotaFiscal into the inclusion XML, and how it
 * compares that note with the one already in the database. Each test builds a note with
 * DadosDeNotaFiscalParaTeste and calls ObterXml, passing either null or a database note. It then
 * checks the resulting string with substring, ordering or exact-equality assertions. The
 * exact-equality tests use ObterGrupo to cut one group element out of the XML. They compare it
 * with strings built by the private helpers at the end, so those helpers must follow the
 * converter's field order and number formatting exactly.
 */
using System.Collections.Generic;
using System.Globalization;
using MeldeVel.Dominio.Sbo.NotasFiscal;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.NotasFiscal;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.NotasFiscal
{
    /// <summary>
    /// Testes da conversão da nota fiscal para o XML de inclusão, incluindo
    /// os cenários de alteração, em que o XML gerado contém apenas o que
    /// difere da nota fiscal do banco.
    /// </summary>
    public class TestesConversaoDeNotaFiscalSapEmXml
    {
        #region - Propriedades e Campos Privados -

        /// <summary>
        /// Tag names of the collection groups that ObterGrupo cuts out and the exact-match tests
        /// rebuild. A change in the converter's tag names must be mirrored here, or ObterGrupo will
        /// not find the group.
        /// </summary>
        private const string GrupoDeLinhas = "Document_Lines";
        private const string GrupoDeDespesas = "DocumentsAdditionalExpenses";
        private const string GrupoDeParcelas = "Document_Installments";
        private const string GrupoDeReferencias = "DocumentReference";
        /// <summary>
        /// Value the tests expect in WTLiable for a line that is subject to withholding.
        /// ObterLinhaCompletaEmXml hardcodes it, so that helper only describes liable lines.
        /// </summary>
        private const string SujeitoIrfSim = "tYES";
        /// <summary>
        /// RefObjType the tests expect for the reference built by ObterReferencia(1, 13), as used
        /// in ObterReferenciaDeNotaFiscalCompletaEmXml.
        /// </summary>
        private const string ReferenciaNotaFiscalDeSaida = "rot_SalesInvoice";

        #endregion

        #region - Métodos Públicos -

        /// <summary>
        /// Checks the fixed envelope: the UTF-16 declaration at the very start, the object and
        /// version headers, and the opening tag of every group. This note has a line but nothing
        /// added to its installments, expenses or references, so those groups must still be
        /// written.
        /// </summary>
        [Xunit.Fact]
        public void Deve_gerar_o_envelope_xml_basico_da_nota_fiscal()
        {
            var conversaoDeXml = new ConversaoDeNotaFiscalSapEmXml();
            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: true);

            // A null database note makes every field of the note count as different, so this is
            // the plain inclusion path.
            var xml = conversaoDeXml.ObterXml(notaFiscal, notaFiscalDoBanco: null);

            Xunit.Assert.StartsWith("<?xml version=\"1.0\" encoding=\"UTF-16\"?>", xml);
            Xunit.Assert.Contains("<Object>13</Object>", xml);
            Xunit.Assert.Contains("<Version>2</Version>", xml);
            Xunit.Assert.Contains("<Documents>", xml);
            Xunit.Assert.Contains("<Document_Lines>", xml);
            Xunit.Assert.Contains("<Document_TaxExtension>", xml);
            Xunit.Assert.Contains("<Document_Installments>", xml);
            Xunit.Assert.Contains("<DocumentsAdditionalExpenses>", xml);
            Xunit.Assert.Contains("<DocumentReference>", xml);
            // The expected text is matched character for character, so the spelling must stay
            // exactly as the converter writes it.
            Xunit.Assert.Contains("<ImportOrExportType>et_IpmortsOrExports</ImportOrExportType>", xml);
        }

        /// <summary>
        /// With no database note, the converter must compare against an empty one rather than fail.
        /// The header CardCode showing up proves the comparison ran against empty values.
        /// </summary>
        [Xunit.Fact]
        public void Deve_usar_nota_fiscal_do_banco_vazia_quando_nao_informada()
        {
            var conversaoDeXml = new ConversaoDeNotaFiscalSapEmXml();
            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalComCabecalhoCompleto(comLinha: false);

            var xml = conversaoDeXml.ObterXml(notaFiscal, notaFiscalDoBanco: null);

            Xunit.Assert.Contains("<CardCode>C000001</CardCode>", xml);
        }

        [Xunit.Fact]
        public void Deve_definir_o_tipo_do_documento_como_itens_quando_o_tipo_da_nota_for_items()
        {
            var conversaoDeXml = new ConversaoDeNotaFiscalSapEmXml();
            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: true);
            // Zero is the only type value that the two tests below map to the items document type.
            notaFiscal.TipoDeNota = 0;

            var xml = conversaoDeXml.ObterXml(notaFiscal, notaFiscalDoBanco: null);

            Xunit.Assert.Contains("<DocType>dDocument_Items</DocType>", xml);
        }

        [Xunit.Fact]
        public void Deve_definir_o_tipo_do_documento_como_servico_para_qualquer_outro_tipo()
        {
            var conversaoDeXml = new ConversaoDeNotaFiscalSapEmXml();
            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: true);
            // 99 is an arbitrary non-zero value. Any type other than zero is expected to fall
            // through to the service document type.
            notaFiscal.TipoDeNota = 99;

            var xml = conversaoDeXml.ObterXml(notaFiscal, notaFiscalDoBanco: null);

            Xunit.Assert.Contains("<DocType>dDocument_Service</DocType>", xml);
        }

        /// <summary>
        /// Against a null database note, every filled header field differs and must be written.
        /// Dates are expected in the compact yyyyMMdd form, for example a date of 5 March 2024
        /// becomes 20240305.
        /// </summary>
        [Xunit.Fact]
        public void Deve_incluir_campos_do_cabecalho_que_diferem_do_banco()
        {
            var conversaoDeXml = new ConversaoDeNotaFiscalSapEmXml();
            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalComCabecalhoCompleto(comLinha: false);

            var xml = conversaoDeXml.ObterXml(notaFiscal, notaFiscalDoBanco: null);

            Xunit.Assert.Contains($"<DocDate>{DadosDeNotaFiscalParaTeste.DataDoDocumento:yyyyMMdd}</DocDate>", xml);
            Xunit.Assert.Contains($"<DocDueDate>{DadosDeNotaFiscalParaTeste.DataDeVencimento:yyyyMMdd}</DocDueDate>", xml);
            Xunit.Assert.Contains("<CardCode>C000001</CardCode>", xml);
            Xunit.Assert.Contains("<CardName>Cliente Teste LTDA</CardName>", xml);
            Xunit.Assert.Contains("<Comments>Observacao de teste</Comments>", xml);
            Xunit.Assert.Contains("<SequenceCode>55</SequenceCode>", xml);
            Xunit.Assert.Contains("<BPL_IDAssignedToInvoice>3</BPL_IDAssignedToInvoice>",
                xml);
            Xunit.Assert.Contains("<PaymentGroupCode>7</PaymentGroupCode>", xml);
            Xunit.Assert.Contains("<PaymentMethod>30</PaymentMethod>", xml);
            Xunit.Assert.Contains("<ControlAccount>1.01.01</ControlAccount>", xml);
            Xunit.Assert.Contains("<SalesPersonCode>12</SalesPersonCode>", xml);
        }

        /// <summary>
        /// Both notes come from the same factory call, so every header value matches and each
        /// compared field must be left out.
        /// </summary>
        [Xunit.Fact]
        public void Nao_deve_incluir_campos_do_cabecalho_que_sao_iguais_aos_do_banco()
        {
            var conversaoDeXml = new ConversaoDeNotaFiscalSapEmXml();
            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalComCabecalhoCompleto(comLinha: false);
            // This is a separate instance built the same way, so equality must come from the
            // values and not from the reference.
            var notaFiscalDoBanco = DadosDeNotaFiscalParaTeste.ObterNotaFiscalComCabecalhoCompleto(comLinha: false);

            var xml = conversaoDeXml.ObterXml(notaFiscal, notaFiscalDoBanco);

            Xunit.Assert.DoesNotContain("<DocDate>", xml);
            Xunit.Assert.DoesNotContain("<DocDueDate>", xml);
            Xunit.Assert.DoesNotContain("<CardCode>", xml);
            Xunit.Assert.DoesNotContain("<CardName>", xml);
            Xunit.Assert.DoesNotContain("<Comments>", xml);
            Xunit.Assert.DoesNotContain("<SequenceCode>", xml);
            Xunit.Assert.DoesNotContain("<BPL_IDAssignedToInvoice>", xml);
            Xunit.Assert.DoesNotContain("<PaymentGroupCode>", xml);
            Xunit.Assert.DoesNotContain("<PaymentMethod>", xml);
            Xunit.Assert.DoesNotContain("<ControlAccount>", xml);
            Xunit.Assert.DoesNotContain("<SalesPersonCode>", xml);

            // DiscountPercent and JournalMemo are expected even though they equal the database
            // values, so the converter always writes these two. The invariant culture pins the
            // format to "5.5", never "5,5".
            Xunit.Assert.Contains($"<DiscountPercent>{5.5.ToString(CultureInfo.InvariantCulture)}</DiscountPercent>",
                xml);
            Xunit.Assert.Contains("<JournalMemo>Diario de teste</JournalMemo>", xml);
        }

        /// <summary>
        /// The lines must come out sorted by line number. Both WTLiable values must appear, so the
        /// test data holds one liable line and one non-liable line.
        /// </summary>
        [Xunit.Fact]
        public void Deve_incluir_uma_linha_para_cada_item_ordenadas_pelo_numero_da_linha_e_refletir_o_sujeito_a_irf()
        {
            var conversaoDeXml = new ConversaoDeNotaFiscalSapEmXml();
            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: false);
            notaFiscal.Linhas.AddRange(DadosDeNotaFiscalParaTeste.ObterLinhasParaTeste());

            var xml = conversaoDeXml.ObterXml(notaFiscal, notaFiscalDoBanco: null);

            // Ordering is checked by the position of each LineNum tag in the text. A missing tag
            // gives -1, which the first two asserts reject before the order is compared.
            var posicaoDaPrimeiraLinha = xml.IndexOf("<LineNum>1</LineNum>");
            var posicaoDaSegundaLinha = xml.IndexOf("<LineNum>2</LineNum>");

            Xunit.Assert.True(posicaoDaPrimeiraLinha >= 0);
            Xunit.Assert.True(posicaoDaSegundaLinha >= 0);
            Xunit.Assert.True(posicaoDaPrimeiraLinha < posicaoDaSegundaLinha);
            Xunit.Assert.Contains("<ItemCode>ITEM001</ItemCode>", xml);
            Xunit.Assert.Contains("<ItemDescription>Produto Um</ItemDescription>", xml);
            Xunit.Assert.Contains($"<WTLiable>{SujeitoIrfSim}</WTLiable>", xml);
            Xunit.Assert.Contains("<WTLiable>tNO</WTLiable>", xml);
        }

        /// <summary>
        /// An empty collection still produces its group element, with nothing between the opening
        /// and closing tags.
        /// </summary>
        [Xunit.Fact]
        public void Nao_deve_incluir_linhas_quando_a_nota_nao_tiver_itens()
        {
            var conversaoDeXml = new ConversaoDeNotaFiscalSapEmXml();
            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: false);

            var xml = conversaoDeXml.ObterXml(notaFiscal, notaFiscalDoBanco: null);

            Xunit.Assert.Contains("<Document_Lines></Document_Lines>", xml);
        }

        /// <summary>
        /// Expenses must be written sorted by expense code, so code 10 has to appear before code 20
        /// in the text.
        /// </summary>
        [Xunit.Fact]
        public void Deve_incluir_uma_despesa_para_cada_item_ordenadas_pelo_codigo_da_despesa()
        {
            var conversaoDeXml = new ConversaoDeNotaFiscalSapEmXml();
            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: true);
            notaFiscal.Despesas.AddRange(DadosDeNotaFiscalParaTeste.ObterDespesasParaTeste());

            var xml = conversaoDeXml.ObterXml(notaFiscal, notaFiscalDoBanco: null);

            var posicaoDaPrimeiraDespesa =
                xml.IndexOf("<ExpnsCode>10</ExpnsCode>");
            var posicaoDaSegundaDespesa =
                xml.IndexOf("<ExpnsCode>20</ExpnsCode>");

            Xunit.Assert.True(posicaoDaPrimeiraDespesa >= 0);
            Xunit.Assert.True(posicaoDaSegundaDespesa >= 0);
            Xunit.Assert.True(posicaoDaPrimeiraDespesa < posicaoDaSegundaDespesa);
        }

        /// <summary>
        /// Same rule as for lines: no expenses still yields an empty DocumentsAdditionalExpenses
        /// element.
        /// </summary>
        [Xunit.Fact]
        public void Nao_deve_incluir_despesas_quando_a_nota_nao_tiver_despesas()
        {
            var conversaoDeXml = new ConversaoDeNotaFiscalSapEmXml();
            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: true);

            var xml = conversaoDeXml.ObterXml(notaFiscal, notaFiscalDoBanco: null);

            Xunit.Assert.Contains("<DocumentsAdditionalExpenses></DocumentsAdditionalExpenses>", xml);
        }

        /// <summary>
        /// Each installment carries its due date in yyyyMMdd, a percentage of 100, a total of 1000
        /// in invariant format, and the user field U_Teste.
        /// </summary>
        [Xunit.Fact]
        public void Deve_incluir_uma_parcela_para_cada_item_com_seus_campos_de_usuario()
        {
            var conversaoDeXml = new ConversaoDeNotaFiscalSapEmXml();
            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: true);
            notaFiscal.Parcelas.AddRange(DadosDeNotaFiscalParaTeste.ObterParcelasParaTeste());

            var xml = conversaoDeXml.ObterXml(notaFiscal, notaFiscalDoBanco: null);

            Xunit.Assert.Contains($"<DueDate>{DadosDeNotaFiscalParaTeste.DataDeVencimentoDaParcela:yyyyMMdd}</DueDate>", xml);
            Xunit.Assert.Contains($"<Percentage>{100d.ToString(CultureInfo.InvariantCulture)}</Percentage>",
                xml);
            Xunit.Assert.Contains($"<Total>{1000d.ToString(CultureInfo.InvariantCulture)}</Total>", xml);
            Xunit.Assert.Contains("<U_Teste>ValorTeste</U_Teste>", xml);
        }

        /// <summary>
        /// No installments still yields an empty Document_Installments element.
        /// </summary>
        [Xunit.Fact]
        public void Nao_deve_incluir_parcelas_quando_a_nota_nao_tiver_parcelas()
        {
            var conversaoDeXml = new ConversaoDeNotaFiscalSapEmXml();
            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: true);

            var xml = conversaoDeXml.ObterXml(notaFiscal, notaFiscalDoBanco: null);

            Xunit.Assert.Contains("<Document_Installments></Document_Installments>", xml);
        }

        /// <summary>
        /// MainUsage is taken from the first line's usage code. The single line from
        /// ObterNotaFiscalParaIncluir(comLinha: true) is expected to carry 301.
        /// </summary>
        [Xunit.Fact]
        public void Deve_definir_o_uso_principal_a_partir_da_primeira_linha()
        {
            var conversaoDeXml = new ConversaoDeNotaFiscalSapEmXml();
            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: true);

            var xml = conversaoDeXml.ObterXml(notaFiscal, notaFiscalDoBanco: null);

            Xunit.Assert.Contains("<MainUsage>301</MainUsage>", xml);
        }

        /// <summary>
        /// Without lines there is no first line to read, so MainUsage must be left out entirely
        /// rather than written empty.
        /// </summary>
        [Xunit.Fact]
        public void Deve_omitir_o_uso_principal_quando_a_nota_nao_tiver_linhas()
        {
            var conversaoDeXml = new ConversaoDeNotaFiscalSapEmXml();
            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: false);

            var xml = conversaoDeXml.ObterXml(notaFiscal, notaFiscalDoBanco: null);

            Xunit.Assert.DoesNotContain("<MainUsage>", xml);
        }

        /// <summary>
        /// DocEntry 4321 compared with the empty database value of a null note differs, so it must
        /// be written.
        /// </summary>
        [Xunit.Fact]
        public void Deve_incluir_o_docentry_da_extensao_fiscal_quando_diferente_do_banco()
        {
            var conversaoDeXml = new ConversaoDeNotaFiscalSapEmXml();
            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: true);
            notaFiscal.DocumentoId = 4321;

            var xml = conversaoDeXml.ObterXml(notaFiscal, notaFiscalDoBanco: null);

            Xunit.Assert.Contains("<DocEntry>4321</DocEntry>", xml);
        }

        /// <summary>
        /// Passing the same instance as both the note and the database note makes every field
        /// equal, so DocEntry must be omitted.
        /// </summary>
        [Xunit.Fact]
        public void
            Nao_deve_incluir_o_docentry_da_extensao_fiscal_quando_igual_ao_do_banco()
        {
            var conversaoDeXml = new ConversaoDeNotaFiscalSapEmXml();
            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: true);
            notaFiscal.DocumentoId = 4321;

            var xml = conversaoDeXml.ObterXml(notaFiscal, notaFiscal);

            Xunit.Assert.DoesNotContain("<DocEntry>", xml);
        }

        /// <summary>
        /// Every known reference type must map to its own RefObjType text. Each of the four
        /// expected values must appear at least once.
        /// </summary>
        [Xunit.Fact]
        public void Deve_mapear_o_tipo_do_documento_de_referencia_para_cada_tipo_conhecido()
        {
            var conversaoDeXml = new ConversaoDeNotaFiscalSapEmXml();
            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: true);
            notaFiscal.NotasReferencia.AddRange(DadosDeNotaFiscalParaTeste.ObterReferenciasDeTodosOsTipos());

            var xml = conversaoDeXml.ObterXml(notaFiscal, notaFiscalDoBanco: null);

            Xunit.Assert.Contains("<RefObjType>rot_SalesInvoice</RefObjType>", xml);
            Xunit.Assert.Contains("<RefObjType>rot_DownPaymentIncoming</RefObjType>", xml);
            Xunit.Assert.Contains("<RefObjType>rot_JournalEntry</RefObjType>", xml);
            Xunit.Assert.Contains("<RefObjType>rot_SalesCreditNote</RefObjType>", xml);
        }

        /// <summary>
        /// No references still yields an empty DocumentReference element.
        /// </summary>
        [Xunit.Fact]
        public void Nao_deve_incluir_referencias_quando_a_nota_nao_tiver_notas_de_referencia()
        {
            var conversaoDeXml = new ConversaoDeNotaFiscalSapEmXml();
            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: true);

            var xml = conversaoDeXml.ObterXml(notaFiscal, notaFiscalDoBanco: null);

            Xunit.Assert.Contains("<DocumentReference></DocumentReference>", xml);
        }

        /// <summary>
        /// Lines are paired by document and line number. The test names treat ObterLinhaCompleta's
        /// first argument as the document and the second as the line. With both sides at 5678/1 and
        /// identical, only WTLiable survives, so that field is always written for a line.
        /// </summary>
        [Xunit.Fact]
        public void
            Nao_deve_incluir_campos_da_linha_iguais_aos_da_linha_correspondente_do_banco()
        {
            var conversaoDeXml = new ConversaoDeNotaFiscalSapEmXml();
            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: false);
            notaFiscal.Linhas.Add(DadosDeNotaFiscalParaTeste.ObterLinhaCompleta(
                5678,
                1));
            // A database note with empty collections, so the only thing to compare against is what
            // each test adds to it.
            var notaFiscalDoBanco = DadosDeNotaFiscalParaTeste.ObterNotaFiscalDoBancoVazia();
            notaFiscalDoBanco.Linhas.Add(DadosDeNotaFiscalParaTeste.ObterLinhaCompleta(
                5678,
                1));

            var xml = conversaoDeXml.ObterXml(notaFiscal, notaFiscalDoBanco);

            // An exact comparison of the whole group, which fails on any extra field, whitespace
            // or reordering.
            Xunit.Assert.Equal($"<{GrupoDeLinhas}><row><WTLiable>{SujeitoIrfSim}</WTLiable></row></{GrupoDeLinhas}>",
                ObterGrupo(xml, GrupoDeLinhas));
        }

        [Xunit.Fact]
        public void Deve_incluir_todos_os_campos_da_linha_quando_o_banco_tiver_a_mesma_linha_em_outro_documento()
        {
            var conversaoDeXml = new ConversaoDeNotaFiscalSapEmXml();
            var linha = DadosDeNotaFiscalParaTeste.ObterLinhaCompleta(
                5678,
                1);
            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: false);
            notaFiscal.Linhas.Add(linha);
            var notaFiscalDoBanco = DadosDeNotaFiscalParaTeste.ObterNotaFiscalDoBancoVazia();
            notaFiscalDoBanco.Linhas.Add(
                DadosDeNotaFiscalParaTeste.ObterLinhaCompleta(6789, 1));

            var xml = conversaoDeXml.ObterXml(notaFiscal, notaFiscalDoBanco);

            // ObterLinhaCompletaEmXml rebuilds the full row from the same line object, so the
            // expected values always track the test data.
            Xunit.Assert.Equal(
                $"<{GrupoDeLinhas}>{ObterLinhaCompletaEmXml(linha)}</{GrupoDeLinhas}>",
                ObterGrupo(xml, GrupoDeLinhas));
        }

        [Xunit.Fact]
        public void Deve_incluir_todos_os_campos_da_linha_quando_o_banco_tiver_outra_linha_do_mesmo_documento()
        {
            var conversaoDeXml = new ConversaoDeNotaFiscalSapEmXml();
            var linha = DadosDeNotaFiscalParaTeste.ObterLinhaCompleta(
                5678,
                1);
            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: false);
            notaFiscal.Linhas.Add(linha);
            var notaFiscalDoBanco = DadosDeNotaFiscalParaTeste.ObterNotaFiscalDoBancoVazia();
            notaFiscalDoBanco.Linhas.Add(
                DadosDeNotaFiscalParaTeste.ObterLinhaCompleta(
                    5678,
                    2));

            var xml = conversaoDeXml.ObterXml(notaFiscal, notaFiscalDoBanco);

            Xunit.Assert.Equal(
                $"<{GrupoDeLinhas}>{ObterLinhaCompletaEmXml(linha)}</{GrupoDeLinhas}>",
                ObterGrupo(xml, GrupoDeLinhas));
        }

        /// <summary>
        /// Expense code 10 with total 15 exists on both sides, so nothing differs. An empty row is
        /// still written, which keeps one row per expense.
        /// </summary>
        [Xunit.Fact]
        public void
            Nao_deve_incluir_campos_da_despesa_iguais_aos_da_despesa_correspondente_do_banco()
        {
            var conversaoDeXml = new ConversaoDeNotaFiscalSapEmXml();
            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: true);
            notaFiscal.Despesas.Add(DadosDeNotaFiscalParaTeste.ObterDespesa(
                10,
                15d));
            var notaFiscalDoBanco = DadosDeNotaFiscalParaTeste.ObterNotaFiscalDoBancoVazia();
            notaFiscalDoBanco.Despesas.Add(DadosDeNotaFiscalParaTeste.ObterDespesa(
                10,
                15d));

            var xml = conversaoDeXml.ObterXml(notaFiscal, notaFiscalDoBanco);

            Xunit.Assert.Equal($"<{GrupoDeDespesas}><row></row></{GrupoDeDespesas}>",
                ObterGrupo(xml, GrupoDeDespesas));
        }

        /// <summary>
        /// The expense is paired by code 10. Only the total differs (15 against 99.9), so the row
        /// holds LineTotal alone and the matched code itself is not repeated.
        /// </summary>
        [Xunit.Fact]
        public void
            Deve_incluir_somente_o_total_da_despesa_quando_diferir_da_despesa_correspondente_do_banco()
        {
            var conversaoDeXml = new ConversaoDeNotaFiscalSapEmXml();
            var despesa = DadosDeNotaFiscalParaTeste.ObterDespesa(
                10,
                15d);
            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: true);
            notaFiscal.Despesas.Add(despesa);
            var notaFiscalDoBanco = DadosDeNotaFiscalParaTeste.ObterNotaFiscalDoBancoVazia();
            notaFiscalDoBanco.Despesas.Add(DadosDeNotaFiscalParaTeste.ObterDespesa(
                10,
                99.9d));

            var xml = conversaoDeXml.ObterXml(notaFiscal, notaFiscalDoBanco);

            // FormatarNumero reproduces the converter's number text, so 15d is expected as "15".
            Xunit.Assert.Equal(
                $"<{GrupoDeDespesas}><row><LineTotal>{FormatarNumero(despesa.TotalDaLinha)}</LineTotal></row></{GrupoDeDespesas}>",
                ObterGrupo(xml, GrupoDeDespesas));
        }

        /// <summary>
        /// The database has only code 20, so code 10 has no pair and both ExpnsCode and LineTotal
        /// are written.
        /// </summary>
        [Xunit.Fact]
        public void
            Deve_incluir_todos_os_campos_da_despesa_quando_o_banco_tiver_somente_outras_despesas()
        {
            var conversaoDeXml = new ConversaoDeNotaFiscalSapEmXml();
            var despesa = DadosDeNotaFiscalParaTeste.ObterDespesa(
                10,
                15d);
            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: true);
            notaFiscal.Despesas.Add(despesa);
            var notaFiscalDoBanco = DadosDeNotaFiscalParaTeste.ObterNotaFiscalDoBancoVazia();
            notaFiscalDoBanco.Despesas.Add(DadosDeNotaFiscalParaTeste.ObterDespesa(
                20,
                15d));

            var xml = conversaoDeXml.ObterXml(notaFiscal, notaFiscalDoBanco);

            Xunit.Assert.Equal(
                $"<{GrupoDeDespesas}><row><ExpnsCode>{despesa.DespesaCodigo}</ExpnsCode>" +
                $"<LineTotal>{FormatarNumero(despesa.TotalDaLinha)}</LineTotal></row></{GrupoDeDespesas}>",
                ObterGrupo(xml, GrupoDeDespesas));
        }

        /// <summary>
        /// The database installment has a null due date and the same total of 1000. The test
        /// expects it to pair with the new installment and drop due date, percentage and total,
        /// leaving only the user field.
        /// </summary>
        [Xunit.Fact]
        public void
            Nao_deve_incluir_campos_da_parcela_iguais_aos_da_parcela_correspondente_do_banco()
        {
            var conversaoDeXml = new ConversaoDeNotaFiscalSapEmXml();
            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: true);
            notaFiscal.Parcelas.AddRange(DadosDeNotaFiscalParaTeste.ObterParcelasParaTeste());
            var notaFiscalDoBanco = DadosDeNotaFiscalParaTeste.ObterNotaFiscalDoBancoVazia();
            notaFiscalDoBanco.Parcelas.Add(DadosDeNotaFiscalParaTeste.ObterParcela(
                null,
                1000d));

            var xml = conversaoDeXml.ObterXml(notaFiscal, notaFiscalDoBanco);

            // The user field is expected in every installment row even when every compared field
            // is dropped, so it is not subject to the comparison.
            Xunit.Assert.Equal($"<{GrupoDeParcelas}><row>{ObterCampoDeUsuarioDaParcelaEmXml()}</row></{GrupoDeParcelas}>",
                ObterGrupo(xml, GrupoDeParcelas));
        }

        /// <summary>
        /// Same null-date pairing as above, but the database total of 500 differs from 1000. Only
        /// Total is written, followed by the user field.
        /// </summary>
        [Xunit.Fact]
        public void
            Deve_incluir_somente_o_valor_da_parcela_quando_diferir_da_parcela_correspondente_do_banco()
        {
            var conversaoDeXml = new ConversaoDeNotaFiscalSapEmXml();
            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: true);
            notaFiscal.Parcelas.AddRange(DadosDeNotaFiscalParaTeste.ObterParcelasParaTeste());
            var notaFiscalDoBanco = DadosDeNotaFiscalParaTeste.ObterNotaFiscalDoBancoVazia();
            notaFiscalDoBanco.Parcelas.Add(DadosDeNotaFiscalParaTeste.ObterParcela(
                null,
                500d));

            var xml = conversaoDeXml.ObterXml(notaFiscal, notaFiscalDoBanco);

            Xunit.Assert.Equal(
                $"<{GrupoDeParcelas}><row><Total>{FormatarNumero(1000d)}</Total>" +
                $"{ObterCampoDeUsuarioDaParcelaEmXml()}</row></{GrupoDeParcelas}>",
                ObterGrupo(xml, GrupoDeParcelas));
        }

        /// <summary>
        /// The database installment has another due date, so there is no pair. Due date,
        /// percentage, total and user field must all be written, in that order.
        /// </summary>
        [Xunit.Fact]
        public void
            Deve_incluir_todos_os_campos_da_parcela_quando_o_banco_tiver_somente_parcelas_com_outro_vencimento()
        {
            var conversaoDeXml = new ConversaoDeNotaFiscalSapEmXml();
            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: true);
            notaFiscal.Parcelas.AddRange(DadosDeNotaFiscalParaTeste.ObterParcelasParaTeste());
            var notaFiscalDoBanco = DadosDeNotaFiscalParaTeste.ObterNotaFiscalDoBancoVazia();
            notaFiscalDoBanco.Parcelas.Add(DadosDeNotaFiscalParaTeste.ObterParcela(
                DadosDeNotaFiscalParaTeste.OutraDataDeVencimentoDaParcela,
                1000d));

            var xml = conversaoDeXml.ObterXml(notaFiscal, notaFiscalDoBanco);

            Xunit.Assert.Equal(
                $"<{GrupoDeParcelas}><row>" +
                $"<DueDate>{DadosDeNotaFiscalParaTeste.DataDeVencimentoDaParcela:yyyyMMdd}</DueDate>" +
                $"<Percentage>{FormatarNumero(100d)}</Percentage>" +
                $"<Total>{FormatarNumero(1000d)}</Total>" +
                $"{ObterCampoDeUsuarioDaParcelaEmXml()}</row></{GrupoDeParcelas}>",
                ObterGrupo(xml, GrupoDeParcelas));
        }

        /// <summary>
        /// Reference document 1 with type 13 exists on both sides, so the row is written empty.
        /// </summary>
        [Xunit.Fact]
        public void
            Nao_deve_incluir_campos_da_referencia_iguais_aos_da_referencia_correspondente_do_banco()
        {
            var conversaoDeXml = new ConversaoDeNotaFiscalSapEmXml();
            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: true);
            notaFiscal.NotasReferencia.Add(DadosDeNotaFiscalParaTeste.ObterReferencia(
                1,
                13));
            var notaFiscalDoBanco = DadosDeNotaFiscalParaTeste.ObterNotaFiscalDoBancoVazia();
            notaFiscalDoBanco.NotasReferencia.Add(DadosDeNotaFiscalParaTeste.ObterReferencia(
                1,
                13));

            var xml = conversaoDeXml.ObterXml(notaFiscal, notaFiscalDoBanco);

            // The group name is spelled out literally here but must stay equal to
            // GrupoDeReferencias for ObterGrupo to find it.
            Xunit.Assert.Equal("<DocumentReference><row></row></DocumentReference>",
                ObterGrupo(xml, GrupoDeReferencias));
        }

        /// <summary>
        /// Same document 1 but type 14 in the database, so the type is part of the pairing key and
        /// the full reference is expected.
        /// </summary>
        [Xunit.Fact]
        public void
            Deve_incluir_todos_os_campos_da_referencia_quando_o_banco_tiver_o_mesmo_documento_com_outro_tipo()
        {
            var conversaoDeXml = new ConversaoDeNotaFiscalSapEmXml();
            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: true);
            notaFiscal.NotasReferencia.Add(DadosDeNotaFiscalParaTeste.ObterReferencia(
                1,
                13));
            var notaFiscalDoBanco = DadosDeNotaFiscalParaTeste.ObterNotaFiscalDoBancoVazia();
            notaFiscalDoBanco.NotasReferencia.Add(DadosDeNotaFiscalParaTeste.ObterReferencia(
                1,
                14));

            var xml = conversaoDeXml.ObterXml(notaFiscal, notaFiscalDoBanco);

            Xunit.Assert.Equal(
                ObterReferenciaDeNotaFiscalCompletaEmXml(),
                ObterGrupo(xml, GrupoDeReferencias));
        }

        /// <summary>
        /// Same type 13 but document 6 in the database, so the document number is also part of the
        /// key.
        /// </summary>
        [Xunit.Fact]
        public void Deve_incluir_todos_os_campos_da_referencia_quando_o_banco_tiver_outro_documento_do_mesmo_tipo()
        {
            var conversaoDeXml = new ConversaoDeNotaFiscalSapEmXml();
            var notaFiscal = DadosDeNotaFiscalParaTeste.ObterNotaFiscalParaIncluir(comLinha: true);
            notaFiscal.NotasReferencia.Add(DadosDeNotaFiscalParaTeste.ObterReferencia(
                1,
                13));
            var notaFiscalDoBanco = DadosDeNotaFiscalParaTeste.ObterNotaFiscalDoBancoVazia();
            notaFiscalDoBanco.NotasReferencia.Add(DadosDeNotaFiscalParaTeste.ObterReferencia(
                6,
                13));

            var xml = conversaoDeXml.ObterXml(notaFiscal, notaFiscalDoBanco);

            Xunit.Assert.Equal(
                ObterReferenciaDeNotaFiscalCompletaEmXml(),
                ObterGrupo(xml, GrupoDeReferencias));
        }

        #endregion

        #region - Métodos Privados -

        /// <summary>
        /// Returns the first occurrence of the named group, opening and closing tags included. It
        /// searches for the closing tag only from the opening position onward. For example,
        /// "&lt;x/&gt;&lt;G&gt;&lt;row&gt;&lt;/row&gt;&lt;/G&gt;" with G gives
        /// "&lt;G&gt;&lt;row&gt;&lt;/row&gt;&lt;/G&gt;". Ordinal search avoids culture rules in the
        /// match. If the opening tag is absent, IndexOf returns -1, and using that as a start index
        /// makes the second IndexOf throw ArgumentOutOfRangeException.
        /// </summary>
        private static string ObterGrupo(string xml, string nomeDoGrupo)
        {
            var tagDeAbertura = "<" + nomeDoGrupo + ">";
            var tagDeFechamento = "</" + nomeDoGrupo + ">";
            var posicaoDeAbertura = xml.IndexOf(tagDeAbertura, System.StringComparison.Ordinal);
            var posicaoDeFechamento = xml.IndexOf(tagDeFechamento, posicaoDeAbertura,
                System.StringComparison.Ordinal) + tagDeFechamento.Length;

            return xml.Substring(posicaoDeAbertura, posicaoDeFechamento - posicaoDeAbertura);
        }

        /// <summary>
        /// Invariant culture, so 99.9 becomes "99.9" and 1000 becomes "1000" on any machine locale.
        /// This must match how the converter writes numbers.
        /// </summary>
        private static string FormatarNumero(double valor) => valor.ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// The single user field that every installment from the test data carries, kept in one
        /// place because several exact-match tests expect it.
        /// </summary>
        private static string ObterCampoDeUsuarioDaParcelaEmXml() =>
            "<U_Teste>ValorTeste</U_Teste>";

        /// <summary>
        /// The full row expected for reference document 1 of type 13, wrapped in its group. It is
        /// used by the tests where the database pairing fails.
        /// </summary>
        private static string ObterReferenciaDeNotaFiscalCompletaEmXml() =>
            $"<{GrupoDeReferencias}><row>" +
            "<RefDocEntr>1</RefDocEntr>" +
            $"<RefObjType>{ReferenciaNotaFiscalDeSaida}</RefObjType>" +
            $"</row></{GrupoDeReferencias}>";

        /// <summary>
        /// Builds a full line row in the exact field order the converter writes, because callers
        /// compare with Assert.Equal. Numbers go through FormatarNumero, and WTLiable is fixed to
        /// the liable value, so it only suits lines built by ObterLinhaCompleta.
        /// </summary>
        private static string ObterLinhaCompletaEmXml(NotaFiscalLinhaSap linha) =>
            "<row>" +
            $"<DocEntry>{linha.DocumentoId}</DocEntry>" +
            $"<LineNum>{linha.LinhaId}</LineNum>" +
            $"<ItemCode>{linha.ItemCodigo}</ItemCode>" +
            $"<ItemDescription>{linha.ItemDescricao}</ItemDescription>" +
            $"<Quantity>{FormatarNumero(linha.Quantidade)}</Quantity>" +
            $"<Price>{FormatarNumero(linha.Preco)}</Price>" +
            $"<AccountCode>{linha.ContaRazao}</AccountCode>" +
            $"<TaxCode>{linha.CodigoImposto}</TaxCode>" +
            $"<Usage>{linha.UtilizacaoCodigo}</Usage>" +
            $"<LineTotal>{FormatarNumero(linha.TotalLinha)}</LineTotal>" +
            $"<WTLiable>{SujeitoIrfSim}</WTLiable>" +
            "</row>";

        #endregion
    }
}
