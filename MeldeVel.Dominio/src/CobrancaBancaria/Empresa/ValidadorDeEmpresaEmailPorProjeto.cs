using FluentValidation;

namespace MeldeVel.Dominio.CobrancaBancaria.Empresa
{
    /// <summary>
    /// An e-mail per project needs the company's database, the project and the address.
    /// </summary>
    public class ValidadorDeEmpresaEmailPorProjeto : AbstractValidator<EmpresaEmailPorProjeto>
    {
        public ValidadorDeEmpresaEmailPorProjeto()
        {
            RuleFor(c => c.BancoDeDadosDaEmpresa).NotEmpty().WithMessage("Banco de dados da empresa não informado.");
            RuleFor(c => c.Projeto).NotEmpty().WithMessage("Projeto não informado.");
            RuleFor(c => c.Email).NotEmpty().WithMessage("E-mail do projeto não informado.");
        }
    }
}
