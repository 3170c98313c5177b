/*
 * Checks that the enumeration listing used to fill combos yields each RetornoCobrancaStatusEnum
 * value exactly once, in numeric order, paired with its description.
 */
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.Comum.Enumeradores;
using Xunit;

namespace MeldeVel.Dominio.Teste.Comum;

/// <summary>
/// The enumerations' listing that fills the screens' combos (TodosOsEnumeradores).
/// </summary>
public class TestesDeTodosOsEnumeradores
{
    [Fact]
    public void ListaCadaStatusDeRetornoUmaVezComSuaDescricao()
    {
        var status = new TodosOsEnumeradores().ObterTodos<RetornoCobrancaStatusEnum>()
            .Select(s => $"{(int)s.ID}={s.Description}");

        // Each entry is formatted as number=description, so a reordering, a duplicate or a
        // reworded description each fails this one sequence comparison.
        Assert.Equal(new[] { "0=Não Informado", "1=Em Aberto", "2=Validado", "3=Processado", "4=Em Processamento", "5=Processado com Ocorrência" }, status);
    }
}
