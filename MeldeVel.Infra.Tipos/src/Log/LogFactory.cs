namespace MeldeVel.Infra.Tipos.Log
{
    /// <summary>
    /// Hands out the logger of a class, named after it.
    /// </summary>
    public static class LogFactory
    {
        public static ILog GetLog<T>() => new LogDaClasse<T>();

        private sealed class LogDaClasse<T> : ILog
        {
            public override string ToString() => typeof(T).FullName;
        }
    }
}
