/*
 * Enumerations for bank collection code: a slip's modality, its status, a recurrence's status,
 * where a message goes and how vendor IOF is paid, plus, in the nested Enums namespace, the
 * write-off or return instruction, who generated a slip and which number identifies it. They hold
 * no state and call nothing. Each member carries a Description attribute whose text is the label,
 * which can be read through reflection. Most enums pin explicit numbers with gaps, so a value is a
 * stored code rather than a position. The last three types live in a different namespace and need
 * their own using directive.
 */
using System.ComponentModel;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria
{
    /// <summary>
    /// Values run from 0 to 37 with 29 unused, but the source order is not numeric:
    /// DiretaEspecialPix, Avonline and SemRegistro (30 to 32) are declared after
    /// BoletoComPixIntegrado (37). Enum.GetValues returns members sorted by value, so in such a
    /// list those three appear between Servico and Cedente, not last.
    /// </summary>
    public enum ModalidadeDeBoletoEnum
    {
        [Description("Não definido")]
        NaoDefinido = 0,

        [Description("Normal")]
        Normal = 1,

        [Description("Descontado")]
        Descontado = 2,

        [Description("Vinculado")]
        Vinculado = 3,

        [Description("Garantia")]
        Garantia = 4,

        /// <summary>
        /// StatusDeBoletoEnum has a member with the same name, but there it is 10, so converting
        /// between the two enums must go by name, not by number.
        /// </summary>
        [Description("Não Alterar")]
        NaoAlterar = 5,

        [Description("Debito Automatico")]
        DebitoAutomatico = 6,

        [Description("PIX")]
        Pix = 7,

        [Description("Link")]
        Link = 8,

        [Description("PIX Automático")]
        PixAutomatico = 9,

        [Description("Vendor")]
        Vendor = 10,

        [Description("Outros Recebíveis")]
        OutrosRecebiveis = 11,

        [Description("Link de Pagamento Pix")]
        LinkPagamentoPix = 12,

        [Description("Link de Pagamento Pix QR Code")]
        LinkPagamentoPixQrCode = 13,

        [Description("Escritural")]
        Escritural = 14,

        [Description("BeldeLor CSV 210")]
        BeldeLorCsv210 = 15,

        [Description("Boleto Avulso")]
        BoletoAvulso = 16,

        [Description("Boleto com PIX Vencido")]
        BoletoComPixVencido = 17,

        [Description("Boleto Eletrônico Individualizado Várias Carteiras")]
        BoletoEletronicoIndividualizadoVariasCarteira = 18,

        [Description("Caju Trust PIX")]
        CajuTrustPix = 19,

        /// <summary>
        /// These two are 20 and 21 here but 9 and 10 in TipoCobrancaEnum, so any mapping between
        /// the enums has to pair them by name.
        /// </summary>
        [Description("Gestão de Comissão a Pagar")]
        GestaoDeComissaoAPagar = 20,

        [Description("Gestão de Comissão a Receber")]
        GestaoDeComissaoAReceber = 21,

        [Description("Redesconto Eletrônico")]
        RedescontoEletronico = 22,

        [Description("Simples 001 Caucionada")]
        Simples001CaucionadaFormaCadastras = 23,

        [Description("Simples 002 com Valor Mínimo")]
        Simples002ComValorMinimo = 24,

        [Description("Simples 002 sem Valor Mínimo")]
        Simples002SemValorMinimo = 25,

        [Description("Sispag")]
        Sispag = 26,

        [Description("Sispag Puro")]
        SispagPuro = 27,

        [Description("Serviço")]
        Servico = 28,

        [Description("Cedente")]
        Cedente = 33,

        [Description("API")]
        Api = 34,

        [Description("API Recorrente")]
        ApiRecorrente = 35,

        [Description("Cobrança Cielo")]
        CobrancaCielo = 36,

        [Description("Boleto com PIX Integrado")]
        BoletoComPixIntegrado = 37,

        [Description("Direta Especial PIX")]
        DiretaEspecialPix = 30,

        [Description("Avonline")]
        Avonline = 31,

        [Description("Sem Registro")]
        SemRegistro = 32
    }
    /// <summary>
    /// The numeric values may be persisted, so append new statuses at the end instead of
    /// renumbering.
    /// </summary>
    public enum StatusDeBoletoEnum
    {
        /// <summary>
        /// Zero is also what an unset field of this type holds, so a status that was never assigned
        /// reads as NaoInformado.
        /// </summary>
        [Description("Não Informado")]
        NaoInformado = 0,

        [Description("Gerado")]
        Gerado = 1,

        [Description("Remessa")]
        Remessa = 2,

        [Description("Confirmado")]
        Confirmado = 3,

        /// <summary>
        /// The member is named Baixado but its description reads Liquidado; the description is the
        /// text that gets displayed.
        /// </summary>
        [Description("Liquidado")]
        Baixado = 4,

        [Description("Cancelado")]
        Cancelado = 5,

        [Description("Rejeitado")]
        Rejeitado = 6,

        [Description("Descontado")]
        Descontado = 7,

        /// <summary>
        /// Like Baixado above, this member, BaixaEmCartorio and BaixaNoCartao use Baixa in the name
        /// while their labels say Liquidado; code compares members, and users see the label.
        /// </summary>
        [Description("Liquidado Descontado")]
        BaixaDescontado = 8,

        [Description("Debito Descontado")]
        DebitoDescontado = 9,

        [Description("Não Alterar")]
        NaoAlterar = 10,

        [Description("Liquidado Em Cartório")]
        BaixaEmCartorio = 11,

        [Description("Aguardando Cancelamento")]
        AguardandoCancelamento = 12,

        [Description("Despesa com Cartório")]
        DespesaCartorio = 13,

        [Description("Liquidado no Cartão")]
        BaixaNoCartao = 14,

        [Description("Aguardando Alteração de Vencimento")]
        AguardandoAlteracaoVencimento = 15,

        [Description("Liquidação Agendada")]
        LiquidacaoAgendada = 16,

        /// <summary>
        /// The slip was registered by the bank's online API and waits for payment.
        /// </summary>
        [Description("Em Aberto")]
        Aberto = 17,

        /// <summary>
        /// The bank closed the slip because it was paid (a hybrid slip paid by Pix, say); the
        /// receivable is written off locally afterwards.
        /// </summary>
        [Description("Liquidado no Banco")]
        Liquidado = 18,

        /// <summary>
        /// The bank accepted a change of the due date sent through its online API.
        /// </summary>
        [Description("Vencimento Alterado")]
        AlteracaoDeVencimento = 19,

        [Description("Vencido")]
        Vencido = 20,

        [Description("Lançado em Cartório")]
        LancadoCartorio = 21,

        [Description("Não Remessa")]
        NaoRemessa = 22,

        [Description("Depositado")]
        Depositado = 23,

        [Description("Cedido")]
        Cedido = 24,

        [Description("Impresso")]
        Impresso = 25,

        [Description("Retorno")]
        Retorno = 26,

        /// <summary>
        /// Numbering jumps here, and 27 to 29, 31, 35 to 39 and 41 to 42 have no member. A stored
        /// number in one of those gaps still casts to this type, but Enum.IsDefined returns false
        /// for it and ToString returns only the digits.
        /// </summary>
        [Description("Aguardando Aprovação")]
        AguardandoAprovacao = 30,

        [Description("Não Processar / Efetuar Liquidação do Título")]
        NaoProcessarEfetuarLiquidacaoTitulo = 32,

        [Description("Pagamento Registrado")]
        PagamentoRegistrado = 33,

        [Description("Motivo de Protocolo de Retorno Inválido")]
        MotivoDeProtocoloDeRetornoInvalido = 34,

        [Description("Pago Parcialmente")]
        PagoParcialmente = 40,

        [Description("Cheques Devolvidos")]
        StatusChequesDevolvidos = 43,

        [Description("A Liberar")]
        ALiberar = 44,

        [Description("Aguardando Confirmação")]
        AguardandoConfirmacao = 45,

        [Description("Aguardando Geração de Remessa")]
        AguardandoGeracaoDeRemessa = 46,

        [Description("Aguardando Geração de Remessa de Registro")]
        AguardandoGeracaoDeRemessaRegistro = 47,

        [Description("Aguardando Notificação de Baixa")]
        AguardandoNotificacaoBaixa = 48,

        [Description("Aguardando Processamento do Banco")]
        AguardandoProcessamentoBanco = 49,

        [Description("Vencimento Alterado por Edição Manual")]
        AlteracaoVencimentoEdicaoManual = 50,

        [Description("Alteração de Vencimento Rejeitada")]
        AlteracaoVencimentoRejeitada = 51,

        [Description("Cancelado por Baixa Manual")]
        CanceladoBaixaManual = 52,

        [Description("Compensado")]
        Compensado = 53,

        [Description("Conciliação Pendente")]
        ConciliacaoPendente = 54,

        [Description("Descartado")]
        Descartado = 55,

        [Description("Em Negociação")]
        EmNegociacao = 56,

        [Description("Entrada Confirmada com Sucesso")]
        EntradaConfirmadaComSucesso = 57,

        [Description("Enviado para o Jurídico")]
        EnviadoParaJuridico = 58,

        [Description("Enviado para Negativação")]
        EnviadoParaNegativacao = 59,

        [Description("Excluído no Serviço")]
        ExcluidoNoServico = 60,

        [Description("Liquidado Apenas no Sistema")]
        LiquidadoApenasNoSistema = 61,

        [Description("Liquidado em Cheque")]
        LiquidadoPagamentoEmCheque = 62,

        [Description("Não Reconhecido pelo Banco")]
        NaoReconhecidoPeloBanco = 63,

        [Description("Pagamento Pendente")]
        PagamentoPendente = 64,

        [Description("Permite Emissão")]
        PermiteEmissao = 65,

        [Description("Pré-Geração")]
        PreGeracao = 66,

        [Description("Processado")]
        Processado = 67,

        [Description("Reagendado no Serviço")]
        ReagendadoNoServico = 68,

        [Description("Reapresentar")]
        Reapresentar = 69,

        [Description("Registrado mas Não Impresso")]
        RegistradoMasNaoImpresso = 70,

        [Description("Sispag Gerado")]
        SispagGerado = 71,

        [Description("Liquidado na Compe")]
        LiquidadoCompe = 72,

        [Description("Pronto para Envio")]
        ProntoEnvio = 73,

        [Description("Substituído")]
        Substituido = 74,

        [Description("Retornado do Cartório")]
        RetornadoDoCartorio = 75,

        [Description("Devolução")]
        Devolucao = 76,

        [Description("Automático")]
        Automatico = 77,

        [Description("Cobrança Simples")]
        CobrancaSimples = 78,

        [Description("Liquidado Após Baixado")]
        LiquidadoAposBaixado = 79,

        [Description("Liquidação IntraC")]
        LiquidacaoIntraC = 80,

        [Description("Errado")]
        Errado = 81,

        /// <summary>
        /// At -1 this value lies outside the non-negative status codes, so it cannot clash with
        /// NaoInformado (0) or with any real status. Enum.GetValues orders Int32 enums by unsigned
        /// magnitude, which places -1 after Errado (81).
        /// </summary>
        [Description("Todos")]
        Todos = -1
    }
    /// <summary>
    /// Values run from 0 to 5 without gaps; 0 is what an unset field holds, meaning no recurrence
    /// status was given.
    /// </summary>
    public enum StatusRecorrenciaEnum
    {
        [Description("Não Informado")]
        NaoInformado = 0,

        [Description("Criada")]
        Criada = 1,

        [Description("Aprovada")]
        Aprovada = 2,

        [Description("Rejeitada")]
        Rejeitada = 3,

        [Description("Cancelada")]
        Cancelada = 4,

        [Description("Histórico Excluído")]
        HistoricoExcluido = 5
    }
    /// <summary>
    /// BoletoERemessa (3) equals Boleto (1) OR Remessa (2), so a bitwise test such as (value &amp;
    /// Boleto) != 0 holds for both Boleto and BoletoERemessa. The enum has no Flags attribute, so
    /// only the combination named here has a member.
    /// </summary>
    public enum DestinoMensagenEnum
    {
        [Description("Não definido")]
        NaoDefinido = 0,

        [Description("Boleto")]
        Boleto = 1,

        [Description("Remessa")]
        Remessa = 2,

        [Description("Boleto e Remessa")]
        BoletoERemessa = 3
    }

    /// <summary>
    /// No explicit values are set, so the order of the members fixes their numbers from 0 upward,
    /// and reordering them changes the meaning.
    /// </summary>
    public enum FormaPagamentoIofVendorEnum
    {
        /// <summary>
        /// This member is 0, the default of an unset field, so a missing choice reads as a debit
        /// from the vendor at once. In the other enums here, 0 instead means nothing was given.
        /// </summary>
        [Description("Debitado do Vendedor no ato")]
        DebitadoDoVendedorNoAto,

        /// <summary>
        /// Implicitly 1, and the member after it is 2.
        /// </summary>
        [Description("Financiado ao Comprador")]
        FinanciadoAoComprador,

        [Description("Débito do Abatimento na Liquidação")]
        DebitoDoAbatimentoNaLiquidacao
    }
    
}

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums
{
    /// <summary>
    /// Options for the write-off or return instruction on a slip; zero means none was given.
    /// </summary>
    public enum CodigoDeBaixaNoRetornoEnum
    {
        /// <summary>
        /// Zero is the default for an unset field. Values 1 to 3 are the instructions; 3 cancels a
        /// term for write-off or return rather than setting one.
        /// </summary>
        [Description("Não Informado")]
        NaoInformado = 0,

        [Description("Baixar / Devolver")]
        BaixarDevolver = 1,

        [Description("Não Baixar / Não Devolver")]
        NaoBaixarNaoDevolver = 2,

        [Description("Cancelar Prazo para Baixa / Devolução")]
        CancelarPrazoParaBaixaDevolucao = 3,
    }

    /// <summary>
    /// Values run from 0 to 3 without gaps; 0 means the issuer was not set.
    /// </summary>
    public enum BoletoGeradoPorEnum
    {
        [Description("Não Definido")]
        NaoDefinido = 0,

        [Description("Banco")]
        Banco = 1,

        [Description("Empresa")]
        Empresa = 2,

        [Description("Serviço")]
        Servico = 3
    }
    /// <summary>
    /// Zero means no choice was given; otherwise the slip is identified by its control number (1)
    /// or by its Nosso Número (2).
    /// </summary>
    public enum BoletoIdentificadoPorEnum
    {
        [Description("Não informado")]
        NaoInformado = 0,

        [Description("Número de Controle")]
        NumeroDeControle = 1,

        [Description("Nosso Número")]
        NossoNumero = 2
    }
}
