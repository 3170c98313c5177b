/*
 * Builds a CNAB 400 collection remittance file for bank code 707 as an ordered list of record
 * objects, which the FileHelpers MultiRecordEngine from the base class turns into text lines.
 * CrieListaDeRegistros adds one header, then the detail records for each document in
 * ContaCorrenteCobranca.DocumentosCobranca, then one trailer. Every record draws its sequence
 * number from one shared counter at the moment it is built, so the order of construction fixes the
 * numbering. A type-1 detail is always written per document. The message detail and the invoice
 * detail are added only when the document carries matching data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400DAY.Registros;
using MeldeVel.Infra.Arquivos.NotasFiscais;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cnab400DAY
{
    public class RemessaBancoBradescoCob400Daycoval: BaseGerarArquivoRemessaCobranca
    {
        /// <summary>
        /// Starts at 0 on a new instance and is raised once per record by
        /// ObterSequencialRegistroNoArquivo.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }
        const int Zero = 0;
        /// <summary>
        /// Padding character used when left-filling the numeric identifiers.
        /// </summary>
        private const char ZeroChar = '0';
        public RemessaBancoBradescoCob400Daycoval()
        {
            // Gives the base class the layout that matches these records.
            LayoutBancario = new BancoBradescoCob400LayoutDaycoval();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // Every object returned by CrieListaDeRegistros must be one of these five types, or
            // the engine cannot write it.
            return new MultiRecordEngine(
                typeof(BancoBradescoCob400HeaderDaycoval),
                typeof(BancoBradescoCob400Detalhe1Daycoval),
                typeof(BancoBradescoCob400Detalhe2Daycoval),
                typeof(BancoBradescoCob400Detalhe4Daycoval),
                typeof(BancoBradescoCob400TrailerDaycoval)
            );
        }

        /// <summary>
        /// The header must be built first so it takes number 1, and the trailer last so its number
        /// equals the total record count.
        /// </summary>
        protected override IEnumerable CrieListaDeRegistros()
        {
            var registros = new List<object>();
            AdicioneHeader(registros);
            AdicioneRegistros(registros);
            AdicioneTrailler(registros);

            return registros;
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            var registro = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(registro);
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            // Within each document the order is type-1 detail, optional message detail, then
            // optional invoice detail. The optional builders return null before drawing a number,
            // so the emitted numbers stay consecutive.
            foreach (var documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var registroDetalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(registroDetalhe1);

                var registroDetalhe2 = ObterRegistroDetalhe2(documento);
                if (registroDetalhe2 != null)
                    listaDeRegistros.Add(registroDetalhe2);

                var registroDetalhe2NotaFiscal = ObterRegistroDeltalhe2NotaFiscal(documento);
                if (registroDetalhe2NotaFiscal != null) listaDeRegistros.Add(registroDetalhe2NotaFiscal);
            }
        }

        /// <summary>
        /// Only the first invoice of the document is sent. With no invoice it returns null without
        /// using up a sequence number.
        /// </summary>
        private BancoBradescoCob400Detalhe4Daycoval ObterRegistroDeltalhe2NotaFiscal(DocumentoCobranca documento)
        {
            var notaFiscal = documento.NotasFiscais.FirstOrDefault();

            if (notaFiscal == null) return null;

            var registroDetalhe2NotaFiscal = new BancoBradescoCob400Detalhe4Daycoval
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                NotaFiscal = notaFiscal.Numero,
                ValorNota = notaFiscal.ValorNota,
                DataEmissao = notaFiscal.DataEmissao,
                ChaveAcesso = notaFiscal.Chave
            };
            return registroDetalhe2NotaFiscal;
        }

        private BancoBradescoCob400Detalhe2Daycoval ObterRegistroDetalhe2(DocumentoCobranca documento)
        {
            var tiposDeMensagens = new List<TipoMensagemEnum> { TipoMensagemEnum.Multa, TipoMensagemEnum.Juros, TipoMensagemEnum.Protesto, TipoMensagemEnum.Outras };
            var destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            // The first remittance discount message already goes into the type-1 detail through
            // PreencherDescontos. Skip(1) keeps only the extra ones: three discount messages leave
            // two here. They only decide whether this record is emitted and fill none of its
            // fields.
            var todasMensagens = documento.Mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(x.DestinoEnum)).Skip(1).ToList();

            var mensagens = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum)).ToList();
            // The record is emitted only when there are extra discount messages or a late-fee,
            // interest, protest or other message aimed at the remittance.
            if (!todasMensagens.Any() && !mensagens.Any()) return null;
            var registroDetalhe2 = new BancoBradescoCob400Detalhe2Daycoval {SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()};

            // Each of the four slots takes the first message of one type: late fee, interest,
            // protest, then other. The text is uppercased and stripped of HTML tags. A slot with
            // no matching message keeps the record's default.
            var mensagem1 = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagem1 != null)
            {
                registroDetalhe2.Mensagem1 = mensagem1.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            var mensagem2 = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagem2 != null)
            {
                registroDetalhe2.Mensagem2 = mensagem2.Descricao.EmMaiusculo().RemoverTagHtml();
            }

            var mensagem3 = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagem3 != null) registroDetalhe2.Mensagem3 = mensagem3.Descricao.EmMaiusculo().RemoverTagHtml();

            var mensagem4 = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Outras && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagem4 != null) registroDetalhe2.Mensagem4 = mensagem4.Descricao.EmMaiusculo().RemoverTagHtml();

            return registroDetalhe2;
        }

        private BancoBradescoCob400Detalhe1Daycoval ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            // Initializer members are evaluated in source order. If ObterNossoNumeroBanco throws,
            // it does so before SequencialArquivo consumes a number.
            var registroDetalhe1 = new BancoBradescoCob400Detalhe1Daycoval
            {
                CodigoDoBanco = "707",
                CodigoInscricao = ObterTipoDeInscricao(documento.Cedente.TipoDeInscricao),
                NumeroDaInscricao = documento.Cedente.CnpjCpf.RemovaSimbolos(),
                CodigoDaEmpresa = ContaCorrenteCobranca.CodigoConvenio,
                Ocorrencia = ContaCorrenteCobranca.AcaoRemessa,
                SeuNumero = documento.NumeroControle,
                NossoNumero = ObterNossoNumero(documento),
                NossoNumeroBanco = ObterNossoNumeroBanco(documento),
                DataEmissao = documento.DataDocumento,
                DataVencimento = documento.DataVencimento,
                ValorDoTitulo = documento.ValorDocumento,
                TipoInscricaoPagador = ObterTipoDeInscricao(documento.Sacado.TipoDeInscricao),
                InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Endereco = ObterEnderecoCompletoSacado(documento),
                Cep = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos(),
                DataLimiteDesconto = documento.ValorDesconto > 0 ? documento.DataVencimento.ToString("ddMMyy") : "",
                ValorDoDesconto = documento.ValorDesconto,
                Especie = documento.TipoDocumento,
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                ValorAbatimento = documento.ValorAbatimento,
                Cidade = documento.Sacado.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Bairro = documento.Sacado.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Uf = documento.Sacado.Uf.EmMaiusculo(),
                NumeroDoDocumento = documento.NumeroDocumento.Replace("_" ,"-"),
                PrazoProtesto = documento.DiasProtesto.ToString("00"),
                Aceite = documento.Aceito,
                Moeda = documento.MoedaEstrangeira ? "2" : "0",
                SacadorAvalista = ObterSacadoravalista(documento),
                CodigoRemessa = ContaCorrenteCobranca.OutrasInformacoes1
            };
            // The instruction codes are replaced only when the document supplies a non-empty
            // value; otherwise the record's defaults stay.
            if (!string.IsNullOrEmpty(documento.CodigoInstrucao1))
            {
                registroDetalhe1.CodigoInstrucao1 = documento.CodigoInstrucao1;
            }

            if (!string.IsNullOrEmpty(documento.CodigoInstrucao2))
            {
                registroDetalhe1.CodigoInstrucao2 = documento.CodigoInstrucao2;
            }
            // These run after the initializer on purpose. A qualifying discount message overrides
            // the due-date discount defaults, and an interest message sets the daily interest.
            PreencherDescontos(registroDetalhe1, documento);
            PreencherJuros(registroDetalhe1, documento);

            return registroDetalhe1;
        }

        private string ObterSacadoravalista(DocumentoCobranca documento)
        {
            // A missing document, guarantor or name yields an empty string rather than null.
            return documento?.SacadorAvalista?.Nome ?? string.Empty;
        }

        private string ObterNossoNumero(DocumentoCobranca documento)
        {
            // The number is sent only when the action is "01" and neither the bank issues the slip
            // nor generates the number. It is then left-padded with zeros to 13 digits, so "4567"
            // becomes "0000000004567". Every other case sends an empty string.
            return documento.BancoEmiteBoleto || documento.BancoGeraNossoNumero || this.ContaCorrenteCobranca.AcaoRemessa != "01" ? string.Empty : documento.NossoNumero.RemovaSimbolos().PadLeft(13, ZeroChar);
        }

        private string ObterNossoNumeroBanco(DocumentoCobranca documento)
        {
            // For any action other than "01" the bank-side number comes from the correspondent
            // field. For "01" it stays null.
            return this.ContaCorrenteCobranca.AcaoRemessa != "01" ? FormatarNossoNumeroCorrespondente(documento) : null;
        }

        private string FormatarNossoNumeroCorrespondente(DocumentoCobranca documento)
        {
            // An empty correspondent number stops the whole generation with an exception naming
            // the document number.
            if (string.IsNullOrEmpty(documento.NossoNumeroCorrespondente))
                throw new Exception($"Campo Nosso Número Correspondente do título [{documento.NumeroDocumento}] está vazio!");

            var zerosAEsquerda = 8;
            // Leading zeros are trimmed before re-padding to 8, so "000123" becomes "123" and then
            // "00000123". The value is then passed to MaxLength with the same width.
            return documento.NossoNumeroCorrespondente.RemovaSimbolos().TrimStart(ZeroChar).PadLeft(zerosAEsquerda, ZeroChar).MaxLength(zerosAEsquerda);
        }

        private void PreencherDescontos(BancoBradescoCob400Detalhe1Daycoval registroDetalhe1, DocumentoCobranca documento)
        {
            var tiposDeMensagens = new List<TipoMensagemEnum> { TipoMensagemEnum.Desconto };
            var destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            // Only discount messages aimed at the remittance, alone or together with the slip, are
            // considered.
            var todasMensagens = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum)).ToList();
            if (todasMensagens.Count() == 0) return;

            var mensagens = todasMensagens.FirstOrDefault();
            // Only the first matching message counts, and only when its Codigo is positive. It
            // then sets the discount deadline as ddMMyy and the discount amount.
            if (mensagens == null || mensagens.Codigo <= 0) return;

            registroDetalhe1.DataLimiteDesconto = mensagens.Data.ToString("ddMMyy");
            registroDetalhe1.ValorDoDesconto = mensagens.Valor;
        }

        private void PreencherJuros(BancoBradescoCob400Detalhe1Daycoval registroDetalhe1, DocumentoCobranca documento)
        {
            var destinoMensagenm = new List<DestinoMensagenEnum> { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            var tiposDeMensagens = new List<TipoMensagemEnum> { TipoMensagemEnum.Juros };

            // The first interest message aimed at the remittance supplies the daily interest
            // value. Without one, ValorJurosDia keeps its default.
            var mensagem = documento.Mensagens.FirstOrDefault(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum));
            if (mensagem == null) return;

            registroDetalhe1.ValorJurosDia = mensagem.Valor;
        }

        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            // Joins address type, street, number, complement and district with fixed separators,
            // each part uppercased and without accents or symbols. Empty parts still leave their
            // separators in the text.
            var endereco = new[]
            {
                                    documento.Sacado.TipoDeEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(), " ",
                                    documento.Sacado?.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(), ", ",
                                    documento.Sacado?.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(), " - ",
                                    documento.Sacado?.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                                  ",", 
                                  documento.Sacado?.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                              }.Aggregate(string.Concat).Trim().TrimStart();
            return endereco;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var registro = ObterTrailer();
            listaDeRegistros.Add(registro);
        }

        private BancoBradescoCob400TrailerDaycoval ObterTrailer()
        {
            // Because the trailer is built last, its number equals the total lines. For example,
            // two documents with one invoice each give header 1, details 2 to 5, and trailer 6.
            var registro = new BancoBradescoCob400TrailerDaycoval
            {
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>()
            };
            return registro;
        }

        private BancoBradescoCob400HeaderDaycoval ObterRegistroHeaderArquivo()
        {
            // Bank code, literals and service type are fixed here. Only the agreement code, the
            // company name and the current date vary.
            var registro = new BancoBradescoCob400HeaderDaycoval()
            {
                Banco = "707",
                Operacao = EnumTipoDeArquivo.Remessa.To<int>(),
                LiteralRemessa = "REMESSA",
                LiteralServico = "COBRANCA",
                TipoDeServico = "01",
                Convenio = ContaCorrenteCobranca.CodigoConvenio.RemovaEspacos().RemovaSimbolos(),
                DataGeracao = DateTime.Today,
                NomeDaEmpresa = ContaCorrenteCobranca.Cedente.Nome.RemoverAcentos().EmMaiusculo(),
                NomeDoBanco = "BANCO DAYCOVAL",
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString()
            };
            return registro;
        }

        private int ObterSequencialRegistroNoArquivo()
        {
            // The pre-increment makes the first call return 1.
            return ++SequencialRegistroArquivo;
        }

        private string ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico cendenteTipoDeInscricao)
        {
            // CNPJ maps to "2", CPF to "1", and any other value to "0".
            switch (cendenteTipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return "2";
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return "1";
                default:
                    return "0";
            }
        }
    }
}
