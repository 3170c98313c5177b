/*
 * Builds a CNAB 400 remittance file for this bank as an ordered list of record objects that the
 * FileHelpers MultiRecordEngine writes. The list holds one header, then for each document a type 1
 * detail, optionally followed by a type 5 (e-mail) and a type 7 (nosso número) record when the
 * bank does not emit the boleto, and finally one trailer. Every record takes its sequence number
 * from the private counter SequencialRegistroArquivo at the moment the record is built. Nothing
 * resets the counter, so on a fresh instance the header is 1 and the trailer holds the total
 * record count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBpnParibas.Cnab400.Registros;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBpnParibas.Cnab400;

public class RemessaBancoBpnParibasCob400 : BaseGerarArquivoRemessaCobranca
{
    private const int Zero = 0;

    /// <summary>
    /// Shared running record number; it is only changed by ObterSequencialRegistroNoArquivo.
    /// </summary>
    private int SequencialRegistroArquivo { get; set; }

    public RemessaBancoBpnParibasCob400()
    {
        LayoutBancario = new BancoBpnParibasCob400Layout();
    }

    /// <summary>
    /// Lists every record class this file can contain, so the engine can write each object in the
    /// list by its type.
    /// </summary>
    protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() =>
        new(typeof(BancoBpnParibasCob400Header),
            typeof(BancoBpnParibasCob400Detalhe1),
            typeof(BancoBpnParibasCob400Detalhe7),
            typeof(BancoBpnParibasCob400Detalhe2),
            typeof(BancoBpnParibasCob400Trailer),
            typeof(BancoBpnParibasCob400Detalhe5)
        );

    /// <summary>
    /// This call order fixes the sequence numbers: the header is built first and the trailer last.
    /// </summary>
    protected override IEnumerable CrieListaDeRegistros()
    {
        List<object> listaDeRegistros = new();
        AdicioneHeader(listaDeRegistros);
        AdicioneRegistros(listaDeRegistros);
        AdicioneTrailler(listaDeRegistros);
        return listaDeRegistros;
    }

    private void AdicioneHeader(List<object> listaDeRegistros)
    {
        BancoBpnParibasCob400Header header = ObterRegistroHeaderArquivo();
        listaDeRegistros.Add(header);
    }

    private void AdicioneRegistros(List<object> listaDeRegistros)
    {
        foreach (DocumentoCobranca documento in ContaCorrenteCobranca.DocumentosCobranca)
        {
            BancoBpnParibasCob400Detalhe1 detalhe1 = ObterRegistroDetalhe1(documento);
            listaDeRegistros.Add(detalhe1);

            PreencherRegistro5E7EmissaoDoBoletoSeNecessario(documento, listaDeRegistros);
        }
    }

    /// <summary>
    /// Records 5 and 7 are added only when the company, not the bank, emits the boleto; record 5 is
    /// further limited to e-mail delivery and always comes before record 7.
    /// </summary>
    private void PreencherRegistro5E7EmissaoDoBoletoSeNecessario(DocumentoCobranca documento, List<object> listaDeRegistros)
    {
        if (documento.BancoEmiteBoleto) return;

        PreencherRegistro5(documento, listaDeRegistros);
        PreencherRegistro7(documento, listaDeRegistros);
    }

    private void PreencherRegistro5(DocumentoCobranca documento, List<object> listaDeRegistros)
    {
        if (!documento.BancoEnviaBoletoPorEmail) return;
        BancoBpnParibasCob400Detalhe5 registroDetalhe5 = new()
        {
            EnderecoEmailSacado = documento.Sacado.EnderecoDeEmail,
            SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
        };
        listaDeRegistros.Add(registroDetalhe5);
    }

    private void PreencherRegistro7(DocumentoCobranca documento, List<object> listaDeRegistros)
    {
        BancoBpnParibasCob400Detalhe7 registroDetalhe7 = new()
        {
            NossoNumero = ObterNossoNumero(documento),
            SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
        };
        listaDeRegistros.Add(registroDetalhe7);
    }

    private BancoBpnParibasCob400Detalhe1 ObterRegistroDetalhe1(DocumentoCobranca documento)
    {
        // The detail number is drawn inside this initializer, so it precedes any record 5 or 7
        // added for the same document.
        var registroDetalhe1 = new BancoBpnParibasCob400Detalhe1
        {
            IdentificacaoDaEmpresaNoBanco = ObterIdentificacaoDaEmpresaNoBanco(documento),
            Aceite = documento.Aceito,
            EmitentePapeletaDeCobranca = documento.BancoEmiteBoleto ? "1" : "2",
            CodigoOcorrencia = ContaCorrenteCobranca.AcaoRemessa,
            Instrucao1 = documento.CodigoInstrucao1,
            Instrucao2 = documento.CodigoInstrucao2,
            SeuNumero = documento.NumeroControle,
            DataEmissao = documento.DataDocumento,
            DataVencimento = documento.DataVencimento,
            NumeroDoDocumento = documento.NumeroDocumento.RemoveCharacter("_", " "),
            ValorDoTitulo = documento.ValorDocumento,
            TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao).To<int>(),
            InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos(),
            NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            Endereco = ObterEnderecoCompletoSacado(documento),
            Cep = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos(),
            DataLimiteDesconto = documento.ValorDesconto > 0 ? documento.DataVencimento.ToString("ddMMyy") : null,
            ValorDesconto = documento.ValorDesconto,
            Especie = documento.TipoDocumento,
            ValorJurosDia = documento.JurosPorDia,
            ValorAbatimento = documento.ValorAbatimento,
            SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
        };
        // These run after the initializer and overwrite its fields when a matching message exists.
        // The discount message replaces the discount date and value, the interest message replaces
        // ValorJurosDia, and the protest message replaces both instruction codes.
        PreencherDesconto1(registroDetalhe1, documento);
        PreencherMulta(registroDetalhe1, documento);
        PreencherJuros(registroDetalhe1, documento);
        PreencherProtesto(registroDetalhe1, documento);
        return registroDetalhe1;
    }

    private string ObterNossoNumero(DocumentoCobranca documento)
    {
        // Sends "0" when the bank emits the boleto or generates the number on an entry action
        // ("01"). Because this is only called for record 7, which is skipped when the bank emits,
        // BancoGeraNossoNumero is what decides the outcome here.
        if ((documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero) && ContaCorrenteCobranca.AcaoRemessa == "01")
        {
            return Zero.ToString();
        }

        return documento.NossoNumero.RemovaSimbolos();
    }

    private void PreencherDesconto1(BancoBpnParibasCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
    {
        List<DestinoMensagenEnum> destinos = new()
        {
            DestinoMensagenEnum.BoletoERemessa,
            DestinoMensagenEnum.Remessa
        };
        // Only the first Desconto message aimed at the remittance (Remessa or BoletoERemessa) is
        // used; with none, the initializer's discount fields remain.
        IMensagem? desconto = documento.Mensagens.FirstOrDefault(m => m.TipoEnum == TipoMensagemEnum.Desconto && destinos.Contains(m.DestinoEnum));

        if (desconto == null) return;

        // The per-day bonus discount is filled only when the account enables per-day discounts and
        // the message's instruction code equals DescontoValorPorDiaCorrido; the date and value
        // below are set in either case.
        if (ContaCorrenteCobranca.DescontoPorDiaDeAntecipacao && desconto.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>())
        {
            registroDetalhe1.DescontoBonificadoDia = desconto.Valor.ToString("N2").RemovaSimbolos();
        }

        registroDetalhe1.DataLimiteDesconto = desconto.Data.ToString("ddMMyy");
        registroDetalhe1.ValorDesconto = desconto.Valor;
    }

    private void PreencherProtesto(BancoBpnParibasCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
    {
        List<DestinoMensagenEnum> destinos = new()
        {
            DestinoMensagenEnum.BoletoERemessa,
            DestinoMensagenEnum.Remessa
        };
        IMensagem? protesto = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinos.Contains(x.DestinoEnum));

        if (protesto == null) return;

        // A protest message forces instruction 06 and puts the protest days in the second
        // instruction as two digits, e.g. 5 becomes "05".
        registroDetalhe1.Instrucao1 = "06";
        registroDetalhe1.Instrucao2 = protesto.DiasAplicar.ToString("00");
    }

    private void PreencherJuros(BancoBpnParibasCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
    {
        List<DestinoMensagenEnum> destinos = new()
        {
            DestinoMensagenEnum.BoletoERemessa,
            DestinoMensagenEnum.Remessa
        };
        IMensagem? juros = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinos.Contains(x.DestinoEnum));

        if (juros == null) return;

        registroDetalhe1.ValorJurosDia = juros.Valor;
    }

    private void PreencherSacadorAvalista(BancoBpnParibasCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
    {
        if (documento.SacadorAvalista?.Nome == null) return;

        string cnpjCpfSacadoAvalista = string.IsNullOrEmpty(documento.SacadorAvalista?.CnpjCpf?.RemovaSimbolos()?.Trim()) ?
            0.ToString().PadLeft(15, '0') : documento.SacadorAvalista?.CnpjCpf?.RemovaSimbolos()?.Trim().PadLeft(15, '0');
        string sacadorAvalista = cnpjCpfSacadoAvalista + documento.SacadorAvalista?.Nome?.EmMaiusculo();
        registroDetalhe1.SacadorAvalistaEComplemento = sacadorAvalista.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
    }

    private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
    {
        // Null parts become empty in string.Concat but their separators stay, so a missing
        // complement gives "RUA X, 10 - ,BAIRRO".
        string[] arrEndereco = new string[9]
        {
            documento.Sacado?.TipoDeEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            " ",
            documento.Sacado?.Endereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            ", ",
            documento.Sacado?.NumeroDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            " - ",
            documento.Sacado?.ComplementoDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            ",",
            documento.Sacado?.BairroDoFavorecido?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
        };
        string completoSacado = string.Concat(arrEndereco).Trim().TrimStart(' ');
        return completoSacado;
    }

    private void PreencherMulta(BancoBpnParibasCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
    {
        string semMulta = Zero.ToString(); //Sem Multa
        string percentual = "2"; //Percentual

        List<DestinoMensagenEnum> destinos = new()
        {
            DestinoMensagenEnum.BoletoERemessa,
            DestinoMensagenEnum.Remessa
        };
        IMensagem? multa = documento.Mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinos.Contains(x.DestinoEnum));

        if (multa == null) return;

        registroDetalhe1.PercentualMulta = multa.Percentual;
        // The percentage is copied as is, and the fine code is "2" only when it is positive,
        // otherwise "0".
        registroDetalhe1.CodigoMulta = multa.Percentual > 0 ? percentual : semMulta;
    }

    /// <summary>
    /// Builds "0" + carteira (3) + agência (5) + conta (7) + account digit: carteira "1", agência
    /// "1234-5", conta "98765" and digit "3" give "00010123400987653".
    /// </summary>
    private string ObterIdentificacaoDaEmpresaNoBanco(DocumentoCobranca documento)
    {
        string agencia = ContaCorrenteCobranca.ContaCedente.NumeroDaAgencia.Split('-')[0];
        agencia = agencia.PadLeft(5, '0');

        string carteira = ContaCorrenteCobranca.Carteira.Codigo.PadLeft(3, '0');
        string conta = ContaCorrenteCobranca.ContaCedente.NumeroDaConta?.RemovaSimbolos().PadLeft(7, '0');
        string digitoConta = ContaCorrenteCobranca.ContaCedente.DigitoVerificadorDaConta?.RemovaSimbolos();

        // When the document carries its own cedente account, its agency and account replace the
        // ones from the charging account. The document's account number is not padded, and its
        // digit is empty when there is no '-'.
        if (documento.CendenteDifBoleto)
        {
            agencia = !string.IsNullOrEmpty(documento.AgenciaCedente) ? documento.AgenciaCedente.Split('-')[0].PadLeft(5, '0') : agencia;

            if (!string.IsNullOrEmpty(documento.ContaCedente?.Trim()))
            {
                string[] arrConta = documento.ContaCedente.Split('-');
                digitoConta = string.Empty;
                conta = arrConta[0];

                if (arrConta.Length > 1)
                {
                    digitoConta = arrConta[1];
                }
            }
        }

        string identificacaoEmpresaBanco = "0" + carteira + agencia + conta + digitoConta;
        return identificacaoEmpresaBanco;
    }

    private void AdicioneTrailler(List<object> listaDeRegistros)
    {
        BancoBpnParibasCob400Trailer trailler = ObterTrailer();
        listaDeRegistros.Add(trailler);
    }

    private BancoBpnParibasCob400Trailer ObterTrailer()
    {
        // Built after all details, so its number is one more than the records before it.
        BancoBpnParibasCob400Trailer trailler = new()
        {
            SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
        };
        return trailler;
    }

    private BancoBpnParibasCob400Header ObterRegistroHeaderArquivo()
    {
        // Identifies the system as "08" if any document has the bank emitting the boleto,
        // otherwise "09"; a null document list counts as false.
        bool emiteBoleto = ContaCorrenteCobranca.DocumentosCobranca?.FirstOrDefault(c => c.BancoEmiteBoleto)?.BancoEmiteBoleto ?? false;
        return new BancoBpnParibasCob400Header
        {
            Banco = "752",
            Operacao = Arquivos.EnumTipoDeArquivo.Remessa.To<int>(),
            LiteralRemessa = "REMESSA",
            LiteralServico = "COBRANCA",
            TipoDeServico = "01",
            Convenio = ContaCorrenteCobranca.CodigoConvenio.RemovaEspacos().RemovaSimbolos(),
            DataGeracao = DateTime.Today,
            NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            NomeDoBanco = "BNP Paribas".EmMaiusculo(),
            IdentificacaoDoSistema = emiteBoleto ? "08" : "09",
            SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
            NumeroDaRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString()
        };
    }

    private int ObterSequencialRegistroNoArquivo()
    {
        // Pre-increment, so the first call on a fresh instance returns 1.
        return ++SequencialRegistroArquivo;
    }

    /// <summary>
    /// CNPJ maps to "2", CPF to "1" and any other type to "0"; the caller converts the result to an
    /// int.
    /// </summary>
    private string? ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
    {
        if (cendenteTipoDeInscricao == EnumTipoDeInscricaoGenerico.Cnpj)
            return "2";

        if (cendenteTipoDeInscricao == EnumTipoDeInscricaoGenerico.Cpf)
            return "1";

        return "0";
    }
}
