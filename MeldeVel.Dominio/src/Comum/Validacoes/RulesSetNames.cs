namespace MeldeVel.Dominio.Comum.Validacoes
{
    /// <summary>
    /// Names of the validators' rule sets that callers pick by name.
    /// </summary>
    public static class RulesSetNames
    {
        public const string VALIDARSENHA = "VALIDARSENHA";
    }
}
