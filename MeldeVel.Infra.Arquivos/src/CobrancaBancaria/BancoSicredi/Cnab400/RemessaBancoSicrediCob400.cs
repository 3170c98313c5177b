/*
 * Builds a Sicredi CNAB 400 collection remittance as an ordered list of record objects and tells a
 * FileHelpers MultiRecordEngine which record classes that list may hold. The list holds one
 * header, then for each collection document a detail 1, an optional detail 2 for messages and an
 * optional detail 8 for the Pix QR code, and finally one trailer. Each record takes its sequence
 * number from a counter that goes up by one when the record is built, so the numbering follows
 * build order. The counter lives on the instance and this class never resets it, so building the
 * list a second time on the same object continues from the last number.
 */
#region

using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSicredi.Cnab400.Registros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSicredi.Cnab400
{
    /// <summary>
    /// Reads its data from ContaCorrenteCobranca and its DocumentosCobranca, both inherited, and
    /// fills the Sicredi-specific header, detail and trailer records from them.
    /// </summary>
    public class RemessaBancoSicrediCob400 : BaseGerarArquivoRemessaCobranca
    {
        private const int Zero = 0;
        /// <summary>
        /// Value written to TipoBoleto on detail 1 when a Pix QR code is requested; detail 8 is
        /// emitted only when detail 1 carries it.
        /// </summary>
        private const string CodigoBoletoHibrido = "H";

        /// <summary>
        /// Holds the last sequence number handed out. It starts at 0, so on a fresh instance the
        /// header gets 1.
        /// </summary>
        private int SequencialRegistroArquivo { get; set; }

        public RemessaBancoSicrediCob400()
        {
            // Supplies the Sicredi CNAB 400 layout to the base class before any file is generated.
            LayoutBancario = new BancoSicrediCob400Layout();
        }

        protected override FileHelpers.MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // Every record class added by CrieListaDeRegistros must appear here, or the engine
            // cannot write that record.
            var engine = new FileHelpers.MultiRecordEngine(
                typeof(BancoSicrediCob400Header),
                typeof(BancoSicrediCob400Detalhe1),
                typeof(BancoSicrediCob400Detalhe2),
                typeof(BancoSicrediCob400Detalhe8),
                typeof(BancoSicrediCob400Trailer));

            return engine;
        }

        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<Object>();

            // The order matters because each builder takes the next sequence number. With two
            // documents that produce only detail 1, the header gets 1, the details get 2 and 3,
            // and the trailer gets 4, the total record count.
            AdicioneHeader(listaDeRegistros);
            AdicioneRegistros(listaDeRegistros);
            AdicioneTrailler(listaDeRegistros);

            return listaDeRegistros;
        }

        private void AdicioneHeader(List<object> listaDeRegistros)
        {
            var registroHeaderArquivo = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(registroHeaderArquivo);
        }

        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            // For each document, detail 1 is built before detail 2 and detail 8, so it always has
            // the lowest sequence number of that document's group.
            foreach (DocumentoCobranca documento in ContaCorrenteCobranca.DocumentosCobranca)
            {
                var detalhe1 = ObterRegistroDetalhe1(documento);
                listaDeRegistros.Add(detalhe1);

                var detalhe2 = ObterRegistroDetalhe2(documento);

                if (detalhe2 != null)
                    listaDeRegistros.Add(detalhe2);

                // Detail 8 is built from detail 1 as well as the document, because it checks the
                // TipoBoleto already set there.
                var detalhe8 = this.ObterRegistroDetalhe8Pix(detalhe1, documento);

                if (detalhe8 != null)
                {
                    listaDeRegistros.Add(detalhe8);
                }
            }
        }

        private BancoSicrediCob400Detalhe8 ObterRegistroDetalhe8Pix(BancoSicrediCob400Detalhe1 detalhe1, DocumentoCobranca documento)
        {
            // Returns null before a sequence number is taken, so skipped records leave no gap in
            // the numbering.
            if (!documento.GerarQrCodePix || detalhe1.TipoBoleto != CodigoBoletoHibrido)
                return null;

            // NumeroDoDocumento uses the same rule as detail 1 and detail 2. It is the control
            // number, or the document number trimmed with underscores and spaces turned into
            // slashes, so "12 A_3" becomes "12/A/3".
            var detalhe8 = new BancoSicrediCob400Detalhe8
            {
                NossoNumero = documento.NossoNumero,
                TxIdQrCode = documento.ChavePix,
                NumeroDoDocumento = documento.BoletoIdentificadoPor == BoletoIdentificadoPorEnum.NumeroDeControle ?
                                    documento.NumeroControle :
                                    documento.NumeroDocumento.Trim().Replace("_", "/").Replace(" ", "/"),
                SequencialArquivo = this.ObterSequencialRegistroNoArquivo().ToString()
            };


            return detalhe8;
        }

        private BancoSicrediCob400Detalhe2 ObterRegistroDetalhe2(DocumentoCobranca documento)
        {
            // Only messages sent to the remittance, whether alone or with the boleto, count here;
            // messages meant for the boleto only are ignored.
            var tiposDeMensagens = new List<TipoMensagemEnum>() { TipoMensagemEnum.Multa, TipoMensagemEnum.Juros, TipoMensagemEnum.Protesto, TipoMensagemEnum.Outras };
            var destinoMensagenm = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };

            // Skip(1) leaves out the first discount, which PreencherDescontos already puts in
            // detail 1. Only a second or later discount counts toward creating detail 2.
            var descontos = documento.Mensagens.Where(x => x.TipoEnum == TipoMensagemEnum.Desconto && destinoMensagenm.Contains(x.DestinoEnum)).Skip(1).ToList();
            var mensagens = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum)).ToList();

            // With no extra discounts and no fine, interest, protest or other messages, no detail 2 is
            // produced. No sequence number is consumed in that case.
            if (descontos.Any() is false && mensagens.Any() is false)
                return null;

            // The sequence number is taken only after the empty check, so a document without a
            // detail 2 does not use up a number.
            var registroDetalhe2 = new BancoSicrediCob400Detalhe2
            {
                SequencialArquivo = this.ObterSequencialRegistroNoArquivo().ToString()
            };

            // Each of the four message slots takes the first matching message of its type,
            // upper-cased, with accents and HTML tags removed. A missing type leaves its slot
            // unset.
            var multa = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Multa && destinoMensagenm.Contains(x.DestinoEnum));
            if (multa != null)
            {
                registroDetalhe2.Mensagem1 = multa.Descricao.EmMaiusculo().RemoverAcentos().RemoverTagHtml();
            }

            var juros = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Juros && destinoMensagenm.Contains(x.DestinoEnum));
            if (juros != null)
            {
                registroDetalhe2.Mensagem2 = juros.Descricao.EmMaiusculo().RemoverAcentos().RemoverTagHtml();
            }

            var protesto = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Protesto && destinoMensagenm.Contains(x.DestinoEnum));
            if (protesto != null)
            {
                registroDetalhe2.Mensagem3 = protesto.Descricao.EmMaiusculo().RemoverAcentos().RemoverTagHtml();
            }

            var outras = mensagens.FirstOrDefault(x => x.TipoEnum == TipoMensagemEnum.Outras && destinoMensagenm.Contains(x.DestinoEnum));
            if (outras != null)
            {
                registroDetalhe2.Mensagem4 = outras.Descricao.EmMaiusculo().RemoverAcentos().RemoverTagHtml();
            }

            // NossoNumero keeps the document value with symbols stripped. Detail 1 instead writes
            // 0 when the bank issues the boleto.
            registroDetalhe2.NossoNumero = documento.NossoNumero.RemovaSimbolos();
            registroDetalhe2.NumeroDoDocumento = documento.BoletoIdentificadoPor == BoletoIdentificadoPorEnum.NumeroDeControle ?
                                                 documento.NumeroControle :
                                                 documento.NumeroDocumento.Trim().Replace("_", "/").Replace(" ", "/");

            return registroDetalhe2;
        }

        private BancoSicrediCob400Detalhe1 ObterRegistroDetalhe1(DocumentoCobranca documento)
        {
            // The fields set in this initializer are defaults. The Preencher methods below may
            // overwrite the discount date, the discount amount and the daily interest.
            var registroDetalhe1 = new BancoSicrediCob400Detalhe1
            {
                Ocorrencia = ContaCorrenteCobranca.AcaoRemessa,
                NossoNumero = documento.BancoEmiteBoleto ? 0.ToString() : documento.NossoNumero.RemovaSimbolos(),
                DataEmissao = documento.DataDocumento,
                DataVencimento = documento.DataVencimento,
                ValorDoTitulo = documento.ValorDocumento,
                TipoInscricaoPagador = (int)documento.Sacado.TipoDeInscricao == (int)EnumTipoDeInscricaoGenerico.Cpf ?
                                       "01".To<int>().ToString() :
                                       "02".To<int>().ToString(),
                InscricaoPagador = documento.Sacado.CnpjCpf.RemovaSimbolos(),
                NomePagador = documento.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Endereco = ObterEnderecoCompletoSacado(documento),
                Cep = documento.Sacado.Cep.RemoverAcentos().RemovaSimbolos(),
                DataLimiteDesconto = documento.ValorDesconto > 0 ? documento.DataVencimento.ToString("ddMMyy") : "",
                ValorDoDesconto = documento.ValorDesconto,
                Especie = documento.TipoDocumento,
                SequencialArquivo = this.ObterSequencialRegistroNoArquivo().ToString(),
                ValorAbatimento = documento.ValorAbatimento,
                NumeroDoDocumento = documento.BoletoIdentificadoPor == BoletoIdentificadoPorEnum.NumeroDeControle ?
                                    documento.NumeroControle :
                                    documento.NumeroDocumento.Trim().Replace("_", "/").Replace(" ", "/"),
                Aceite = documento.Aceito,
                TipoDeMoeda = documento.MoedaEstrangeira ? " " : "A",
                ValorJurosDia = documento.JurosPorDia,
                TipoEmissao = documento.BancoEmiteBoleto ? "A" : "B",
                PostagemTitulo = documento.BancoEnviaBoletoPorEmail ? "S" : "N",
                DataDaInstrucao = documento.DataGeracaoBoleto.ToString("yyyyMMdd"),
            };

            // The same flag drives ObterRegistroDetalhe8Pix, which also checks the "H" set here
            // before it emits detail 8.
            if (documento.GerarQrCodePix)
            {
                registroDetalhe1.TipoBoleto = CodigoBoletoHibrido;
            }

            // PreencherDescontos and PreencherDadosDeJuros run after the initializer on purpose:
            // when a matching message exists, they replace DataLimiteDesconto, ValorDoDesconto and
            // ValorJurosDia.
            PreencherDescontos(registroDetalhe1, documento);
            PreencherDadosDeJuros(registroDetalhe1, documento);
            PreencherDadosDeMulta(registroDetalhe1, documento);
            PreencherProtesto(registroDetalhe1, documento);
            PreencherSacadorAvalista(registroDetalhe1, documento);

            return registroDetalhe1;
        }

        private void PreencherDadosDeMulta(BancoSicrediCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            var tiposDeMensagens = new List<TipoMensagemEnum>() { TipoMensagemEnum.Multa };
            var destinoMensagenm = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            // Only the first fine message sent to the remittance is used, and only its percentage
            // is written to detail 1. Its text goes to detail 2.
            var mensagensMulta = documento.Mensagens.FirstOrDefault(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum));

            if (mensagensMulta == null)
                return;

            registroDetalhe1.PercentualMulta = mensagensMulta.Percentual;
        }

        private void PreencherProtesto(BancoSicrediCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            // Negativation and protest exclude each other. In the negativation branch
            // InstrucaoProtesto is left untouched, and DiasNegativacao comes from DiasProtesto
            // rather than from a message.
            if (documento.ProtestoNegativacao == TipoProtestoNegativacaoEnum.Negativar)
            {
                registroDetalhe1.InstrucaoNegativacao = "06";
                registroDetalhe1.DiasNegativacao = documento.DiasProtesto.To<string>();
            }
            else
            {
                var tiposDeMensagens = new List<TipoMensagemEnum>() { TipoMensagemEnum.Protesto };
                var destinoMensagenm = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
                var mensagemProtesto = documento.Mensagens.FirstOrDefault(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum));

                // With no protest message the instruction is "00" and DiasParaProtesto stays
                // unset.
                if (mensagemProtesto == null)
                {
                    registroDetalhe1.InstrucaoProtesto = "00";
                    return;
                }

                registroDetalhe1.InstrucaoProtesto = "06";
                // The days are padded to two digits, so 5 becomes "05".
                registroDetalhe1.DiasParaProtesto = mensagemProtesto.DiasAplicar.ToString("00");
            }
        }

        private void PreencherSacadorAvalista(BancoSicredi.Cnab400.Registros.BancoSicrediCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            // The null-conditional chain leaves both guarantor fields unset when the document, its
            // guarantor, or the guarantor's name or tax number is null or empty.
            if (!string.IsNullOrEmpty(documento?.SacadorAvalista?.Nome))
            {
                registroDetalhe1.SacadorAvalista = documento.SacadorAvalista?.Nome;
            }

            if (!string.IsNullOrEmpty(documento?.SacadorAvalista?.CnpjCpf))
            {
                registroDetalhe1.CnpjCpfSacadorAvalista = documento.SacadorAvalista?.CnpjCpf.RemovaSimbolos().RemoveCharacter("/-.-");
            }
        }

        private void PreencherDadosDeJuros(BancoSicrediCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            var tiposDeMensagens = new List<TipoMensagemEnum>() { TipoMensagemEnum.Juros };
            var destinoMensagenm = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            // When a remittance interest message exists, its Valor replaces the JurosPorDia
            // written in the initializer, and the interest type is set to "A". Without one, both
            // fields keep their earlier values.
            var jurosMensagens = documento.Mensagens.FirstOrDefault(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum));

            if (jurosMensagens == null)
                return;

            registroDetalhe1.TipoDeJuros = "A";
            registroDetalhe1.ValorJurosDia = jurosMensagens.Valor;
        }

        private void PreencherDescontos(BancoSicrediCob400Detalhe1 registroDetalhe1, DocumentoCobranca documento)
        {
            var tiposDeMensagens = new List<TipoMensagemEnum>() { TipoMensagemEnum.Desconto };
            var destinoMensagenm = new List<DestinoMensagenEnum>() { DestinoMensagenEnum.BoletoERemessa, DestinoMensagenEnum.Remessa };
            // Only the first discount is written to detail 1. Later ones only decide whether
            // ObterRegistroDetalhe2 emits a detail 2.
            var descontosMensagens = documento.Mensagens.Where(x => tiposDeMensagens.Contains(x.TipoEnum) && destinoMensagenm.Contains(x.DestinoEnum)).ToList();

            if (descontosMensagens.Count() == 0)
                return;

            var desconto = descontosMensagens.FirstOrDefault();

            if (desconto == null)
                return;

            registroDetalhe1.TipoDeDesconto = "A";

            // A per-day discount needs two things: the account flag DescontoPorDiaDeAntecipacao
            // must be on, and the message's instruction code must equal
            // DescontoValorPorDiaCorrido. Any other discount is written as a fixed amount with its
            // own deadline date.
            if (EhDescontoPorDiaDeAntecipacao(desconto))
            {
                PreencherDescontoPorDiaDeAntecipacao(registroDetalhe1, desconto);
            }
            else
            {
                // This replaces the due-date deadline set in the initializer with the message's
                // date, formatted as ddMMyy.
                registroDetalhe1.DataLimiteDesconto = desconto.Data.ToString("ddMMyy");
                registroDetalhe1.ValorDoDesconto = desconto.Valor;
            }
        }

        private bool EhDescontoPorDiaDeAntecipacao(IMensagem desconto)
        {
            return this.ContaCorrenteCobranca.DescontoPorDiaDeAntecipacao &&
                desconto.CodigoInstrucao.To<int>() == TipoDescontoGenericoEnum.DescontoValorPorDiaCorrido.To<int>();
        }

        private static void PreencherDescontoPorDiaDeAntecipacao(BancoSicrediCob400Detalhe1 registroDetalhe1, IMensagem desconto)
        {
            // The deadline and the fixed amount are cleared, so only the per-day value describes
            // the discount.
            registroDetalhe1.ValorDescontoPorDia = desconto.Valor;
            registroDetalhe1.DataLimiteDesconto = string.Empty;
            registroDetalhe1.ValorDoDesconto = 0;
        }

        private static string ObterEnderecoCompletoSacado(DocumentoCobranca documento)
        {
            // Each part is upper-cased, stripped of accents and symbols, and joined as "TYPE
            // STREET, NUMBER - COMPLEMENT-DISTRICT". A null part leaves its separators in place.
            // For example, "Rua", "Flores", "10", no complement and "Centro" give "RUA FLORES, 10
            // - -CENTRO".
            var enderecoCompleto = ($"{documento.Sacado.TipoDeEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()} " +
                                                    $"{documento.Sacado.Endereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}, " +
                                                    $"{documento.Sacado.NumeroDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()} - " +
                                                    $"{documento.Sacado.ComplementoDoEndereco?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}-" +
                                                    $"{documento.Sacado.BairroDoFavorecido?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()}").Trim();

            enderecoCompleto = enderecoCompleto.TrimStart().EmMaiusculo();
            return enderecoCompleto;
        }

        private void AdicioneTrailler(List<object> listaDeRegistros)
        {
            var registroTrailler = ObterTrailer();
            listaDeRegistros.Add(registroTrailler);
        }

        private BancoSicrediCob400Trailer ObterTrailer()
        {
            // The trailer is built after all details, so its sequence number equals the number of
            // records in the file, counting itself.
            var trailler = new BancoSicrediCob400Trailer
            {
                Convenio = ContaCorrenteCobranca.CodigoConvenio,
                Banco = ContaCorrenteCobranca.Banco,
                Operacao = "01".To<int>().ToString(),
                SequencialArquivo = ObterSequencialRegistroNoArquivo().To<string>(),
            };
            return trailler;
        }

        private BancoSicrediCob400Header ObterRegistroHeaderArquivo()
        {
            // Built first, so on a fresh instance it gets sequence number 1. DataGeracao is the
            // local date at generation time.
            BancoSicrediCob400Header registroHeader = new BancoSicrediCob400Header
            {
                CodigoDoBanco = ContaCorrenteCobranca.Banco,
                NomeDoBanco = "SICREDI",
                Operacao = EnumTipoDeArquivo.Remessa.To<int>(),
                LiteralRemessa = "REMESSA",
                LiteralServico = "COBRANCA",
                TipoDeServico = "01",
                Convenio = ContaCorrenteCobranca.CodigoConvenio,
                DataGeracao = DateTime.Today,
                SequencialArquivo = ObterSequencialRegistroNoArquivo().ToString(),
                InscricaoEmpresa = ContaCorrenteCobranca.Cedente.CnpjCpf.RemovaSimbolos(),
                NumeroDaRemessa = ContaCorrenteCobranca.NumeroRemessa.ToString()
            };

            return registroHeader;
        }

        private int ObterSequencialRegistroNoArquivo()
        {
            // Increments and returns in one step. Each call permanently uses up a number, so the
            // number of calls must match the number of records that are actually added.
            var numero = SequencialRegistroArquivo + 1;
            SequencialRegistroArquivo = numero;

            return numero;
        }
    }
}
