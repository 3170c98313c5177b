using System.Globalization;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Xmls;

/// <summary>
/// Utilitário para definição de cultura durante os testes.
/// </summary>
/// <remarks>
/// <para>
/// Esta classe deve ser utilizada com attribute <c>[Collection("SequenciaDeExecucaoDeTeste")]</c>.
/// </para>
/// <para>
/// Utilizando <c>[Collection("SequenciaDeExecucaoDeTeste")]</c>,
/// os testes com a mesma collection definida serão executados um de cada vez.
/// O xUnit faz isso porque diz assumir que testes com definições de collection igual
/// podem conflitar devido a existência de algo em comum entre eles.
/// </para>
/// <para>
/// Más práticas, como um método de teste que altera um dado que é utilizado por outro método de teste,
/// acabam causando problemas. Pode-se utilizar a collection "SequenciaDeExecucaoDeTeste" em todos
/// os métodos de teste para controlar a ordem em que eles são executados.
/// Dessa forma, cada método de teste esclusivo de todos, e então cada método fica sabendo como
/// está o estado do que ele deve conferir.
/// </para>
/// <example>
/// Exemplo de utilização:
/// <code>
/// [Fact(DisplayName = "Método 1")]
/// [Trait("Método 1", "Gerar exceção quando...")]
/// [Collection("SequenciaDeExecucaoDeTeste")]
/// public void Teste()
/// {
///    using (new CulturaTemporariaParaTeste("pt-BR"))
///    {
///       Assert.NotNull(CultureInfo.CurrentCulture);
///       Assert.Equal("pt-BR", CultureInfo.CurrentCulture.Name);
///    }
/// }
/// </code>
/// </example>
/// </remarks>
public sealed class CulturaTemporariaParaTeste : IDisposable
{
    private readonly CultureInfo _culturaOriginal;

    /// <summary>
    /// Instancia um novo <see cref="CulturaTemporariaParaTeste" />.
    /// </summary>
    /// <param name="nomeDaCultura">Nome da cultura.</param>
    public CulturaTemporariaParaTeste(string nomeDaCultura)
    {
        // Captures the culture before switching it, so Dispose puts back exactly what the test
        // started with.
        _culturaOriginal = CultureInfo.CurrentCulture;
        // An unknown culture name throws here, after the capture but before any change, so no
        // instance exists and the current culture stays as it was. Only the current thread and its
        // async flow see the change.
        CultureInfo.CurrentCulture = new CultureInfo(nomeDaCultura);
    }

    /// <inheritdoc />
    public void Dispose()
    {
        // This sets the same captured value every time, so disposing twice leaves the same culture
        // in place.
        CultureInfo.CurrentCulture = _culturaOriginal;
    }
}
