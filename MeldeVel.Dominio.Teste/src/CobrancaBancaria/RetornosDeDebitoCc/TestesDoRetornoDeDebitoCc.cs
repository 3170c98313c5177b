/*
 * Writes a CNAB150 direct-debit return file of a header, two debits and a trailer, and has
 * ServicoDeRetornoDeDebitoCc add it as a return of contract 3. The mocked return repository
 * assigns Id 7 on inclusion, and the line repository gathers the lines it receives. The test can
 * then check both the return's header values and each debit line.
 */
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc;
using MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Teste.EstruturaParaTestes;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Imagens;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.RetornosDeDebitoCc;

/// <summary>
/// A direct-debit return file is read with the contract's return layout into an open return and
/// one line a debit.
/// </summary>
public class TestesDoRetornoDeDebitoCc
{
    [Fact]
    public void Arquivo_cnab150_do_contrato_vira_retorno_em_aberto_com_uma_linha_por_debito()
    {
        var arquivo = Path.Combine(Path.GetTempPath(), "DEBCC-" + Guid.NewGuid().ToString("N") + ".RET");
        // The header date 20261210 starts at column 66, after A2, 40 spaces, 104 and 20 spaces.
        // Each F record carries the value 000000000075000 or 000000000082050, return code 00 or
        // 01, and control number 000000000501 or 000000000503.
        File.WriteAllLines(arquivo, new[]
        {
            "A2" + new string(' ', 40) + "104" + new string(' ', 20) + "20261210" + "000001" + "04" + new string(' ', 69),
            "F" + "C0001".PadRight(25) + "0655" + new string(' ', 14) + "20261210" + "000000000075000" + "00" + "000000000501".PadRight(60) + new string(' ', 20) + "0",
            "F" + "C0002".PadRight(25) + "0655" + new string(' ', 14) + "20261210" + "000000000082050" + "01" + "000000000503".PadRight(60) + new string(' ', 20) + "0",
            "Z000004" + new string('0', 17) + new string(' ', 126)
        });
        var contrato = new ContratoBancario { Codigo = 3, ModalidadeId = 6, LayoutDeRetorno = "104_CNAB150_DEBCC" };
        var contaCorrente = new Mock<IServicoDeContaCorrente>();
        // Answers only these exact arguments, ModalidadeId 6 among them; the account it returns
        // holds a different layout from the contract's LayoutDeRetorno.
        contaCorrente.Setup(x => x.ObterContaCorrente(contrato, 6, false, null, true, null, false))
            .Returns(new ContaCorrenteCobranca(new Mock<ITodasAsImagensCobranca>().Object) { LayoutDeCobranca = "237_CNAB400_DEBCC" });
        var retornos = new Mock<ITodosOsRetornoDeDebitoCc>();
        // Sets the id as a database would, so the lines must carry RetornoId 7.
        retornos.Setup(x => x.Incluir(It.IsAny<RetornoDeDebitoCc>())).Callback<RetornoDeDebitoCc>(r => r.Id = 7);
        var linhas = new List<RetornoDeDebitoCcLinha>();
        var todasAsLinhas = new Mock<ITodosOsRetornoDeDebitoCcLinha>();
        todasAsLinhas.Setup(x => x.Incluir(It.IsAny<List<RetornoDeDebitoCcLinha>>())).Callback<List<RetornoDeDebitoCcLinha>>(linhas.AddRange);
        var servico = ServicoComMocks.Criar<ServicoDeRetornoDeDebitoCc>(retornos.Object, todasAsLinhas.Object, contaCorrente.Object,
            Mock.Of<IUsuarioConectado>(u => u.UserName == "manager"));

        var retorno = servico.AdicionarRetorno(contrato, arquivo);
        File.Delete(arquivo);

        Assert.Equal((3, Path.GetFileName(arquivo), new DateTime(2026, 12, 10), RetornoCobrancaStatusEnum.EmAberto, "manager"),
            (retorno.ContratoId, retorno.Descricao, retorno.DataDoArquivo, retorno.StatusEnum, retorno.UsuarioProcesso));
        // The last two digits of a value are cents, so 000000000082050 is 820.50. Control numbers
        // drop their leading zeros, and codes 00 and 01 read as 0 and 1.
        Assert.Equal(new[] { (7, 0, "501", 750.00m, "0655"), (7, 1, "503", 820.50m, "0655") },
            linhas.Select(l => (l.RetornoId, l.CodigoDeRetorno, l.NumeroDeControle, l.ValorDebito, l.AgenciaDebito)));
    }
}
