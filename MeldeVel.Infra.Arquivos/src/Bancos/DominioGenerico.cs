/*
 * Generic bank-domain enums shared across banks: discount type, Pix key type, account type, holder
 * registration type and billing type. Each member carries a DescriptionAttribute whose Portuguese
 * text is the display label, which can differ from the member name; for example, Nb shows "Número
 * do Benefício". A numeric cast of 0 or default(T) yields whichever member holds 0, so an unset
 * field lands on that member.
 */
using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.Bancos
{
    /// <summary>
    /// Zero is NaoDefinido, so a discount type that was never set reads as undefined rather than as
    /// a value discount.
    /// </summary>
    public enum TipoDescontoGenericoEnum
    {
        [Description("Não Definido")]
        NaoDefinido = 0,

        [Description("Valor")]
        DescontoValor = 1,

        [Description("Percentual")]
        DescontoPercentual = 2,

        [Description("Valor por dia corrido")]
        DescontoValorPorDiaCorrido = 3,
    }

    /// <summary>
    /// Values run 0 to 5 with no gaps, and 0 means no key was given.
    /// </summary>
    public enum TipoChavePixEnum
    {
        [Description("Não Informado")]
        NaoDefinido = 0,

        [Description("Telefone")]
        ChaveTelefone = 1,

        [Description("E-mail")]
        ChaveEmail = 2,

        [Description("CPF/CNPJ")]
        ChaveCpfCnpj = 3,

        [Description("Chave Aleatória")]
        ChaveAleatoria = 4,

        [Description("Chave Dados Bancarios")]
        ChaveDadosBancarios = 5,
    }

    public enum TipoContaBancariaEnum
    {
        [Description("Não Informado")]
        NaoDefinido = 0,

        [Description("Conta Corrente")]
        ContaCorrente = 1,

        [Description("Conta Pagamento")]
        ContaPagamento = 2,

        [Description("Conta poupança")]
        ContaPoupanca = 3,

        [Description("Chave de Endereçamento")]
        ChaveDeEnderecamento = 4,

        [Description("Cheque Especial")]
        ChequeEspecial = 5,
    }

    /// <summary>
    /// Here 0 is Cpf, not a "not informed" state, so an unset field of this type reads as CPF. The
    /// "not informed" and "default" markers sit at -1 and -2. No member holds 5, so a cast of 5
    /// gives an unnamed value that Enum.IsDefined rejects.
    /// </summary>
    public enum EnumTipoDeInscricaoGenerico
    {
        [Description("Padrão")]
        Padrao = -2,

        [Description("Não Informado")]
        NaoInformado = -1,

        [Description("CPF")]
        Cpf = 0,

        [Description("CNPJ")]
        Cnpj = 1,

        [Description("Outros")]
        Outros = 2,

        [Description("Pis / Pasep")]
        PisPasep = 3,

        [Description("CEI")]
        Cei = 4,

        [Description("Número do Benefício")]
        Nb = 6,

        [Description("Número do Título")]
        NTitulo = 7,

        [Description("DEB CAD")]
        Debcad = 8,

        [Description("Referência")]
        Referencia = 9
    }

    /// <summary>
    /// Values run 0 to 12 without gaps, and 0 is the undefined state.
    /// </summary>
    public enum TipoCobrancaEnum
    {
        [Description("Não Informado")]
        NaoDefinido = 0,

        [Description("Boleto")]
        Boleto = 1,

        [Description("PIX")]
        Pix = 2,

        [Description("Link")]
        Link = 3,

        [Description("PIX Automático")]
        PixAutomatico = 4,

        [Description("Outros Recebíveis")]
        OutrosRecebiveis = 5,

        [Description("Cartão de Crédito")]
        CartaoDeCredito = 6,

        [Description("Recorrente no Cartão")]
        RecorrenteCartao = 7,

        [Description("Cobrança Direta")]
        CobrancaDireta = 8,

        [Description("Gestão de Comissão a Pagar")]
        GestaoDeComissaoAPagar = 9,

        [Description("Gestão de Comissão a Receber")]
        GestaoDeComissaoAReceber = 10,

        [Description("Híbrida")]
        Hibrida = 11,

        [Description("Agregado")]
        Agregado = 12
    }
}
