/*
 * Tests for ConversaoDeLancamentoContabilEmXml.ObterXml, which takes an entry from the SAP side,
 * an optional entry from the database side and a boolean that the update tests set to true. Each
 * test builds a new converter and fixture entries, calls ObterXml once and inspects the returned
 * string with ordinal substring checks on opening tags; the XML is never parsed. Together the
 * tests fix which header and line fields appear on inclusion versus update, and the order of the
 * lines. They also fix when cash-flow items and optional foreign-currency, reference and
 * attachment fields are emitted. Two tests also expect ObterXml to change its arguments in place,
 * checking TransacaoId and LinhaId after the call.
 */
using System;
using System.Linq;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.LancamentosContabil;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.LancamentosContabil;

public class TesteConversaoDeLancamentoContabilEmXml
{
    /// <summary>
    /// Each marker is an opening tag with its angle brackets, so Assert.Contains passes if the tag
    /// appears anywhere in the document, whether in the header or in any line.
    /// </summary>
    private const string MarcaDoNumeroDaTransacao = "<JdtNum>";
    private const string MarcaDaDataDeReferencia = "<ReferenceDate>";
    private const string MarcaDoHistorico = "<Memo>";
    private const string MarcaDaDataDeImposto = "<TaxDate>";
    private const string MarcaDaDataDeVencimento = "<DueDate>";
    private const string MarcaDoProjeto = "<ProjectCode>";
    private const string MarcaDoAnexo = "<AttachmentEntry>";
    private const string MarcaDoImpostoAutomatico = "<AutoVAT>";
    private const string MarcaDoImpostoDeSelo = "<StampTax>";
    private const string MarcaDoEstornoAutomatico = "<UseAutoStorno>";
    private const string MarcaDoRelatorioEuropeu = "<ReportEU>";
    private const string MarcaDoRelatorio347 = "<Report347>";
    private const string MarcaDoBloqueioDeCobranca = "<BlockDunningLetter>";
    private const string MarcaDaRetencaoAutomatica = "<AutomaticWT>";
    private const string MarcaDoTipoDeContabilizacao = "<ECDPostingType>";
    private const string MarcaDaLinhaSujeitaARetencao = "<WTLiable>";
    private const string MarcaDaLinhaDeRetencao = "<WTRow>";
    private const string MarcaDoBloqueioDePagamento = "<PaymentBlock>";
    private const string MarcaDaLinhaDeImposto = "<VatLine>";
    private const string MarcaDaContaDeImposto = "<TaxPostAccount>";
    private const string MarcaDoItemDeFluxoDeCaixa = "<CashFlowLineItemID>";
    /// <summary>
    /// This tag is not a substring of the cash-flow item tag above, so a test can require one and
    /// forbid the other in the same XML.
    /// </summary>
    private const string MarcaDaLinhaDoItemDeFluxoDeCaixa = "<JDTLineId>";
    private const string MarcaDaMoedaEstrangeira = "<FCCurrency>";
    private const string MarcaDoDebitoEstrangeiro = "<FCDebit>";
    private const string MarcaDoCreditoEstrangeiro = "<FCCredit>";
    private const string MarcaDoDocumentoDeReferencia = "<Reference>";
    private const string MarcaDoCodigoDaTransacao = "<TransactionCode>";
    private const string MarcaDoGrupoDeLinhas = "<JournalEntries_Lines>";
    private const string MarcaDoGrupoDeItensDeFluxoDeCaixa = "<PrimaryFormItems>";
    /// <summary>
    /// Used alone to check whether any line was emitted, and with a number appended by
    /// MontarMarcaDeIdentificacaoDaLinha to locate one specific line.
    /// </summary>
    private const string MarcaDeIdentificacaoDaLinha = "<Line_ID>";
    /// <summary>
    /// LinhaId that the second line without an identification is expected to hold after ObterXml
    /// runs, and the Line_ID value the test at the end looks for.
    /// </summary>
    private const int LinhaAssumidaPelaSegundaLinhaSemIdentificacao = 1;
    private const int UmUnicoItemDeFluxoDeCaixa = 1;

    [Fact]
    public void Deve_montar_o_cabecalho_completo_do_lancamento_ao_incluir()
    {
        var conversao = new ConversaoDeLancamentoContabilEmXml();
        var lancamentoSap = DadosDeLancamentoContabilParaTeste.ObterLancamentoComLinhas();

        // A null database entry with false as the third argument is the inclusion path used
        // throughout these tests.
        var xml = conversao.ObterXml(lancamentoSap, null, false);

        Assert.Contains(MarcaDoNumeroDaTransacao, xml);
        Assert.Contains(MarcaDaDataDeReferencia, xml);
        Assert.Contains(MarcaDoHistorico, xml);
        Assert.Contains(MarcaDaDataDeImposto, xml);
        Assert.Contains(MarcaDaDataDeVencimento, xml);
        Assert.Contains(MarcaDoProjeto, xml);
        Assert.Contains(MarcaDoImpostoAutomatico, xml);
    }

    [Fact]
    public void Deve_acrescentar_os_campos_fixos_do_cabecalho_ao_incluir()
    {
        var conversao = new ConversaoDeLancamentoContabilEmXml();
        var lancamentoSap = DadosDeLancamentoContabilParaTeste.ObterLancamentoComLinhas();

        var xml = conversao.ObterXml(lancamentoSap, null, false);

        Assert.Contains(MarcaDoImpostoDeSelo, xml);
        Assert.Contains(MarcaDoEstornoAutomatico, xml);
        Assert.Contains(MarcaDoRelatorioEuropeu, xml);
        Assert.Contains(MarcaDoRelatorio347, xml);
        Assert.Contains(MarcaDoBloqueioDeCobranca, xml);
        Assert.Contains(MarcaDaRetencaoAutomatica, xml);
        Assert.Contains(MarcaDoTipoDeContabilizacao, xml);
    }

    /// <summary>
    /// Mirror of the previous test: the same seven header tags must be absent when the third
    /// argument is true.
    /// </summary>
    [Fact]
    public void Nao_deve_acrescentar_os_campos_fixos_do_cabecalho_ao_atualizar()
    {
        var conversao = new ConversaoDeLancamentoContabilEmXml();
        var lancamentoSap = DadosDeLancamentoContabilParaTeste.ObterLancamentoComLinhas();
        // The database entry comes from the same fixture method as the SAP entry, so both sides
        // describe the same entry.
        var lancamentoDoBanco = DadosDeLancamentoContabilParaTeste.ObterLancamentoComLinhas();

        var xml = conversao.ObterXml(lancamentoSap, lancamentoDoBanco, true);

        Assert.DoesNotContain(MarcaDoImpostoDeSelo, xml);
        Assert.DoesNotContain(MarcaDoEstornoAutomatico, xml);
        Assert.DoesNotContain(MarcaDoRelatorioEuropeu, xml);
        Assert.DoesNotContain(MarcaDoRelatorio347, xml);
        Assert.DoesNotContain(MarcaDoBloqueioDeCobranca, xml);
        Assert.DoesNotContain(MarcaDaRetencaoAutomatica, xml);
        Assert.DoesNotContain(MarcaDoTipoDeContabilizacao, xml);
    }

    [Fact]
    public void Deve_zerar_o_numero_da_transacao_do_lancamento_do_banco_ao_atualizar()
    {
        var conversao = new ConversaoDeLancamentoContabilEmXml();
        var lancamentoSap = DadosDeLancamentoContabilParaTeste.ObterLancamentoComLinhas();
        var lancamentoDoBanco = DadosDeLancamentoContabilParaTeste.ObterLancamentoComLinhas();

        var xml = conversao.ObterXml(lancamentoSap, lancamentoDoBanco, true);

        // The assertion is on the database-side object, not the XML, so ObterXml is expected to
        // write 0 into its TransacaoId while still emitting JdtNum.
        Assert.Equal(0, lancamentoDoBanco.TransacaoId);
        Assert.Contains(MarcaDoNumeroDaTransacao, xml);
    }

    [Fact]
    public void Deve_acrescentar_os_campos_fixos_da_linha_ao_incluir()
    {
        var conversao = new ConversaoDeLancamentoContabilEmXml();
        var lancamentoSap = DadosDeLancamentoContabilParaTeste.ObterLancamentoComLinhas();

        var xml = conversao.ObterXml(lancamentoSap, null, false);

        Assert.Contains(MarcaDaLinhaSujeitaARetencao, xml);
        Assert.Contains(MarcaDaLinhaDeRetencao, xml);
        Assert.Contains(MarcaDoBloqueioDePagamento, xml);
        Assert.Contains(MarcaDaLinhaDeImposto, xml);
        Assert.Contains(MarcaDaContaDeImposto, xml);
    }

    [Fact]
    public void Nao_deve_acrescentar_os_campos_fixos_da_linha_ao_atualizar()
    {
        var conversao = new ConversaoDeLancamentoContabilEmXml();
        var lancamentoSap = DadosDeLancamentoContabilParaTeste.ObterLancamentoComLinhas();
        var lancamentoDoBanco = DadosDeLancamentoContabilParaTeste.ObterLancamentoComLinhas();

        var xml = conversao.ObterXml(lancamentoSap, lancamentoDoBanco, true);

        Assert.DoesNotContain(MarcaDaLinhaSujeitaARetencao, xml);
        Assert.DoesNotContain(MarcaDaLinhaDeRetencao, xml);
        Assert.DoesNotContain(MarcaDoBloqueioDePagamento, xml);
        Assert.DoesNotContain(MarcaDaLinhaDeImposto, xml);
        Assert.DoesNotContain(MarcaDaContaDeImposto, xml);
    }

    [Fact]
    public void Deve_ordenar_as_linhas_por_transacao_e_identificacao_da_linha()
    {
        var conversao = new ConversaoDeLancamentoContabilEmXml();
        var lancamentoSap = DadosDeLancamentoContabilParaTeste.ObterLancamentoComLinhasForaDeOrdem();

        var xml = conversao.ObterXml(lancamentoSap, null, false);

        // The fixture supplies lines out of order; comparing the positions of Line_ID 1 and
        // Line_ID 2 checks the order in the output.
        var indiceDaPrimeiraLinha = xml.IndexOf(MontarMarcaDeIdentificacaoDaLinha(1), StringComparison.Ordinal);
        var indiceDaSegundaLinha = xml.IndexOf(MontarMarcaDeIdentificacaoDaLinha(2), StringComparison.Ordinal);
        // IndexOf returns -1 for a missing marker, so this rejects a missing first line. A missing
        // second line gives -1 and fails the comparison below.
        Assert.True(indiceDaPrimeiraLinha > 0);
        Assert.True(indiceDaPrimeiraLinha < indiceDaSegundaLinha);
    }

    [Fact]
    public void Deve_gerar_item_de_fluxo_de_caixa_apenas_para_a_linha_que_tem_item_informado()
    {
        var conversao = new ConversaoDeLancamentoContabilEmXml();
        var lancamentoSap = DadosDeLancamentoContabilParaTeste.ObterLancamentoComLinhas();

        var xml = conversao.ObterXml(lancamentoSap, null, false);

        // The fixture has lines with and without a cash-flow item; exactly one CashFlowLineItemID
        // occurrence means only the line with an item produced one.
        Assert.Equal(UmUnicoItemDeFluxoDeCaixa, ContarOcorrencias(xml, MarcaDoItemDeFluxoDeCaixa));
    }

    [Fact]
    public void Nao_deve_gerar_o_item_de_fluxo_de_caixa_igual_ao_do_lancamento_do_banco()
    {
        var conversao = new ConversaoDeLancamentoContabilEmXml();
        var lancamentoSap = DadosDeLancamentoContabilParaTeste.ObterLancamentoComLinhas();
        var lancamentoDoBanco = DadosDeLancamentoContabilParaTeste.ObterLancamentoDoBancoComAMesmaLinhaDeDebito();

        // With a database entry holding the same debit line, the JDTLineId reference is still
        // written but the CashFlowLineItemID is not.
        var xml = conversao.ObterXml(lancamentoSap, lancamentoDoBanco, false);

        Assert.Contains(MarcaDaLinhaDoItemDeFluxoDeCaixa, xml);
        Assert.DoesNotContain(MarcaDoItemDeFluxoDeCaixa, xml);
    }

    [Fact]
    public void Deve_alterar_a_identificacao_da_segunda_linha_sem_identificacao_ao_montar_os_itens_de_fluxo()
    {
        var conversao = new ConversaoDeLancamentoContabilEmXml();
        var lancamentoSap = DadosDeLancamentoContabilParaTeste.ObterLancamentoComDuasLinhasSemIdentificacaoDeLinha();

        conversao.ObterXml(lancamentoSap, null, false);

        // The check is on the input collection after the call: the last line, which had no
        // identification, is expected to have been assigned LinhaId 1.
        Assert.Equal(LinhaAssumidaPelaSegundaLinhaSemIdentificacao, lancamentoSap.Linhas.Last().LinhaId);
    }

    [Fact]
    public void Nao_deve_gerar_a_moeda_estrangeira_quando_a_linha_nao_informa_moeda()
    {
        var conversao = new ConversaoDeLancamentoContabilEmXml();
        var lancamentoSap = DadosDeLancamentoContabilParaTeste.ObterLancamentoLiquidado();
        // The settled-entry fixture has no lines of its own, as the empty-groups test shows. Each
        // foreign-currency test adds exactly one line, so that line alone decides which FC tags
        // appear.
        lancamentoSap.Linhas.Add(DadosDeLancamentoContabilLinhaParaTeste.ObterLinhaDeCreditoDoLancamentoLiquidado());

        var xml = conversao.ObterXml(lancamentoSap, null, false);

        Assert.DoesNotContain(MarcaDaMoedaEstrangeira, xml);
    }

    [Fact]
    public void Deve_gerar_a_moeda_estrangeira_quando_a_linha_informa_moeda()
    {
        var conversao = new ConversaoDeLancamentoContabilEmXml();
        var lancamentoSap = DadosDeLancamentoContabilParaTeste.ObterLancamentoLiquidado();
        lancamentoSap.Linhas.Add(DadosDeLancamentoContabilLinhaParaTeste.ObterLinhaDeDebitoDoLancamentoLiquidado());

        var xml = conversao.ObterXml(lancamentoSap, null, false);

        Assert.Contains(MarcaDaMoedaEstrangeira, xml);
    }

    [Fact]
    public void Deve_gerar_o_debito_estrangeiro_somente_para_a_linha_com_valor_em_moeda_estrangeira()
    {
        var conversao = new ConversaoDeLancamentoContabilEmXml();
        var lancamentoSap = DadosDeLancamentoContabilParaTeste.ObterLancamentoLiquidado();
        lancamentoSap.Linhas.Add(DadosDeLancamentoContabilLinhaParaTeste.ObterLinhaDeCreditoDoLancamentoLiquidado());

        var xml = conversao.ObterXml(lancamentoSap, null, false);

        // The added credit line has no foreign-currency debit, so FCDebit must not appear anywhere
        // in the output.
        Assert.DoesNotContain(MarcaDoDebitoEstrangeiro, xml);
    }

    [Fact]
    public void Deve_gerar_o_credito_estrangeiro_somente_para_a_linha_com_valor_em_moeda_estrangeira()
    {
        var conversao = new ConversaoDeLancamentoContabilEmXml();
        var lancamentoSap = DadosDeLancamentoContabilParaTeste.ObterLancamentoLiquidado();
        lancamentoSap.Linhas.Add(DadosDeLancamentoContabilLinhaParaTeste.ObterTerceiraLinhaDoLancamentoLiquidado());

        var xml = conversao.ObterXml(lancamentoSap, null, false);

        // The third fixture line carries a foreign-currency credit, which must produce FCCredit.
        Assert.Contains(MarcaDoCreditoEstrangeiro, xml);
    }

    [Fact]
    public void Nao_deve_gerar_o_documento_de_referencia_nem_o_codigo_da_transacao_quando_nao_informados()
    {
        var conversao = new ConversaoDeLancamentoContabilEmXml();
        var lancamentoSap = DadosDeLancamentoContabilParaTeste.ObterLancamentoSemDocumentoDeReferenciaENemCodigoDeTransacao();

        var xml = conversao.ObterXml(lancamentoSap, null, false);

        Assert.DoesNotContain(MarcaDoDocumentoDeReferencia, xml);
        Assert.DoesNotContain(MarcaDoCodigoDaTransacao, xml);
    }

    [Fact]
    public void Deve_gerar_o_documento_de_referencia_e_o_codigo_da_transacao_quando_informados()
    {
        var conversao = new ConversaoDeLancamentoContabilEmXml();
        var lancamentoSap = DadosDeLancamentoContabilParaTeste.ObterLancamentoLiquidado();

        var xml = conversao.ObterXml(lancamentoSap, null, false);

        // The settled-entry fixture fills both fields, the opposite of the fixture used in the
        // previous test.
        Assert.Contains(MarcaDoDocumentoDeReferencia, xml);
        Assert.Contains(MarcaDoCodigoDaTransacao, xml);
    }

    [Fact]
    public void Deve_gerar_os_grupos_vazios_quando_o_lancamento_nao_tem_linhas()
    {
        var conversao = new ConversaoDeLancamentoContabilEmXml();
        var lancamentoSap = DadosDeLancamentoContabilParaTeste.ObterLancamentoLiquidado();

        var xml = conversao.ObterXml(lancamentoSap, null, false);

        // Both group wrappers are written even with zero lines; the absent Line_ID confirms no
        // line row was written inside them.
        Assert.Contains(MarcaDoGrupoDeLinhas, xml);
        Assert.Contains(MarcaDoGrupoDeItensDeFluxoDeCaixa, xml);
        Assert.DoesNotContain(MarcaDeIdentificacaoDaLinha, xml);
    }

    [Fact]
    public void Deve_tratar_o_lancamento_do_banco_nulo_como_lancamento_vazio()
    {
        var conversao = new ConversaoDeLancamentoContabilEmXml();
        var lancamentoSap = DadosDeLancamentoContabilParaTeste.ObterLancamentoComLinhas();

        var xml = conversao.ObterXml(lancamentoSap, null, false);

        // With no database entry there is nothing to compare against, so the header and every SAP
        // line must still be emitted.
        Assert.Contains(MarcaDoNumeroDaTransacao, xml);
        Assert.Contains(MarcaDeIdentificacaoDaLinha, xml);
    }

    [Fact]
    public void Deve_montar_a_linha_do_sap_que_nao_tem_par_no_lancamento_do_banco()
    {
        var conversao = new ConversaoDeLancamentoContabilEmXml();
        var lancamentoSap = DadosDeLancamentoContabilParaTeste.ObterLancamentoComLinhas();
        var lancamentoDoBanco = DadosDeLancamentoContabilParaTeste.ObterLancamentoDoBancoComOutraLinha();

        var xml = conversao.ObterXml(lancamentoSap, lancamentoDoBanco, false);

        // The database entry's only line has no counterpart in the SAP entry, so the SAP line is
        // written in full, including its cash-flow item.
        Assert.Contains(MarcaDeIdentificacaoDaLinha, xml);
        Assert.Contains(MarcaDoItemDeFluxoDeCaixa, xml);
    }

    [Fact]
    public void Deve_montar_a_linha_do_sap_quando_o_lancamento_do_banco_so_tem_linha_de_outra_transacao()
    {
        var conversao = new ConversaoDeLancamentoContabilEmXml();
        var lancamentoSap = DadosDeLancamentoContabilParaTeste.ObterLancamentoComLinhas();
        var lancamentoDoBanco = DadosDeLancamentoContabilParaTeste.ObterLancamentoDoBancoComLinhaDeOutraTransacao();

        var xml = conversao.ObterXml(lancamentoSap, lancamentoDoBanco, false);

        // A database line belonging to another transaction must not match; the SAP line is emitted
        // with the LinhaId 1 assigned during conversion.
        Assert.Contains(MontarMarcaDeIdentificacaoDaLinha(LinhaAssumidaPelaSegundaLinhaSemIdentificacao), xml);
        Assert.Contains(MarcaDoItemDeFluxoDeCaixa, xml);
    }

    [Fact]
    public void Deve_gerar_o_anexo_do_lancamento_quando_informado()
    {
        var conversao = new ConversaoDeLancamentoContabilEmXml();
        var lancamentoSap = DadosDeLancamentoContabilParaTeste.ObterLancamentoComAnexo();

        var xml = conversao.ObterXml(lancamentoSap, null, false);

        Assert.Contains(MarcaDoAnexo, xml);
    }

    private static string MontarMarcaDeIdentificacaoDaLinha(int linhaId)
    {
        // For linhaId 1 this yields "<Line_ID>1<". The trailing "<" requires the number to be the
        // whole element text, so "<Line_ID>12<" does not match.
        return $"{MarcaDeIdentificacaoDaLinha}{linhaId}<";
    }

    private static int ContarOcorrencias(string xml, string marca)
    {
        // Splitting on the marker gives one more piece than there are non-overlapping occurrences.
        // For example, "a<X>b<X>" splits into "a", "b" and an empty string, giving 3 - 1 = 2. A
        // marker at the end still counts because StringSplitOptions.None keeps the trailing empty
        // piece.
        return xml.Split(marca, StringSplitOptions.None).Length - 1;
    }
}
