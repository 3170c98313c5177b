/*
 * Creates Moq mocks of an interface T by mocking ObjetoComParaTeste and adding T through As, and
 * holds two reference-count constants for tests.
 */
using Moq;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes
{
    public static class MockDeObjetoCom
    {
        public const int ContadorDeReferenciasDeObjetoJaLiberado = -1;
        public const int ContadorDeReferenciasAposLiberar = 0;

        public static Mock<T> Criar<T>() where T : class
        {
            return new Mock<ObjetoComParaTeste>().As<T>();
        }
    }
}
