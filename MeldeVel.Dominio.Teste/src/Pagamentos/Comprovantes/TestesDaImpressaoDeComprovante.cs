using MeldeVel.Infra.Arquivos.CobrancaBancaria.Imagens;
using MeldeVel.Infra.Arquivos.Pagamento.Comprovantes;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.Pagamentos.Comprovantes;

/// <summary>
/// The PDF of payment receipts goes to the path the user gives: a folder, a file in a folder, or
/// only a file name, which is written to the temp folder.
/// </summary>
public class TestesDaImpressaoDeComprovante
{
    [Fact]
    public void Comprovante_com_so_o_nome_do_arquivo_vai_para_a_pasta_temporaria()
    {
        var impressao = new ImpressaoDeComprovante(new Mock<ITodasAsImagensCobranca>().Object);

        Assert.Equal(Path.Combine(Path.GetTempPath(), "comprovante.pdf"), impressao.FormatarONomeDoArquivoDePdf(null, "comprovante.pdf"));
    }
}
