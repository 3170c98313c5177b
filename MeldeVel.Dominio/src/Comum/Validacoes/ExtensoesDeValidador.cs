using System.Collections.Generic;

namespace FluentValidation
{
    /// <summary>
    /// Runs a validator by the rule set of the operation and throws ValidationException on the first
    /// invalid object: "SALVAR" (or the rule sets given) to insert or update, "Remover" to delete.
    /// Rules outside every rule set are not run.
    /// </summary>
    public static class ExtensoesDeValidador
    {
        private const string Salvar = "SALVAR";
        private const string Remover = "Remover";

        public static void ValideParaIncluir<T>(this IValidator<T> validador, T objeto, params string[] ruleSets) =>
            validador.ValidateAndThrow(objeto, ruleSets.Length > 0 ? string.Join(",", ruleSets) : Salvar);

        public static void ValideParaIncluirLista<T>(this IValidator<T> validador, IEnumerable<T> objetos)
        {
            foreach (var objeto in objetos)
                validador.ValideParaIncluir(objeto);
        }

        public static void ValideParaAtualizar<T>(this IValidator<T> validador, T objeto) =>
            validador.ValidateAndThrow(objeto, Salvar);

        public static void ValideParaAtualizar<T>(this IValidator<T> validador, IEnumerable<T> objetos)
        {
            foreach (var objeto in objetos)
                validador.ValideParaAtualizar(objeto);
        }

        public static void ValidParaRemover<T>(this IValidator<T> validador, T objeto) =>
            validador.ValidateAndThrow(objeto, Remover);
    }
}
