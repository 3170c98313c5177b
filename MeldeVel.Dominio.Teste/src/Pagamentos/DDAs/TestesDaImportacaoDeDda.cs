using System.Collections.Generic;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Dominio.Teste.EstruturaParaTestes;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.Pagamentos.DDAs;

/// <summary>
/// A DDA file is imported into new notices (MeldeVel.UI's DDA import, the service's DDA import pass).
/// </summary>
public class TestesDaImportacaoDeDda
{
    private static string Linha(params (int Coluna, string Texto)[] campos)
    {
        var linha = new string('0', 240).ToCharArray();
        foreach (var (coluna, texto) in campos)
            texto.CopyTo(0, linha, coluna - 1, texto.Length);
        return new string(linha);
    }

    /// <summary>
    /// Imports a file of one notice whose first discount is a fixed value of 50.00 (code 1) and whose interest is
    /// 1.50 a day (code 1), with the given
    /// notices already on record; returns the notices stored as new.
    /// </summary>
    private static List<Dda> Importar(params Dda[] jaImportados)
    {
        var arquivo = Path.GetTempFileName();
        try
        {
            File.WriteAllLines(arquivo, new[]
            {
                Linha((1, "34100011I"), (19, "12345678000195")),
                Linha((1, "34100013"), (14, "G"), (190, "1000000000000150"), (206, "1"), (215, "000000000005000"))
            });
            var detalhes = new Mock<IDetalhesDaEmpresa>();
            detalhes.Setup(x => x.Obter(null)).Returns(new DetalheDaEmpresa { Cnpj = "12345678000195" });
            var incluidos = new List<Dda>();
            var todosDda = new Mock<ITodosDda>();
            todosDda.Setup(x => x.ObterTodos()).Returns(jaImportados);
            todosDda.Setup(x => x.Incluir(It.IsAny<Dda[]>())).Callback<Dda[]>(incluidos.AddRange);
            var servico = ServicoComMocks.Criar<ServicoDeDda>(detalhes.Object, todosDda.Object);

            servico.ImportarDda(new ContratoBancarioDePagamento { Codigo = 1, CodigoDoBanco = "341", CodigoDoLayoutDeDda = "DDA_CNAB240" }, arquivo);
            return incluidos;
        }
        finally
        {
            File.Delete(arquivo);
        }
    }

    [Fact]
    public void Desconto_de_valor_fixo_de_um_dda_novo_e_gravado_como_valor_e_nao_como_percentual()
    {
        var dda = Assert.Single(Importar());

        Assert.Equal((50.0, 0.0), (dda.Valor1Desconto, dda.Percentual1Desconto));
    }

    [Fact]
    public void Desconto_de_valor_fixo_de_um_dda_ja_importado_atualiza_o_valor_e_nao_o_percentual()
    {
        var jaImportado = new Dda { CodigoDeBarras = new string('0', 44) };

        Assert.Empty(Importar(jaImportado));
        Assert.Equal((50.0, 0.0), (jaImportado.Valor1Desconto, jaImportado.Percentual1Desconto));
    }

    [Fact]
    public void Juros_de_valor_ao_dia_de_um_dda_novo_e_gravado_como_valor_e_nao_como_percentual()
    {
        var dda = Assert.Single(Importar());

        Assert.Equal((1.5, 0.0), (dda.JurosMora, dda.PercentualJuroMora));
    }
}
