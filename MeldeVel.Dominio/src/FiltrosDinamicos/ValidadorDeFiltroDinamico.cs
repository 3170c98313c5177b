/*
 * Validates a dynamic filter: the screen and name must be non-empty, and the repository must
 * report no other filter with this name on the screen.
 */
using FluentValidation;

namespace MeldeVel.Dominio.FiltrosDinamicos
{
    public class ValidadorDeFiltroDinamico : AbstractValidator<FiltroDinamico>
    {
        private readonly ITodosOsFiltrosDinamicos _todosOsFiltrosDinamicos;

        public ValidadorDeFiltroDinamico(ITodosOsFiltrosDinamicos todosOsFiltrosDinamicos)
        {
            _todosOsFiltrosDinamicos = todosOsFiltrosDinamicos;

            RuleFor(f => f.Tela)
                .NotEmpty().WithMessage("A tela do filtro é obrigatória.");

            RuleFor(f => f.Nome)
                .NotEmpty().WithMessage("O nome do filtro é obrigatório.")
                .Must((filtro, nome) => NaoExisteOutroComMesmoNome(filtro))
                .WithMessage("Já existe um filtro com este nome nesta tela.");
        }

        /// <summary>
        /// Passes the whole filter to ExisteComNome, so the repository decides what counts as
        /// another filter with the same name.
        /// </summary>
        private bool NaoExisteOutroComMesmoNome(FiltroDinamico filtro)
        {
            return !_todosOsFiltrosDinamicos.ExisteComNome(filtro);
        }
    }
}
