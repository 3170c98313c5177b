/*
 * Declares the xUnit collection whose tests share one TesteFixture instance and run one at a time.
 */
using Xunit;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes
{
    [CollectionDefinition("TestesMigracoesERepositorios", DisableParallelization = true)]
    public class TesteCollection : ICollectionFixture<TesteFixture>
    {
    }
}
