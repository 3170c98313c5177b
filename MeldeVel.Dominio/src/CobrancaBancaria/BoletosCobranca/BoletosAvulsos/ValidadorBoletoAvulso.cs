/*
 * FluentValidation validator for BoletoAvulso. The constructor stores the contract service and
 * registers NotEmpty rules, each with its own message, for the contract, due date, installment
 * value, installment number and partner code. NotEmpty also rejects type defaults, so a zero
 * ContratoId, ParcelaId or ValorDaParcela fails, and so does default(DateTime).
 */
using FluentValidation;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos
{
    public class ValidadorBoletoAvulso : AbstractValidator<BoletoAvulso>
    {
        private readonly IServicoDeContratoBancario _servicoDeContratoBancario;


        public ValidadorBoletoAvulso(IServicoDeContratoBancario servicoDeContratoBancario)
        {
            _servicoDeContratoBancario = servicoDeContratoBancario;
            RuleFor(c => c.ContratoId).NotEmpty().WithMessage("Contrato é Obrigatório!");
            RuleFor(c => c.DataVencimento).NotEmpty().WithMessage("Data de Vencimento é Obrigatória!");
            RuleFor(c => c.ValorDaParcela).NotEmpty().WithMessage("Valor da parcela é Obrigatório!");
            RuleFor(c => c.ParcelaId).NotEmpty().WithMessage("Número da Parcela é Obrigatória!");
            RuleFor(c => c.ParceiroCodigo).NotEmpty().WithMessage("Parceiro Obrigatória!");
        }

        /// <summary>
        /// Loads the contract with its lines and accepts the boleto when its EmpresaId matches the
        /// contract's own company or any EmpresaCodigo in the contract's Empresas list.
        /// </summary>
        private bool ValidaEmpresaDoContrato(BoletoAvulso boletoAvulso)
        {
            var contratoBancario = _servicoDeContratoBancario.ObterPor(boletoAvulso.ContratoId, comLinhas: true, preencherCombos: false);
            return contratoBancario.EmpresaId == boletoAvulso.EmpresaId ||
                   contratoBancario.Empresas.Exists(c => c.EmpresaCodigo == boletoAvulso.EmpresaId);
        }
    }
}
