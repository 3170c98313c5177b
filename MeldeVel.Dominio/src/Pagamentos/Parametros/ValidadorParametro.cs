/*
 * Validates a Parametro with FluentValidation under two named rule sets, which run only when a
 * caller requests them by name. "SALVAR" blocks toggling NaoUtilizarFuncionalidadeBoletosSap while
 * open boletos or payments exist, comparing the incoming value with the stored parameter read once
 * in the constructor. "Validar envio de Email" requires supplier sending and an address, then adds
 * required fields according to EmailTipoEnvioEnum.
 */
using FluentValidation;
using MeldeVel.Dominio.Emails;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Sbo.BoletosSap;

namespace MeldeVel.Dominio.Pagamentos.Parametros;

public class ValidadorParametro : AbstractValidator<Parametro>
{
    private readonly ITodosOsBoletoReceberDoSap _todosOsBoletoReceberDoSap;
    private readonly ITodosOsBoletos _todosOsBoletos;
    private readonly ITodosOsPagamento _todosOsPagamento;
    /// <summary>
    /// Snapshot of the stored parameter taken at construction; a change saved later is not seen by
    /// this instance.
    /// </summary>
    private readonly Parametro? _parametroBanco;

    public ValidadorParametro(ITodosOsBoletoReceberDoSap todosOsBoletoReceberDoSap, ITodosOsParametros todosOsParametros, ITodosOsPagamento todosOsPagamento, ITodosOsBoletos todosOsBoletos, Emails.IServicoPropriedadeEmail servicoPropriedadeEmail)
    {
        _todosOsBoletoReceberDoSap = todosOsBoletoReceberDoSap;
        _todosOsPagamento = todosOsPagamento;
        // A null result is treated below as the flag being false.
        _parametroBanco = todosOsParametros.Obter();
        _todosOsBoletos = todosOsBoletos;

        RuleSet("SALVAR", () =>
        {
            RuleFor(c => c).Must(ValidarBoletosEmAbertoNoSap).WithMessage("Não é possível habilitar o parâmetro [Não utilizar funcionalidade de boletos do SAP], pois há boletos de pagamento em aberto no SAP.");
            RuleFor(c => c).Must(ValidarPagamentoEmAberto).WithMessage("Não é possível desabilitar o parâmetro [Não utilizar funcionalidade de boletos do SAP], pois há  pagamentos em aberto.");
        });
        RuleSet("Validar envio de Email", () =>
        {
            RuleFor(c => c).Must(ValidarParamentroEnvairEmailForncedor).WithMessage("paramentro Enviar email para fornecedor não configurado");
            RuleFor(c => c.EnderecoEmail).NotEmpty().WithMessage("Email não Informado na configuração");

            // When blocks are mutually exclusive on the enum, so only one provider's field set is
            // required at a time.
            When(c => c.EmailTipoEnvioEnum == TipoEnvioEmailEnum.SmtpNativo, () =>
            {
                RuleFor(c => c.ServidorSmtp).NotEmpty().WithMessage("Servidor SMTP não Informado na configuração");
                RuleFor(c => c.EmailUsuario).NotEmpty().WithMessage("Email usuário não Informado na configuração");
                RuleFor(c => c.EmailSenha).NotEmpty().WithMessage("Senha do Email não Informado na configuração");
                RuleFor(c => c.PortaSmtp).NotEmpty().WithMessage("Porta SMTP não Informado na configuração");
            });
            When(c => c.EmailTipoEnvioEnum == TipoEnvioEmailEnum.GoogleOAuth2, () =>
            {
                // This runs while the rules are built, not on each validation, so the labels are
                // fetched once per validator.
                var propriedades = servicoPropriedadeEmail.Obter(TipoEnvioEmailEnum.GoogleOAuth2);
                RuleFor(c => c.EmailAuth2Comunicacao1).NotEmpty().WithMessage($"O Campo [{propriedades.LabelComunicacao1}] não foi preenchido");
                RuleFor(c => c.EmailAuth2Json).NotEmpty().WithMessage($"O Campo [{propriedades.LabelJsonCredencial}] não foi preenchido");
            });
            When(c => c.EmailTipoEnvioEnum == TipoEnvioEmailEnum.MicrosoftOAuth2, () =>
            {
                var propriedades = servicoPropriedadeEmail.Obter(TipoEnvioEmailEnum.MicrosoftOAuth2);
                RuleFor(c => c.EmailAuth2Comunicacao1).NotEmpty().WithMessage($"O Campo [{propriedades.LabelComunicacao1}] não foi preenchido");
                RuleFor(c => c.EmailAuth2Comunicacao2).NotEmpty().WithMessage($"O Campo [{propriedades.LabelComunicacao2}] não foi preenchido");
                RuleFor(c => c.EmailAuth2Comunicacao3).NotEmpty().WithMessage($"O Campo [{propriedades.LabelComunicacao3}] não foi preenchido");
            });
        });
    }

    /// <summary>
    /// Passes when at least one of the two supplier-sending flags is set.
    /// </summary>
    private bool ValidarParamentroEnvairEmailForncedor(Parametro parametro)
    {
        return parametro.EnviarComprovanteContatosFornecedor || parametro.EnviarConprovanteFornecedor;
    }

    /// <summary>
    /// Only the true to false transition is checked. Example: stored true, incoming false gives
    /// paramentroDesmarcado true and a differing value, so any open payment fails the save. Stored
    /// false, incoming false passes without querying.
    /// </summary>
    private bool ValidarPagamentoEmAberto(Parametro parametro)
    {
        var paramentroDesmarcado = !parametro.NaoUtilizarFuncionalidadeBoletosSap;
        if (!paramentroDesmarcado)
            return true;
        // A missing stored parameter counts as false.
        if (parametro.NaoUtilizarFuncionalidadeBoletosSap == (_parametroBanco?.NaoUtilizarFuncionalidadeBoletosSap ?? false))
            return true;
        return !_todosOsPagamento.ExistePagamentoEmAberto();
    }

    /// <summary>
    /// Mirror of the check above for the false to true transition: enabling the flag requires no
    /// open boletos in SAP and none in the local boleto store.
    /// </summary>
    private bool ValidarBoletosEmAbertoNoSap(Parametro parametro)
    {
        bool paramentroMarcado = parametro.NaoUtilizarFuncionalidadeBoletosSap;
        if (!paramentroMarcado)
            return true;
        if (parametro.NaoUtilizarFuncionalidadeBoletosSap == (_parametroBanco?.NaoUtilizarFuncionalidadeBoletosSap ?? false))
            return true;
        // Despite the names, both variables hold true when nothing is open.
        var existeFormaPagamentoEmAbertoNoSap = !_todosOsBoletoReceberDoSap.ExisteBoletosEmAberto();
        var existeFormaPagamentoNoBanco = !_todosOsBoletos.ExisteBoletosEmAberto();
        // The non-short-circuit & runs both queries even when the first already fails.
        return existeFormaPagamentoEmAbertoNoSap & existeFormaPagamentoNoBanco;
    }
}
