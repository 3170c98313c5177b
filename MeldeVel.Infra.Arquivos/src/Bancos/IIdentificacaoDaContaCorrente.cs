namespace MeldeVel.Infra.Arquivos.Bancos
{
    /// <summary>
    /// Representa a identificação da Conta Corrente
    /// </summary>
    public interface IIdentificacaoDaContaCorrente
    {
        /// <summary>
        /// Codigo do Banco na FEBRABAN
        /// </summary>
        string CodigoDoBanco { get; set; }

        /// <summary>
        /// Digito verificador da agencia
        /// </summary>
        string DigitoVerificadorDaAgencia { get; set; }

        /// <summary>
        /// Digito Verificador da agencia e conta formatados, ex: 9278-5
        /// </summary>
        string DigitoVerificadorDaAgenciaEConta { get; set; }

        /// <summary>
        /// Digito verificador da conta
        /// </summary>
        string DigitoVerificadorDaConta { get; set; }

        /// <summary>
        /// Numero da agencia conta contendo o digito verificador, ex: 1102-P
        /// </summary>
        string NumeroDaAgencia { get; set; }

        /// <summary>
        /// Numero da conta com o respectivo digito verificador separado por "-", ex: 87787-X
        /// </summary>
        string NumeroDaConta { get; set; }

        /// <summary>
        /// Identificação dada pelo banco para um cliente/empresa.
        /// </summary>
        string IdentificacaoClienteEmpresa { get; set; }

        /// <summary>
        /// Identificação dada pelo cliente/empresa na licença
        /// Este campo "empresa" também, na documentação do banco pode ser encontrado
        /// como: Código do cedente, código empresa, etc...
        /// </summary>
        string IdentificacaoClienteBanco { get; set; }

        /// <summary>
        /// Tipo da Conta
        /// </summary>
        TipoContaBancariaEnum TipoConta { get; set; }

        /// <summary>
        /// Tipo chave Pix da conta
        /// </summary>
        TipoChavePixEnum TipoChavePix { get; set; }

        /// <summary>
        /// Identificação dada pelo cliente/empresa na licença - Campo de chave aleatoria usado para pix
        /// Este campo "empresa" também, na documentação do banco pode ser encontrado
        /// como: Código do cedente, código empresa, etc...
        /// </summary>
        string ChavePix { get; set; }
    }
}
