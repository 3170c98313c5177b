/*
 * Builds a CNAB 400 collection remittance file. The base class asks for a FileHelpers
 * MultiRecordEngine and for the record list, and each object in the list is written with the
 * layout of its own type. The list holds a header, then for each collection document a type-1
 * detail, an optional type-2 detail for messages and extra discounts, and an optional type-7
 * detail for a guarantor, and finally a trailer. One private counter numbers every record in the
 * order the objects are built. Building records in any other order would change their sequence
 * numbers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoFinaxis.Cnb400.Registros;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoFinaxis.Cnb400;

public class RemessaBancoFinaxisCob400 : BaseGerarArquivoRemessaCobranca
{
    /// <summary>
    /// Only when the account's remittance action equals this value can the bank generate the nosso
    /// número (see BancoGeraONossoNumero).
    /// </summary>
    private const string AcaoRemessaEntradaTitulo = "01";
    private const string BancoCobrador = "094";
    private const string AgenciaDeCobranca = "00001";
    private const string SemMulta = "0";
    private const string ConsiderarPercentualDeMulta = "2";
    private const string InstrucaoDeProtesto = "06";
    /// <summary>
    /// Nosso número width: longer values are cut to 10 digits and shorter ones are left-padded with
    /// zeros.
    /// </summary>
    private const int TamanhoDoNossoNumero = 10;
    /// <summary>
    /// A CPF is widened to this size as 9 base digits, the four-zero branch and 2 control digits (9
    /// + 4 + 2 = 15).
    /// </summary>
    private const int TamanhoDoDocumentoDoCedente = 15;
    private const int TamanhoDoCpf = 11;
    private const int PosicoesDoControleDoDocumento = 2;
    private const int PosicoesDaBaseDoDocumento = 9;
    private const string FilialZeradaParaCpf = "0000";
    /// <summary>
    /// Only ObterSequencialArquivo touches this counter, and it only ever increments it. The header
    /// therefore gets 1 and each later record the next number.
    /// </summary>
    private int _sequencialRegistroArquivo;

    public RemessaBancoFinaxisCob400()
    {
        LayoutBancario = new BancoFinaxisCob400Layout();
    }

    /// <summary>
    /// These five types must cover every object put in the list returned by CrieListaDeRegistros.
    /// </summary>
    protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
    {
        return new MultiRecordEngine(
            typeof(BancoFinaxisCob400Header),
            typeof(BancoFinaxisCob400Detalhe1),
            typeof(BancoFinaxisCob400Detalhe2),
            typeof(BancoFinaxisCob400Detalhe7),
            typeof(BancoFinaxisCob400Trailer));
    }

    /// <summary>
    /// The header must be built first and the trailer last, because each record takes its sequence
    /// number at construction.
    /// </summary>
    protected override IEnumerable CrieListaDeRegistros()
    {
        List<object> resultado = new();
        AdicioneHeader(resultado);
        AdicioneRegistros(resultado);
        AdicioneTrailer(resultado);
        return resultado;
    }

    private void AdicioneHeader(List<object> listaDeRegistros)
    {
        listaDeRegistros.Add(ObterRegistroHeaderArquivo());
    }

    private void AdicioneRegistros(List<object> listaDeRegistros)
    {
        foreach (DocumentoCobranca documento in ContaCorrenteCobranca.DocumentosCobranca)
        {
            // Strips symbols from the document's own NumeroDocumento in place, so the change stays
            // on the document after generation.
            documento.NumeroDocumento = documento.NumeroDocumento.RemovaSimbolos();
            BancoFinaxisCob400Detalhe1 detalhe1 = ObterRegistroDetalhe1(documento);
            listaDeRegistros.Add(detalhe1);

            // Details 2 and 7 copy the nosso número and its digit from detail 1 so they point to
            // the same title. A null result adds nothing and uses no sequence number, because the
            // number is only taken while the record is being built.
            BancoFinaxisCob400Detalhe2? detalhe2 = ObterRegistroDetalhe2(documento, detalhe1);
            if (detalhe2 != null) listaDeRegistros.Add(detalhe2);

            BancoFinaxisCob400Detalhe7? detalhe7 = ObterRegistroDetalhe7(documento, detalhe1);
            if (detalhe7 != null) listaDeRegistros.Add(detalhe7);
        }
    }

    private void AdicioneTrailer(List<object> listaDeRegistros)
    {
        // The trailer's number equals the total record count. For example, two documents with only
        // detail 1 give header 1, details 2 and 3, and trailer 4.
        listaDeRegistros.Add(new BancoFinaxisCob400Trailer
        {
            SequencialArquivo = ObterSequencialArquivo()
        });
    }

    private BancoFinaxisCob400Header ObterRegistroHeaderArquivo()
    {
        return new BancoFinaxisCob400Header
        {
            Operacao = EnumTipoDeArquivo.Remessa.To<int>(),
            LiteralRemessa = "REMESSA",
            LiteralServico = "COBRANCA",
            CodigoDoCedente = ContaCorrenteCobranca.CodigoConvenio.RemovaSimbolos(),
            NomeDoCedente = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            CodigoDoBanco = BancoCobrador,
            NomeDoBanco = "FINAXIS",
            DataDeGravacao = DateTime.Today,
            SequencialDaRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString(),
            SequencialArquivo = ObterSequencialArquivo()
        };
    }

    /// <summary>
    /// Fixed fields are set in the initializer. The Preencher methods then fill the optional multa,
    /// juros, discount, protest and message fields from the document's remittance messages. Fields
    /// with no matching message keep their defaults, except juros.
    /// </summary>
    private BancoFinaxisCob400Detalhe1 ObterRegistroDetalhe1(DocumentoCobranca documento)
    {
        BancoFinaxisCob400Detalhe1 registroDetalhe1 = new()
        {
            IdentificacaoDaEmpresa = ObterIdentificacaoDaEmpresa(),
            ControleDoParticipante = documento.NumeroControle,
            NossoNumero = ObterNossoNumeroSemDigito(documento),
            DigitoDoNossoNumero = ObterDigitoDoNossoNumero(documento),
            EmissaoDaPapeleta = ObterEmissaoDaPapeleta(documento),
            Ocorrencia = ContaCorrenteCobranca.AcaoRemessa,
            NumeroDoTitulo = documento.NumeroDocumento,
            DataDeVencimento = documento.DataVencimento,
            ValorNominal = documento.ValorDocumento,
            BancoCobrador = BancoCobrador,
            AgenciaDeCobranca = AgenciaDeCobranca,
            EspecieDeTitulo = documento.TipoDocumento,
            DataDeEmissao = documento.DataDocumento,
            ValorAbatimento = documento.ValorAbatimento,
            TipoDocumentoSacado = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao),
            CpfCnpjSacado = documento.Sacado.CnpjCpf.RemovaSimbolos(),
            NomeDoSacado = documento.Sacado.Nome?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            EnderecoDoSacado = ObterEnderecoCompletoDoSacado(documento),
            CepDoSacado = documento.Sacado.Cep?.RemovaSimbolos(),
            CnpjCpfDoCedente = ObterDocumentoDoCedente(documento),
            NomeDoCedente = documento.Cedente.Nome?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            SequencialArquivo = ObterSequencialArquivo()
        };

        PreencherMulta(registroDetalhe1, documento);
        PreencherJuros(registroDetalhe1, documento);
        PreencherDesconto(registroDetalhe1, documento);
        PreencherProtesto(registroDetalhe1, documento);
        PreencherPrimeiraMensagem(registroDetalhe1, documento);

        return registroDetalhe1;
    }

    private BancoFinaxisCob400Detalhe2? ObterRegistroDetalhe2(
        DocumentoCobranca documento,
        BancoFinaxisCob400Detalhe1 detalhe1)
    {
        // The first discount already goes into detail 1, so this record takes only the second and
        // third. With four discount messages, the fourth is not written anywhere.
        List<IMensagem> mensagensDeDesconto =
            ObterMensagensDaRemessa(documento, TipoMensagemEnum.Desconto).Skip(1).ToList();
        List<IMensagem> outrasMensagens =
            ObterMensagensDaRemessa(documento,
                    TipoMensagemEnum.Multa,
                    TipoMensagemEnum.Juros,
                    TipoMensagemEnum.Protesto,
                    TipoMensagemEnum.Outras)
                .ToList();

        // With no extra discount and no multa, juros, protest or other message, no type-2 record
        // is emitted.
        if (!mensagensDeDesconto.Any() && !outrasMensagens.Any()) return null;

        BancoFinaxisCob400Detalhe2 registroDetalhe2 = new()
        {
            Mensagem1 = ObterDescricaoDaMensagem(outrasMensagens, TipoMensagemEnum.Multa),
            Mensagem2 = ObterDescricaoDaMensagem(outrasMensagens, TipoMensagemEnum.Juros),
            Mensagem3 = ObterDescricaoDaMensagem(outrasMensagens, TipoMensagemEnum.Protesto),
            Mensagem4 = ObterDescricaoDaMensagem(outrasMensagens, TipoMensagemEnum.Outras),
            Carteira = ContaCorrenteCobranca.Carteira.Codigo,
            Agencia = ObterAgenciaDoCedente(),
            ContaCorrente = ObterContaDoCedente(),
            DigitoContaCorrente = ObterDigitoDaContaDoCedente(),
            NossoNumero = detalhe1.NossoNumero,
            DigitoDoNossoNumero = detalhe1.DigitoDoNossoNumero,
            SequencialArquivo = ObterSequencialArquivo()
        };

        IMensagem? primeiroDesconto = mensagensDeDesconto.FirstOrDefault();
        if (primeiroDesconto != null)
        {
            // Dates are written as six digits: day, month, two-digit year.
            registroDetalhe2.DataLimiteConcessaoDesconto2 = primeiroDesconto.Data.ToString("ddMMyy");
            registroDetalhe2.ValorDoDesconto2 = primeiroDesconto.Valor;
        }

        IMensagem? segundoDesconto = mensagensDeDesconto.Skip(1).FirstOrDefault();
        if (segundoDesconto == null) return registroDetalhe2;

        registroDetalhe2.DataLimiteConcessaoDesconto3 = segundoDesconto.Data.ToString("ddMMyy");
        registroDetalhe2.ValorDoDesconto3 = segundoDesconto.Valor;
        return registroDetalhe2;
    }

    private BancoFinaxisCob400Detalhe7? ObterRegistroDetalhe7(
        DocumentoCobranca documento,
        BancoFinaxisCob400Detalhe1 detalhe1)
    {
        // The guarantor record exists only when the guarantor has a non-blank name.
        if (string.IsNullOrWhiteSpace(documento.SacadorAvalista?.Nome)) return null;

        // The CEP is padded to 8 digits and then split 5 + 3. For example, "1234-567" becomes
        // "01234567", giving "01234" and "567". If the clean-up yields null, both CEP fields stay
        // null.
        string? cepDoSacadorAvalista = documento.SacadorAvalista.Cep.RemovaSimbolos()?.PadLeft(8, '0');
        return new BancoFinaxisCob400Detalhe7
        {
            EnderecoDoSacadorAvalista = MontarEndereco(documento.SacadorAvalista),
            Cep = cepDoSacadorAvalista?.Substring(0, 5),
            SufixoDoCep = cepDoSacadorAvalista?.Substring(5),
            Cidade = documento.SacadorAvalista.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            Uf = documento.SacadorAvalista.Uf.EmMaiusculo(),
            Carteira = ContaCorrenteCobranca.Carteira.Codigo,
            Agencia = ObterAgenciaDoCedente(),
            ContaCorrente = ObterContaDoCedente(),
            DigitoContaCorrente = ObterDigitoDaContaDoCedente(),
            NossoNumero = detalhe1.NossoNumero,
            DigitoDoNossoNumero = detalhe1.DigitoDoNossoNumero,
            SequencialArquivo = ObterSequencialArquivo()
        };
    }

    /// <summary>
    /// Uses only the first multa message. The percentage is copied as is, and the code is "2" when
    /// it is above zero and "0" otherwise.
    /// </summary>
    private void PreencherMulta(BancoFinaxisCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
    {
        IMensagem? mensagemMulta = ObterMensagensDaRemessa(documento, TipoMensagemEnum.Multa).FirstOrDefault();
        if (mensagemMulta == null) return;

        registroDetalhe1.PercentualDeMulta = mensagemMulta.Percentual;
        registroDetalhe1.CodigoDeMulta = mensagemMulta.Percentual > 0 ? ConsiderarPercentualDeMulta : SemMulta;
    }

    /// <summary>
    /// Always sets juros: from the first juros message's Valor, or from the document's JurosPorDia
    /// when there is no such message.
    /// </summary>
    private void PreencherJuros(BancoFinaxisCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
    {
        IMensagem? mensagemJuros = ObterMensagensDaRemessa(documento, TipoMensagemEnum.Juros).FirstOrDefault();
        registroDetalhe1.JurosAposVencimento = mensagemJuros != null
            ? mensagemJuros.Valor
            : documento.JurosPorDia;
    }

    private void PreencherDesconto(BancoFinaxisCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
    {
        IMensagem? mensagemDesconto = ObterMensagensDaRemessa(documento, TipoMensagemEnum.Desconto).FirstOrDefault();
        if (mensagemDesconto == null) return;

        registroDetalhe1.DataLimiteConcessaoDesconto = mensagemDesconto.Data.ToString("ddMMyy");
        registroDetalhe1.ValorDoDesconto = mensagemDesconto.Valor;
    }

    private void PreencherProtesto(BancoFinaxisCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
    {
        IMensagem? mensagemProtesto = ObterMensagensDaRemessa(documento, TipoMensagemEnum.Protesto).FirstOrDefault();
        if (mensagemProtesto == null) return;

        registroDetalhe1.InstrucaoCartorio = InstrucaoDeProtesto;
        // Formatted to at least two digits, so 5 becomes "05" and 120 stays "120".
        registroDetalhe1.PrazoParaEnvioACartorio = mensagemProtesto.DiasAplicar.ToString("00");
    }

    private void PreencherPrimeiraMensagem(BancoFinaxisCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
    {
        IMensagem? mensagem = ObterMensagensDaRemessa(documento, TipoMensagemEnum.Outras).FirstOrDefault();
        if (mensagem == null) return;

        // Uppercased, with accents and HTML tags removed. A null description leaves the field
        // null.
        registroDetalhe1.PrimeiraMensagem = mensagem.Descricao?.EmMaiusculo().RemoverAcentos().RemoverTagHtml();
    }

    /// <summary>
    /// Keeps messages of any of the given types whose destination includes the remittance. Messages
    /// meant only for the boleto are ignored. The result is a lazy query that filters again on each
    /// enumeration.
    /// </summary>
    private static IEnumerable<IMensagem> ObterMensagensDaRemessa(DocumentoCobranca documento,
        params TipoMensagemEnum[] tipos)
    {
        List<DestinoMensagenEnum> destinos = new()
        {
            DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa
        };
        return documento.Mensagens.Where(mensagem =>
            tipos.Contains(mensagem.TipoEnum) && destinos.Contains(mensagem.DestinoEnum));
    }

    private static string? ObterDescricaoDaMensagem(IEnumerable<IMensagem> mensagens, TipoMensagemEnum tipo)
    {
        return mensagens.FirstOrDefault(mensagem => mensagem.TipoEnum == tipo)?.Descricao?
            .EmMaiusculo().RemoverAcentos().RemoverTagHtml();
    }

    /// <summary>
    /// Concatenates "0", the wallet padded to 3, the agency padded to 5, the account padded to 7
    /// and the account digit. For example, wallet "10", agency "123", account "45678-9" and digit
    /// "9" give "00100012300456789", which is 17 characters. A null digit adds nothing and leaves
    /// 16.
    /// </summary>
    private string ObterIdentificacaoDaEmpresa()
    {
        string carteira = ContaCorrenteCobranca.Carteira.Codigo.PadLeft(3, '0');
        string agencia = ObterAgenciaDoCedente();
        string conta = ObterContaDoCedente();
        string digitoConta = ObterDigitoDaContaDoCedente();
        return $"0{carteira}{agencia}{conta}{digitoConta}";
    }

    private string ObterAgenciaDoCedente()
    {
        return ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.RemovaSimbolos().PadLeft(5, '0');
    }

    private string ObterContaDoCedente()
    {
        // Only the part before any dash is kept, because the account digit comes from its own
        // field.
        return ContaCorrenteCobranca.ContaCedente.NumeroDaConta.Split('-')[0].RemovaSimbolos().PadLeft(7, '0');
    }

    private string? ObterDigitoDaContaDoCedente()
    {
        return ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta?.RemovaSimbolos();
    }

    private string ObterEmissaoDaPapeleta(DocumentoCobranca documento)
    {
        // "1" when the bank emits the boleto, otherwise "2".
        return documento.BancoEmiteBoleto ? 1.ToString() : 2.ToString();
    }

    /// <summary>
    /// Empty when the bank generates the number. Otherwise the part before any dash, cleaned and
    /// then cut or padded to 10. For example, "123-4" gives "0000000123".
    /// </summary>
    private string ObterNossoNumeroSemDigito(DocumentoCobranca documento)
    {
        return BancoGeraONossoNumero(documento)
            ? string.Empty
            : ObterNossoNumeroSemSimbolos(documento).PadLeft(TamanhoDoNossoNumero, '0');
    }

    /// <summary>
    /// The text after the first dash is returned as it stands. With no dash, the last character
    /// counts as the digit only when the cleaned number is longer than 10. For example,
    /// "12345678901" gives digit "1" and base "1234567890", while "1234" gives no digit.
    /// </summary>
    private string ObterDigitoDoNossoNumero(DocumentoCobranca documento)
    {
        if (BancoGeraONossoNumero(documento)) return string.Empty;

        string[] partes = documento.NossoNumero.Split('-');
        if (partes.Length > 1) return partes[1];

        string nossoNumeroSemSimbolos = documento.NossoNumero.RemovaSimbolos();
        return nossoNumeroSemSimbolos.Length > TamanhoDoNossoNumero
            ? nossoNumeroSemSimbolos.Substring(nossoNumeroSemSimbolos.Length - 1)
            : string.Empty;
    }

    private static string ObterNossoNumeroSemSimbolos(DocumentoCobranca documento)
    {
        string nossoNumero = documento.NossoNumero.Split('-')[0].RemovaSimbolos();
        return nossoNumero.Length > TamanhoDoNossoNumero
            ? nossoNumero.Substring(0, TamanhoDoNossoNumero)
            : nossoNumero;
    }

    /// <summary>
    /// Both flags count only for the entry action. For any other action, the document's own nosso
    /// número is sent even when a flag is set.
    /// </summary>
    private bool BancoGeraONossoNumero(DocumentoCobranca documento)
    {
        return (documento.BancoGeraNossoNumero || documento.BancoEmiteBoleto)
               && ContaCorrenteCobranca.AcaoRemessa == AcaoRemessaEntradaTitulo;
    }

    /// <summary>
    /// More than 11 digits is treated as a CNPJ and left-padded to 15. Anything shorter is padded
    /// to 11 and rebuilt with the zero branch. For example, "123.456.789-01" gives "123456789" +
    /// "0000" + "01" = "123456789000001". A null document is treated as empty.
    /// </summary>
    private static string ObterDocumentoDoCedente(DocumentoCobranca documento)
    {
        string documentoSemSimbolos = documento.Cedente.CnpjCpf?.RemovaSimbolos() ?? string.Empty;
        if (documentoSemSimbolos.Length > TamanhoDoCpf)
            return documentoSemSimbolos.PadLeft(TamanhoDoDocumentoDoCedente, '0');

        string documentoComTamanhoPadrao = documentoSemSimbolos.PadLeft(TamanhoDoCpf, '0');
        string baseDoDocumento = documentoComTamanhoPadrao.Substring(0, PosicoesDaBaseDoDocumento);
        string controleDoDocumento =
            documentoComTamanhoPadrao.Substring(PosicoesDaBaseDoDocumento, PosicoesDoControleDoDocumento);

        return $"{baseDoDocumento}{FilialZeradaParaCpf}{controleDoDocumento}";
    }

    private static string ObterEnderecoCompletoDoSacado(DocumentoCobranca documento)
    {
        return MontarEndereco(documento.Sacado);
    }

    /// <summary>
    /// Joins the parts as "TYPE STREET, NUMBER - COMPLEMENT", each uppercased without accents or
    /// symbols. Only the outer whitespace is trimmed, and the separators are written whether or not
    /// a part is empty.
    /// </summary>
    private static string MontarEndereco(IEntidadeBancaria? entidade)
    {
        string endereco =
            $"{entidade?.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()} " +
            $"{entidade?.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}, " +
            $"{entidade?.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()} - " +
            $"{entidade?.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}";

        return endereco.Trim().TrimStart();
    }

    /// <summary>
    /// Any registration type other than CPF or CNPJ is sent as "00".
    /// </summary>
    private static string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico tipoDeInscricao)
    {
        switch (tipoDeInscricao)
        {
            case EnumTipoDeInscricaoGenerico.Cpf:
                return TipoInscricaoFinaxisCob.Cpf;

            case EnumTipoDeInscricaoGenerico.Cnpj:
                return TipoInscricaoFinaxisCob.Cnpj;

            default:
                return TipoInscricaoFinaxisCob.NaoInformado;
        }
    }

    private string ObterSequencialArquivo()
    {
        // Pre-increment, so the first call returns "1" and every call consumes a number.
        return (++_sequencialRegistroArquivo).ToString();
    }
}
