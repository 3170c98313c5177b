/*
 * Feeds one slip row into the row validator and checks the message it gives for a missing slip
 * generation date.
 */
using MeldeVel.Dominio.CobrancaBancaria.ImportacoesBoletos;
using MeldeVel.Dominio.Comum.Enumeradores;
using Xunit;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.ImportacoesBoletos;

/// <summary>
/// An imported slip row is checked before it becomes a slip; each invalid cell gives its message.
/// </summary>
public class TestesDaValidacaoDosBoletosImportados
{
    [Fact]
    public void Linha_sem_data_de_geracao_do_boleto_nao_e_validada()
    {
        // Every other cell holds a valid value, so the missing generation date is the only
        // failure; Assert.Single fails if any other rule also fires.
        var linha = new BoletosImportacaoLinha
        {
            NossoNumero = "1001", DocOrigem = 10, ContratoBancario = 1, CodigoMeioPagamento = "BOL", DataDocumentoOrigem = new DateTime(2026, 3, 2),
            TipoDocumento = 13, CodigoParcela = 1, ValorParcela = 150m, SerialNF = "55", NumControle = "7", ModalidadeCobranca = 1,
            MoedaBoleto = "R$", BoletoGeradoPor = 1, TipoCobranca = 1, DataGeracaoBoleto = null
        };

        var resultado = new ValidadorDeBoletosImportacaoLinha(new TodosOsEnumeradores()).Validate(linha);

        Assert.Equal("Data de Geração do Boleto Invalida!", Assert.Single(resultado.Errors).ErrorMessage);
    }
}
